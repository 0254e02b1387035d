create schema if not exists archive_db;

-- par1: the days kept, par2: their minimum, par3: the records the archive would move (the last estimate).
create or replace function archive_db.get_archive_par(out par1 numeric, out par2 numeric, out par3 numeric)
language plpgsql as $$
begin
  select days_kept, min_days, est_records into par1, par2, par3 from archive_par where id = 1;
  if par3 is null then select recs_num into par3 from archive_db.estimate_num_recs(); end if;
end $$;

create or replace function archive_db.update_archive_par(par2 numeric) returns void
language plpgsql as $$
begin
  update archive_par set days_kept = par2 where id = 1;
end $$;

-- The records older than the days kept: channel transactions (by date), job runs (by start), EJ runs (by cut-off).
create or replace function archive_db.estimate_num_recs(out recs_num numeric)
language plpgsql as $$
declare v_limit date := current_date - (select days_kept from archive_par where id = 1)::int;
begin
  recs_num := (select count(*) from channel_transactions where tran_date < v_limit)
            + (select count(*) from job_runs where start_time < v_limit and status in ('COMPLETED', 'FAILED'))
            + (select count(*) from ej_runs where lastrun_cutoff < v_limit);
  update archive_par set est_records = recs_num where id = 1;
end $$;

-- Moves the records older than the days kept into the archive tables.
create or replace function archive_db.start_archive_process() returns void
language plpgsql as $$
declare v_days numeric := (select days_kept from archive_par where id = 1); v_limit date := current_date - v_days::int;
  v_moved numeric := 0; n numeric;
begin
  with m as (delete from channel_transactions where tran_date < v_limit returning *)
    insert into arch_channel_transactions select * from m;
  get diagnostics n = row_count; v_moved := v_moved + n;
  with m as (delete from job_runs where start_time < v_limit and status in ('COMPLETED', 'FAILED') returning *)
    insert into arch_job_runs select * from m;
  get diagnostics n = row_count; v_moved := v_moved + n;
  with m as (delete from ej_runs where lastrun_cutoff < v_limit returning *)
    insert into arch_ej_runs select * from m;
  get diagnostics n = row_count; v_moved := v_moved + n;
  insert into archive_runs (days_kept, records_moved) values (v_days, v_moved);
  perform archive_db.estimate_num_recs();
end $$;

create or replace function archive_db.enable_archive_schedule() returns void
language plpgsql as $$
begin
  update archive_par set schedule_enabled = 'Y' where id = 1;
end $$;

create or replace function archive_db.disable_archive_schedule() returns void
language plpgsql as $$
begin
  update archive_par set schedule_enabled = 'N' where id = 1;
end $$;
