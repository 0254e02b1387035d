create schema if not exists file_loading_summary;

-- CSBilling: the billing files of a type (VISA_BILL_M, VISA_BILL_Q with its breakdown VISA_BILL_QB, MC_BILL) loaded for a day
create or replace function file_loading_summary.get_visabill_files_gv(p_filename varchar, p_date varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for
    select file_name, file_id, file_number, to_char(to_date(file_date, 'YYMMDD'), 'DD-MM-YYYY') as file_date, total_records,
           case when processing_status = '002' then 'Successful' else 'Failed' end as status
      from channels_process_log where file_id like p_filename || '%' and file_date = p_date order by proc_time, file_id;
end $$;

create or replace function file_loading_summary.get_mcbill_files_gv(p_filename varchar, p_date varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for
    select file_name, file_id, file_number, to_char(to_date(file_date, 'YYMMDD'), 'DD-MM-YYYY') as file_date, total_records,
           case when processing_status = '002' then 'Successful' else 'Failed' end as status
      from channels_process_log where file_id like 'MC_BILL%' and file_id like p_filename || '%' and file_date = p_date
     order by proc_time, file_id;
end $$;

-- Master channels' files (master_flag Y) and the other channels' files; reverted files (003) are gone from the lists.
create or replace function file_loading_summary.get_master_dates(p_channel numeric, out p_dates refcursor)
language plpgsql as $$
begin
  open p_dates for select distinct to_char(record_date, 'YYYY-MM-DD') as file_date from loaded_files
    where rc_code = p_channel and master_flag = 'Y' and processing_status <> '003' order by 1 desc;
end $$;

create or replace function file_loading_summary.get_channel_dates(p_channel numeric, out p_dates refcursor)
language plpgsql as $$
begin
  open p_dates for select distinct to_char(record_date, 'YYYY-MM-DD') as file_date from loaded_files
    where rc_code = p_channel and master_flag = 'N' and processing_status <> '003' order by 1 desc;
end $$;

create or replace function file_loading_summary.get_master_files(p_channel numeric, p_date varchar, out p_files refcursor)
language plpgsql as $$
begin
  open p_files for select file_id, file_name from loaded_files
    where rc_code = p_channel and master_flag = 'Y' and to_char(record_date, 'YYYYMMDD') = p_date
      and processing_status <> '003' order by file_name;
end $$;

create or replace function file_loading_summary.get_channel_files(p_channel numeric, p_date varchar, out p_files refcursor)
language plpgsql as $$
begin
  open p_files for select file_id, file_name from loaded_files
    where rc_code = p_channel and master_flag = 'N' and to_char(record_date, 'YYYYMMDD') = p_date
      and processing_status <> '003' order by file_name;
end $$;

create or replace function file_loading_summary.get_master_file_summary(p_current_uid numeric, p_file_id varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select to_char(proc_start_time, 'DD-MM-YYYY HH24:MI:SS') as proc_start_time,
      to_char(proc_end_time, 'DD-MM-YYYY HH24:MI:SS') as proc_end_time, processing_status, records_loaded,
      records_rejected, total_records, to_char(record_date, 'DD-MM-YYYY') as record_date, file_number, file_name
    from loaded_files where file_id::varchar = p_file_id and master_flag = 'Y';
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

create or replace function file_loading_summary.get_channel_file_summary(p_current_uid numeric, p_file_id varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select to_char(proc_start_time, 'DD-MM-YYYY HH24:MI:SS') as proc_start_time,
      to_char(proc_end_time, 'DD-MM-YYYY HH24:MI:SS') as proc_end_time, processing_status, records_loaded,
      records_rejected, total_records, to_char(record_date, 'DD-MM-YYYY') as record_date, file_number, file_name
    from loaded_files where file_id::varchar = p_file_id and master_flag = 'N';
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- Takes a loaded file's records out (the file may then be loaded again), if its channel allows it.
create or replace function file_loading_summary.revert_process(p_current_uid numeric, p_channel varchar, p_file_date varchar,
  p_file_id varchar, p_file_number varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare f loaded_files%rowtype; v_rows numeric;
begin
  p_res_code := 1; p_res_type := 'E';
  select * into f from loaded_files where file_id::varchar = p_file_id and rc_code::varchar = p_channel
    and to_char(record_date, 'YYYY-MM-DD') = p_file_date and file_number = p_file_number;
  if not found then p_res_msg := 'File ' || coalesce(p_file_number, '') || ' not found for this channel and date'; return; end if;
  if coalesce((select revert_flag from recon_channel where rc_code = f.rc_code), 'N') <> 'Y' then
    p_res_msg := 'Files of this channel can not be reverted'; return;
  end if;
  if f.processing_status = '001' then p_res_msg := 'File ' || f.file_number || ' is still in process'; return; end if;
  if f.processing_status = '003' then p_res_msg := 'File ' || f.file_number || ' is already reverted'; return; end if;
  delete from recon_results where tran_id in (select tran_id from channel_transactions where file_id = f.file_id);
  delete from channel_transactions where file_id = f.file_id;
  get diagnostics v_rows = row_count;
  update loaded_files set processing_status = '003', proc_end_time = clock_timestamp(), reverted_by = p_current_uid
   where file_id = f.file_id;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'File ' || f.file_number || ' reverted: ' || v_rows || ' records taken out';
end $$;
