create schema if not exists atm_summary_viewer;

-- The replenishments of a day (p_repl_date yyMMdd) and record type ('009' Dispense, '030' Deposit; null: both)
-- counted by match status (record_status), by cash status (recon_status), and by EJ / GL status.
create or replace function atm_summary_viewer.get_atm_summary_by_match(p_current_uid numeric, p_repl_date varchar,
  p_repl_type varchar, p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  if coalesce(p_repl_date, '') !~ '^\d{6}$' then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Please enter the replenishment date';
    open p_output for select null::varchar as status where false; return;
  end if;
  open p_output for
    select s.status_code as status, s.status_desc, count(r.rid) as atm_count,
      coalesce(sum(r.opening_balance), 0) as opening_balance, coalesce(sum(r.closing_balance), 0) as closing_balance,
      coalesce(sum(r.amount_dispensed), 0) as amount_dispensed
    from atm_repl_match_status s
      join atm_repl_details r on r.record_status = s.status_code and r.repl_date = to_date(p_repl_date, 'YYMMDD')
        and (p_repl_type is null or r.record_type = p_repl_type)
    group by s.status_code, s.status_desc order by s.status_code;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

create or replace function atm_summary_viewer.get_atm_summary_by_overage(p_current_uid numeric, p_repl_date varchar,
  p_repl_type varchar, p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  if coalesce(p_repl_date, '') !~ '^\d{6}$' then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Please enter the replenishment date';
    open p_output for select null::varchar as status where false; return;
  end if;
  open p_output for
    select s.status_code as status, s.status_desc, count(r.rid) as atm_count,
      coalesce(sum(r.opening_balance), 0) as opening_balance, coalesce(sum(r.closing_balance), 0) as closing_balance,
      coalesce(sum(r.amount_dispensed), 0) as amount_dispensed
    from atm_repl_recon_status s
      join atm_repl_details r on r.recon_status = s.status_code and r.repl_date = to_date(p_repl_date, 'YYMMDD')
        and (p_repl_type is null or r.record_type = p_repl_type)
    group by s.status_code, s.status_desc order by s.status_code;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

-- 1 active ATMs, 2 replenished, 3 EJ available GL missing, 4 EJ missing GL available, 5 GL manual entry approved
create or replace function atm_summary_viewer.get_atm_summary(p_current_uid numeric, p_repl_date varchar,
  p_repl_type varchar, p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
declare
  d date;
begin
  if coalesce(p_repl_date, '') !~ '^\d{6}$' then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Please enter the replenishment date';
    open p_output for select null::varchar as status where false; return;
  end if;
  d := to_date(p_repl_date, 'YYMMDD');
  open p_output for
    select '1'::varchar as status, 'Active ATMs'::varchar as status_desc,
      (select count(*) from atm_data_table where status = 1 and (p_repl_type is null or type_code = p_repl_type)) as atm_count
    union all
    select '2', 'Replenished ATMs', count(*) from atm_repl_details
      where repl_date = d and (p_repl_type is null or record_type = p_repl_type)
    union all
    select '3', 'EJ Available, GL Missing', count(*) from atm_repl_details
      where repl_date = d and (p_repl_type is null or record_type = p_repl_type) and ej_flag = 'Y' and gl_flag = 'N'
    union all
    select '4', 'EJ Missing, GL Available', count(*) from atm_repl_details
      where repl_date = d and (p_repl_type is null or record_type = p_repl_type) and ej_flag = 'N' and gl_flag = 'Y'
    union all
    select '5', 'GL Manual Entry Approved', count(*) from atm_repl_details
      where repl_date = d and (p_repl_type is null or record_type = p_repl_type) and gl_manual_status = 'A';
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

-- One page of the ATMs of a day in one of the lists above (p_list: match, overage, active, replenished, ej_gl_miss,
-- ej_miss_gl, gl_approved), with their replenishment; ROW_COUNT is the size of the whole list.
create or replace function atm_summary_viewer.atm_list(p_list varchar, p_status varchar, p_repl_date varchar, p_repl_type varchar,
  p_page_size numeric, p_page_num numeric, out p_total_pages numeric, out p_output refcursor)
language plpgsql as $$
declare
  v_size numeric := greatest(coalesce(p_page_size, 10), 1);
  v_offset numeric := (greatest(coalesce(p_page_num, 1), 1) - 1) * greatest(coalesce(p_page_size, 10), 1);
  d date := to_date(p_repl_date, 'YYMMDD');
begin
  if p_list = 'active' then
    select ceil(count(*) / v_size) into p_total_pages from atm_data_table
      where status = 1 and (p_repl_type is null or type_code = p_repl_type);
    open p_output for
      select a.term_id as terminal_id, t.type_name as rec_type, null::varchar as prev_repl_date, null::varchar as prev_repl_time,
        null::varchar as repl_date, null::varchar as repl_time, null::numeric as amount_dispensed,
        null::numeric as opening_balance, null::numeric as closing_balance, count(*) over () as row_count,
        b.en_branch as status_desc, null::varchar as repl_curr
      from atm_data_table a left join atm_types t on t.type_code = a.type_code left join branch_info b on b.branch_code = a.branch_code
      where a.status = 1 and (p_repl_type is null or a.type_code = p_repl_type)
      order by a.term_id limit v_size offset v_offset;
    return;
  end if;
  select ceil(count(*) / v_size) into p_total_pages from atm_repl_details r
    where r.repl_date = d and (p_repl_type is null or r.record_type = p_repl_type)
      and case p_list when 'match' then r.record_status = p_status when 'overage' then r.recon_status = p_status
        when 'ej_gl_miss' then r.ej_flag = 'Y' and r.gl_flag = 'N' when 'ej_miss_gl' then r.ej_flag = 'N' and r.gl_flag = 'Y'
        when 'gl_approved' then r.gl_manual_status = 'A' else true end;
  open p_output for
    select r.terminal_id, t.type_name as rec_type, to_char(r.prev_repl_date, 'DD-MM-YYYY') as prev_repl_date, r.prev_repl_time,
      to_char(r.repl_date, 'DD-MM-YYYY') as repl_date, r.repl_time, r.amount_dispensed, r.opening_balance, r.closing_balance,
      count(*) over () as row_count, coalesce(m.status_desc, '') || ' / ' || coalesce(c.status_desc, '') as status_desc, r.repl_curr
    from atm_repl_details r
      left join atm_types t on t.type_code = r.record_type
      left join atm_repl_match_status m on m.status_code = r.record_status
      left join atm_repl_recon_status c on c.status_code = r.recon_status
    where r.repl_date = d and (p_repl_type is null or r.record_type = p_repl_type)
      and case p_list when 'match' then r.record_status = p_status when 'overage' then r.recon_status = p_status
        when 'ej_gl_miss' then r.ej_flag = 'Y' and r.gl_flag = 'N' when 'ej_miss_gl' then r.ej_flag = 'N' and r.gl_flag = 'Y'
        when 'gl_approved' then r.gl_manual_status = 'A' else true end
    order by r.terminal_id limit v_size offset v_offset;
end $$;

create or replace function atm_summary_viewer.get_atm_list_by_match(p_current_uid numeric, p_repl_date varchar, p_repl_type varchar,
  p_record_status varchar, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  select l.p_total_pages, l.p_output into p_total_pages, p_output
    from atm_summary_viewer.atm_list('match', p_record_status, p_repl_date, p_repl_type, p_page_size, p_page_num) l;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

create or replace function atm_summary_viewer.get_atm_list_by_overage(p_current_uid numeric, p_repl_date varchar, p_repl_type varchar,
  p_recon_status varchar, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  select l.p_total_pages, l.p_output into p_total_pages, p_output
    from atm_summary_viewer.atm_list('overage', p_recon_status, p_repl_date, p_repl_type, p_page_size, p_page_num) l;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

create or replace function atm_summary_viewer.get_active_atm_list(p_current_uid numeric, p_repl_date varchar, p_repl_type varchar,
  p_recon_status varchar, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  select l.p_total_pages, l.p_output into p_total_pages, p_output
    from atm_summary_viewer.atm_list('active', p_recon_status, p_repl_date, p_repl_type, p_page_size, p_page_num) l;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

create or replace function atm_summary_viewer.get_replenished_atm_list(p_current_uid numeric, p_repl_date varchar, p_repl_type varchar,
  p_recon_status varchar, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  select l.p_total_pages, l.p_output into p_total_pages, p_output
    from atm_summary_viewer.atm_list('replenished', p_recon_status, p_repl_date, p_repl_type, p_page_size, p_page_num) l;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

create or replace function atm_summary_viewer.get_atm_ej_avl_gl_miss(p_current_uid numeric, p_repl_date varchar, p_repl_type varchar,
  p_recon_status varchar, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  select l.p_total_pages, l.p_output into p_total_pages, p_output
    from atm_summary_viewer.atm_list('ej_gl_miss', p_recon_status, p_repl_date, p_repl_type, p_page_size, p_page_num) l;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

create or replace function atm_summary_viewer.get_atm_ej_miss_gl_avl(p_current_uid numeric, p_repl_date varchar, p_repl_type varchar,
  p_recon_status varchar, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  select l.p_total_pages, l.p_output into p_total_pages, p_output
    from atm_summary_viewer.atm_list('ej_miss_gl', p_recon_status, p_repl_date, p_repl_type, p_page_size, p_page_num) l;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

create or replace function atm_summary_viewer.get_atm_gl_entry_approved(p_current_uid numeric, p_repl_date varchar, p_repl_type varchar,
  p_recon_status varchar, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  select l.p_total_pages, l.p_output into p_total_pages, p_output
    from atm_summary_viewer.atm_list('gl_approved', p_recon_status, p_repl_date, p_repl_type, p_page_size, p_page_num) l;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;
