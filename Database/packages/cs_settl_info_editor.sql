create schema if not exists cs_settl_info_editor;

-- the products of a card scheme (its channel code); 0: every settlement product
create or replace function cs_settl_info_editor.get_product_lookup(p_cs_rc_code numeric, out p_output_cur refcursor)
language plpgsql as $$
begin
  open p_output_cur for select product_id, product_name from cs_products
    where billing = 'N' and (coalesce(p_cs_rc_code, 0) = 0 or rc_code = p_cs_rc_code) order by product_id;
end $$;

create or replace function cs_settl_info_editor.get_csbill_product_lookup(out p_output_prd refcursor)
language plpgsql as $$
begin
  open p_output_prd for select product_id, product_name from cs_products where billing = 'Y' order by product_id;
end $$;

-- the card-scheme currencies (of settlement; of SWIFT fees)
create or replace function cs_settl_info_editor.get_currency_lookup(out p_output_cur refcursor)
language plpgsql as $$
begin
  open p_output_cur for select cardscheme_curr_name from cs_currencies order by cardscheme_curr_name desc;
end $$;

create or replace function cs_settl_info_editor.get_currency_lookup_fees(out p_output_cur refcursor)
language plpgsql as $$
begin
  open p_output_cur for select cardscheme_curr_name from cs_currencies where fees_flag = 'Y' order by cardscheme_curr_name desc;
end $$;

-- the billing products of a card scheme
create or replace function cs_settl_info_editor.get_cs_product_lookup(p_cs_rc_code numeric, out p_output_cur refcursor)
language plpgsql as $$
begin
  open p_output_cur for select product_id, product_name from cs_products
    where billing = 'Y' and rc_code = p_cs_rc_code order by product_id;
end $$;

-- the events of a scheme's product (and currency) that entries can be made on
create or replace function cs_settl_info_editor.get_cs_event(p_product numeric, p_currency varchar, p_cs_rc_code numeric,
  out p_output_cur refcursor)
language plpgsql as $$
begin
  open p_output_cur for select event_code, event_name from cs_events
    where cs_rc_code = p_cs_rc_code
      and (product_id is null and nullif(p_currency, '') is null and coalesce(p_product, 0) <> 17 or product_id = p_product)
      and (nullif(p_currency, '') is null or settl_currency = p_currency)
    order by event_name;
end $$;

create or replace function cs_settl_info_editor.get_cs_event_details(p_evnt_code varchar, out p_output_cur refcursor)
language plpgsql as $$
begin
  open p_output_cur for select narrative, from_account, to_account, settl_currency from cs_events where event_code = p_evnt_code;
end $$;

-- the GL status of a file's entries (of a currency): GL Created (all approved), Pending Approval (some submitted), else Not Submitted
create or replace function cs_settl_info_editor.gl_status(p_file_number numeric, p_currency varchar) returns varchar
language sql stable as $$
  select case when count(*) > 0 and bool_and(status = 'Approved') then 'GL Created'
              when bool_or(status = 'Submitted') then 'Pending Approval' else 'Not Submitted' end
    from sama_settl_entries where file_number = p_file_number
     and (nullif(p_currency, '') is null or currency is null or currency = p_currency);
$$;

