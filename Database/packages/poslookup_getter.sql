create schema if not exists poslookup_getter;

create or replace function poslookup_getter.get_claim_status(out p_claim_id refcursor)
language plpgsql as $$
begin
  open p_claim_id for select status_code, status_desc from claim_statuses order by status_code;
end $$;

create or replace function poslookup_getter.get_claim_samastatus(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select status_code, status_desc from claim_sama_statuses where status_code <> '0' order by status_code;
end $$;

-- the SFTP folder the SAMA claim files are uploaded into (CLAIM_FILES_DIR), and the one the CPS files are generated in
create or replace function poslookup_getter.get_claim_dir(out p_dir varchar)
language plpgsql as $$
begin
  select dir_path into p_dir from claim_dirs where dir_name = 'CLAIM_FILES_DIR';
end $$;

create or replace function poslookup_getter.get_claim_dir_out(out p_dir varchar)
language plpgsql as $$
begin
  select dir_path into p_dir from claim_dirs where dir_name = 'RECONSS_CPS_OUT';
end $$;

-- the claim files waiting in CLAIM_FILES_DIR (loaded files are moved into its Processed folder)
create or replace function poslookup_getter.get_dir_files(out p_dir_list refcursor)
language plpgsql as $$
declare d varchar;
begin
  select dir_path into d from claim_dirs where dir_name = 'CLAIM_FILES_DIR';
  create temp table if not exists claim_dir_files (file_name varchar(250)) on commit drop;
  delete from claim_dir_files;
  execute format('copy claim_dir_files from program %L with (format csv, delimiter %L, quote %L)',
    'find ' || $q$'$q$ || replace(d, $q$'$q$, $q$'\''$q$) || $q$'$q$ || ' -maxdepth 1 -type f -printf ''%f\n''',
    E'\x01', E'\x02');
  open p_dir_list for select file_name from claim_dir_files order by file_name;
end $$;
