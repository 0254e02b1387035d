create schema if not exists cs_settl_interface;

create or replace function cs_settl_interface.scheme_name(p_cs_rc_code numeric) returns varchar
language sql immutable as $$
  select case p_cs_rc_code when 15 then 'VISA' when 12 then 'AMEX' when 11 then 'MC' when 7 then 'MAESTRO' else 'CS' end::varchar;
$$;

-- generates a file's settlement entries: per event and currency, the file's amounts of the event's transaction type in
-- SAR (sell rate of cs_currencies), debits and credits; then the VAT (system parameter 14) of the fee events, each a
-- debit and a credit (the input VAT, and what the scheme charges for it apart from the net settlement).
-- Hand-made entries stay; entries already submitted or approved stop it. Answers 'Successful' or why not.
create or replace function cs_settl_interface.generate_entries(p_file_number numeric, p_uid numeric) returns varchar
language plpgsql as $$
declare f record; miss varchar; vat numeric;
begin
  select * into f from cs_settl_files where file_number = p_file_number;
  if not found then return 'File ' || coalesce(p_file_number::varchar, '') || ' not found'; end if;
  if exists (select 1 from cs_mcacq_cycles where file_number = p_file_number and processed = 'N') then
    return 'Settlement cycles of file ' || p_file_number || ' are not all processed';
  end if;
  if exists (select 1 from sama_settl_entries where file_number = p_file_number and status in ('Submitted', 'Approved')) then
    return 'Entries of file ' || p_file_number || ' are pending approval or approved';
  end if;
  if not exists (select 1 from cs_file_amounts_v where file_number = p_file_number and tran_type <> 'NET') then
    return 'No transactions in file ' || p_file_number;
  end if;
  select string_agg(distinct t.currency, ', ') into miss from cs_file_amounts_v t
    left join cs_currencies c on c.cardscheme_curr_name = t.currency
   where t.file_number = p_file_number and t.currency <> 'SAR' and c.sell_rate is null;
  if miss is not null then return 'No exchange rate of ' || miss; end if;
  select string_agg(distinct t.tran_type, ', ') into miss from cs_file_amounts_v t
   where t.file_number = p_file_number and not exists (select 1 from cs_events e where e.cs_rc_code = f.cs_rc_code
           and e.tran_type = t.tran_type and (e.product_id is null or e.product_id = f.product_id));
  if miss is not null then return 'No settlement event for ' || miss; end if;

  delete from sama_settl_entries where file_number = p_file_number and manual_flag = 'N';
  insert into sama_settl_entries (scheme, prd_id, settl_date, file_number, event_code, event_name, gl_account, dr_amount, cr_amount,
      narrative, status, manual_flag, created_by, cs_rc_code, currency, vat_flag)
    select cs_settl_interface.scheme_name(f.cs_rc_code), f.product_id, f.file_date, f.file_number, e.event_code, e.event_name, e.from_account,
           round(coalesce(sum(t.amount) filter (where t.dr_cr = 'D'), 0) * r.rate, 2),
           round(coalesce(sum(t.amount) filter (where t.dr_cr = 'C'), 0) * r.rate, 2),
           e.narrative || ' ' || f.file_date, 'Entered', 'N', p_uid, f.cs_rc_code, t.currency, 'E'
      from cs_file_amounts_v t
      join lateral (select * from cs_events e where e.cs_rc_code = f.cs_rc_code and e.tran_type = t.tran_type
                     and (e.product_id is null or e.product_id = f.product_id) order by e.product_id nulls last limit 1) e on true
      join lateral (select case when t.currency = 'SAR' then 1 else
                      (select sell_rate from cs_currencies where cardscheme_curr_name = t.currency) end as rate) r on true
     where t.file_number = p_file_number
     group by e.event_code, e.event_name, e.from_account, e.narrative, t.currency, r.rate;
  vat := coalesce((select param_value::numeric from system_parameters where param_id = 14), 0);
  insert into sama_settl_entries (scheme, prd_id, settl_date, file_number, event_code, event_name, gl_account, dr_amount, cr_amount,
      narrative, status, manual_flag, created_by, cs_rc_code, currency, vat_flag)
    select s.scheme, s.prd_id, s.settl_date, s.file_number, v.event_code, v.event_name, v.from_account,
           round((s.dr_amount + s.cr_amount) * vat / 100, 2), round((s.dr_amount + s.cr_amount) * vat / 100, 2), v.narrative || ' ' || s.settl_date,
           'Entered', 'N', p_uid, s.cs_rc_code, s.currency, 'V'
      from sama_settl_entries s join cs_events e on e.event_code = s.event_code join cs_events v on v.event_code = e.vat_event_code
     where s.file_number = p_file_number and s.manual_flag = 'N';
  update cs_settl_files set status = '1' where file_number = p_file_number;
  insert into file_process_log (file_type, file_id, file_name, processing_status)
    select l.lfpt_code, f.file_date, l.lfpt_code_description || '_' || f.file_date, '002'
      from cs_products p join lkp_file_process_types l on l.lfpt_filename_type = p.filename_type where p.product_id = f.product_id;
  return 'Successful';
end $$;

-- the day's file of a scheme (and product): 0 cycles to set, 5 entries to generate, 1 generated, 9 not loaded
create or replace function cs_settl_interface.chkfileprocessstatus(p_file_date varchar, p_product numeric, p_cs_rc_code numeric,
  out p_prcstatus varchar, out p_filenumber numeric)
