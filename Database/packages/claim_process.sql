create schema if not exists claim_process;

-- the ATM claims (claims, product 1) on an ATM's transactions within a replenishment's period (dates yyMMdd, times HHMM[SS]);
-- a claim of no ATM type (SAMA's) shows on both replenishment pages
create or replace function claim_process.get_atm_claims_for_period(p_current_uid numeric, p_atm_num varchar, p_rec_type varchar,
  p_from_date varchar, p_to_date varchar, p_from_time varchar, p_to_time varchar, p_page_size numeric, p_page_num numeric,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor,
  out p_total_pages numeric)
language plpgsql as $$
declare f timestamp := atm_replenishment_editor.to_ts(atm_replenishment_editor.to_d(p_from_date), atm_replenishment_editor.to_t(p_from_time));
        t timestamp := atm_replenishment_editor.to_ts(atm_replenishment_editor.to_d(p_to_date), atm_replenishment_editor.to_t(p_to_time));
        n numeric;
begin
  select count(*) into n from claims c
    where c.product = 1 and c.term_id like '%' || coalesce(p_atm_num, '') and coalesce(c.atm_type, p_rec_type) = p_rec_type
      and (f is null or atm_replenishment_editor.to_ts(c.tran_date, c.tran_time) >= f)
      and (t is null or atm_replenishment_editor.to_ts(c.tran_date, c.tran_time) <= t);
  p_total_pages := ceil(n / p_page_size);
  open p_output for select c.claim_id, c.term_id as terminal_id, to_char(c.tran_date, 'DD-MM-YYYY') as txn_date,
      atm_replenishment_editor.show_t(c.tran_time) as txn_time, c.card_number as card_no, c.claim_amount as amount,
      s.status_desc as claim_status
    from claims c left join claim_statuses s on s.status_code = c.claim_status
    where c.product = 1 and c.term_id like '%' || coalesce(p_atm_num, '') and coalesce(c.atm_type, p_rec_type) = p_rec_type
      and (f is null or atm_replenishment_editor.to_ts(c.tran_date, c.tran_time) >= f)
      and (t is null or atm_replenishment_editor.to_ts(c.tran_date, c.tran_time) <= t)
    order by c.tran_date, c.tran_time limit p_page_size offset (p_page_num - 1) * p_page_size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

-- the ageing bucket of a claim raised n days ago: the bucket's first day (0, 8, 16, 31, 61); the summary shows 61 as "61+"
create or replace function claim_process.aging_bucket(p_days integer) returns integer
language sql immutable as $$
  select case when p_days >= 61 then 61 when p_days >= 31 then 31 when p_days >= 16 then 16 when p_days >= 8 then 8 else 0 end
$$;

-- ATM/POS claims search (POS_ClaimsATM): dates yyMMdd; p_onus (C our customers' claims, S SAMA's) applies to status 301
create or replace function claim_process.get_atmposclaim_info(c_current_uid numeric, c_claim_id varchar, c_card_number varchar,
  c_rrn varchar, p_claim_date_from varchar, p_claim_date_to varchar, p_on_off_us_flag varchar, c_product numeric,
  c_client_number varchar, c_retailer_id varchar, c_term_id varchar, c_claim_status varchar, p_atm_num varchar, p_onus varchar,
  p_mer_ch numeric, p_org_claim_id varchar, p_eventid varchar, p_claim_action_status varchar, p_page_size numeric,
  p_page_num numeric, p_lang varchar, p_atmtype varchar, p_sama_from_date varchar, p_sama_to_date varchar,
  p_sama_claim_type varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar,
  out p_getclaim_atmpos refcursor, out p_total_pages numeric)
language plpgsql as $$
declare f date; t date; sf date; st date; n numeric;
begin
  begin
    f := to_date(p_claim_date_from, 'YYMMDD'); t := to_date(p_claim_date_to, 'YYMMDD');
    sf := to_date(p_sama_from_date, 'YYMMDD'); st := to_date(p_sama_to_date, 'YYMMDD');
  exception when others then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Invalid date'; p_total_pages := 0;
    open p_getclaim_atmpos for select null::varchar as claim_id where false;
    return;
  end;
  create temp table if not exists claim_search (claim_id varchar(30)) on commit drop;
  delete from claim_search;
  insert into claim_search select c.claim_id from claims c
   where (c_product is null or c.product = c_product)
     and (c_claim_id is null or c.claim_id = upper(c_claim_id))
     and (c_card_number is null or c.card_number = c_card_number)
     and (c_rrn is null or c.rrn = c_rrn)
     and (f is null or c.tran_date >= f) and (t is null or c.tran_date <= t)
     and (p_on_off_us_flag is null or (p_on_off_us_flag = 'on-us' and c.on_off_us = 'on-us')
          or (p_on_off_us_flag = 'off-us' and c.on_off_us <> 'on-us'))
     and (c_client_number is null or c.client_number = c_client_number)
     and (c_retailer_id is null or c.retailer_id = c_retailer_id)
     and (c_term_id is null or c.term_id = c_term_id)
     and (c_claim_status is null or c.claim_status = c_claim_status)
     and (p_atm_num is null or c.term_id like '%' || p_atm_num)
     and (c_claim_status is distinct from '301' or p_onus is null
          or c.on_off_us = case p_onus when 'C' then 'on' else 'off' end)
     and (p_org_claim_id is null or c.org_claim_id = p_org_claim_id)
     and (p_eventid is null or c.event_id = p_eventid::numeric)
     and (p_claim_action_status is null or c.sama_status = p_claim_action_status)
     and (p_atmtype is null or c.atm_type = p_atmtype)
     and (sf is null or c.sama_date >= sf) and (st is null or c.sama_date <= st)
     and (p_sama_claim_type is null or c.sama_claim_type = p_sama_claim_type);
  select count(*) into n from claim_search;
  p_total_pages := ceil(n / p_page_size);
  open p_getclaim_atmpos for
    select c.claim_id, c.org_claim_id, c.card_number, to_char(c.tran_date, 'DD-MM-YYYY') as tran_date, c.term_id,
           c.tran_amount, c.claim_amount, c.rrn, s.status_desc, ss.status_desc as sama_status_desc, e.event_name,
           c.on_off_us, c.active
      from claim_search x join claims c on c.claim_id = x.claim_id
      left join claim_statuses s on s.status_code = c.claim_status
      left join claim_sama_statuses ss on ss.status_code = c.sama_status
      left join claim_events e on e.event_id = c.event_id
     order by c.claim_date desc, c.claim_id
     limit p_page_size offset (p_page_num - 1) * p_page_size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

-- a claim taken out of work (kept, and shown as inactive)
create or replace function claim_process.inactive_claim_info(p_current_uid numeric, p_claim_id varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v claims%rowtype;
begin
  select * into v from claims where claim_id = p_claim_id;
  if not found then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Claim ' || p_claim_id || ' does not exist'; return;
  end if;
  if v.active = 'N' then
    p_res_code := 2; p_res_type := 'E'; p_res_msg := 'Claim ' || p_claim_id || ' is already inactive'; return;
  end if;
  if v.claim_status = '004' then
    p_res_code := 3; p_res_type := 'E'; p_res_msg := 'Claim ' || p_claim_id || ' is posted and cannot be inactivated'; return;
  end if;
  update claims set active = 'N', last_modified_by = p_current_uid, last_modified_date = clock_timestamp()
   where claim_id = p_claim_id;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Claim Inactivated Successful';
end $$;

-- a claim back to the status it was raised with
create or replace function claim_process.resetclm_to_orgclmstatus(p_current_uid numeric, p_claim_id varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v claims%rowtype;
begin
  select * into v from claims where claim_id = p_claim_id;
  if not found then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Claim ' || p_claim_id || ' does not exist'; return;
  end if;
  if v.claim_status = v.org_claim_status then
    p_res_code := 2; p_res_type := 'E'; p_res_msg := 'Claim ' || p_claim_id || ' is already in its original status'; return;
  end if;
  if v.claim_status = '004' then
    p_res_code := 3; p_res_type := 'E'; p_res_msg := 'Claim ' || p_claim_id || ' is posted and cannot be reset'; return;
  end if;
  update claims set claim_status = org_claim_status, last_modified_by = p_current_uid, last_modified_date = clock_timestamp()
   where claim_id = p_claim_id;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Claim Reset Successful';
end $$;

-- the active claims' ageing summary: one row per ageing bucket; columns 1-25 each count the claims of one summary key
-- (claim_status || sama_status), the keys ClaimsSummary maps its columns to
create or replace function claim_process.get_claims_summary(p_current_uid numeric, p_on_off_us_flag varchar,
  out p_output refcursor)
language plpgsql as $$
begin
  open p_output for
    with b(lb, lbl) as (values (0, '0'), (8, '8'), (16, '16'), (31, '31'), (61, '61+')),
    c as (select claim_process.aging_bucket(current_date - claim_date::date) as lb, claim_status || sama_status as k
            from claims where active = 'Y' and (p_on_off_us_flag is null or on_off_us = p_on_off_us_flag))
    select b.lbl as aging_days,
      count(c.k) filter (where c.k = '0000') as col1,
      count(c.k) filter (where c.k = '3011') as col2,
      count(c.k) filter (where c.k = '0030') as col3,
      count(c.k) filter (where c.k = '0001') as col4,
      count(c.k) filter (where c.k = '0070') as col5,
      count(c.k) filter (where c.k = '0071') as col6,
      count(c.k) filter (where c.k = '0002') as col7,
      count(c.k) filter (where c.k = '0003') as col8,
      count(c.k) filter (where c.k = '0030') as col9,
      count(c.k) filter (where c.k = '0072') as col10,
      count(c.k) filter (where c.k = '0073') as col11,
      count(c.k) filter (where c.k = '0040') as col12,
      count(c.k) filter (where c.k = '0032') as col13,
      count(c.k) filter (where c.k = '0033') as col14,
      count(c.k) filter (where c.k = '0041') as col15,
      count(c.k) filter (where c.k = '0042') as col16,
      count(c.k) filter (where c.k = '0043') as col17,
      count(c.k) filter (where c.k = '0071') as col18,
      count(c.k) filter (where c.k = '0031') as col19,
      count(c.k) filter (where c.k = '3012') as col20,
      count(c.k) filter (where c.k = '3013') as col21,
      count(c.k) filter (where c.k = '0020') as col22,
      count(c.k) filter (where c.k = '0050') as col23,
      count(c.k) filter (where c.k = '0053') as col24,
      count(c.k) filter (where c.k = '0010') as col25
      from b left join c on c.lb = b.lb group by b.lb, b.lbl order by b.lb;
end $$;

-- the claims behind one summary cell: ageing bucket (its first day), summary key, on/off/on-us
create or replace function claim_process.get_cl_sum_dtl(p_current_uid numeric, p_aging_days numeric, p_claim_status varchar,
  p_on_off_us_flag varchar, p_page_size numeric, p_page_num numeric, p_lang varchar, out p_res_code numeric,
  out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
declare n numeric;
begin
  select count(*) into n from claims c
   where c.active = 'Y' and (p_on_off_us_flag is null or c.on_off_us = p_on_off_us_flag)
     and claim_process.aging_bucket(current_date - c.claim_date::date) = p_aging_days
     and c.claim_status || c.sama_status = p_claim_status;
  p_total_pages := ceil(n / p_page_size);
  open p_output for
    select c.claim_id, c.org_claim_id, c.card_number, to_char(c.tran_date, 'DD-MM-YYYY') as tran_date, c.term_id,
           c.claim_amount, s.status_desc, ss.status_desc as sama_status_desc, current_date - c.claim_date::date as age_days,
           n as row_count
      from claims c left join claim_statuses s on s.status_code = c.claim_status
      left join claim_sama_statuses ss on ss.status_code = c.sama_status
     where c.active = 'Y' and (p_on_off_us_flag is null or c.on_off_us = p_on_off_us_flag)
       and claim_process.aging_bucket(current_date - c.claim_date::date) = p_aging_days
       and c.claim_status || c.sama_status = p_claim_status
     order by c.claim_date, c.claim_id
     limit p_page_size offset (p_page_num - 1) * p_page_size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;
