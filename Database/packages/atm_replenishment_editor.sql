create schema if not exists atm_replenishment_editor;

-- text helpers: the pages send dates as yyMMdd and times as HH:MM[:SS] or HHMM[SS]; they show dates as dd-MM-yyyy
-- (the DatePicker's form) and times as HH:MM:SS (the form their save checks: 8 characters)
create or replace function atm_replenishment_editor.to_d(p varchar) returns date language sql immutable as
$$ select case when coalesce(p, '') = '' then null else to_date(p, 'YYMMDD') end $$;

create or replace function atm_replenishment_editor.to_t(p varchar) returns varchar language sql immutable as
$$ select nullif(replace(coalesce(p, ''), ':', ''), '') $$;

create or replace function atm_replenishment_editor.show_t(p varchar) returns varchar language sql immutable as
$$ select case when coalesce(p, '') = '' then '' else substr(p, 1, 2) || ':' || substr(p, 3, 2) || ':' ||
  coalesce(nullif(substr(p, 5, 2), ''), '00') end $$;

-- a date and an HHMM[SS] time as a timestamp (no date: null)
create or replace function atm_replenishment_editor.to_ts(d date, t varchar) returns timestamp language sql immutable as
$$ select d + make_interval(hours => coalesce(nullif(substr(coalesce(t, ''), 1, 2), '')::int, 0),
  mins => coalesce(nullif(substr(coalesce(t, ''), 3, 2), '')::int, 0),
  secs => coalesce(nullif(substr(coalesce(t, ''), 5, 2), '')::int, 0)) $$;

-- a replenishment as the pages read it: the differences, the recon result and the display forms
create or replace view atm_replenishment_editor.repl_v as
select r.rid, r.terminal_id, r.record_type,
  coalesce(r.branch_code, a.branch_code) as branch_code,
  coalesce(r.acct_number, case when r.record_type = '030' then a.cash_dep_acct_number else a.cash_acct_number end) as acct_number,
  to_char(r.prev_repl_date, 'DD-MM-YYYY') as prev_replenishment_date,
  atm_replenishment_editor.show_t(r.prev_repl_time) as prev_replenishment_time,
  to_char(r.repl_date, 'DD-MM-YYYY') as replenishment_date,
  atm_replenishment_editor.show_t(r.repl_time) as replenishment_time,
  r.repl_curr as replenishment_currency, c.curr_code as repl_curr,
  r.amount_dispensed, r.amount_frm_vault, r.amount_to_vault,
  coalesce(r.status_code, '001') as status_code, s.status_desc,
  to_char(r.create_date, 'DD-MM-YYYY') as record_date,
  r.opening_balance, r.closing_balance,
  r.disp_a, r.disp_b, r.disp_c, r.disp_d, r.disp_e,
  r.tot_disp_a, r.tot_disp_b, r.tot_disp_c, r.tot_disp_d, r.tot_disp_e, r.gl_ret_amt,
  coalesce(r.gl_amount_dispensed, r.amount_dispensed) - r.amount_dispensed as gl_atm_difference,
  r.amount_dispensed - r.sw_amount_dispensed as ej_atm_difference,
  d.diff as overall_atm_diff,
  case when r.record_type = '030' then (r.closing_balance - r.opening_balance) - r.amount_dispensed
    else (r.opening_balance - r.closing_balance) - r.amount_dispensed end as ej_repl_difference,
  t.type_name as rec_type_code,
  to_char(r.verified_date, 'DD-MM-YYYY') as verified_date, atm_replenishment_editor.show_t(r.verified_time) as verified_time,
  r.sw_amount_dispensed, r.error_description,
  coalesce(r.gl_amount_dispensed, r.amount_dispensed) as gl_amount_dispensed,
  coalesce(r.modify_reason, '') as modify_reason, r.from_b24,
  case when r.ej_flag = 'N' then 'EJ Missing' else 'EJ Available' end as ej_print_flag,
  case when d.diff > 0 then 'Overage' when d.diff < 0 then 'Shortage' when d.diff = 0 then 'Balanced' else '' end as bancs_recon_result,
  r.b24_amount_dispensed, r.b24_amount_frm_vault, r.b24_amount_to_vault, r.b24_ret_amount,
  atm_replenishment_editor.show_t(r.b24_repl_time) as b24_rpl_time,
  atm_replenishment_editor.show_t(r.b24_p_repl_time) as b24_p_rpl_time,
  coalesce(u.user_name, r.created_by::varchar) as created_by,
  to_char(r.create_date, 'DD-MM-YYYY HH24:MI') as create_date,
  to_char(r.b24_repl_date, 'DD-MM-YYYY') as b24_rpl_date,
  to_char(r.b24_p_repl_date, 'DD-MM-YYYY') as b24_p_rpl_date,
  to_char(r.prev_repl_date, 'YYMMDD') as prev_repl_date, to_char(r.repl_date, 'YYMMDD') as repl_date,
  coalesce(r.prev_repl_time, '') as prev_repl_time, coalesce(r.repl_time, '') as repl_time,
  r.repl_date as repl_day, r.prev_repl_date as prev_repl_day, r.repl_time as repl_hhmm, r.prev_repl_time as prev_repl_hhmm
from atm_repl_details r
  cross join lateral (select case when r.record_type = '030'
      then (r.closing_balance - r.opening_balance) - coalesce(r.gl_amount_dispensed, r.amount_dispensed)
      else (r.opening_balance - r.closing_balance) - coalesce(r.gl_amount_dispensed, r.amount_dispensed) end as diff) d
  left join atm_data_table a on a.term_id = r.terminal_id
  left join currency_lkp c on c.curr_name = r.repl_curr
  left join atm_repl_status s on s.status_code = coalesce(r.status_code, '001')
  left join atm_types t on t.type_code = r.record_type
  left join sec_users u on u.uid = r.created_by;

-- the recon result of a replenishment's balances: 1 balanced, 2 overage, 3 shortage (atm_repl_recon_status)
create or replace function atm_replenishment_editor.recon_of(p_rid numeric) returns void language sql as $$
  update atm_repl_details r set recon_status = case when v.overall_atm_diff > 0 then '2' when v.overall_atm_diff < 0 then '3'
    when v.overall_atm_diff = 0 then '1' else r.recon_status end
  from atm_replenishment_editor.repl_v v where v.rid = r.rid and r.rid = p_rid $$;

-- the search (Repl_1 and, through p_record_type, Repl_2)
create or replace function atm_replenishment_editor.search(p_record_type varchar, p_atm_num varchar, p_prev_repl_date varchar,
  p_prev_repl_time varchar, p_repl_date varchar, p_repl_time varchar, p_page_size numeric, p_page_num numeric,
  out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
declare n numeric;
begin
  select count(*) into n from atm_replenishment_editor.repl_v v
    where v.record_type = p_record_type
      and v.terminal_id like '%' || coalesce(p_atm_num, '')
      and (atm_replenishment_editor.to_d(p_prev_repl_date) is null or v.prev_repl_day = atm_replenishment_editor.to_d(p_prev_repl_date))
      and (atm_replenishment_editor.to_t(p_prev_repl_time) is null or v.prev_repl_hhmm = left(atm_replenishment_editor.to_t(p_prev_repl_time), 4))
      and (atm_replenishment_editor.to_d(p_repl_date) is null or v.repl_day = atm_replenishment_editor.to_d(p_repl_date))
      and (atm_replenishment_editor.to_t(p_repl_time) is null or v.repl_hhmm = left(atm_replenishment_editor.to_t(p_repl_time), 4));
  p_total_pages := ceil(n / p_page_size);
  open p_output for select v.rid, v.terminal_id, v.prev_replenishment_date, v.prev_replenishment_time, v.replenishment_date,
      v.replenishment_time, v.acct_number, v.replenishment_currency, v.opening_balance, v.closing_balance,
      v.gl_amount_dispensed, v.overall_atm_diff, v.bancs_recon_result, v.status_desc
    from atm_replenishment_editor.repl_v v
    where v.record_type = p_record_type
      and v.terminal_id like '%' || coalesce(p_atm_num, '')
      and (atm_replenishment_editor.to_d(p_prev_repl_date) is null or v.prev_repl_day = atm_replenishment_editor.to_d(p_prev_repl_date))
      and (atm_replenishment_editor.to_t(p_prev_repl_time) is null or v.prev_repl_hhmm = left(atm_replenishment_editor.to_t(p_prev_repl_time), 4))
      and (atm_replenishment_editor.to_d(p_repl_date) is null or v.repl_day = atm_replenishment_editor.to_d(p_repl_date))
      and (atm_replenishment_editor.to_t(p_repl_time) is null or v.repl_hhmm = left(atm_replenishment_editor.to_t(p_repl_time), 4))
    order by v.repl_day desc, v.repl_hhmm desc, v.terminal_id, v.rid desc
    limit p_page_size offset (p_page_num - 1) * p_page_size;
end $$;

create or replace function atm_replenishment_editor.get_atm_replenishments(p_current_uid numeric, p_atm_num varchar,
  p_prev_repl_date varchar, p_prev_repl_time varchar, p_repl_date varchar, p_repl_time varchar, p_page_size numeric,
  p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  select s.p_output, s.p_total_pages into p_output, p_total_pages from atm_replenishment_editor.search('009', p_atm_num,
    p_prev_repl_date, p_prev_repl_time, p_repl_date, p_repl_time, p_page_size, p_page_num) s;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

create or replace function atm_replenishment_editor.get_repl_by_id(p_rid varchar, p_lang varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select * from atm_replenishment_editor.repl_v where rid = p_rid::numeric;
end $$;

-- the replenishment of an ATM whose EJ is missing (ATMCashReconS's "EJ Missing, GL Available" list): the row the GL side
-- made, or, when there is none, a new one from the GL's balances
create or replace function atm_replenishment_editor.ejmissing(p_record_type varchar, p_current_uid numeric, p_atm_num varchar,
  p_repl_date varchar, p_repl_time varchar, p_repl_cur varchar, p_openbal varchar, p_closebal varchar) returns numeric
language plpgsql as $$
declare v_rid numeric; a atm_data_table%rowtype;
begin
  select r.rid into v_rid from atm_repl_details r
    where r.terminal_id like '%' || p_atm_num and r.record_type = p_record_type
      and r.repl_date = atm_replenishment_editor.to_d(p_repl_date)
      and (atm_replenishment_editor.to_t(p_repl_time) is null or r.repl_time = left(atm_replenishment_editor.to_t(p_repl_time), 4))
    order by (r.ej_flag = 'N') desc, r.rid desc limit 1;
  if v_rid is null then
    select * into a from atm_data_table where atm_number = p_atm_num;
    if a.term_id is null then
      raise exception 'ATM % is not defined', p_atm_num;
    end if;
    insert into atm_repl_details (terminal_id, branch_code, record_type, repl_date, repl_time, repl_curr, opening_balance,
        closing_balance, record_status, ej_flag, gl_flag, status_code, acct_number, created_by)
      values (a.term_id, a.branch_code, p_record_type, atm_replenishment_editor.to_d(p_repl_date),
        left(atm_replenishment_editor.to_t(p_repl_time), 4), coalesce(nullif(p_repl_cur, ''), 'SAR'),
        nullif(replace(p_openbal, ',', ''), '')::numeric, nullif(replace(p_closebal, ',', ''), '')::numeric, '2', 'N', 'Y', '004',
        case when p_record_type = '030' then a.cash_dep_acct_number else a.cash_acct_number end, p_current_uid)
      returning rid into v_rid;
    perform atm_replenishment_editor.recon_of(v_rid);
  end if;
  return v_rid;
end $$;

create or replace function atm_replenishment_editor.get_replinfo_ejmissing(p_current_uid numeric, p_atm_num varchar,
  p_repl_date varchar, p_repl_time varchar, p_repl_cur varchar, p_atm_type varchar, p_openbal varchar, p_closebal varchar,
  p_lang varchar, out p_output refcursor)
language plpgsql as $$
declare v_rid numeric;
begin
  v_rid := atm_replenishment_editor.ejmissing('009', p_current_uid, p_atm_num, p_repl_date, p_repl_time, p_repl_cur, p_openbal, p_closebal);
  open p_output for select * from atm_replenishment_editor.repl_v where rid = v_rid;
end $$;

-- sums of one kind of transaction of a terminal between two moments (no moment: open)
create or replace function atm_replenishment_editor.txn_sum(p_terminal varchar, p_kind varchar, p_currency varchar,
  p_from timestamp, p_to timestamp) returns numeric language sql stable as $$
  select coalesce(sum(amount), 0) from atm_repl_txns
    where terminal_id like '%' || p_terminal and kind = p_kind and (p_currency is null or currency = p_currency)
      and (p_from is null or atm_replenishment_editor.to_ts(txn_date, txn_time) >= p_from)
      and (p_to is null or atm_replenishment_editor.to_ts(txn_date, txn_time) <= p_to) $$;

create or replace function atm_replenishment_editor.get_atm_diverted(p_atm_id varchar, p_pre_clear_date varchar,
  p_pre_clear_time varchar, p_msg_date varchar, p_msg_time varchar, out p_amount_sar numeric, out p_amount_usd numeric)
language plpgsql as $$
declare f timestamp := atm_replenishment_editor.to_ts(atm_replenishment_editor.to_d(p_pre_clear_date), atm_replenishment_editor.to_t(p_pre_clear_time));
        t timestamp := atm_replenishment_editor.to_ts(atm_replenishment_editor.to_d(p_msg_date), atm_replenishment_editor.to_t(p_msg_time));
begin
  p_amount_sar := atm_replenishment_editor.txn_sum(p_atm_id, 'DIVERTED', 'SAR', f, t);
  p_amount_usd := atm_replenishment_editor.txn_sum(p_atm_id, 'DIVERTED', 'USD', f, t);
end $$;

create or replace function atm_replenishment_editor.getdebitcreditfinacledropped(p_atm_id varchar, p_pre_clear_date varchar,
  p_pre_clear_time varchar, p_msg_date varchar, p_msg_time varchar, out p_credit numeric, out p_debit numeric, out p_nondrop numeric)
language plpgsql as $$
declare f timestamp := atm_replenishment_editor.to_ts(atm_replenishment_editor.to_d(p_pre_clear_date), atm_replenishment_editor.to_t(p_pre_clear_time));
        t timestamp := atm_replenishment_editor.to_ts(atm_replenishment_editor.to_d(p_msg_date), atm_replenishment_editor.to_t(p_msg_time));
begin
  p_credit := atm_replenishment_editor.txn_sum(p_atm_id, 'FIN_CR', null, f, t);
  p_debit := atm_replenishment_editor.txn_sum(p_atm_id, 'FIN_DR', null, f, t);
  p_nondrop := atm_replenishment_editor.txn_sum(p_atm_id, 'FIN_ND', null, f, t);
end $$;

-- a deposit ATM's rejected and retracted amounts over a replenishment's period
create or replace function atm_replenishment_editor.get_atm_ret_rej(p_atm_id varchar, p_pre_clear_date varchar,
  p_pre_clear_time varchar, p_msg_date varchar, p_msg_time varchar, out p_amount_rej numeric, out p_amount_ret numeric)
language plpgsql as $$
declare f timestamp := atm_replenishment_editor.to_ts(atm_replenishment_editor.to_d(p_pre_clear_date), atm_replenishment_editor.to_t(p_pre_clear_time));
        t timestamp := atm_replenishment_editor.to_ts(atm_replenishment_editor.to_d(p_msg_date), atm_replenishment_editor.to_t(p_msg_time));
begin
  p_amount_rej := atm_replenishment_editor.txn_sum(p_atm_id, 'REJECTED', null, f, t);
  p_amount_ret := atm_replenishment_editor.txn_sum(p_atm_id, 'RETRACTED', null, f, t);
end $$;

-- Finacle postings of a terminal over a replenishment's period: p_type 1 dropped credits, 2 dropped debits, 3 not dropped
create or replace function atm_replenishment_editor.getfinacledroppeddetails(p_current_uid varchar, p_atm_id varchar,
  p_pre_clear_date varchar, p_pre_clear_time varchar, p_msg_date varchar, p_msg_time varchar, p_page_size numeric,
  p_page_num numeric, p_lang varchar, p_type numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
declare f timestamp := atm_replenishment_editor.to_ts(atm_replenishment_editor.to_d(p_pre_clear_date), atm_replenishment_editor.to_t(p_pre_clear_time));
        t timestamp := atm_replenishment_editor.to_ts(atm_replenishment_editor.to_d(p_msg_date), atm_replenishment_editor.to_t(p_msg_time));
        k varchar := case p_type when 1 then 'FIN_CR' when 2 then 'FIN_DR' else 'FIN_ND' end;
        n numeric;
begin
  select count(*) into n from atm_repl_txns x where x.terminal_id like '%' || p_atm_id and x.kind = k
    and (f is null or atm_replenishment_editor.to_ts(x.txn_date, x.txn_time) >= f)
    and (t is null or atm_replenishment_editor.to_ts(x.txn_date, x.txn_time) <= t);
  p_total_pages := ceil(n / p_page_size);
  open p_output for select x.terminal_id, to_char(x.txn_date, 'DD-MM-YYYY') as txn_date,
      atm_replenishment_editor.show_t(x.txn_time) as txn_time, x.txn_ref, x.amount, x.currency, x.description
    from atm_repl_txns x where x.terminal_id like '%' || p_atm_id and x.kind = k
      and (f is null or atm_replenishment_editor.to_ts(x.txn_date, x.txn_time) >= f)
      and (t is null or atm_replenishment_editor.to_ts(x.txn_date, x.txn_time) <= t)
    order by x.txn_date, x.txn_time limit p_page_size offset (p_page_num - 1) * p_page_size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

-- replenishments a channel (p_re_code: 1 Finacle, 2 Base24) reported for the ATMs like p_atm_id between two moments
create or replace function atm_replenishment_editor.getchannelsreplenishment(p_current_uid numeric, p_atm_id varchar,
  p_from_date varchar, p_to_date varchar, p_from_time varchar, p_to_time varchar, p_re_code numeric, p_page_size numeric,
  p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
declare f timestamp := atm_replenishment_editor.to_ts(atm_replenishment_editor.to_d(p_from_date), atm_replenishment_editor.to_t(p_from_time));
        t timestamp := atm_replenishment_editor.to_ts(atm_replenishment_editor.to_d(p_to_date), atm_replenishment_editor.to_t(p_to_time));
        n numeric;
begin
  select count(*) into n from atm_channel_repl x where x.terminal_id like '%' || coalesce(p_atm_id, '') and x.re_code = p_re_code
    and (f is null or atm_replenishment_editor.to_ts(x.repl_date, x.repl_time) >= f)
    and (t is null or atm_replenishment_editor.to_ts(x.repl_date, x.repl_time) <= t + interval '1 hour');
  p_total_pages := ceil(n / p_page_size);
  open p_output for select x.terminal_id, case x.re_code when 1 then 'Finacle' when 2 then 'Base24' end as channel,
      to_char(x.repl_date, 'DD-MM-YYYY') as repl_date, atm_replenishment_editor.show_t(x.repl_time) as repl_time,
      x.amount, x.currency, x.channel_ref
    from atm_channel_repl x where x.terminal_id like '%' || coalesce(p_atm_id, '') and x.re_code = p_re_code
      and (f is null or atm_replenishment_editor.to_ts(x.repl_date, x.repl_time) >= f)
      and (t is null or atm_replenishment_editor.to_ts(x.repl_date, x.repl_time) <= t + interval '1 hour')
    order by x.repl_date, x.repl_time limit p_page_size offset (p_page_num - 1) * p_page_size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

-- a new replenishment (p_rid '0'), or one re-entered in place of p_rid (the old one is then superseded)
create or replace function atm_replenishment_editor.add(p_record_type varchar, p_current_uid numeric, p_rid varchar,
  p_branch_code varchar, p_atm_num varchar, p_prev_repl_date varchar, p_prev_repl_time varchar, p_repl_date varchar,
  p_repl_time varchar, p_b24_prepl_date varchar, p_b24_prepl_time varchar, p_b24_repl_date varchar, p_b24_repl_time varchar,
  p_repl_cur varchar, p_amt_disp numeric, p_amt_frm_vault numeric, p_amt_to_vault numeric, p_record_status varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare old atm_repl_details%rowtype; a atm_data_table%rowtype; v_rid numeric; v_curr varchar;
begin
  p_res_code := 1; p_res_type := 'E';
  if coalesce(p_rid, '0') <> '0' then
    select * into old from atm_repl_details where rid = p_rid::numeric;
    if old.rid is null then p_res_msg := 'Replenishment not found'; return; end if;
  end if;
  select * into a from atm_data_table
    where term_id = coalesce(nullif(p_atm_num, ''), old.terminal_id) or atm_number = p_atm_num;
  if a.term_id is null then p_res_msg := 'ATM ' || coalesce(p_atm_num, '') || ' is not defined'; return; end if;
  if a.type_code <> p_record_type then
    p_res_msg := 'ATM ' || a.atm_number || ' is not a ' || (select type_name from atm_types where type_code = p_record_type) || ' ATM';
    return;
  end if;
  if atm_replenishment_editor.to_d(p_repl_date) is null then p_res_msg := 'Please enter Replenishment Date'; return; end if;
  if exists (select 1 from atm_repl_details where terminal_id = a.term_id and record_type = p_record_type
      and repl_date = atm_replenishment_editor.to_d(p_repl_date)
      and coalesce(repl_time, '') = coalesce(left(atm_replenishment_editor.to_t(p_repl_time), 4), '')
      and coalesce(status_code, '') <> '090' and rid <> coalesce(old.rid, -1)) then
    p_res_msg := 'A replenishment of ATM ' || a.atm_number || ' at this date and time already exists';
    return;
  end if;
  select curr_name into v_curr from currency_lkp where curr_code::varchar = p_repl_cur or curr_name = p_repl_cur;
  insert into atm_repl_details (terminal_id, branch_code, record_type, prev_repl_date, prev_repl_time, repl_date, repl_time,
      b24_p_repl_date, b24_p_repl_time, b24_repl_date, b24_repl_time, repl_curr, amount_dispensed, amount_frm_vault,
      amount_to_vault, status_code, record_status, ej_flag, gl_flag, opening_balance, closing_balance, gl_amount_dispensed,
      sw_amount_dispensed, acct_number, modify_reason, parent_rid, created_by)
    values (a.term_id, coalesce(nullif(p_branch_code, ''), old.branch_code, a.branch_code), p_record_type,
      atm_replenishment_editor.to_d(p_prev_repl_date), left(atm_replenishment_editor.to_t(p_prev_repl_time), 4),
      atm_replenishment_editor.to_d(p_repl_date), left(atm_replenishment_editor.to_t(p_repl_time), 4),
      atm_replenishment_editor.to_d(p_b24_prepl_date), atm_replenishment_editor.to_t(p_b24_prepl_time),
      atm_replenishment_editor.to_d(p_b24_repl_date), atm_replenishment_editor.to_t(p_b24_repl_time),
      coalesce(v_curr, old.repl_curr, 'SAR'), p_amt_disp, coalesce(p_amt_frm_vault, old.amount_frm_vault),
      coalesce(p_amt_to_vault, old.amount_to_vault), coalesce(nullif(p_record_status, ''), '010'), '2', 'Y',
      coalesce(old.gl_flag, 'N'), old.opening_balance, old.closing_balance, old.gl_amount_dispensed, old.sw_amount_dispensed,
      coalesce(old.acct_number, case when p_record_type = '030' then a.cash_dep_acct_number else a.cash_acct_number end),
      case when old.rid is not null then '4' end, old.rid, p_current_uid)
    returning rid into v_rid;
  if old.rid is not null then
    update atm_repl_details set status_code = '090', modified_by = p_current_uid, modify_date = now() where rid = old.rid;
  end if;
  perform atm_replenishment_editor.recon_of(v_rid);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

create or replace function atm_replenishment_editor.add_atm_replenishment(p_current_uid numeric, p_rid varchar,
  p_branch_code varchar, p_atm_num varchar, p_prev_repl_date varchar, p_prev_repl_time varchar, p_repl_date varchar,
  p_repl_time varchar, p_b24_prepl_date varchar, p_b24_prepl_time varchar, p_b24_repl_date varchar, p_b24_repl_time varchar,
  p_repl_cur varchar, p_amt_disp numeric, p_amt_frm_vault numeric, p_amt_to_vault numeric, p_record_status varchar,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  select x.p_res_code, x.p_res_type, x.p_res_msg into p_res_code, p_res_type, p_res_msg
    from atm_replenishment_editor.add('009', p_current_uid, p_rid, p_branch_code, p_atm_num, p_prev_repl_date, p_prev_repl_time,
      p_repl_date, p_repl_time, p_b24_prepl_date, p_b24_prepl_time, p_b24_repl_date, p_b24_repl_time, p_repl_cur, p_amt_disp,
      p_amt_frm_vault, p_amt_to_vault, p_record_status) x;
end $$;

-- a replenishment's dates, amounts, balances and status; its differences and recon result follow
create or replace function atm_replenishment_editor.update_atm_replenishment(p_current_uid numeric, p_rid varchar,
  p_prev_repl_date varchar, p_prev_repl_time varchar, p_repl_date varchar, p_repl_time varchar, p_b24_prepl_date varchar,
  p_b24_prepl_time varchar, p_b24_repl_date varchar, p_b24_repl_time varchar, p_amt_disp numeric, p_record_status varchar,
  p_open_bal numeric, p_close_bal numeric, p_error_desc varchar, p_reason varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  p_res_code := 1; p_res_type := 'E';
  if not exists (select 1 from atm_repl_details where rid = p_rid::numeric) then
    p_res_msg := 'Replenishment not found'; return;
  end if;
  if atm_replenishment_editor.to_d(p_repl_date) is null then p_res_msg := 'Please enter Replenishment Date'; return; end if;
  update atm_repl_details set
      prev_repl_date = atm_replenishment_editor.to_d(p_prev_repl_date),
      prev_repl_time = left(atm_replenishment_editor.to_t(p_prev_repl_time), 4),
      repl_date = atm_replenishment_editor.to_d(p_repl_date),
      repl_time = left(atm_replenishment_editor.to_t(p_repl_time), 4),
      b24_p_repl_date = atm_replenishment_editor.to_d(p_b24_prepl_date), b24_p_repl_time = atm_replenishment_editor.to_t(p_b24_prepl_time),
      b24_repl_date = atm_replenishment_editor.to_d(p_b24_repl_date), b24_repl_time = atm_replenishment_editor.to_t(p_b24_repl_time),
      amount_dispensed = p_amt_disp, status_code = coalesce(nullif(p_record_status, ''), status_code),
      opening_balance = p_open_bal, closing_balance = p_close_bal, error_description = p_error_desc,
      modify_reason = coalesce(nullif(p_reason, ''), modify_reason),
      modified_by = p_current_uid, modify_date = now()
    where rid = p_rid::numeric;
  perform atm_replenishment_editor.recon_of(p_rid::numeric);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;