language plpgsql as $$
begin
  select status, file_number into p_prcstatus, p_filenumber from cs_settl_files
   where cs_rc_code = p_cs_rc_code and file_date = p_file_date and (p_product is null or product_id = p_product)
   order by case status when '0' then 0 when '5' then 1 else 2 end, file_number limit 1;
  if not found then p_prcstatus := '9'; p_filenumber := 0; end if;
end $$;

create or replace function cs_settl_interface.get_all_curr_rec(out p_curr_rec refcursor)
language plpgsql as $$
begin
  open p_curr_rec for select cardscheme_curr_name, exchg_account_number from cs_currencies order by cardscheme_curr_name;
end $$;

-- the rates the host answered (sell, buy): P_FLAG 0 updated, 1 no rate
create or replace function cs_settl_interface.updtexchgrate(p_curcode varchar, p_sellrate varchar, p_buyrate varchar, out p_flag numeric)
language plpgsql as $$
begin
  if coalesce(p_sellrate, '') !~ '^[0-9]+(\.[0-9]+)?$' or coalesce(p_buyrate, '') !~ '^[0-9]+(\.[0-9]+)?$' or p_sellrate::numeric <= 0 then
    p_flag := 1; return;
  end if;
  update cs_currencies set sell_rate = p_sellrate::numeric, buy_rate = p_buyrate::numeric, rate_date = now()
   where cardscheme_curr_name = p_curcode;
  p_flag := case when found then 0 else 1 end;
end $$;

create or replace function cs_settl_interface.process_cs_settlement_entries(p_file_number numeric, p_cs_rc_code numeric, p_product numeric,
  out p_rsp varchar)
language plpgsql as $$
begin
  if not exists (select 1 from cs_settl_files where file_number = p_file_number and cs_rc_code = p_cs_rc_code) then
    p_rsp := 'File ' || coalesce(p_file_number::varchar, '') || ' is not a file of this card scheme'; return;
  end if;
  p_rsp := cs_settl_interface.generate_entries(p_file_number, null);
end $$;

-- sets a MasterCard acquirer settlement cycle's amount: the scheme's net of that cycle; all cycles set: entries to generate
create or replace function cs_settl_interface.process_setmcacq_settlamt(p_file_number numeric, p_cs_rc_code numeric, p_product numeric,
  p_settl_cycleno varchar, out p_status varchar, out p_rsp varchar)
language plpgsql as $$
declare c record;
begin
  select * into c from cs_mcacq_cycles where file_number = p_file_number and cycle_no = p_settl_cycleno;
  if not found then
    p_rsp := 'Exp Cycle ' || coalesce(p_settl_cycleno, '') || ' of file ' || coalesce(p_file_number::varchar, '') || ' not found';
  elsif c.processed = 'Y' then
    p_rsp := 'Exp Cycle ' || c.cycle_no || ' already processed';
  else
    insert into cs_settl_trans (file_number, tran_type, arn, tran_date, currency, amount, dr_cr)
      values (c.file_number, 'NET', 'CYCLE ' || c.cycle_no, c.settl_date, c.currency, c.amount, 'D');
    p_rsp := 'Cycle ' || c.cycle_no || ': ' || to_char(c.amount, 'FM999,999,990.00') || ' ' || c.currency || ' set';
    update cs_mcacq_cycles set processed = 'Y', result = p_rsp where file_number = c.file_number and cycle_no = c.cycle_no;
    update cs_settl_files set status = '5' where file_number = c.file_number and status = '0'
       and not exists (select 1 from cs_mcacq_cycles where file_number = c.file_number and processed = 'N');
  end if;
  select status into p_status from cs_settl_files where file_number = p_file_number;
end $$;

-- regenerates the entries of a scheme's day with the current rates (hand-made entries stay)
create or replace function cs_settl_interface.reprocess_settlement_entries(p_current_uid numeric, p_product numeric, p_currency varchar,
  p_settl_date varchar, p_status varchar, p_lang varchar, p_cs_rc_code numeric,
  out p_rsp varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare fn numeric;
begin
  p_res_code := 1; p_res_type := 'E';
  select file_number into fn from cs_settl_files
   where cs_rc_code = p_cs_rc_code and file_date = p_settl_date and (p_product is null or product_id = p_product)
   order by file_number limit 1;
  if fn is null then p_res_msg := 'No file of ' || coalesce(p_settl_date, ''); p_rsp := p_res_msg; return; end if;
  if coalesce(p_status, '') in ('GL Created', 'Pending Approval') then
    p_res_msg := 'Entries of file ' || fn || ' are ' || p_status || ': they cannot be reprocessed'; p_rsp := p_res_msg; return;
  end if;
  p_rsp := cs_settl_interface.generate_entries(fn, p_current_uid);
  if p_rsp <> 'Successful' then p_res_msg := p_rsp; return; end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Settlement entries of file ' || fn || ' regenerated';
end $$;

-- Visa billing: the SAR rate (USD) and the file's amount in SAR
create or replace function cs_settl_interface.get_vcbill_amt(p_file_date varchar, p_filename varchar, p_file_number numeric,
  out p_sar_rate numeric, out p_sar_amt numeric)
language plpgsql as $$
begin
  select sell_rate into p_sar_rate from cs_currencies where cardscheme_curr_name = 'USD';
  select round(sum(usd_amount) * p_sar_rate, 2) into p_sar_amt from cs_bill_records
   where file_number = p_file_number and file_date = p_file_date;
end $$;
