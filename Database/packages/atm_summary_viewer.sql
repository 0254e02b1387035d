create schema if not exists atm_summary_viewer;

-- the replenishments that count: one re-entered as new on Repl_1/Repl_2 is superseded (status_code 090) by its new row
create or replace view atm_summary_viewer.repl_current as
  select * from atm_repl_details where coalesce(status_code, '') <> '090';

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
      join atm_summary_viewer.repl_current r on r.record_status = s.status_code and r.repl_date = to_date(p_repl_date, 'YYMMDD')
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
      join atm_summary_viewer.repl_current r on r.recon_status = s.status_code and r.repl_date = to_date(p_repl_date, 'YYMMDD')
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
    select '2', 'Replenished ATMs', count(*) from atm_summary_viewer.repl_current
      where repl_date = d and (p_repl_type is null or record_type = p_repl_type)
    union all
    select '3', 'EJ Available, GL Missing', count(*) from atm_summary_viewer.repl_current
      where repl_date = d and (p_repl_type is null or record_type = p_repl_type) and ej_flag = 'Y' and gl_flag = 'N'
    union all
    select '4', 'EJ Missing, GL Available', count(*) from atm_summary_viewer.repl_current
      where repl_date = d and (p_repl_type is null or record_type = p_repl_type) and ej_flag = 'N' and gl_flag = 'Y'
    union all
    select '5', 'GL Manual Entry Approved', count(*) from atm_summary_viewer.repl_current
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
  select ceil(count(*) / v_size) into p_total_pages from atm_summary_viewer.repl_current r
    where r.repl_date = d and (p_repl_type is null or r.record_type = p_repl_type)
      and case p_list when 'match' then r.record_status = p_status when 'overage' then r.recon_status = p_status
        when 'ej_gl_miss' then r.ej_flag = 'Y' and r.gl_flag = 'N' when 'ej_miss_gl' then r.ej_flag = 'N' and r.gl_flag = 'Y'
        when 'gl_approved' then r.gl_manual_status = 'A' else true end;
  open p_output for
    select r.terminal_id, t.type_name as rec_type, to_char(r.prev_repl_date, 'DD-MM-YYYY') as prev_repl_date, r.prev_repl_time,
      to_char(r.repl_date, 'DD-MM-YYYY') as repl_date, r.repl_time, r.amount_dispensed, r.opening_balance, r.closing_balance,
      count(*) over () as row_count, coalesce(m.status_desc, '') || ' / ' || coalesce(c.status_desc, '') as status_desc, r.repl_curr
    from atm_summary_viewer.repl_current r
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

-- manual (BaNCS) GL entries of replenishments and the GL entries of their differences

