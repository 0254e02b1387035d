create schema if not exists ej_run_history_viewer;

-- The EJ runs of an ATM (by terminal id, or part of it), newest cut-off first, one page.
create or replace function ej_run_history_viewer.get_ej_runs(p_current_uid numeric, p_atm_num varchar, p_page_size numeric,
  p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  select ceil(count(*) / greatest(p_page_size, 1)) into p_total_pages from ej_runs
   where term_id like '%' || coalesce(upper(p_atm_num), '') || '%';
  open p_output for
    select term_id, to_char(lastrun_cutoff, 'YYYY-MM-DD HH24:MI:SS') as lastrun_cutoff,
           to_char(lastrun_replenishment, 'YYYY-MM-DD HH24:MI:SS') as lastrun_replenishment, txn_count, file_name,
           to_char(ej_date, 'DD-MM-YYYY') as ej_date
      from ej_runs where term_id like '%' || coalesce(upper(p_atm_num), '') || '%'
     order by lastrun_cutoff desc, term_id
     limit p_page_size offset (p_page_num - 1) * p_page_size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- Corrects the replenishment date of an EJ run (the run of that ATM with that cut-off and replenishment date).
create or replace function ej_run_history_viewer.update_ej_repl_date(p_current_uid numeric, p_term_id varchar,
  p_lastrun_cutoff timestamp, p_lastrun_replenishment timestamp, p_new_repl_date timestamp, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v_run_id numeric; v_prev timestamp;
begin
  p_res_code := 1; p_res_type := 'E';
  select run_id into v_run_id from ej_runs where term_id = p_term_id and lastrun_cutoff = p_lastrun_cutoff
     and lastrun_replenishment is not distinct from p_lastrun_replenishment;
  if v_run_id is null then p_res_msg := 'EJ run not found'; return; end if;
  if p_new_repl_date is null then p_res_msg := 'please enter the replenishment date'; return; end if;
  if p_new_repl_date >= p_lastrun_cutoff then
    p_res_msg := 'The replenishment date must be before the cut-off ' || to_char(p_lastrun_cutoff, 'YYYY-MM-DD HH24:MI:SS'); return;
  end if;
  select max(lastrun_cutoff) into v_prev from ej_runs where term_id = p_term_id and lastrun_cutoff < p_lastrun_cutoff;
  if v_prev is not null and p_new_repl_date < v_prev - interval '1 day' then
    p_res_msg := 'The replenishment date is before the previous run of the ATM'; return;
  end if;
  update ej_runs set lastrun_replenishment = p_new_repl_date, updated_by = p_current_uid, updated_on = now() where run_id = v_run_id;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;
