create schema if not exists application_monitor;

-- A date typed in the pages' DatePicker, sent as yyMMdd; null when it is not a date.
create or replace function application_monitor.to_job_date(p_date varchar) returns date
language plpgsql as $$
begin
  if p_date !~ '^\d{6}$' then return null; end if;
  return to_date(p_date, 'YYMMDD');
exception when others then
  return null;
end $$;

-- Loads the received files of a run's date and file type(s): each D line becomes a channel transaction, the others
-- are rejected; each file is summed up in loaded_files (what FLS shows). Returns the run's message.
create or replace function application_monitor.run_load(p_run_id numeric, out p_records numeric, out p_message varchar)
language plpgsql as $$
declare
  r record; f record; line text; parts text[]; v_file_id numeric; v_number varchar;
  v_loaded numeric; v_rejected numeric; v_files numeric := 0; v_all_loaded numeric := 0; v_all_rejected numeric := 0;
begin
  select * into r from job_runs where run_id = p_run_id;
  for f in
    select i.file_name, i.file_type, i.file_date, i.content, t.rc_code, t.master_flag
      from incoming_files i join job_file_types t on t.file_type = i.file_type and t.job_name = r.job_name
     where i.file_date = r.run_date and (r.file_type is null or i.file_type = r.file_type)
       and not exists (select 1 from loaded_files l where l.file_name = i.file_name and l.processing_status <> '003')
     order by i.file_name
  loop
    v_number := substring(f.content from '^H\|([^\n|]+)');
    insert into loaded_files (file_name, file_type, rc_code, master_flag, record_date, file_number, proc_start_time, processing_status, run_id)
      values (f.file_name, f.file_type, f.rc_code, f.master_flag, f.file_date, v_number, clock_timestamp(), '001', p_run_id)
      returning file_id into v_file_id;
    if v_number is null then
      v_number := lpad(v_file_id::text, 4, '0');
      update loaded_files set file_number = v_number where file_id = v_file_id;
    end if;
    v_loaded := 0; v_rejected := 0;
    foreach line in array regexp_split_to_array(f.content, E'\r?\n') loop
      continue when line = '' or line like 'H|%';
      parts := string_to_array(line, '|');
      if parts[1] = 'D' and array_length(parts, 1) = 6 and parts[2] <> '' and parts[5] ~ '^\d+(\.\d+)?$' and parts[6] in ('D', 'C') then
        insert into channel_transactions (file_id, rc_code, file_type, tran_date, rrn, card_no, terminal_id, amount, dr_cr)
          values (v_file_id, f.rc_code, f.file_type, f.file_date, parts[2], parts[3], parts[4], parts[5]::numeric, parts[6]);
        v_loaded := v_loaded + 1;
      else
        v_rejected := v_rejected + 1;
      end if;
    end loop;
    update loaded_files set proc_end_time = clock_timestamp(), processing_status = '002', records_loaded = v_loaded,
           records_rejected = v_rejected, total_records = v_loaded + v_rejected
     where file_id = v_file_id;
    v_files := v_files + 1; v_all_loaded := v_all_loaded + v_loaded; v_all_rejected := v_all_rejected + v_rejected;
  end loop;
  p_records := v_all_loaded;
  p_message := v_files || ' file(s) loaded: ' || v_all_loaded || ' records, ' || v_all_rejected || ' rejected';
end $$;

-- Reconciles a run's channel for its event (or all its events) on its date: a recon-side record matches the first
-- transaction-side record of the same RRN and amount; repeated RRNs on a side are duplicates. The result replaces the
-- event's earlier summary of that date (what RECONS shows).
create or replace function application_monitor.run_recon(p_run_id numeric, out p_records numeric, out p_message varchar)
language plpgsql as $$
declare
  r record; ev record; v_recon_id numeric; v_events numeric := 0;