-- a manual GL entry of a replenishment, pre-approved: it waits for a checker on ManualGLEntry.aspx
create or replace function atm_summary_viewer.add_manual_gl_entry(p_current_uid numeric, p_atm_num varchar, p_repl_date varchar,
  p_repl_time varchar, p_atm_type varchar, p_repl_cur numeric, p_gl_account varchar, p_opening_balance numeric,
  p_closing_balance numeric, p_lang varchar, p_rid varchar default null, p_retractamt numeric default null,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare a atm_data_table%rowtype;
begin
  p_res_code := 1; p_res_type := 'E';
  select * into a from atm_data_table where atm_number = p_atm_num;
  if a.atm_number is null then p_res_msg := 'ATM ' || coalesce(p_atm_num, '') || ' is not defined'; return; end if;
  if a.type_code <> p_atm_type then
    p_res_msg := 'ATM ' || p_atm_num || ' is not a ' || (select type_name from atm_types where type_code = p_atm_type) || ' ATM';
    return;
  end if;
  if exists (select 1 from banc_atm_repl_data where atm_no = p_atm_num and atm_type = p_atm_type
      and repl_date = atm_replenishment_editor.to_d(p_repl_date) and rec_status in ('007', '002')) then
    p_res_msg := 'A manual GL entry of ATM ' || p_atm_num || ' for this date is already pending or approved';
    return;
  end if;
  insert into banc_atm_repl_data (rid, atm_no, atm_type, repl_date, repl_time, spot_time, repl_cur, gl_account, opening_balance,
      closing_balance, retract_amt, rec_status, created_by)
    values (nullif(p_rid, '')::numeric, p_atm_num, p_atm_type, atm_replenishment_editor.to_d(p_repl_date),
      atm_replenishment_editor.to_t(p_repl_time), to_char(now(), 'HH24MISS'), p_repl_cur, p_gl_account, p_opening_balance,
      p_closing_balance, p_retractamt, '007', p_current_uid);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

-- the manual GL entries, by replenishment date, ATM type, ATM number and status
create or replace function atm_summary_viewer.search_atm_banc_rep(p_current_uid numeric, p_repl_date varchar, p_repl_type varchar,
  p_atm_no varchar, p_rec_status varchar, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
declare n numeric;
begin
  select count(*) into n from banc_atm_repl_data b
    where (atm_replenishment_editor.to_d(p_repl_date) is null or b.repl_date = atm_replenishment_editor.to_d(p_repl_date))
      and (coalesce(p_repl_type, '') = '' or b.atm_type = p_repl_type)
      and (coalesce(p_atm_no, '') = '' or b.atm_no like '%' || p_atm_no || '%')
      and (coalesce(p_rec_status, '') = '' or b.rec_status = p_rec_status);
  p_total_pages := ceil(n / p_page_size);
  open p_output for select b.bard_id, b.atm_no as atm_num, a.term_id as terminal_id, t.type_name as atm_type,
      br.en_branch as branch, to_char(b.repl_date, 'DD-MM-YYYY') as repl_date,
      atm_replenishment_editor.show_t(b.repl_time) as repl_time, atm_replenishment_editor.show_t(b.spot_time) as spot_time,
      c.curr_name as repl_currency, s.status_desc as rec_status, b.gl_account,
      b.atm_no, to_char(b.repl_date, 'YYMMDD') as ori_repl_date, b.rec_status as status_code, b.atm_type as atm_type_code,
      b.repl_cur as repl_cur_id, b.retract_amt as remarks
    from banc_atm_repl_data b
      left join atm_data_table a on a.atm_number = b.atm_no
      left join branch_info br on br.branch_code = a.branch_code
      left join atm_types t on t.type_code = b.atm_type
      left join currency_lkp c on c.curr_code = b.repl_cur
      left join banc_repl_status s on s.status_code = b.rec_status
    where (atm_replenishment_editor.to_d(p_repl_date) is null or b.repl_date = atm_replenishment_editor.to_d(p_repl_date))
      and (coalesce(p_repl_type, '') = '' or b.atm_type = p_repl_type)
      and (coalesce(p_atm_no, '') = '' or b.atm_no like '%' || p_atm_no || '%')
      and (coalesce(p_rec_status, '') = '' or b.rec_status = p_rec_status)
    order by b.repl_date desc, b.atm_no, b.bard_id
    limit p_page_size offset (p_page_num - 1) * p_page_size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

-- the balances of an ATM's replenishment: the manual GL entry's, else the replenishment's own
create or replace function atm_summary_viewer.get_opening_closing_amt(p_atm_no varchar, p_repl_date varchar, p_atm_type varchar,
  out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select
    coalesce((select b.opening_balance from banc_atm_repl_data b where b.atm_no = p_atm_no and b.atm_type = p_atm_type
        and b.repl_date = atm_replenishment_editor.to_d(p_repl_date) order by (b.rec_status = '007') desc, b.bard_id desc limit 1),
      (select r.opening_balance from atm_repl_details r where r.terminal_id like '%' || p_atm_no and r.record_type = p_atm_type
        and r.repl_date = atm_replenishment_editor.to_d(p_repl_date) order by r.rid desc limit 1)) as v_opening_balance,
    coalesce((select b.closing_balance from banc_atm_repl_data b where b.atm_no = p_atm_no and b.atm_type = p_atm_type
        and b.repl_date = atm_replenishment_editor.to_d(p_repl_date) order by (b.rec_status = '007') desc, b.bard_id desc limit 1),
      (select r.closing_balance from atm_repl_details r where r.terminal_id like '%' || p_atm_no and r.record_type = p_atm_type
        and r.repl_date = atm_replenishment_editor.to_d(p_repl_date) order by r.rid desc limit 1)) as v_closing_balance;
end $$;

-- the checker approves a pre-approved manual GL entry; the replenishment is marked as having an approved manual entry
create or replace function atm_summary_viewer.approve_banc_atm_rep(p_current_uid numeric, p_atm_no varchar, p_repl_date varchar,
  p_repl_time varchar, p_atm_type varchar, p_repl_cur varchar, p_gl_acct varchar, p_status varchar, p_opening_balance numeric,
  p_closing_balance numeric, p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare b banc_atm_repl_data%rowtype;
begin
  p_res_code := 1; p_res_type := 'E';
  select * into b from banc_atm_repl_data where atm_no = p_atm_no and atm_type = p_atm_type
      and repl_date = atm_replenishment_editor.to_d(p_repl_date) and rec_status = p_status
    order by (repl_time = atm_replenishment_editor.to_t(p_repl_time)) desc, bard_id desc limit 1;
  if b.bard_id is null then p_res_msg := 'Manual GL entry not found'; return; end if;
  if b.rec_status <> '007' then
    p_res_msg := case b.rec_status when '002' then 'Already Approved' when '003' then 'Rejected Entry can''t be Approved'
      when '004' then 'Ignored Entry can''t be Approved' else 'Only Pre-Approved Entry can be Approved' end;
    return;
  end if;
  update banc_atm_repl_data set rec_status = '002', gl_account = coalesce(nullif(p_gl_acct, ''), gl_account),
      opening_balance = coalesce(p_opening_balance, opening_balance), closing_balance = coalesce(p_closing_balance, closing_balance),
      checked_by = p_current_uid, check_date = now()
    where bard_id = b.bard_id;
  update atm_summary_viewer.repl_current set gl_manual_status = 'A', gl_flag = 'Y'
    where terminal_id like '%' || p_atm_no and record_type = p_atm_type and repl_date = b.repl_date;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

create or replace function atm_summary_viewer.reject_banc_atm_rep(p_current_uid numeric, p_bard_id numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v_status varchar;
begin
  p_res_code := 1; p_res_type := 'E';
  select rec_status into v_status from banc_atm_repl_data where bard_id = p_bard_id;
  if v_status is null then p_res_msg := 'Manual GL entry not found'; return; end if;
  if v_status <> '007' then p_res_msg := 'Only Pre-Approved Entry can be Rejected'; return; end if;
  update banc_atm_repl_data set rec_status = '003', checked_by = p_current_uid, check_date = now() where bard_id = p_bard_id;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

-- an auto-entered GL entry the checker chooses to ignore
create or replace function atm_summary_viewer.ignore_gl_entry(p_current_uid numeric, p_bard_id numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v_status varchar;
begin
  p_res_code := 1; p_res_type := 'E';
  select rec_status into v_status from banc_atm_repl_data where bard_id = p_bard_id;
  if v_status is null then p_res_msg := 'Manual GL entry not found'; return; end if;
  if v_status <> '001' then p_res_msg := 'Only Auto-Entered Entry can be Ignored'; return; end if;
  update banc_atm_repl_data set rec_status = '004', checked_by = p_current_uid, check_date = now() where bard_id = p_bard_id;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

-- the GL entry of a replenishment's difference (p_accttype 1 overage, 2 shortage; p_subaccttype the shortage's type):
-- the entry made already (a GL entry of ch_type 5, recon_ref 'RPL' || rid, which GLPosting.aspx approves and posts),
-- or the one to make. p_res 'Successful' when one can be made.
create or replace function atm_summary_viewer.getatmrepl_gl(p_rid numeric, p_accttype numeric, p_subaccttype numeric,
  out p_res varchar, out p_output refcursor)
language plpgsql as $$
declare v atm_replenishment_editor.repl_v%rowtype; a atm_data_table%rowtype; v_gpe numeric; v_posted numeric;
        v_settle varchar; v_desc varchar;
begin
  select gpe_code, posted into v_gpe, v_posted from gl_posting_entries where ch_type = 5 and recon_ref = 'RPL' || p_rid
    order by gpe_code desc limit 1;
  if v_gpe is not null then
    p_res := case when v_posted = 1 then 'GL Entry already created and posted' else 'GL Entry already created' end;
    open p_output for select to_char(g.created_on, 'DD-MM-YYYY HH24:MI') as gl_created_date,
        to_char(g.gl_date, 'DD-MM-YYYY') as posting_for_repldate, g.account as acct_number, g.settle_acct as settle_account,
        case when g.gl_type = 'ATM Overage' then 'DR' else 'CR' end as txn_type,
        coalesce(u.user_name, '') as approved, coalesce(to_char(g.approved_on, 'DD-MM-YYYY'), '') as approve_date,
        g.amount as gl_tran_amt, g.gl_desc, case when g.posted = 1 then 'Y' else 'N' end as posted, g.gpe_code, g.atm_no
      from gl_posting_entries g left join sec_users u on u.uid = g.approved_by where g.gpe_code = v_gpe;
    return;
  end if;
  select * into v from atm_replenishment_editor.repl_v where rid = p_rid;
  select * into a from atm_data_table where term_id = v.terminal_id;
  if p_accttype = 1 then
    v_settle := case when v.record_type = '030' then a.overage_dep_acct_number else a.overage_acct_number end;
    v_desc := 'ATM ' || a.atm_number || ' overage, replenishment of ' || v.replenishment_date;
  elsif p_accttype = 2 then
    v_settle := case when v.record_type = '030' then a.shortage_dep_acct_number else a.shortage_acct_number end;
    v_desc := 'ATM ' || a.atm_number || case p_subaccttype when 1 then ' customer' when 2 then ' cash in transit' else '' end
      || ' shortage, replenishment of ' || v.replenishment_date;
  end if;
  if v.rid is null then p_res := 'Replenishment not found';
  elsif p_accttype is null or coalesce(v.overall_atm_diff, 0) = 0 then p_res := 'No difference to post';
  elsif (p_accttype = 1) <> (v.overall_atm_diff > 0) then p_res := 'The difference is not a' || case when p_accttype = 1 then 'n overage' else ' shortage' end;
  elsif p_accttype = 2 and coalesce(p_subaccttype, 0) not in (1, 2) then p_res := 'Please Select Shortage Type';
  else p_res := 'Successful';
  end if;
  open p_output for select '' as gl_created_date, v.replenishment_date as posting_for_repldate, v.acct_number,
      v_settle as settle_account, case when p_accttype = 1 then 'DR' when p_accttype = 2 then 'CR' else '' end as txn_type,
      '' as approved, '' as approve_date, abs(coalesce(v.overall_atm_diff, 0)) as gl_tran_amt, v_desc as gl_desc,
      'N' as posted, null::numeric as gpe_code, a.atm_number as atm_no;
end $$;

-- makes the GL entry of a replenishment's difference (answers 'Sucessful', the spelling its callers check)
create or replace function atm_summary_viewer.generategl_replentry(p_current_uid numeric, p_rid numeric, p_atm_number varchar,
  posting_for_repldate varchar, acct_number varchar, settle_account varchar, gl_tran_amt numeric, gl_desc varchar,
  out p_res varchar)
language plpgsql as $$
declare v atm_replenishment_editor.repl_v%rowtype;
begin
  select * into v from atm_replenishment_editor.repl_v where rid = p_rid;
  if v.rid is null then p_res := 'Replenishment not found'; return; end if;
  if exists (select 1 from gl_posting_entries where ch_type = 5 and recon_ref = 'RPL' || p_rid) then
    p_res := 'GL Entry already created'; return;
  end if;
  if coalesce(gl_tran_amt, 0) <= 0 then p_res := 'No difference to post'; return; end if;
  if coalesce(settle_account, '') = '' or coalesce(acct_number, '') = '' then p_res := 'GL account not defined for the ATM'; return; end if;
  insert into gl_posting_entries (ch_type, currency, branch, atm_no, atm_type, term_id, gl_date, recon_ref, account, settle_acct,
      gl_type, amount, sar_amount, gl_desc, created_by)
    values (5, v.replenishment_currency, v.branch_code, p_atm_number, v.record_type, v.terminal_id,
      atm_replenishment_editor.to_d(posting_for_repldate), 'RPL' || p_rid, acct_number, settle_account,
      case when v.overall_atm_diff > 0 then 'ATM Overage' else 'ATM Shortage' end, gl_tran_amt,
      case when v.replenishment_currency = 'SAR' then gl_tran_amt end, gl_desc, p_current_uid);
  p_res := 'Sucessful';
end $$;

create or replace function atm_summary_viewer.del_atmreplgl(p_gpe_code numeric, out p_res varchar)
language plpgsql as $$
declare v_posted numeric;
begin
  select posted into v_posted from gl_posting_entries where gpe_code = p_gpe_code and recon_ref like 'RPL%';
  if not found then p_res := 'GL Entry not found'; return; end if;
  if v_posted = 1 then p_res := 'Posted GL Entry can''t be Deleted'; return; end if;
  delete from gl_posting_entries where gpe_code = p_gpe_code;
  p_res := 'Successful';
end $$;