-- the settlement entries of a scheme's day: p_evnt_code E (entries), V (VAT entries) or one event's entries
create or replace function cs_settl_info_editor.get_cs_settl(p_current_uid numeric, p_product numeric, p_currency varchar,
  p_date varchar, p_page_size numeric, p_page_num numeric, p_lang varchar, p_evnt_code varchar, p_cs_rc_code numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
declare n numeric; size numeric := greatest(coalesce(p_page_size, 500), 1);
begin
  create temp table if not exists cs_settl_page on commit drop as
    select * from sama_settl_entries where false;
  truncate cs_settl_page;
  insert into cs_settl_page select * from sama_settl_entries e
   where e.cs_rc_code = p_cs_rc_code and e.settl_date = p_date and coalesce(e.prd_id, 0) <> 17
     and (p_product is null or e.prd_id = p_product)
     and (p_currency is null or e.currency is null or e.currency = p_currency)
     and case p_evnt_code when 'E' then e.vat_flag = 'E' when 'V' then e.vat_flag = 'V' else e.event_code = p_evnt_code end;
  select count(*) into n from cs_settl_page;
  p_total_pages := ceil(n / size);
  open p_output for
    select e.event_name, e.gl_account, v.to_account, e.currency, e.narrative,
           coalesce(e.dr_amount, 0) as dbamt, coalesce(e.cr_amount, 0) as cramt,
           e.event_code, e.file_number, e.status, e.manual_flag,
           cs_settl_info_editor.gl_status(e.file_number, p_currency) as cs_gl_code, e.entry_id
      from cs_settl_page e left join cs_events v on v.event_code = e.event_code
     order by e.vat_flag, e.manual_flag, e.entry_id
     limit size offset (greatest(coalesce(p_page_num, 1), 1) - 1) * size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := n || ' entries';
end $$;

-- the transactions behind an entry (those of its event's transaction types; of a VAT entry: the fees it is on)
create or replace function cs_settl_info_editor.get_cs_settl_trans(p_current_uid numeric, p_csr_code numeric, p_page_size numeric,
  p_page_num numeric, p_lang varchar, p_evnt_code varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
declare e record; n numeric; size numeric := greatest(coalesce(p_page_size, 10), 1);
begin
  select * into e from sama_settl_entries where entry_id = p_csr_code;
  select count(*) into n from cs_file_amounts_v t
   where t.file_number = e.file_number and (e.currency is null or t.currency = e.currency)
     and t.tran_type in (select tran_type from cs_events where event_code = e.event_code or vat_event_code = e.event_code);
  p_total_pages := ceil(n / size);
  open p_output for
    select t.tran_type, t.card_no, t.reference, t.tran_date, t.currency, t.amount, t.dr_cr from cs_file_amounts_v t
     where t.file_number = e.file_number and (e.currency is null or t.currency = e.currency)
       and t.tran_type in (select tran_type from cs_events where event_code = e.event_code or vat_event_code = e.event_code)
     order by t.tran_type, t.reference
     limit size offset (greatest(coalesce(p_page_num, 1), 1) - 1) * size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := coalesce(n, 0) || ' transactions';
end $$;

-- deletes a hand-made entry (file, event) of a scheme, or a SWIFT fee entry (p_cst_code), while Entered or Cancelled
create or replace function cs_settl_info_editor.delete_settlentry(p_current_uid numeric, p_file_no numeric, p_event_code varchar,
  p_product numeric, p_cs_rc_code numeric, p_cst_code varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare n integer;
begin
  if p_cst_code is not null then
    delete from sama_settl_entries where entry_id = p_cst_code::numeric and prd_id = 17 and status in ('Entered', 'Cancelled');
  else
    delete from sama_settl_entries
     where file_number = p_file_no and event_code = p_event_code and cs_rc_code = p_cs_rc_code
       and manual_flag = 'Y' and status in ('Entered', 'Cancelled');
  end if;
  get diagnostics n = row_count;
  if n = 0 then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Entry not found or not deletable'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Entry deleted';
end $$;

-- submit (001), approve and create the GL (002) or reject (008) the entries of a file (of a currency)
create or replace function cs_settl_info_editor.approve_entries(p_uid numeric, p_rc numeric, p_product numeric, p_date varchar,
  p_status varchar, p_file_number numeric, p_fees boolean, p_currency varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare n integer; diff numeric;
begin
  p_res_code := 1; p_res_type := 'E';
  create temp table if not exists cs_approval on commit drop as select entry_id from sama_settl_entries where false;
  truncate cs_approval;
  insert into cs_approval select entry_id from sama_settl_entries
   where file_number = p_file_number and cs_rc_code = p_rc and settl_date = right(p_date, 6)
     and (p_product is null or prd_id = p_product) and (prd_id = 17) = p_fees
     and (nullif(p_currency, '') is null or currency is null or currency = p_currency);
  if p_status = '001' then
    select count(*) into n from sama_settl_entries where entry_id in (select entry_id from cs_approval) and status in ('Entered', 'Cancelled');
    if n = 0 then p_res_msg := 'No entries to submit for file ' || coalesce(p_file_number::varchar, ''); return; end if;
    if not p_fees then
      select sum(coalesce(dr_amount, 0) - coalesce(cr_amount, 0)) into diff from sama_settl_entries where entry_id in (select entry_id from cs_approval);
      if diff <> 0 then
        p_res_msg := 'Entries of file ' || p_file_number || ' are not balanced (difference ' || to_char(-diff, 'FM999,999,990.00') || '): add the difference first';
        return;
      end if;
    end if;
    update sama_settl_entries set status = 'Submitted', submitted_by = p_uid
     where entry_id in (select entry_id from cs_approval) and status in ('Entered', 'Cancelled');
    p_res_msg := n || ' entries of file ' || p_file_number || ' submitted for approval';
  elsif p_status in ('002', '008') then
    select count(*) into n from sama_settl_entries where entry_id in (select entry_id from cs_approval) and status = 'Submitted';
    if n = 0 then p_res_msg := 'No entries of file ' || coalesce(p_file_number::varchar, '') || ' pending approval'; return; end if;
    if p_status = '008' then
      update sama_settl_entries set status = 'Cancelled' where entry_id in (select entry_id from cs_approval) and status = 'Submitted';
      p_res_msg := n || ' entries of file ' || p_file_number || ' rejected';
    else
      -- a GL entry for GLPosting (card-scheme settlement, ch_type 9) per side of each entry: a debit books from the entry's
      -- account to its event's other account, a credit the other way (a VAT entry's debit and credit are one booking)
      insert into gl_posting_entries (ch_type, rc_code, product, currency, gl_date, recon_ref, account, settle_acct, gl_type,
          amount, sar_amount, dr_currency, cr_currency, gl_desc, uniq_id)
        select 9, s.cs_rc_code, s.prd_id, s.currency, to_date(s.settl_date, 'YYMMDD'), s.file_number::varchar,
               case when x.sign = 'DR' then s.gl_account else v.to_account end, case when x.sign = 'DR' then v.to_account else s.gl_account end,
               left(s.event_name, 50), x.amount, x.amount, 'SAR', 'SAR', left(coalesce(s.narrative, s.event_name), 200), s.entry_id::varchar
          from sama_settl_entries s left join cs_events v on v.event_code = s.event_code
          cross join lateral (values ('DR', s.dr_amount), ('CR', case when s.vat_flag = 'V' and s.dr_amount <> 0 then 0 else s.cr_amount end)) x(sign, amount)
         where s.entry_id in (select entry_id from cs_approval) and s.status = 'Submitted' and coalesce(x.amount, 0) <> 0;
      update sama_settl_entries set status = 'Approved', approved_by = p_uid where entry_id in (select entry_id from cs_approval) and status = 'Submitted';
      p_res_msg := n || ' entries of file ' || p_file_number || ' approved: GL entries created';
    end if;
  else
    p_res_msg := 'Unknown status ' || coalesce(p_status, ''); return;
  end if;
  p_res_code := 0; p_res_type := 'S';
end $$;

create or replace function cs_settl_info_editor.submitforapprvl(p_current_uid numeric, p_product numeric, p_currency varchar,
  p_date varchar, p_status varchar, p_file_number numeric, p_cs_rc_code numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  select a.p_res_code, a.p_res_type, a.p_res_msg into p_res_code, p_res_type, p_res_msg
    from cs_settl_info_editor.approve_entries(p_current_uid, p_cs_rc_code, p_product, p_date, p_status, p_file_number, false, p_currency) a;
end $$;

create or replace function cs_settl_info_editor.swift_submitforapprvl(p_current_uid numeric, p_product numeric, p_cs_rc_code numeric,
  p_currency varchar, p_date varchar, p_status varchar, p_file_number numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  select a.p_res_code, a.p_res_type, a.p_res_msg into p_res_code, p_res_type, p_res_msg
    from cs_settl_info_editor.approve_entries(p_current_uid, p_cs_rc_code, p_product, p_date, p_status, p_file_number, true, p_currency) a;
end $$;

-- a hand-made entry (a settlement difference, or a SWIFT fee) on a file, debit (DB) or credit (CR)
create or replace function cs_settl_info_editor.addmanualglentry(p_current_uid numeric, p_product numeric, p_evnt_code varchar,
  p_amt varchar, p_amt_sign varchar, p_file_number numeric, p_settl_date varchar, p_swift_refnum varchar, p_cs_rc_code numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare ev record; amt numeric; cur varchar;
begin
  p_res_code := 1; p_res_type := 'E';
  select * into ev from cs_events where event_code = p_evnt_code and cs_rc_code = p_cs_rc_code;
  if not found then p_res_msg := 'Event ' || coalesce(p_evnt_code, '') || ' not found'; return; end if;
  -- a multi-currency product's (system parameter 315) entry on an event of its own is in the event's currency
  cur := case when ev.product_id = p_product and lookup_getter.get_sys_param(315) like '%(' || p_product || ')%' then ev.settl_currency end;
  amt := round(p_amt::numeric, 2);
  if amt is null or amt <= 0 then p_res_msg := 'Invalid amount'; return; end if;
  if coalesce(p_amt_sign, '') not in ('DB', 'CR') then p_res_msg := 'Invalid amount sign'; return; end if;
  if not exists (select 1 from cs_settl_files where file_number = p_file_number and cs_rc_code = p_cs_rc_code and file_date = p_settl_date) then
    p_res_msg := 'File ' || coalesce(p_file_number::varchar, '') || ' of ' || coalesce(p_settl_date, '') || ' not found'; return;
  end if;
  if exists (select 1 from sama_settl_entries where file_number = p_file_number and (prd_id = 17) = (p_product = 17)
             and (cur is null or currency = cur) and status in ('Submitted', 'Approved')) then
    p_res_msg := 'Entries of file ' || p_file_number || ' are pending approval or approved'; return;
  end if;
  insert into sama_settl_entries (scheme, prd_id, settl_date, file_number, event_code, event_name, gl_account, dr_amount, cr_amount,
      narrative, status, manual_flag, created_by, cs_rc_code, currency, vat_flag, swift_ref)
    values (cs_settl_interface.scheme_name(p_cs_rc_code), p_product, p_settl_date, p_file_number, ev.event_code, ev.event_name, ev.from_account,
      case when p_amt_sign = 'DB' then amt else 0 end, case when p_amt_sign = 'CR' then amt else 0 end,
      ev.narrative || ' ' || coalesce(nullif(p_swift_refnum, ''), p_settl_date), 'Entered', 'Y', p_current_uid,
      p_cs_rc_code, cur, ev.vat_flag, nullif(p_swift_refnum, ''));
  p_res_code := 0; p_res_type := 'S';
  p_res_msg := 'Entry added: ' || ev.event_name || ' ' || p_amt_sign || ' ' || to_char(amt, 'FM999,999,990.00');
end $$;

-- the SWIFT fee entries of a day and currency (product 17)
create or replace function cs_settl_info_editor.get_swiftfees_settl(p_current_uid numeric, p_prd_id numeric, p_currency varchar,
  p_date varchar, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
declare n numeric; size numeric := greatest(coalesce(p_page_size, 10), 1);
begin
  select count(*) into n from sama_settl_entries where prd_id = p_prd_id and settl_date = p_date and currency = p_currency;
  p_total_pages := ceil(n / size);
  open p_output for
    select e.event_name, e.currency, coalesce(e.dr_amount, 0) as dbamt, coalesce(e.cr_amount, 0) as cramt, e.swift_ref, e.narrative,
           e.file_number, e.status, e.entry_id as cst_code,
           case when bool_and(e.status = 'Approved') over () then 'GL Created'
                when bool_or(e.status = 'Submitted') over () then 'Pending Approval' else 'Not Submitted' end::varchar as cs_gl_code
      from sama_settl_entries e where e.prd_id = p_prd_id and e.settl_date = p_date and e.currency = p_currency
     order by e.entry_id limit size offset (greatest(coalesce(p_page_num, 1), 1) - 1) * size;
  if n = 0 then
    p_res_code := 1; p_res_type := 'E';
    p_res_msg := 'No SWIFT fees of ' || coalesce(p_date, '') || ' in ' || coalesce(p_currency, '') || ': upload the fees file';
  else
    p_res_code := 0; p_res_type := 'S'; p_res_msg := n || ' fees';
  end if;
end $$;

-- the settlement cycles of a MasterCard acquirer file
create or replace function cs_settl_info_editor.get_mcacq_manualglentry(p_cs_rc_code numeric, p_product numeric, p_file_number numeric,
  p_current_uid numeric, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
declare n numeric; size numeric := greatest(coalesce(p_page_size, 10), 1);
begin
  select count(*) into n from cs_mcacq_cycles where file_number = p_file_number;
  p_total_pages := ceil(n / size);
  open p_output for
    select file_number, settl_date, cycle_no, to_char(amount, 'FM999,999,990.00') || ' ' || currency as amount, result
      from cs_mcacq_cycles where file_number = p_file_number order by cycle_no
     limit size offset (greatest(coalesce(p_page_num, 1), 1) - 1) * size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := n || ' cycles';
end $$;

-- SWIFT fees file: start (1: a new file number) and end (2: the records it holds)
create or replace function cs_settl_info_editor.log_swift_fees(p_current_uid numeric, p_file_date varchar, p_oper_type numeric,
  p_lang varchar, inout p_filenumber numeric, p_reccnt numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare n numeric; old numeric;
begin
  p_res_code := 1; p_res_type := 'E';
  if p_oper_type = 1 then
    select file_number into old from cs_swift_fee_files where file_date = p_file_date and status = 'COMPLETED';
    if found then p_res_msg := 'SWIFT fees of ' || p_file_date || ' already loaded (file ' || old || ')'; return; end if;
    p_filenumber := nextval('cs_file_seq');
    insert into cs_swift_fee_files (file_number, file_date, status, created_by) values (p_filenumber, p_file_date, 'STARTED', p_current_uid);
    insert into cs_settl_files (file_number, cs_rc_code, product_id, file_date, file_name, status)
      values (p_filenumber, 15, 17, p_file_date, 'SWIFT_FEES_' || p_file_date, '1');
    p_res_msg := 'SWIFT fees file ' || p_filenumber || ' started';
  elsif p_oper_type = 2 then
    select count(*) into n from sama_settl_entries where file_number = p_filenumber and prd_id = 17;
    if n <> coalesce(p_reccnt, -1) then
      update cs_swift_fee_files set status = 'FAILED', rec_cnt = n where file_number = p_filenumber;
      p_res_msg := 'SWIFT fees file ' || coalesce(p_filenumber::varchar, '') || ': ' || n || ' of ' || coalesce(p_reccnt, 0) || ' records loaded';
      return;
    end if;
    update cs_swift_fee_files set status = 'COMPLETED', rec_cnt = n where file_number = p_filenumber;
    p_res_msg := 'SWIFT fees file ' || p_filenumber || ' completed: ' || n || ' records';
  else
    p_res_msg := 'Unknown operation'; return;
  end if;
  p_res_code := 0; p_res_type := 'S';
end $$;

-- one SWIFT fee of the fees file: an entry on the SWIFT fee event of its currency
create or replace function cs_settl_info_editor.process_swift_fees(p_current_uid numeric, p_file_date varchar, p_filenumber numeric,
  p_swift_curr varchar, p_swift_fees numeric, p_swift_refnum varchar, p_amt_sign varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare ev record;
begin
  p_res_code := 1; p_res_type := 'E';
  select * into ev from cs_events where product_id = 17 and settl_currency = upper(trim(p_swift_curr));
  if not found then p_res_msg := 'No SWIFT fee event for currency ' || coalesce(p_swift_curr, ''); return; end if;
  if coalesce(p_swift_fees, 0) <= 0 then p_res_msg := 'Invalid fee ' || coalesce(p_swift_fees::varchar, '') || ' (' || coalesce(p_swift_refnum, '') || ')'; return; end if;
  insert into sama_settl_entries (scheme, prd_id, settl_date, file_number, event_code, event_name, gl_account, dr_amount, cr_amount,
      narrative, status, manual_flag, created_by, cs_rc_code, currency, vat_flag, swift_ref)
    values ('VISA', 17, p_file_date, p_filenumber, ev.event_code, ev.event_name, ev.from_account,
      case when p_amt_sign = 'DB' then p_swift_fees else 0 end, case when p_amt_sign = 'CR' then p_swift_fees else 0 end,
      ev.narrative || ' ' || coalesce(p_swift_refnum, ''), 'Entered', 'N', p_current_uid, 15, ev.settl_currency, 'E', p_swift_refnum);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Fee added';
end $$;

-- CSBilling: a billing product's file type and load job
create or replace function cs_settl_info_editor.list_csbill_prdjobname(p_prdname varchar,
  out p_prdid varchar, out p_filename_type varchar, out p_prd_job_name varchar)
language plpgsql as $$
begin
  select product_id::varchar, filename_type, job_name into p_prdid, p_filename_type, p_prd_job_name
    from cs_products where product_name = p_prdname and billing = 'Y';
end $$;

-- UpdateVisaBilling: the channels and their keys
create or replace function cs_settl_info_editor.get_vb_chnl_name(out p_output_cur refcursor)
language plpgsql as $$
begin
  open p_output_cur for select distinct channel_name from vb_chnl_keys order by channel_name;
end $$;

create or replace function cs_settl_info_editor.get_vb_chnl_keys(p_channel_name varchar, p_channel_keys varchar, p_page_size numeric,
  p_page_num numeric, p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
declare size numeric := greatest(coalesce(p_page_size, 10), 1);
begin
  open p_output for
    select vb_chnl_code, channel_type, channel_name, channel_keys, count(*) over () as row_count from vb_chnl_keys
     where (p_channel_name is null or channel_name = p_channel_name)
       and (p_channel_keys is null or upper(channel_keys) like '%' || upper(p_channel_keys) || '%')
     order by channel_type, vb_chnl_code
     limit size offset (greatest(coalesce(p_page_num, 1), 1) - 1) * size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

create or replace function cs_settl_info_editor.get_vb_chnl_keys_id(p_vb_chnl_code varchar, p_channel_name varchar,
  p_channel_keys varchar, p_channel_type varchar, out p_id varchar, out p_rsp varchar)
language plpgsql as $$
begin
  select id::varchar into p_id from vb_chnl_keys
   where vb_chnl_code = p_vb_chnl_code::numeric and channel_name = p_channel_name
     and coalesce(channel_keys, '') = coalesce(p_channel_keys, '') and channel_type = p_channel_type;
  p_rsp := case when p_id is null then 'Channel keys record not found' else 'Successful' end;
end $$;

create or replace function cs_settl_info_editor.update_vb_chnl_keys(p_id varchar, p_vb_chnl_code numeric, p_channel_name varchar,
  p_channel_keys varchar, p_channel_type varchar, p_lang varchar, p_current_uid numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  p_res_code := 1; p_res_type := 'E';
  if p_id is null or not exists (select 1 from vb_chnl_keys where id = p_id::numeric) then
    p_res_msg := 'Channel keys record not found'; return;
  end if;
  if p_channel_keys is null then p_res_msg := 'Enter the channel keys'; return; end if;
  if coalesce(p_channel_type, '') not in ('M', 'Q') then p_res_msg := 'Bill type must be M or Q'; return; end if;
  update vb_chnl_keys set vb_chnl_code = p_vb_chnl_code, channel_name = p_channel_name, channel_keys = upper(p_channel_keys),
         channel_type = p_channel_type, updated_by = p_current_uid, updated_on = now()
   where id = p_id::numeric;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successfully Updated';
end $$;

-- the settlement products of a card-scheme channel
create or replace function cs_settl_info_editor.get_cs_channel_products(p_channel varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select product_id, product_name from cs_products
    where billing = 'N' and rc_code::varchar = p_channel order by product_id;
end $$;