begin
  select * into r from job_runs where run_id = p_run_id;
  for ev in select * from recon_event e where e.rc_code = r.rc_code and e.status = '1'
             and (r.re_code is null or e.re_code = r.re_code) order by e.re_code loop
    delete from recon_results where recon_id in
      (select recon_id from recon_summary where rc_code = ev.rc_code and re_code = ev.re_code and settle_date = r.run_date);
    delete from recon_summary where rc_code = ev.rc_code and re_code = ev.re_code and settle_date = r.run_date;
    insert into recon_summary (run_id, rc_code, re_code, settle_date, recon_type, file_no)
      values (p_run_id, ev.rc_code, ev.re_code, r.run_date, 'AUTOMATIC',
              (select string_agg(l.file_number, ',' order by l.file_number) from loaded_files l
                where l.rc_code = ev.rc_code and l.file_type = ev.tran_file_type and l.record_date = r.run_date and l.processing_status = '002'))
      returning recon_id into v_recon_id;
    -- each side's records of the date, the repeated RRNs marked as duplicates
    create temp table recon_side on commit drop as
      select t.tran_id, t.rrn, t.amount, t.dr_cr,
             case when t.file_type = ev.master_file_type then 'R' else 'T' end as side,
             row_number() over (partition by t.file_type, t.rrn order by t.tran_id) > 1 as dup
        from channel_transactions t join loaded_files l on l.file_id = t.file_id and l.processing_status = '002'
       where t.rc_code = ev.rc_code and t.tran_date = r.run_date and t.file_type in (ev.master_file_type, ev.tran_file_type);
    insert into recon_results (recon_id, tran_id, side, result)
      select v_recon_id, s.tran_id, s.side,
             case when s.dup then 'D'
                  when exists (select 1 from recon_side o where o.side <> s.side and not o.dup and o.rrn = s.rrn and o.amount = s.amount) then 'M'
                  else 'U' end
        from recon_side s;
    update recon_summary m set
      number_of_match = x.x_nm, matched_amount = x.x_am,
      non_match_recon = x.x_nr, non_match_recon_amount = x.x_ar, non_match_recon_cr = x.x_nrc, non_match_recon_amount_cr = x.x_arc,
      non_match_recon_dr = x.x_nrd, non_match_recon_amount_dr = x.x_ard,
      non_match_transaction = x.x_nt, non_match_tran_amount = x.x_at, non_match_transaction_cr = x.x_ntc, non_match_tran_amount_cr = x.x_atc,
      non_match_transaction_dr = x.x_ntd, non_match_tran_amount_dr = x.x_atd,
      duplicate_number = x.x_nd, duplicate_amount = x.x_ad, duplicate_number_cr = x.x_ndc, duplicate_amount_cr = x.x_adc,
      duplicate_number_dr = x.x_ndd, duplicate_amount_dr = x.x_add
    from (select
        count(*) filter (where res.result = 'M' and res.side = 'R') as x_nm, coalesce(sum(s.amount) filter (where res.result = 'M' and res.side = 'R'), 0) as x_am,
        count(*) filter (where res.result = 'U' and res.side = 'R') as x_nr, coalesce(sum(s.amount) filter (where res.result = 'U' and res.side = 'R'), 0) as x_ar,
        count(*) filter (where res.result = 'U' and res.side = 'R' and s.dr_cr = 'C') as x_nrc, coalesce(sum(s.amount) filter (where res.result = 'U' and res.side = 'R' and s.dr_cr = 'C'), 0) as x_arc,
        count(*) filter (where res.result = 'U' and res.side = 'R' and s.dr_cr = 'D') as x_nrd, coalesce(sum(s.amount) filter (where res.result = 'U' and res.side = 'R' and s.dr_cr = 'D'), 0) as x_ard,
        count(*) filter (where res.result = 'U' and res.side = 'T') as x_nt, coalesce(sum(s.amount) filter (where res.result = 'U' and res.side = 'T'), 0) as x_at,
        count(*) filter (where res.result = 'U' and res.side = 'T' and s.dr_cr = 'C') as x_ntc, coalesce(sum(s.amount) filter (where res.result = 'U' and res.side = 'T' and s.dr_cr = 'C'), 0) as x_atc,
        count(*) filter (where res.result = 'U' and res.side = 'T' and s.dr_cr = 'D') as x_ntd, coalesce(sum(s.amount) filter (where res.result = 'U' and res.side = 'T' and s.dr_cr = 'D'), 0) as x_atd,
        count(*) filter (where res.result = 'D') as x_nd, coalesce(sum(s.amount) filter (where res.result = 'D'), 0) as x_ad,
        count(*) filter (where res.result = 'D' and s.dr_cr = 'C') as x_ndc, coalesce(sum(s.amount) filter (where res.result = 'D' and s.dr_cr = 'C'), 0) as x_adc,
        count(*) filter (where res.result = 'D' and s.dr_cr = 'D') as x_ndd, coalesce(sum(s.amount) filter (where res.result = 'D' and s.dr_cr = 'D'), 0) as x_add
      from recon_results res join recon_side s on s.tran_id = res.tran_id where res.recon_id = v_recon_id) x
    where m.recon_id = v_recon_id;
    drop table recon_side;
    v_events := v_events + 1;
  end loop;
  p_records := v_events;
  p_message := v_events || ' event(s) reconciled';
