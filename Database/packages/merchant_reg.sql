create schema if not exists merchant_reg;

-- registers a merchant (AddMerchant); its retailer ID is made from the new client number
create or replace function merchant_reg.add_merchant_details(p_current_uid numeric, p_merchant_no numeric,
  p_client_level varchar, p_retailer_name varchar, p_retailer_name_ar varchar, p_registration_number varchar,
  p_legal_form varchar, p_client_language varchar, p_business_class varchar, p_city_code varchar, p_street varchar,
  p_product_type varchar, p_posting_method varchar, p_settlement_method varchar, p_relationship_officer varchar,
  p_parent_retailer_id varchar, p_manual_application_number numeric, p_merchant_contact varchar,
  p_registration_date varchar, p_income_range varchar, p_account_number varchar, p_rental_percent numeric,
  p_business_unit varchar, p_dynamic_group_code varchar, p_fixed_group_code varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_client_number varchar)
language plpgsql as $$
declare v_no numeric; v_holder numeric;
begin
  p_res_type := 'E';
  if coalesce(p_retailer_name, '') = '' or coalesce(p_account_number, '') = '' then
    p_res_code := 1; p_res_msg := 'Merchant name and account number are required'; return;
  end if;
  select client_number into v_holder from merchants where acct_number = p_account_number;
  if v_holder is not null then
    p_res_code := 2; p_res_msg := 'Account ' || p_account_number || ' is already registered to merchant ' || v_holder; return;
  end if;
  if p_client_level <> '001' and not exists (select 1 from merchants where retailer_id = p_parent_retailer_id) then
    p_res_code := 3; p_res_msg := 'Parent ID not valid...'; return;
  end if;
  v_no := nextval('merchants_seq');
  insert into merchants (client_number, retailer_id, client_level, parent_retailer_id, retailer_name, retailer_name_ar,
    registration_number, legal_form, client_language, business_class, city_code, street, product_type, posting_method,
    settlement_method, business_unit, relationship_officer, manual_application_number, merchant_contact,
    registration_date, income_range, acct_number, rental_percent, dynamic_group_code, fixed_group_code, status, created_by)
  values (v_no, '9' || lpad(v_no::text, 8, '0'), p_client_level,
    case when p_client_level = '001' then null else p_parent_retailer_id end, p_retailer_name, p_retailer_name_ar,
    p_registration_number, p_legal_form, p_client_language, p_business_class, p_city_code, p_street, p_product_type,
    p_posting_method, p_settlement_method, p_business_unit, p_relationship_officer, p_manual_application_number,
    p_merchant_contact, to_date(p_registration_date, 'YYMMDD'), p_income_range, p_account_number, p_rental_percent,
    p_dynamic_group_code, p_fixed_group_code, '001', p_current_uid);
  perform merchant_reg.keep_submitted(v_no);
  p_client_number := v_no::text;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Merchant ' || v_no || ' registered';
end $$;

-- copies a merchant's values (and those of its addresses, services and device links) into their _old columns
create or replace function merchant_reg.keep_submitted(p_client_no numeric) returns void
language plpgsql as $$
begin
  update merchants set acct_number_old = acct_number, retailer_name_old = retailer_name,
    retailer_name_ar_old = retailer_name_ar, legal_form_old = legal_form, client_language_old = client_language,
    business_class_old = business_class, city_code_old = city_code, street_old = street, product_type_old = product_type,
    dynamic_group_code_old = dynamic_group_code, fixed_group_code_old = fixed_group_code,
    business_unit_old = business_unit, income_range_old = income_range, relationship_officer_old = relationship_officer,
    manual_application_number_old = manual_application_number, merchant_contact_old = merchant_contact,
    registration_date_old = registration_date, registration_number_old = registration_number
  where client_number = p_client_no;
end $$;

