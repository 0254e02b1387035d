create schema if not exists atm_dep_replenishment_editor;

-- deposit ATMs (record type 030): the same replenishments as ATM_REPLENISHMENT_EDITOR's, whose helpers these use

create or replace function atm_dep_replenishment_editor.get_atm_replenishments(p_current_uid numeric, p_atm_num varchar,
  p_prev_repl_date varchar, p_prev_repl_time varchar, p_repl_date varchar, p_repl_time varchar, p_page_size numeric,
  p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  select s.p_output, s.p_total_pages into p_output, p_total_pages from atm_replenishment_editor.search('030', p_atm_num,
    p_prev_repl_date, p_prev_repl_time, p_repl_date, p_repl_time, p_page_size, p_page_num) s;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

create or replace function atm_dep_replenishment_editor.get_repl_by_id(p_rid varchar, p_lang varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select * from atm_replenishment_editor.repl_v where rid = p_rid::numeric and record_type = '030';
end $$;

create or replace function atm_dep_replenishment_editor.get_replinfo_ejmissing(p_current_uid numeric, p_atm_num varchar,
  p_repl_date varchar, p_repl_time varchar, p_repl_cur varchar, p_atm_type varchar, p_openbal varchar, p_closebal varchar,
  p_lang varchar, out p_output refcursor)
language plpgsql as $$
declare v_rid numeric;
begin
  v_rid := atm_replenishment_editor.ejmissing('030', p_current_uid, p_atm_num, p_repl_date, p_repl_time, p_repl_cur, p_openbal, p_closebal);
  open p_output for select * from atm_replenishment_editor.repl_v where rid = v_rid;
end $$;

create or replace function atm_dep_replenishment_editor.add_atm_replenishment(p_current_uid numeric, p_rid varchar,
  p_branch_code varchar, p_atm_num varchar, p_prev_repl_date varchar, p_prev_repl_time varchar, p_repl_date varchar,
  p_repl_time varchar, p_b24_prepl_date varchar, p_b24_prepl_time varchar, p_b24_repl_date varchar, p_b24_repl_time varchar,
  p_repl_cur varchar, p_amt_disp numeric, p_amt_frm_vault numeric, p_amt_to_vault numeric, p_record_status varchar,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  select x.p_res_code, x.p_res_type, x.p_res_msg into p_res_code, p_res_type, p_res_msg
    from atm_replenishment_editor.add('030', p_current_uid, p_rid, p_branch_code, p_atm_num, p_prev_repl_date, p_prev_repl_time,
      p_repl_date, p_repl_time, p_b24_prepl_date, p_b24_prepl_time, p_b24_repl_date, p_b24_repl_time, p_repl_cur, p_amt_disp,
      p_amt_frm_vault, p_amt_to_vault, p_record_status) x;
end $$;

create or replace function atm_dep_replenishment_editor.update_atm_replenishment(p_current_uid numeric, p_rid varchar,
  p_prev_repl_date varchar, p_prev_repl_time varchar, p_repl_date varchar, p_repl_time varchar, p_b24_prepl_date varchar,
  p_b24_prepl_time varchar, p_b24_repl_date varchar, p_b24_repl_time varchar, p_amt_disp numeric, p_record_status varchar,
  p_open_bal numeric, p_close_bal numeric, p_error_desc varchar, p_reason varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if not exists (select 1 from atm_repl_details where rid = p_rid::numeric and record_type = '030') then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Replenishment not found'; return;
  end if;
  select x.p_res_code, x.p_res_type, x.p_res_msg into p_res_code, p_res_type, p_res_msg
    from atm_replenishment_editor.update_atm_replenishment(p_current_uid, p_rid, p_prev_repl_date, p_prev_repl_time, p_repl_date,
      p_repl_time, p_b24_prepl_date, p_b24_prepl_time, p_b24_repl_date, p_b24_repl_time, p_amt_disp, p_record_status,
      p_open_bal, p_close_bal, p_error_desc, p_reason, p_lang) x;
end $$;
