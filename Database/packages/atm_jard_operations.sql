create schema if not exists atm_jard_operations;

-- the JARD forms of an ATM / currency / replenishment date (yyMMdd); nulls: all. 124: the ATM is not defined.
create or replace function atm_jard_operations.search_jards(p_current_uid numeric, p_lang varchar, p_atm_number varchar,
  p_rpl_currency varchar, p_rpl_date varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  if p_atm_number is not null and not exists (select 1 from atm_data_table where atm_number = p_atm_number) then
    p_res_code := 124; p_res_type := 'E'; p_res_msg := 'The ATM not defined';
    open p_output for select null::numeric as ajt where false; return;
  end if;
  open p_output for
    select j.ajt, j.repl_curr, j.atm_no,
      case when j.last_repl_date ~ '^\d{6}$' then to_char(to_date(j.last_repl_date, 'YYMMDD'), 'DD-MM-YYYY') else j.last_repl_date end as last_repl_date,
      to_char(j.curr_repl_date, 'DD-MM-YYYY') as curr_repl_date, j.repl_time,
      case j.jard_status when 1 then 'Closed' else 'Open' end as jard_status
    from atm_jard j
    where (p_atm_number is null or j.atm_no = p_atm_number)
      and (p_rpl_currency is null or j.repl_curr = p_rpl_currency)
      and (p_rpl_date is null or j.curr_repl_date = to_date(p_rpl_date, 'YYMMDD'))
    order by j.ajt desc;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

-- the ATM's last replenishment (dd-MM-yyyy): its last JARD form or its last replenishment record; 9: none
create or replace function atm_jard_operations.get_last_rpl_date(p_current_uid numeric, p_lang varchar, p_atm_number varchar,
  out p_last_rpl_date varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare
  d date;
begin
  select max(x) into d from (
    select max(curr_repl_date) as x from atm_jard where atm_no = p_atm_number
    union all
    select max(r.repl_date) from atm_repl_details r join atm_data_table a on a.term_id = r.terminal_id where a.atm_number = p_atm_number) t;
  if d is null then
    p_res_code := 9; p_res_type := 'I'; p_res_msg := 'No previous replenishment'; return;
  end if;
  p_last_rpl_date := to_char(d, 'DD-MM-YYYY');
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

-- a new JARD form (today's replenishment) for a defined ATM
create or replace function atm_jard_operations.add_new_jard(p_current_uid numeric, p_lang varchar, p_atm_number varchar,
  p_last_rpl_date varchar, p_rpl_time varchar, p_first_tran_no numeric, p_last_tran_no numeric, p_retract_amount numeric,
  p_jard_curreny varchar, out p_jard_id numeric, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if not exists (select 1 from atm_data_table where atm_number = p_atm_number) then
    p_res_code := 124; p_res_type := 'E'; p_res_msg := 'The ATM not defined'; return;
  end if;
  if coalesce(p_rpl_time, '') !~ '^([01]\d|2[0-3])[0-5]\d$' then
    p_res_code := 125; p_res_type := 'E'; p_res_msg := 'Please enter the replenishment time as HH:MM'; return;
  end if;
  if p_first_tran_no > p_last_tran_no then
    p_res_code := 126; p_res_type := 'E'; p_res_msg := 'The first transaction number is after the last one'; return;
  end if;
  insert into atm_jard (atm_no, last_repl_date, repl_time, repl_curr, sequence_frst_txn, sequence_last_txn, retract_amount, created_by)
    values (p_atm_number, p_last_rpl_date, p_rpl_time, coalesce(p_jard_curreny, 'SAR'), p_first_tran_no, p_last_tran_no,
      p_retract_amount, p_current_uid)
    returning ajt into p_jard_id;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

-- the cassettes of the ATM's group: currency letters and denomination; 9: the ATM has no group
create or replace function atm_jard_operations.get_atm_cassettes_details(p_current_uid numeric, p_lang varchar, p_atm_number varchar,
  out p_gid numeric,
  out p_cass1_curr varchar, out p_cass1_value numeric, out p_cass2_curr varchar, out p_cass2_value numeric,
  out p_cass3_curr varchar, out p_cass3_value numeric, out p_cass4_curr varchar, out p_cass4_value numeric,
  out p_cass5_curr varchar, out p_cass5_value numeric, out p_cass6_curr varchar, out p_cass6_value numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  select g.gid,
    (select curr_name from currency_lkp where curr_code = g.cass1_curr), g.cass1_value,
    (select curr_name from currency_lkp where curr_code = g.cass2_curr), g.cass2_value,
    (select curr_name from currency_lkp where curr_code = g.cass3_curr), g.cass3_value,
    (select curr_name from currency_lkp where curr_code = g.cass4_curr), g.cass4_value,
    (select curr_name from currency_lkp where curr_code = g.cass5_curr), g.cass5_value,
    (select curr_name from currency_lkp where curr_code = g.cass6_curr), g.cass6_value
  into p_gid, p_cass1_curr, p_cass1_value, p_cass2_curr, p_cass2_value, p_cass3_curr, p_cass3_value,
    p_cass4_curr, p_cass4_value, p_cass5_curr, p_cass5_value, p_cass6_curr, p_cass6_value
  from atm_data_table a join atm_group_tbl g on g.gid = a.atm_group
  where a.atm_number = p_atm_number;
  if p_gid is null then
    p_res_code := 9; p_res_type := 'I'; p_res_msg := 'The ATM has no cassettes defined'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

-- a JARD form with its totals (SAR: notes x denomination; USD: the 100 USD notes) and the difference
-- closing physical cash - closing cash (ATM slip)
create or replace function atm_jard_operations.get_jard_details(p_current_uid numeric, p_lang varchar, p_jard_id numeric,
  out p_ajt numeric, out p_atm_no varchar, out p_last_repl_date varchar, out p_curr_repl_date varchar,
  out p_open_cash_10 numeric, out p_open_cash_20 numeric, out p_open_cash_50 numeric, out p_open_cash_100 numeric,
  out p_open_cash_500 numeric, out p_open_cash_100_usd numeric, out p_open_cash_tot numeric, out p_repl_curr varchar,
  out p_open_ej_cash_10 numeric, out p_open_ej_cash_20 numeric, out p_open_ej_cash_50 numeric, out p_open_ej_cash_100 numeric,
  out p_open_ej_cash_500 numeric, out p_open_ej_cash_100_usd numeric, out p_open_ej_cash_tot numeric,
  out p_cash_desp_ej_10 numeric, out p_cash_desp_ej_20 numeric, out p_cash_desp_ej_50 numeric, out p_cash_desp_ej_100 numeric,
  out p_cash_desp_ej_500 numeric, out p_cash_desp_ej_100_usd numeric, out p_cash_desp_ej_tot numeric,
  out p_closing_ej_10 numeric, out p_closing_ej_20 numeric, out p_closing_ej_50 numeric, out p_closing_ej_100 numeric,
  out p_closing_ej_500 numeric, out p_closing_ej_100_usd numeric, out p_closing_ej_tot numeric,
  out p_closing_phy_10 numeric, out p_clsoing_phy_20 numeric, out p_closing_phy_50 numeric, out p_closing_phy_100 numeric,
  out p_closing_phy_500 numeric, out p_closing_phy_100_usd numeric, out p_closing_phy_tot numeric,
  out p_difference numeric, out p_sequence_frst_txn numeric, out p_sequence_last_txn numeric, out p_no_of_captured_crd numeric,
  out p_retract_amount numeric, out p_jard_status numeric, out p_repl_time varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare
  j atm_jard;
  usd boolean;
begin
  select * into j from atm_jard where ajt = p_jard_id;
  if not found then
    p_res_code := 127; p_res_type := 'E'; p_res_msg := 'JARD form not found'; return;
  end if;
  usd := j.repl_curr = 'USD';
  p_ajt := j.ajt; p_atm_no := j.atm_no; p_repl_curr := j.repl_curr; p_repl_time := j.repl_time;
  p_last_repl_date := case when j.last_repl_date ~ '^\d{6}$' then to_char(to_date(j.last_repl_date, 'YYMMDD'), 'DD-MM-YYYY') else j.last_repl_date end;
  p_curr_repl_date := to_char(j.curr_repl_date, 'DD-MM-YYYY');
  p_open_cash_10 := j.open_cash_10; p_open_cash_20 := j.open_cash_20; p_open_cash_50 := j.open_cash_50;
  p_open_cash_100 := j.open_cash_100; p_open_cash_500 := j.open_cash_500; p_open_cash_100_usd := j.open_cash_100_usd;
  p_open_ej_cash_10 := j.open_ej_cash_10; p_open_ej_cash_20 := j.open_ej_cash_20; p_open_ej_cash_50 := j.open_ej_cash_50;
  p_open_ej_cash_100 := j.open_ej_cash_100; p_open_ej_cash_500 := j.open_ej_cash_500; p_open_ej_cash_100_usd := j.open_ej_cash_100_usd;
  p_cash_desp_ej_10 := j.cash_desp_ej_10; p_cash_desp_ej_20 := j.cash_desp_ej_20; p_cash_desp_ej_50 := j.cash_desp_ej_50;
  p_cash_desp_ej_100 := j.cash_desp_ej_100; p_cash_desp_ej_500 := j.cash_desp_ej_500; p_cash_desp_ej_100_usd := j.cash_desp_ej_100_usd;
  p_closing_ej_10 := j.closing_ej_10; p_closing_ej_20 := j.closing_ej_20; p_closing_ej_50 := j.closing_ej_50;
  p_closing_ej_100 := j.closing_ej_100; p_closing_ej_500 := j.closing_ej_500; p_closing_ej_100_usd := j.closing_ej_100_usd;
  p_closing_phy_10 := j.closing_phy_10; p_clsoing_phy_20 := j.closing_phy_20; p_closing_phy_50 := j.closing_phy_50;
  p_closing_phy_100 := j.closing_phy_100; p_closing_phy_500 := j.closing_phy_500; p_closing_phy_100_usd := j.closing_phy_100_usd;
  p_open_cash_tot := case when usd then coalesce(j.open_cash_100_usd, 0) * 100 else coalesce(j.open_cash_10, 0) * 10
    + coalesce(j.open_cash_20, 0) * 20 + coalesce(j.open_cash_50, 0) * 50 + coalesce(j.open_cash_100, 0) * 100 + coalesce(j.open_cash_500, 0) * 500 end;
  p_open_ej_cash_tot := case when usd then coalesce(j.open_ej_cash_100_usd, 0) * 100 else coalesce(j.open_ej_cash_10, 0) * 10
    + coalesce(j.open_ej_cash_20, 0) * 20 + coalesce(j.open_ej_cash_50, 0) * 50 + coalesce(j.open_ej_cash_100, 0) * 100 + coalesce(j.open_ej_cash_500, 0) * 500 end;
  p_cash_desp_ej_tot := case when usd then coalesce(j.cash_desp_ej_100_usd, 0) * 100 else coalesce(j.cash_desp_ej_10, 0) * 10
    + coalesce(j.cash_desp_ej_20, 0) * 20 + coalesce(j.cash_desp_ej_50, 0) * 50 + coalesce(j.cash_desp_ej_100, 0) * 100 + coalesce(j.cash_desp_ej_500, 0) * 500 end;
  p_closing_ej_tot := case when usd then coalesce(j.closing_ej_100_usd, 0) * 100 else coalesce(j.closing_ej_10, 0) * 10
    + coalesce(j.closing_ej_20, 0) * 20 + coalesce(j.closing_ej_50, 0) * 50 + coalesce(j.closing_ej_100, 0) * 100 + coalesce(j.closing_ej_500, 0) * 500 end;
  p_closing_phy_tot := case when usd then coalesce(j.closing_phy_100_usd, 0) * 100 else coalesce(j.closing_phy_10, 0) * 10
    + coalesce(j.closing_phy_20, 0) * 20 + coalesce(j.closing_phy_50, 0) * 50 + coalesce(j.closing_phy_100, 0) * 100 + coalesce(j.closing_phy_500, 0) * 500 end;
  p_difference := p_closing_phy_tot - p_closing_ej_tot;
  p_sequence_frst_txn := j.sequence_frst_txn; p_sequence_last_txn := j.sequence_last_txn;
  p_no_of_captured_crd := j.no_of_captured_crd; p_retract_amount := j.retract_amount; p_jard_status := j.jard_status;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

-- the note counts of an open JARD form (empty: none)
create or replace function atm_jard_operations.update_jard_details(p_current_uid numeric, p_lang varchar, p_jard_id numeric,
  p_sequence_frst_txn varchar, p_sequence_last_txn varchar, p_no_of_captured_crd varchar, p_retract_amount varchar,
  p_open_cash_10 varchar, p_open_cash_20 varchar, p_open_cash_50 varchar, p_open_cash_100 varchar, p_open_cash_500 varchar, p_open_cash_100_usd varchar,
  p_open_ej_cash_10 varchar, p_open_ej_cash_20 varchar, p_open_ej_cash_50 varchar, p_open_ej_cash_100 varchar, p_open_ej_cash_500 varchar, p_open_ej_cash_100_usd varchar,
  p_cash_desp_ej_10 varchar, p_cash_desp_ej_20 varchar, p_cash_desp_ej_50 varchar, p_cash_desp_ej_100 varchar, p_cash_desp_ej_500 varchar, p_cash_desp_ej_100_usd varchar,
  p_closing_ej_10 varchar, p_closing_ej_20 varchar, p_closing_ej_50 varchar, p_closing_ej_100 varchar, p_closing_ej_500 varchar, p_closing_ej_100_usd varchar,
  p_closing_phy_10 varchar, p_closing_phy_20 varchar, p_closing_phy_50 varchar, p_closing_phy_100 varchar, p_closing_phy_500 varchar, p_closing_phy_100_usd varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare
  v_status numeric;
begin
  select jard_status into v_status from atm_jard where ajt = p_jard_id;
  if not found then
    p_res_code := 127; p_res_type := 'E'; p_res_msg := 'JARD form not found'; return;
  elsif v_status = 1 then
    p_res_code := 129; p_res_type := 'E'; p_res_msg := 'The JARD form is closed'; return;
  end if;
  update atm_jard set
    sequence_frst_txn = p_sequence_frst_txn::numeric, sequence_last_txn = p_sequence_last_txn::numeric,
    no_of_captured_crd = p_no_of_captured_crd::numeric, retract_amount = p_retract_amount::numeric,
    open_cash_10 = p_open_cash_10::numeric, open_cash_20 = p_open_cash_20::numeric, open_cash_50 = p_open_cash_50::numeric,
    open_cash_100 = p_open_cash_100::numeric, open_cash_500 = p_open_cash_500::numeric, open_cash_100_usd = p_open_cash_100_usd::numeric,
    open_ej_cash_10 = p_open_ej_cash_10::numeric, open_ej_cash_20 = p_open_ej_cash_20::numeric, open_ej_cash_50 = p_open_ej_cash_50::numeric,
    open_ej_cash_100 = p_open_ej_cash_100::numeric, open_ej_cash_500 = p_open_ej_cash_500::numeric, open_ej_cash_100_usd = p_open_ej_cash_100_usd::numeric,
    cash_desp_ej_10 = p_cash_desp_ej_10::numeric, cash_desp_ej_20 = p_cash_desp_ej_20::numeric, cash_desp_ej_50 = p_cash_desp_ej_50::numeric,
    cash_desp_ej_100 = p_cash_desp_ej_100::numeric, cash_desp_ej_500 = p_cash_desp_ej_500::numeric, cash_desp_ej_100_usd = p_cash_desp_ej_100_usd::numeric,
    closing_ej_10 = p_closing_ej_10::numeric, closing_ej_20 = p_closing_ej_20::numeric, closing_ej_50 = p_closing_ej_50::numeric,
    closing_ej_100 = p_closing_ej_100::numeric, closing_ej_500 = p_closing_ej_500::numeric, closing_ej_100_usd = p_closing_ej_100_usd::numeric,
    closing_phy_10 = p_closing_phy_10::numeric, closing_phy_20 = p_closing_phy_20::numeric, closing_phy_50 = p_closing_phy_50::numeric,
    closing_phy_100 = p_closing_phy_100::numeric, closing_phy_500 = p_closing_phy_500::numeric, closing_phy_100_usd = p_closing_phy_100_usd::numeric
  where ajt = p_jard_id;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
exception when invalid_text_representation then
  p_res_code := 130; p_res_type := 'E'; p_res_msg := 'Please enter numbers only';
end $$;

-- a card the ATM captured; 128: the card is already on this JARD form
create or replace function atm_jard_operations.add_captured_card(p_current_uid numeric, p_lang varchar, p_ajt numeric,
  p_card_number varchar, p_card_type numeric, p_issuer varchar, p_cardholder_name varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if not exists (select 1 from atm_jard where ajt = p_ajt) then
    p_res_code := 127; p_res_type := 'E'; p_res_msg := 'JARD form not found'; return;
  end if;
  if coalesce(trim(p_card_number), '') = '' then
    p_res_code := 131; p_res_type := 'E'; p_res_msg := 'Please enter the card number'; return;
  end if;
  if exists (select 1 from atm_jard_cards where ajt = p_ajt and card_number = trim(p_card_number)) then
    p_res_code := 128; p_res_type := 'E'; p_res_msg := 'The card is duplicated'; return;
  end if;
  insert into atm_jard_cards (ajt, card_number, card_type, issuer, cardholder_name, created_by)
    values (p_ajt, trim(p_card_number), p_card_type, p_issuer, p_cardholder_name, p_current_uid);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

create or replace function atm_jard_operations.get_captured_cards(p_current_uid numeric, p_lang varchar, p_jard_id numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for
    select c.card_number, s.service_name as card_type, c.issuer, c.cardholder_name
    from atm_jard_cards c left join card_services s on s.service_id = c.card_type
    where c.ajt = p_jard_id order by c.create_date, c.card_number;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

create or replace function atm_jard_operations.delete_captured_card(p_current_uid numeric, p_lang varchar, p_ajt numeric,
  p_card_number varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  delete from atm_jard_cards where ajt = p_ajt and card_number = p_card_number;
  if not found then
    p_res_code := 132; p_res_type := 'E'; p_res_msg := 'Card not found'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

create or replace function atm_jard_operations.close_jard(p_current_uid numeric, p_lang varchar, p_ajt numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare
  v_status numeric;
begin
  select jard_status into v_status from atm_jard where ajt = p_ajt;
  if not found then
    p_res_code := 127; p_res_type := 'E'; p_res_msg := 'JARD form not found'; return;
  elsif v_status = 1 then
    p_res_code := 129; p_res_type := 'E'; p_res_msg := 'The JARD form is already closed'; return;
  end if;
  update atm_jard set jard_status = 1 where ajt = p_ajt;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

create or replace function atm_jard_operations.delete_jard(p_current_uid numeric, p_lang varchar, p_jard_id numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  delete from atm_jard_cards where ajt = p_jard_id;
  delete from atm_jard where ajt = p_jard_id;
  if not found then
    p_res_code := 127; p_res_type := 'E'; p_res_msg := 'JARD form not found'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;