-- the data of a parent merchant, by its retailer ID, for a new chain member
create or replace function merchant_reg.inherit_parent_merchant(p_retailer_id varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select retailer_name, retailer_name_ar, registration_number, legal_form, street,
      manual_application_number, merchant_contact, acct_number, client_language, business_class, city_code,
      posting_method, settlement_method, business_unit, relationship_officer, income_range, product_type,
      dynamic_group_code, fixed_group_code
    from merchants where retailer_id = p_retailer_id;
end $$;

create or replace function merchant_reg.get_merchant_by_id(p_client_number varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select m.client_level, m.retailer_name, m.retailer_name_ar, m.registration_number, m.legal_form,
      m.client_language, m.business_class, m.city_code, m.street, m.product_type, m.posting_method,
      m.settlement_method, m.business_unit, m.relationship_officer, m.retailer_id, m.manual_application_number,
      m.merchant_contact, to_char(m.registration_date, 'DD-MM-YYYY') as registration_date, m.income_range,
      m.acct_number, bu.acct as bu_acct, m.dynamic_group_code, m.fixed_group_code,
      coalesce(bc.rate, 0) as cat_commision, m.acct_number_old, m.retailer_name_old, m.retailer_name_ar_old,
      m.legal_form_old, m.client_language_old, m.business_class_old, m.city_code_old, m.street_old,
      m.product_type_old, m.dynamic_group_code_old, m.fixed_group_code_old, m.business_unit_old, m.income_range_old,
      m.relationship_officer_old, m.manual_application_number_old, m.merchant_contact_old,
      to_char(m.registration_date_old, 'DD-MM-YYYY') as registration_date_old, m.registration_number_old, m.status
    from merchants m
    left join merchant_lookups bu on bu.lookup_type = 'BUSINESS_UNIT' and bu.code = m.business_unit
    left join merchant_lookups bc on bc.lookup_type = 'BUSINESS_CLASS' and bc.code = m.business_class
    where m.client_number::text = p_client_number;
end $$;

-- saves the general data; the merchant must be submitted again
create or replace function merchant_reg.update_merchant_info(p_current_uid numeric, p_client_no numeric,
  p_retailer_name varchar, p_retailer_name_ar varchar, p_registration_number varchar, p_legal_form varchar,
  p_client_language varchar, p_business_class varchar, p_city_code varchar, p_street varchar, p_product_type varchar,
  p_posting_method varchar, p_settlement_method varchar, p_business_unit varchar, p_relationship_officer varchar,
  p_manual_application_number numeric, p_merchant_contact varchar, p_registration_date varchar,
  p_income_range varchar, p_rental_percent numeric, p_dynamic_group_code varchar, p_fixed_group_code varchar,
  p_acct_number varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v_holder numeric;
begin
  p_res_type := 'E';
  if not exists (select 1 from merchants where client_number = p_client_no) then
    p_res_code := 1; p_res_msg := 'Merchant ' || coalesce(p_client_no::text, '') || ' not found'; return;
  end if;
  if coalesce(p_acct_number, '') = '' then
    p_res_code := 2; p_res_msg := 'The account number is required'; return;
  end if;
  select client_number into v_holder from merchants where acct_number = p_acct_number and client_number <> p_client_no;
  if v_holder is not null then
    p_res_code := 3; p_res_msg := 'Account ' || p_acct_number || ' is already registered to merchant ' || v_holder; return;
  end if;
  update merchants set retailer_name = p_retailer_name, retailer_name_ar = p_retailer_name_ar,
    registration_number = p_registration_number, legal_form = p_legal_form, client_language = p_client_language,
    business_class = p_business_class, city_code = p_city_code, street = p_street, product_type = p_product_type,
    posting_method = p_posting_method, settlement_method = p_settlement_method, business_unit = p_business_unit,
    relationship_officer = p_relationship_officer, manual_application_number = p_manual_application_number,
    merchant_contact = p_merchant_contact, registration_date = to_date(p_registration_date, 'YYMMDD'),
    income_range = p_income_range, rental_percent = p_rental_percent, dynamic_group_code = p_dynamic_group_code,
    fixed_group_code = p_fixed_group_code, acct_number = p_acct_number, status = '001',
    updated_by = p_current_uid, updated_date = now()
  where client_number = p_client_no;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Merchant saved';
end $$;

-- submits the merchant: it needs an address and an active service; its values become the submitted ones
create or replace function merchant_reg.validate_mer_submit(p_current_uid numeric, p_client_number varchar,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v_no numeric;
begin
  p_res_type := 'E';
  select client_number into v_no from merchants where client_number::text = p_client_number;
  if v_no is null then
    p_res_code := 1; p_res_msg := 'Merchant ' || coalesce(p_client_number, '') || ' not found'; return;
  end if;
  if not exists (select 1 from merchant_addresses where client_number = v_no and status = 1) then
    p_res_code := 2; p_res_msg := 'The merchant has no address'; return;
  end if;
  if not exists (select 1 from merchant_services where client_number = v_no and status = 1) then
    p_res_code := 3; p_res_msg := 'The merchant has no active service'; return;
  end if;
  perform merchant_reg.keep_submitted(v_no);
  update merchant_addresses set contact_name_old = contact_name, po_box_old = po_box,
    english_address1_old = english_address1, english_address2_old = english_address2,
    english_address3_old = english_address3, arabic_address1_old = arabic_address1,
    arabic_address2_old = arabic_address2, arabic_address3_old = arabic_address3, post_code_old = post_code,
    city_old = city, tel_work_old = tel_work, tel_other_old = tel_other, fax_old = fax, mobile_old = mobile,
    email_address_old = email_address, address_category_old = address_category, rec_flag = 0
  where client_number = v_no;
  update merchant_services set fee_curr_old = fee_curr, fee_percent_old = fee_percent,
    bank_fee_percent_old = bank_fee_percent, acct_number_old = acct_number,
    key_entry_service_old = key_entry_service, rec_flag = 0
  where client_number = v_no;
  update device_links set terminal_location_old = terminal_location, primary_host_access_old = primary_host_access,
    alternative_host_access_old = alternative_host_access, primary_phone_number_old = primary_phone_number,
    replacement_term_id_old = replacement_term_id, language_old = language, rec_flag = 0
  where client_number = v_no;
  update merchants set status = '002', updated_by = p_current_uid, updated_date = now() where client_number = v_no;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Merchant submitted';
end $$;

-- a copy of the merchant (general data, addresses, services) under a new account
create or replace function merchant_reg.duplicate_merchant(p_current_uid numeric, p_client_number varchar,
  p_new_acct_no varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_new_client_no varchar)
language plpgsql as $$
declare v_old numeric; v_no numeric; v_holder numeric;
begin
  p_res_type := 'E';
  select client_number into v_old from merchants where client_number::text = p_client_number;
  if v_old is null then
    p_res_code := 1; p_res_msg := 'Merchant ' || coalesce(p_client_number, '') || ' not found'; return;
  end if;
  select client_number into v_holder from merchants where acct_number = p_new_acct_no;
  if v_holder is not null then
    p_res_code := 2; p_res_msg := 'Account ' || p_new_acct_no || ' is already registered to merchant ' || v_holder; return;
  end if;
  v_no := nextval('merchants_seq');
  insert into merchants (client_number, retailer_id, client_level, parent_retailer_id, retailer_name, retailer_name_ar,
    registration_number, legal_form, client_language, business_class, city_code, street, product_type, posting_method,
    settlement_method, business_unit, relationship_officer, manual_application_number, merchant_contact,
    registration_date, income_range, acct_number, rental_percent, dynamic_group_code, fixed_group_code, status, created_by)
  select v_no, '9' || lpad(v_no::text, 8, '0'), client_level, parent_retailer_id, retailer_name, retailer_name_ar,
    registration_number, legal_form, client_language, business_class, city_code, street, product_type, posting_method,
    settlement_method, business_unit, relationship_officer, manual_application_number, merchant_contact,
    registration_date, income_range, p_new_acct_no, rental_percent, dynamic_group_code, fixed_group_code, '001',
    p_current_uid
  from merchants where client_number = v_old;
  perform merchant_reg.keep_submitted(v_no);
  insert into merchant_addresses (ma_code, client_number, record_type, effective_date, address_category, contact_name,
    po_box, english_address1, english_address2, english_address3, arabic_address1, arabic_address2, arabic_address3,
    post_code, city, country, tel_work, tel_other, fax, mobile, email_address, created_by, contact_name_old, po_box_old,
    english_address1_old, english_address2_old, english_address3_old, arabic_address1_old, arabic_address2_old,
    arabic_address3_old, post_code_old, city_old, tel_work_old, tel_other_old, fax_old, mobile_old, email_address_old,
    address_category_old)
  select nextval('merchant_addresses_seq'), v_no, record_type, effective_date, address_category, contact_name, po_box,
    english_address1, english_address2, english_address3, arabic_address1, arabic_address2, arabic_address3, post_code,
    city, country, tel_work, tel_other, fax, mobile, email_address, p_current_uid, contact_name, po_box,
    english_address1, english_address2, english_address3, arabic_address1, arabic_address2, arabic_address3, post_code,
    city, tel_work, tel_other, fax, mobile, email_address, address_category
  from merchant_addresses where client_number = v_old and status = 1 order by ma_code;
  insert into merchant_services (as_code, client_number, service_id, fee_percent, fee_base, fee_curr, fee_rule,
    bank_fee_percent, acct_number, key_entry_service, created_by, fee_curr_old, fee_percent_old, bank_fee_percent_old,
    acct_number_old, key_entry_service_old)
  select nextval('merchant_services_seq'), v_no, service_id, fee_percent, fee_base, fee_curr, fee_rule,
    bank_fee_percent, p_new_acct_no, key_entry_service, p_current_uid, fee_curr, fee_percent, bank_fee_percent,
    p_new_acct_no, key_entry_service
  from merchant_services where client_number = v_old and status = 1 order by as_code;
  p_new_client_no := v_no::text;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Merchant ' || v_no || ' made from merchant ' || v_old;
end $$;
