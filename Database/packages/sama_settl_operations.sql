create schema if not exists sama_settl_operations;

-- one amount of the daily settlement files (0 when the file has none)
create or replace function sama_settl_operations.amt(p_date varchar, p_source varchar, p_product varchar, p_side varchar)
returns numeric language sql stable as $$
  select coalesce((select case when p_side = 'CR' then credit else debit end from sama_settl_amounts
                    where settl_date = p_date and source = p_source and product = p_product), 0)
$$;

create or replace function sama_settl_operations.get_sama_settl_files_amounts(p_current_uid numeric, p_lang varchar, p_settl_date varchar,
  out p_sama_atm_credit numeric, out p_sama_atm_debit numeric, out p_sama_pos_credit numeric, out p_sama_pos_debit numeric,
  out p_sama_gcc_atm_credit numeric, out p_sama_gcc_atm_debit numeric, out p_sama_gcc_atm_credit_fees numeric, out p_sama_gcc_atm_debit_fees numeric,
  out p_atm_credit numeric, out p_atm_debit numeric, out p_pos_credit numeric, out p_pos_debit numeric,
  out p_gcc_atm_credit numeric, out p_gcc_atm_debit numeric, out p_gcc_atm_credit_fees numeric, out p_gcc_atm_debit_fees numeric,
  out p_atm_credit_diff numeric, out p_atm_debit_diff numeric, out p_pos_credit_diff numeric, out p_pos_debit_diff numeric,
  out p_gcc_atm_credit_diff numeric, out p_gcc_atm_debit_diff numeric, out p_gcc_atm_credit_diff_fees numeric, out p_gcc_atm_debit_diff_fees numeric,
  out p_is_span_amounts_updatable numeric, out p_is_gcc_amounts_updatable numeric, out p_status numeric,
  out p_extl_cr_atm_acq_amt numeric, out p_extl_dr_atm_iss_amt numeric, out p_extl_cr_pos_acq_amt numeric, out p_extl_dr_pos_iss_amt numeric,
  out p_exception_cr_atm_acq_amt numeric, out p_exception_dr_atm_iss_amt numeric, out p_exception_dr_pos_iss_amt numeric, out p_exception_cr_pos_acq_amt numeric,
  out p_sama_ecom_credit numeric, out p_sama_ecom_debit numeric, out p_ecom_credit numeric, out p_ecom_debit numeric,
  out p_ecom_credit_diff numeric, out p_ecom_debit_diff numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare d varchar := p_settl_date;
begin
  if d is null then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Please enter the settlement date'; return;
  end if;
  if not exists (select 1 from sama_settl_amounts where settl_date = d and source = 'SAMA') then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'No SAMA settlement file loaded for ' || d; return;
  end if;
  p_sama_atm_credit := sama_settl_operations.amt(d, 'SAMA', 'ATM', 'CR');
  p_sama_atm_debit := sama_settl_operations.amt(d, 'SAMA', 'ATM', 'DR');
  p_sama_pos_credit := sama_settl_operations.amt(d, 'SAMA', 'POS', 'CR');
  p_sama_pos_debit := sama_settl_operations.amt(d, 'SAMA', 'POS', 'DR');
  p_sama_gcc_atm_credit := sama_settl_operations.amt(d, 'SAMA', 'GCC_ATM', 'CR');
  p_sama_gcc_atm_debit := sama_settl_operations.amt(d, 'SAMA', 'GCC_ATM', 'DR');
  p_sama_gcc_atm_credit_fees := sama_settl_operations.amt(d, 'SAMA', 'GCC_ATM_FEES', 'CR');
  p_sama_gcc_atm_debit_fees := sama_settl_operations.amt(d, 'SAMA', 'GCC_ATM_FEES', 'DR');
  p_sama_ecom_credit := sama_settl_operations.amt(d, 'SAMA', 'ECOM', 'CR');
  p_sama_ecom_debit := sama_settl_operations.amt(d, 'SAMA', 'ECOM', 'DR');
  p_extl_cr_atm_acq_amt := sama_settl_operations.amt(d, 'EXTL', 'ATM', 'CR');
  p_extl_dr_atm_iss_amt := sama_settl_operations.amt(d, 'EXTL', 'ATM', 'DR');
  p_extl_cr_pos_acq_amt := sama_settl_operations.amt(d, 'EXTL', 'POS', 'CR');
  p_extl_dr_pos_iss_amt := sama_settl_operations.amt(d, 'EXTL', 'POS', 'DR');
  p_exception_cr_atm_acq_amt := sama_settl_operations.amt(d, 'EXCEPTION', 'ATM', 'CR');
  p_exception_dr_atm_iss_amt := sama_settl_operations.amt(d, 'EXCEPTION', 'ATM', 'DR');
  p_exception_cr_pos_acq_amt := sama_settl_operations.amt(d, 'EXCEPTION', 'POS', 'CR');
  p_exception_dr_pos_iss_amt := sama_settl_operations.amt(d, 'EXCEPTION', 'POS', 'DR');
  -- the bank's side is there once the switch's totals for the date are in (status 1)
  p_status := case when exists (select 1 from sama_settl_amounts where settl_date = d and source = 'BANK') then 1 else 0 end;
  if p_status = 1 then
    p_atm_credit := sama_settl_operations.amt(d, 'BANK', 'ATM', 'CR');
    p_atm_debit := sama_settl_operations.amt(d, 'BANK', 'ATM', 'DR');
    p_pos_credit := sama_settl_operations.amt(d, 'BANK', 'POS', 'CR');
    p_pos_debit := sama_settl_operations.amt(d, 'BANK', 'POS', 'DR');
    p_gcc_atm_credit := sama_settl_operations.amt(d, 'BANK', 'GCC_ATM', 'CR');
    p_gcc_atm_debit := sama_settl_operations.amt(d, 'BANK', 'GCC_ATM', 'DR');
    p_gcc_atm_credit_fees := sama_settl_operations.amt(d, 'BANK', 'GCC_ATM_FEES', 'CR');
    p_gcc_atm_debit_fees := sama_settl_operations.amt(d, 'BANK', 'GCC_ATM_FEES', 'DR');
    p_ecom_credit := sama_settl_operations.amt(d, 'BANK', 'ECOM', 'CR');
    p_ecom_debit := sama_settl_operations.amt(d, 'BANK', 'ECOM', 'DR');
    p_atm_credit_diff := p_atm_credit - p_sama_atm_credit;
    p_atm_debit_diff := p_atm_debit - p_sama_atm_debit;
    p_pos_credit_diff := p_pos_credit - p_sama_pos_credit;
    p_pos_debit_diff := p_pos_debit - p_sama_pos_debit;
    p_gcc_atm_credit_diff := p_gcc_atm_credit - p_sama_gcc_atm_credit;
    p_gcc_atm_debit_diff := p_gcc_atm_debit - p_sama_gcc_atm_debit;
    p_gcc_atm_credit_diff_fees := p_gcc_atm_credit_fees - p_sama_gcc_atm_credit_fees;
    p_gcc_atm_debit_diff_fees := p_gcc_atm_debit_fees - p_sama_gcc_atm_debit_fees;
    p_ecom_credit_diff := p_ecom_credit - p_sama_ecom_credit;
    p_ecom_debit_diff := p_ecom_debit - p_sama_ecom_debit;
  end if;
  -- amounts may change until the day's entries are approved
  p_is_span_amounts_updatable := case when exists (select 1 from sama_settl_entries where scheme = 'SPAN' and settl_date = d and status = 'Approved') then 0 else 1 end;
  p_is_gcc_amounts_updatable := case when exists (select 1 from sama_settl_entries where scheme = 'GCC' and settl_date = d and status = 'Approved') then 0 else 1 end;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- a page of a scheme's settlement entries for a date
create or replace function sama_settl_operations.entries(p_scheme varchar, p_date varchar, p_prd_id numeric, p_page_size numeric, p_page_num numeric)
returns setof sama_settl_entries_v language sql stable as $$
  select * from sama_settl_entries_v
   where scheme = p_scheme and settl_date = p_date and (p_prd_id is null or prd_id = p_prd_id)
   order by entry_id
   limit coalesce(p_page_size, 50) offset (coalesce(p_page_num, 1) - 1) * coalesce(p_page_size, 50)
$$;

create or replace function sama_settl_operations.total_pages(p_scheme varchar, p_date varchar, p_prd_id numeric, p_page_size numeric)
returns numeric language sql stable as $$
  select ceil(count(*) / greatest(coalesce(p_page_size, 50), 1)::numeric) from sama_settl_entries
   where scheme = p_scheme and settl_date = p_date and (p_prd_id is null or prd_id = p_prd_id)
$$;

create or replace function sama_settl_operations.get_span_settl(p_current_uid numeric, p_date varchar, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  open p_output for select * from sama_settl_operations.entries('SPAN', p_date, null, p_page_size, p_page_num);
  p_total_pages := sama_settl_operations.total_pages('SPAN', p_date, null, p_page_size);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- submit (001), reject (008) or approve and create the GL (002) a settlement file's entries
create or replace function sama_settl_operations.submitforaprvl(p_current_uid numeric, p_date varchar, p_status varchar, p_file_number numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare n integer; rc numeric; acct varchar;
begin
  p_res_code := 1; p_res_type := 'E';
  if p_status = '001' then
    update sama_settl_entries set status = 'Submitted', submitted_by = p_current_uid
     where file_number = p_file_number and settl_date = p_date and status in ('Entered', 'Cancelled');
    get diagnostics n = row_count;
    if n = 0 then p_res_msg := 'No entries to submit for file ' || p_file_number; return; end if;
    p_res_msg := n || ' entries submitted for approval';
  elsif p_status = '008' then
    update sama_settl_entries set status = 'Cancelled'
     where file_number = p_file_number and settl_date = p_date and status = 'Submitted';
    get diagnostics n = row_count;
    if n = 0 then p_res_msg := 'No entries pending approval for file ' || p_file_number; return; end if;
    p_res_msg := n || ' entries rejected';
  elsif p_status = '002' then
    -- Discover (DGN) and MADA monthly entries go to GLPosting's card-scheme settlement (ch_type 9, channel 20 / 16): each
    -- entry's account against its channel's settlement account (GL setup of the channel, channel type 3)
    select case scheme when 'DGN' then 20 when 'MADA' then 16 end into rc from sama_settl_entries
     where file_number = p_file_number and settl_date = p_date and status = 'Submitted' limit 1;
    if rc is not null then
      select account_number into acct from gl_setup where ch_type = 3 and rc_code = rc order by ga_code limit 1;
      insert into gl_posting_entries (ch_type, rc_code, product, currency, gl_date, recon_ref, account, settle_acct, gl_type,
          amount, sar_amount, dr_currency, cr_currency, gl_desc, uniq_id)
        select 9, rc, (select min(product_id) from cs_products where rc_code = rc and billing = 'N'), 'SAR', to_date(settl_date, 'YYMMDD'),
               file_number::varchar, case when x.sign = 'DR' then gl_account else acct end, case when x.sign = 'DR' then acct else gl_account end,
               left(event_name, 50), x.amount, x.amount, 'SAR', 'SAR', left(coalesce(narrative, event_name), 200), entry_id::varchar
          from sama_settl_entries cross join lateral (values ('DR', dr_amount), ('CR', cr_amount)) x(sign, amount)
         where file_number = p_file_number and settl_date = p_date and status = 'Submitted' and coalesce(x.amount, 0) <> 0;
    end if;
    update sama_settl_entries set status = 'Approved', approved_by = p_current_uid
     where file_number = p_file_number and settl_date = p_date and status = 'Submitted';
    get diagnostics n = row_count;
    if n = 0 then p_res_msg := 'No entries pending approval for file ' || p_file_number; return; end if;
    p_res_msg := n || ' entries approved, GL created';
  else
    p_res_msg := 'Unknown status ' || coalesce(p_status, ''); return;
  end if;
  p_res_code := 0; p_res_type := 'S';
end $$;

-- GCC: the network's settlement PDF against the switch
create or replace function sama_settl_operations.network_amt(p_network varchar, p_date varchar, p_source varchar, p_product varchar, p_side varchar)
returns numeric language sql stable as $$
  select coalesce((select case when p_side = 'ACQ' then acq_amount else iss_amount end from network_settl_amounts
                    where network = p_network and settl_date = p_date and source = p_source and product = p_product), 0)
$$;

create or replace function sama_settl_operations.get_gcc_settl_pdf_amounts(p_current_uid numeric, p_lang varchar, p_settl_date varchar, p_product_id numeric,
  out p_switch_atmacq_settl_amt numeric, out p_switch_atmiss_settl_amt numeric, out p_switch_posacq_settl_amt numeric, out p_switch_posiss_settl_amt numeric,
  out p_pdf_atmacq_settl_amt numeric, out p_pdf_atmiss_settl_amt numeric, out p_pdf_posacq_settl_amt numeric, out p_pdf_posiss_settl_amt numeric,
  out p_gcc_atm_acq_diff_amt numeric, out p_gcc_atm_iss_diff_amt numeric, out p_gcc_pos_acq_diff_amt numeric, out p_gcc_pos_iss_diff_amt numeric,
  out p_net_pdf_atm_cr_dr_amt numeric, out p_net_switch_atm_cr_dr_amt numeric, out p_net_atm_diff_pdf_switch_amt numeric,
  out p_net_pdf_pos_cr_dr_amt numeric, out p_net_switch_pos_cr_dr_amt numeric, out p_net_pos_diff_pdf_switch_amt numeric,
  out p_status numeric, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare d varchar := p_settl_date; prd varchar := case when p_product_id = 1 then 'ATM' else 'POS' end;
begin
  if d is null then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Please enter the settlement date'; return;
  end if;
  if not exists (select 1 from network_settl_amounts where network = 'GCC' and settl_date = d and source = 'PDF' and product = prd) then
    p_res_code := 265; p_res_type := 'E'; p_res_msg := 'GCC ' || prd || ' settlement PDF not loaded for ' || d; return;
  end if;
  p_switch_atmacq_settl_amt := sama_settl_operations.network_amt('GCC', d, 'SWITCH', 'ATM', 'ACQ');
  p_switch_atmiss_settl_amt := sama_settl_operations.network_amt('GCC', d, 'SWITCH', 'ATM', 'ISS');
  p_switch_posacq_settl_amt := sama_settl_operations.network_amt('GCC', d, 'SWITCH', 'POS', 'ACQ');
  p_switch_posiss_settl_amt := sama_settl_operations.network_amt('GCC', d, 'SWITCH', 'POS', 'ISS');
  p_pdf_atmacq_settl_amt := sama_settl_operations.network_amt('GCC', d, 'PDF', 'ATM', 'ACQ');
  p_pdf_atmiss_settl_amt := sama_settl_operations.network_amt('GCC', d, 'PDF', 'ATM', 'ISS');
  p_pdf_posacq_settl_amt := sama_settl_operations.network_amt('GCC', d, 'PDF', 'POS', 'ACQ');
  p_pdf_posiss_settl_amt := sama_settl_operations.network_amt('GCC', d, 'PDF', 'POS', 'ISS');
  p_gcc_atm_acq_diff_amt := p_pdf_atmacq_settl_amt - p_switch_atmacq_settl_amt;
  p_gcc_atm_iss_diff_amt := p_pdf_atmiss_settl_amt - p_switch_atmiss_settl_amt;
  p_gcc_pos_acq_diff_amt := p_pdf_posacq_settl_amt - p_switch_posacq_settl_amt;
  p_gcc_pos_iss_diff_amt := p_pdf_posiss_settl_amt - p_switch_posiss_settl_amt;
  p_net_pdf_atm_cr_dr_amt := p_pdf_atmacq_settl_amt - p_pdf_atmiss_settl_amt;
  p_net_switch_atm_cr_dr_amt := p_switch_atmacq_settl_amt - p_switch_atmiss_settl_amt;
  p_net_atm_diff_pdf_switch_amt := p_net_pdf_atm_cr_dr_amt - p_net_switch_atm_cr_dr_amt;
  p_net_pdf_pos_cr_dr_amt := p_pdf_posacq_settl_amt - p_pdf_posiss_settl_amt;
  p_net_switch_pos_cr_dr_amt := p_switch_posacq_settl_amt - p_switch_posiss_settl_amt;
  p_net_pos_diff_pdf_switch_amt := p_net_pdf_pos_cr_dr_amt - p_net_switch_pos_cr_dr_amt;
  p_status := case when exists (select 1 from network_settl_amounts where network = 'GCC' and settl_date = d and source = 'SWITCH' and product = prd) then 1 else 0 end;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

create or replace function sama_settl_operations.get_gcc_settl(p_current_uid numeric, p_date varchar, p_prd_id varchar, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  open p_output for select * from sama_settl_operations.entries('GCC', p_date, p_prd_id::numeric, p_page_size, p_page_num);
  p_total_pages := sama_settl_operations.total_pages('GCC', p_date, p_prd_id::numeric, p_page_size);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- GCC settlement per member country
create or replace function sama_settl_operations.info_by_gccnet(p_current_uid numeric, p_settl_date varchar, p_product_id varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for
    select country, sum(acq_amount) as acquirer, sum(iss_amount) as issuer, sum(acq_amount) - sum(iss_amount) as net_total
      from gcc_net_settl where settl_date = p_settl_date and product_id = p_product_id::numeric
     group by country order by country;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- GCC settlement per member bank, acquirer (ACQ) or issuer (ISS) side
create or replace function sama_settl_operations.settlinfo_by_gccnet(p_current_uid numeric, p_settl_date varchar, p_acqoriss varchar, p_product_id varchar,
  p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  open p_output for
    select country, bank,
           case when p_acqoriss = 'ACQ' then acq_count else iss_count end as trx_count,
           case when p_acqoriss = 'ACQ' then acq_amount else iss_amount end as settl_amount
      from gcc_net_settl where settl_date = p_settl_date and product_id = p_product_id::numeric
     order by country, bank
     limit coalesce(p_page_size, 10) offset (coalesce(p_page_num, 1) - 1) * coalesce(p_page_size, 10);
  select ceil(count(*) / greatest(coalesce(p_page_size, 10), 1)::numeric) into p_total_pages
    from gcc_net_settl where settl_date = p_settl_date and product_id = p_product_id::numeric;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- Discovery (DGN): the network's settlement PDF against the switch; 265 = the PDF is not loaded yet
create or replace function sama_settl_operations.get_dgn_settl_pdf_amounts(p_current_uid numeric, p_lang varchar, p_settl_date varchar, p_product_id numeric,
  out p_switch_atmacq_settl_amt numeric, out p_switch_atmiss_settl_amt numeric, out p_switch_posacq_settl_amt numeric, out p_switch_posiss_settl_amt numeric,
  out p_pdf_atmacq_settl_amt numeric, out p_pdf_atmiss_settl_amt numeric, out p_pdf_posacq_settl_amt numeric, out p_pdf_posiss_settl_amt numeric,
  out p_dgn_atm_acq_diff_amt numeric, out p_dgn_atm_iss_diff_amt numeric, out p_dgn_pos_acq_diff_amt numeric, out p_dgn_pos_iss_diff_amt numeric,
  out p_net_pdf_atm_cr_dr_amt numeric, out p_net_switch_atm_cr_dr_amt numeric, out p_net_atm_diff_pdf_switch_amt numeric,
  out p_net_pdf_pos_cr_dr_amt numeric, out p_net_switch_pos_cr_dr_amt numeric, out p_net_pos_diff_pdf_switch_amt numeric,
  out p_status numeric, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare d varchar := p_settl_date; prd varchar := case when p_product_id = 1 then 'ATM' else 'POS' end;
begin
  if d is null then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Please enter the settlement date'; return;
  end if;
  if not exists (select 1 from network_settl_amounts where network = 'DGN' and settl_date = d and source = 'PDF' and product = prd) then
    p_res_code := 265; p_res_type := 'E'; p_res_msg := 'DGN ' || prd || ' settlement PDF not loaded for ' || d || '. Please upload it'; return;
  end if;
  p_switch_atmacq_settl_amt := sama_settl_operations.network_amt('DGN', d, 'SWITCH', 'ATM', 'ACQ');
  p_switch_atmiss_settl_amt := sama_settl_operations.network_amt('DGN', d, 'SWITCH', 'ATM', 'ISS');
  p_switch_posacq_settl_amt := sama_settl_operations.network_amt('DGN', d, 'SWITCH', 'POS', 'ACQ');
  p_switch_posiss_settl_amt := sama_settl_operations.network_amt('DGN', d, 'SWITCH', 'POS', 'ISS');
  p_pdf_atmacq_settl_amt := sama_settl_operations.network_amt('DGN', d, 'PDF', 'ATM', 'ACQ');
  p_pdf_atmiss_settl_amt := sama_settl_operations.network_amt('DGN', d, 'PDF', 'ATM', 'ISS');
  p_pdf_posacq_settl_amt := sama_settl_operations.network_amt('DGN', d, 'PDF', 'POS', 'ACQ');
  p_pdf_posiss_settl_amt := sama_settl_operations.network_amt('DGN', d, 'PDF', 'POS', 'ISS');
  p_dgn_atm_acq_diff_amt := p_pdf_atmacq_settl_amt - p_switch_atmacq_settl_amt;
  p_dgn_atm_iss_diff_amt := p_pdf_atmiss_settl_amt - p_switch_atmiss_settl_amt;
  p_dgn_pos_acq_diff_amt := p_pdf_posacq_settl_amt - p_switch_posacq_settl_amt;
  p_dgn_pos_iss_diff_amt := p_pdf_posiss_settl_amt - p_switch_posiss_settl_amt;
  p_net_pdf_atm_cr_dr_amt := p_pdf_atmacq_settl_amt - p_pdf_atmiss_settl_amt;
  p_net_switch_atm_cr_dr_amt := p_switch_atmacq_settl_amt - p_switch_atmiss_settl_amt;
  p_net_atm_diff_pdf_switch_amt := p_net_pdf_atm_cr_dr_amt - p_net_switch_atm_cr_dr_amt;
  p_net_pdf_pos_cr_dr_amt := p_pdf_posacq_settl_amt - p_pdf_posiss_settl_amt;
  p_net_switch_pos_cr_dr_amt := p_switch_posacq_settl_amt - p_switch_posiss_settl_amt;
  p_net_pos_diff_pdf_switch_amt := p_net_pdf_pos_cr_dr_amt - p_net_switch_pos_cr_dr_amt;
  p_status := case when exists (select 1 from network_settl_amounts where network = 'DGN' and settl_date = d and source = 'SWITCH' and product = prd) then 1 else 0 end;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

create or replace function sama_settl_operations.get_dgn_settl(p_current_uid numeric, p_date varchar, p_prd_id varchar, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  open p_output for select * from sama_settl_operations.entries('DGN', p_date, p_prd_id::numeric, p_page_size, p_page_num);
  p_total_pages := sama_settl_operations.total_pages('DGN', p_date, p_prd_id::numeric, p_page_size);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;