end $$;

-- Moves the runs on: a run is STARTED for a second, then RUNNING; a second later its work is done (COMPLETED, or
-- FAILED with the error). The monitors call this each time they look.
create or replace function application_monitor.progress_jobs() returns void
language plpgsql as $$
declare r record; v_records numeric; v_message varchar;
begin
  update job_runs set status = 'RUNNING', running_time = start_time + interval '1 second'
   where status = 'STARTED' and start_time <= clock_timestamp() - interval '1 second';
  for r in select * from job_runs where status = 'RUNNING' and running_time <= clock_timestamp() - interval '1 second'
           order by run_id for update skip locked loop
    begin
      if r.job_type = 'L' then
        select * into v_records, v_message from application_monitor.run_load(r.run_id);
      else
        select * into v_records, v_message from application_monitor.run_recon(r.run_id);
      end if;
      update job_runs set status = 'COMPLETED', end_time = clock_timestamp(), records = v_records, message = v_message
       where run_id = r.run_id;
    exception when others then
      update job_runs set status = 'FAILED', end_time = clock_timestamp(), message = left(sqlerrm, 500) where run_id = r.run_id;
    end;
  end loop;
end $$;

create or replace function application_monitor.get_job_status(p_current_uid numeric, p_job_type varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  perform application_monitor.progress_jobs();
  -- each job of the type with its last run
  open p_output for
    select j.job_name, j.job_desc, to_char(r.run_date, 'DD-MM-YYYY') as run_date,
           coalesce(r.file_type, e.re_name, case when r.run_id is not null then 'ALL' end) as file_type,
           coalesce(r.status, 'IDLE') as status,
           to_char(r.start_time, 'DD-MM-YYYY HH24:MI:SS') as start_time, to_char(r.end_time, 'DD-MM-YYYY HH24:MI:SS') as end_time,
           r.records, r.message
      from application_jobs j
      left join lateral (select * from job_runs x where x.job_name = j.job_name order by x.start_time desc, x.run_id desc limit 1) r on true
      left join recon_event e on e.re_code = r.re_code
     where j.job_type = p_job_type
     order by j.job_name;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

create or replace function application_monitor.get_job_history(p_current_uid numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  perform application_monitor.progress_jobs();
  open p_output for
    select r.run_id, r.job_name, case r.job_type when 'L' then 'Load' else 'Recon' end as job_type,
           to_char(r.run_date, 'DD-MM-YYYY') as run_date,
           coalesce(r.file_type, e.re_name, 'ALL') as file_type, r.status,
           to_char(r.start_time, 'DD-MM-YYYY HH24:MI:SS') as start_time, to_char(r.end_time, 'DD-MM-YYYY HH24:MI:SS') as end_time,
           r.records, r.message, u.user_name as started_by
      from job_runs r left join recon_event e on e.re_code = r.re_code left join sec_users u on u.uid = r.started_by
     order by r.start_time desc, r.run_id desc;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

create or replace function application_monitor.start_load_job(p_current_uid numeric, p_job_name varchar, p_file_date varchar,
  p_file_type varchar, p_all_files varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v_date date; v_job application_jobs%rowtype;
begin
  p_res_code := 1; p_res_type := 'E';
  select * into v_job from application_jobs where job_name = p_job_name and job_type = 'L';
  if not found then p_res_msg := 'Job ' || coalesce(p_job_name, '') || ' not found'; return; end if;
  v_date := application_monitor.to_job_date(p_file_date);
  if v_date is null then p_res_msg := 'Invalid date'; return; end if;
  if coalesce(p_all_files, 'N') <> 'Y' and not exists
     (select 1 from job_file_types where job_name = p_job_name and file_type = p_file_type) then
    p_res_msg := 'please select a file type of the job'; return;
  end if;
  perform application_monitor.progress_jobs();
  if exists (select 1 from job_runs where job_name = p_job_name and status in ('STARTED', 'RUNNING')) then
    p_res_msg := 'Job ' || p_job_name || ' is already running'; return;
  end if;
  if not exists (select 1 from incoming_files i join job_file_types t on t.file_type = i.file_type and t.job_name = p_job_name
                  where i.file_date = v_date and (p_all_files = 'Y' or i.file_type = p_file_type)
                    and not exists (select 1 from loaded_files l where l.file_name = i.file_name and l.processing_status <> '003')) then
    p_res_msg := 'No files to load for ' || to_char(v_date, 'DD-MM-YYYY'); return;
  end if;
  insert into job_runs (job_name, job_type, run_date, file_type, status, started_by)
    values (p_job_name, 'L', v_date, case when p_all_files = 'Y' then null else p_file_type end, 'STARTED', p_current_uid);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Job Started';
end $$;

create or replace function application_monitor.start_recon_job(p_current_uid numeric, p_rc_code varchar, p_re_code varchar,
  p_recon_date varchar, p_all_events varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v_date date; v_job application_jobs%rowtype;
begin
  p_res_code := 1; p_res_type := 'E';
  select * into v_job from application_jobs where job_type = 'R' and rc_code::varchar = p_rc_code;
  if not found then p_res_msg := 'please select a channel'; return; end if;
  v_date := application_monitor.to_job_date(p_recon_date);
  if v_date is null then p_res_msg := 'Invalid date'; return; end if;
  if coalesce(p_all_events, 'N') <> 'Y' and not exists
     (select 1 from recon_event where rc_code = v_job.rc_code and re_code::varchar = p_re_code and status = '1') then
    p_res_msg := 'please select an event of the channel'; return;
  end if;
  perform application_monitor.progress_jobs();
  if exists (select 1 from job_runs where job_name = v_job.job_name and status in ('STARTED', 'RUNNING')) then
    p_res_msg := 'Job ' || v_job.job_name || ' is already running'; return;
  end if;
  if not exists (select 1 from loaded_files where rc_code = v_job.rc_code and record_date = v_date and processing_status = '002') then
    p_res_msg := 'No files loaded for ' || to_char(v_date, 'DD-MM-YYYY'); return;
  end if;
  insert into job_runs (job_name, job_type, run_date, rc_code, re_code, status, started_by)
    values (v_job.job_name, 'R', v_date, v_job.rc_code, case when p_all_events = 'Y' then null else p_re_code::numeric end,
            'STARTED', p_current_uid);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Job Started';
end $$;
