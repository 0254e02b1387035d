create schema if not exists mer_address_editor;

create or replace function mer_address_editor.get_merchant_addresses(p_current_uid numeric, p_client_no numeric,
  p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_outputaddr refcursor,
  out p_total_pages numeric)
language plpgsql as $$
begin
  select ceil(count(*) / p_page_size) into p_total_pages from merchant_addresses where client_number = p_client_no;
  open p_outputaddr for select a.ma_code, c.description as address_category, a.contact_name, a.english_address1,
      t.description as city, a.mobile, a.email_address, a.rec_flag, a.status
    from merchant_addresses a
    left join merchant_lookups c on c.lookup_type = 'ADDRESS_CAT' and c.code = a.address_category
    left join merchant_lookups t on t.lookup_type = 'CITY' and t.code = a.city
    where a.client_number = p_client_no order by a.ma_code
    limit p_page_size offset (p_page_num - 1) * p_page_size;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := '';
end $$;

create or replace function mer_address_editor.get_merchant_address_by_id(p_ma_code varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select contact_name, po_box, english_address1, english_address2, english_address3,
      arabic_address1, arabic_address2, arabic_address3, post_code, city, tel_work, tel_other, fax, mobile,
      email_address, address_category, contact_name_old, po_box_old, english_address1_old, english_address2_old,
      english_address3_old, arabic_address1_old, arabic_address2_old, arabic_address3_old, post_code_old,
      tel_work_old, tel_other_old, fax_old, mobile_old, email_address_old, city_old, address_category_old
    from merchant_addresses where ma_code::text = p_ma_code;
end $$;

create or replace function mer_address_editor.add_merchant_address(p_current_uid numeric, p_client_no numeric,
  p_record_type varchar, p_effective_date varchar, p_address_category varchar, p_contact_name varchar,
  p_po_box varchar, p_english_address1 varchar, p_english_address2 varchar, p_english_address3 varchar,
  p_arabic_address1 varchar, p_arabic_address2 varchar, p_arabic_address3 varchar, p_post_code varchar,
  p_city varchar, p_country varchar, p_tel_work varchar, p_tel_other varchar, p_fax varchar, p_mobile varchar,
  p_email_address varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  p_res_type := 'E';
  if not exists (select 1 from merchants where client_number = p_client_no) then
    p_res_code := 1; p_res_msg := 'Merchant ' || coalesce(p_client_no::text, '') || ' not found'; return;
  end if;
  if coalesce(p_english_address1, '') = '' or coalesce(p_city, '-1') = '-1' then
    p_res_code := 2; p_res_msg := 'The first English address line and the city are required'; return;
  end if;
  insert into merchant_addresses (ma_code, client_number, record_type, effective_date, address_category, contact_name,
    po_box, english_address1, english_address2, english_address3, arabic_address1, arabic_address2, arabic_address3,
    post_code, city, country, tel_work, tel_other, fax, mobile, email_address, created_by, contact_name_old, po_box_old,
    english_address1_old, english_address2_old, english_address3_old, arabic_address1_old, arabic_address2_old,
    arabic_address3_old, post_code_old, city_old, tel_work_old, tel_other_old, fax_old, mobile_old, email_address_old,
    address_category_old)
  values (nextval('merchant_addresses_seq'), p_client_no, p_record_type, p_effective_date, p_address_category,
    p_contact_name, p_po_box, p_english_address1, p_english_address2, p_english_address3, p_arabic_address1,
    p_arabic_address2, p_arabic_address3, p_post_code, p_city, p_country, p_tel_work, p_tel_other, p_fax, p_mobile,
    p_email_address, p_current_uid, p_contact_name, p_po_box, p_english_address1, p_english_address2,
    p_english_address3, p_arabic_address1, p_arabic_address2, p_arabic_address3, p_post_code, p_city, p_tel_work,
    p_tel_other, p_fax, p_mobile, p_email_address, p_address_category);
  update merchants set status = '001' where client_number = p_client_no;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Address added';
end $$;

create or replace function mer_address_editor.update_merchant_address(p_current_uid numeric, p_ma_code numeric,
  p_record_type varchar, p_effective_date varchar, p_address_category varchar, p_contact_name varchar,
  p_po_box varchar, p_english_address1 varchar, p_english_address2 varchar, p_english_address3 varchar,
  p_arabic_address1 varchar, p_arabic_address2 varchar, p_arabic_address3 varchar, p_post_code varchar,
  p_city varchar, p_country varchar, p_tel_work varchar, p_tel_other varchar, p_fax varchar, p_mobile varchar,
  p_email_address varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  p_res_type := 'E';
  if coalesce(p_english_address1, '') = '' or coalesce(p_city, '-1') = '-1' then
    p_res_code := 2; p_res_msg := 'The first English address line and the city are required'; return;
  end if;
  update merchant_addresses set record_type = p_record_type, effective_date = p_effective_date,
    address_category = p_address_category, contact_name = p_contact_name, po_box = p_po_box,
    english_address1 = p_english_address1, english_address2 = p_english_address2,
    english_address3 = p_english_address3, arabic_address1 = p_arabic_address1, arabic_address2 = p_arabic_address2,
    arabic_address3 = p_arabic_address3, post_code = p_post_code, city = p_city, country = p_country,
    tel_work = p_tel_work, tel_other = p_tel_other, fax = p_fax, mobile = p_mobile, email_address = p_email_address,
    rec_flag = 1, updated_by = p_current_uid, updated_date = now()
  where ma_code = p_ma_code;
  if not found then
    p_res_code := 1; p_res_msg := 'Address ' || coalesce(p_ma_code::text, '') || ' not found'; return;
  end if;
  update merchants set status = '001'
    where client_number = (select client_number from merchant_addresses where ma_code = p_ma_code);
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Address saved';
end $$;

create or replace function mer_address_editor.delete_merchant_address(p_current_uid numeric, p_client_no numeric,
  p_ma_code numeric, p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  delete from merchant_addresses where ma_code = p_ma_code and client_number = p_client_no;
  if not found then
    p_res_code := 1; p_res_type := 'E';
    p_res_msg := 'Address ' || coalesce(p_ma_code::text, '') || ' of merchant ' || coalesce(p_client_no::text, '') || ' not found';
    return;
  end if;
  update merchants set status = '001' where client_number = p_client_no;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Address deleted';
end $$;
