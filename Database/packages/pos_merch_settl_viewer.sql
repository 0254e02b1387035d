create schema if not exists pos_merch_settl_viewer;

-- the settlements of a merchant's terminals between two dates (yyMMdd)
create or replace function pos_merch_settl_viewer.get_client_terms(p_current_uid numeric, p_client_no numeric,
  p_frm_date varchar, p_to_date varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select term_id, batch_no, to_char(settl_date, 'DD-MM-YYYY') as settl_day,
      substr(settl_time, 1, 2) || ':' || substr(settl_time, 3, 2) as settl_at, txn_count, gross_amount, fee_amount,
      net_amount, to_char(settl_date, 'YYMMDD') as settl_date, settl_time
    from pos_term_settl where client_number = p_client_no
      and settl_date between to_date(p_frm_date, 'YYMMDD') and to_date(p_to_date, 'YYMMDD')
    order by settl_date, term_id, settl_time;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := '';
end $$;

-- the settlements of one terminal between two dates (yyMMdd)
create or replace function pos_merch_settl_viewer.get_term_period(p_current_uid numeric, p_term_id varchar,
  p_frm_date varchar, p_to_date varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
declare v_count numeric;
begin
  select count(*) into v_count from pos_term_settl where term_id = p_term_id
    and settl_date between to_date(p_frm_date, 'YYMMDD') and to_date(p_to_date, 'YYMMDD');
  open p_output for select term_id, batch_no, to_char(settl_date, 'DD-MM-YYYY') as settl_day,
      substr(settl_time, 1, 2) || ':' || substr(settl_time, 3, 2) as settl_at, txn_count, gross_amount, fee_amount,
      net_amount, to_char(settl_date, 'YYMMDD') as settl_date, settl_time
    from pos_term_settl where term_id = p_term_id
      and settl_date between to_date(p_frm_date, 'YYMMDD') and to_date(p_to_date, 'YYMMDD')
    order by settl_date, settl_time;
  if v_count = 0 then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'No settlements of terminal ' || coalesce(p_term_id, '') || ' in this period';
  else
    p_res_code := 0; p_res_type := 'I'; p_res_msg := '';
  end if;
end $$;

-- the services of one terminal settlement (date yyMMdd, time HHMISS)
create or replace function pos_merch_settl_viewer.get_term_services(p_current_uid numeric, p_term_id varchar,
  p_date varchar, p_time varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select s.pts_code, s.service_id, l.description as service_name, s.txn_count, s.gross_amount,
      s.merchant_fee, s.bank_fee, s.net_amount, s.acct_number, s.status
    from pos_term_services s
    left join merchant_lookups l on l.lookup_type = 'MER_SERVICE' and l.code = s.service_id
    where s.term_id = p_term_id and s.settl_date = to_date(p_date, 'YYMMDD') and s.settl_time = p_time
    order by s.service_id;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := '';
end $$;

create or replace function pos_merch_settl_viewer.get_term_service_trx(p_current_uid numeric, p_pts_code varchar,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select card_no as "Card", to_char(trx_date, 'DD-MM-YYYY HH24:MI') as "Date", amount as "Amount",
      auth_code as "Auth", rrn as "RRN"
    from pos_term_service_trx where pts_code::text = p_pts_code order by trx_date;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := '';
end $$;
