create schema if not exists merchant_service;

create or replace function merchant_service.get_appl_service(p_current_uid numeric, p_client_no numeric,
  p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor,
  out p_total_pages numeric)
language plpgsql as $$
begin
  select ceil(count(*) / p_page_size) into p_total_pages from merchant_services where client_number = p_client_no;
  open p_output for select s.as_code, l.description as service_name, s.fee_percent, s.bank_fee_percent,
      c.description as currency, s.acct_number, case when s.key_entry_service = 1 then 'Yes' else 'No' end as key_entry,
      case when s.status = 1 then 'Active' else 'Disabled' end as status_desc, s.rec_flag, s.status
    from merchant_services s
    left join merchant_lookups l on l.lookup_type = 'MER_SERVICE' and l.code = s.service_id
    left join merchant_lookups c on c.lookup_type = 'CURRENCY' and c.code = s.fee_curr
    where s.client_number = p_client_no order by s.as_code
    limit p_page_size offset (p_page_num - 1) * p_page_size;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := '';
end $$;

create or replace function merchant_service.get_appl_serv_by_id(p_as_code varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select s.service_id, s.fee_percent, s.bank_fee_percent, coalesce(l.rate, 0) as def_fee_percent,
      s.fee_curr, s.acct_number, s.key_entry_service, s.fee_curr_old, s.fee_percent_old, s.bank_fee_percent_old,
      s.acct_number_old, s.key_entry_service_old
    from merchant_services s
    left join merchant_lookups l on l.lookup_type = 'MER_SERVICE' and l.code = s.service_id
    where s.as_code::text = p_as_code;
end $$;

create or replace function merchant_service.add_merchant_appl_service(p_current_uid numeric, p_client_no numeric,
  p_service_id varchar, p_fees_percent numeric, p_fee_base numeric, p_fee_curr numeric, p_fee_rule numeric,
  p_bank_fee_percent numeric, p_acct_number varchar, p_key_entry numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  p_res_type := 'E';
  if not exists (select 1 from merchants where client_number = p_client_no) then
    p_res_code := 1; p_res_msg := 'Merchant ' || coalesce(p_client_no::text, '') || ' not found'; return;
  end if;
  if exists (select 1 from merchant_services where client_number = p_client_no and service_id = p_service_id
             and status = 1) then
    p_res_code := 2; p_res_msg := 'The merchant already has this service'; return;
  end if;
  if coalesce(p_fees_percent, -1) not between 0 and 100 or coalesce(p_bank_fee_percent, -1) not between 0 and 100 then
    p_res_code := 3; p_res_msg := 'The fee percents must be between 0 and 100'; return;
  end if;
  if coalesce(p_acct_number, '') = '' then
    p_res_code := 4; p_res_msg := 'The account number is required'; return;
  end if;
  insert into merchant_services (as_code, client_number, service_id, fee_percent, fee_base, fee_curr, fee_rule,
    bank_fee_percent, acct_number, key_entry_service, created_by, fee_curr_old, fee_percent_old, bank_fee_percent_old,
    acct_number_old, key_entry_service_old)
  values (nextval('merchant_services_seq'), p_client_no, p_service_id, p_fees_percent, p_fee_base, p_fee_curr::text,
    p_fee_rule, p_bank_fee_percent, p_acct_number, p_key_entry, p_current_uid, p_fee_curr::text, p_fees_percent,
    p_bank_fee_percent, p_acct_number, p_key_entry);
  update merchants set status = '001' where client_number = p_client_no;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Service added';
end $$;

create or replace function merchant_service.update_appl_service(p_current_uid numeric, p_as_code numeric,
  p_fee_percent numeric, p_bank_fee_percent numeric, p_fee_base numeric, p_fee_curr numeric, p_fee_rule numeric,
  p_acct_number varchar, p_key_entry numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  p_res_type := 'E';
  if coalesce(p_fee_percent, -1) not between 0 and 100 or coalesce(p_bank_fee_percent, -1) not between 0 and 100 then
    p_res_code := 3; p_res_msg := 'The fee percents must be between 0 and 100'; return;
  end if;
  if coalesce(p_acct_number, '') = '' then
    p_res_code := 4; p_res_msg := 'The account number is required'; return;
  end if;
  update merchant_services set fee_percent = p_fee_percent, bank_fee_percent = p_bank_fee_percent,
    fee_base = p_fee_base, fee_curr = p_fee_curr::text, fee_rule = p_fee_rule, acct_number = p_acct_number,
    key_entry_service = p_key_entry, rec_flag = 1, updated_by = p_current_uid, updated_date = now()
  where as_code = p_as_code;
  if not found then
    p_res_code := 1; p_res_msg := 'Service ' || coalesce(p_as_code::text, '') || ' not found'; return;
  end if;
  update merchants set status = '001'
    where client_number = (select client_number from merchant_services where as_code = p_as_code);
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Service saved';
end $$;

create or replace function merchant_service.disable_appl_service(p_current_uid numeric, p_as_code numeric,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  p_res_type := 'E';
  update merchant_services set status = 0, rec_flag = 1, updated_by = p_current_uid, updated_date = now()
    where as_code = p_as_code and status = 1;
  if not found then
    p_res_code := 1; p_res_msg := 'Service ' || coalesce(p_as_code::text, '') || ' is not active'; return;
  end if;
  update merchants set status = '001'
    where client_number = (select client_number from merchant_services where as_code = p_as_code);
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Service disabled';
end $$;
