create schema if not exists visa_settl_info_editor;

create or replace function visa_settl_info_editor.get_currency_lookup(out p_output_cur refcursor)
language plpgsql as $$
begin
  open p_output_cur for select curr_name, curr_code from currency_lkp order by curr_code desc;
end $$;

-- deletes a hand-made settlement entry (file number, event code) while it is Entered or Cancelled
create or replace function visa_settl_info_editor.delete_settlentry(p_current_uid numeric, p_file_no numeric, p_event_code varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare n integer;
begin
  delete from sama_settl_entries
   where file_number = p_file_no and event_code = p_event_code and manual_flag = 'Y' and status in ('Entered', 'Cancelled');
  get diagnostics n = row_count;
  if n = 0 then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Entry ' || coalesce(p_event_code, '') || ' of file ' || coalesce(p_file_no::varchar, '') || ' not found or not deletable';
    return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Entry deleted';
end $$;

-- The Visa settlement page (VisaSettlSearch): the card-scheme settlement of Visa (channel 15), as CS_SETTL_INFO_EDITOR.
create or replace function visa_settl_info_editor.get_product_lookup(out p_output_cur refcursor)
language plpgsql as $$
begin
  open p_output_cur for select product_id, product_name from cs_products
    where rc_code = 15 and billing = 'N' and product_id <> 17 order by product_id;
end $$;

create or replace function visa_settl_info_editor.get_cs_event(out p_output_cur refcursor)
language plpgsql as $$
begin
  open p_output_cur for select event_code, event_name from cs_events where cs_rc_code = 15 and product_id is null order by event_name;
end $$;

create or replace function visa_settl_info_editor.get_cs_event_details(p_evnt_code varchar, out p_output_cur refcursor)
language plpgsql as $$
begin
  open p_output_cur for select narrative, from_account, to_account, settl_currency from cs_events where event_code = p_evnt_code;
end $$;

create or replace function visa_settl_info_editor.get_visa_settl(p_current_uid numeric, p_product numeric, p_currency varchar,
  p_date varchar, p_page_size numeric, p_page_num numeric, p_lang varchar, p_evnt_code varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  select s.p_res_code, s.p_res_type, s.p_res_msg, s.p_output, s.p_total_pages
    into p_res_code, p_res_type, p_res_msg, p_output, p_total_pages
    from cs_settl_info_editor.get_cs_settl(p_current_uid, p_product, p_currency, p_date, p_page_size, p_page_num, p_lang, p_evnt_code, 15) s;
end $$;

create or replace function visa_settl_info_editor.get_visa_settl_trans(p_current_uid numeric, p_csr_code numeric, p_page_size numeric,
  p_page_num numeric, p_lang varchar, p_evnt_code varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  select s.p_res_code, s.p_res_type, s.p_res_msg, s.p_output, s.p_total_pages
    into p_res_code, p_res_type, p_res_msg, p_output, p_total_pages
    from cs_settl_info_editor.get_cs_settl_trans(p_current_uid, p_csr_code, p_page_size, p_page_num, p_lang, p_evnt_code) s;
end $$;

create or replace function visa_settl_info_editor.submitforapprvl(p_current_uid numeric, p_product numeric, p_currency varchar,
  p_date varchar, p_status varchar, p_file_number numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  select a.p_res_code, a.p_res_type, a.p_res_msg into p_res_code, p_res_type, p_res_msg
    from cs_settl_info_editor.approve_entries(p_current_uid, 15, p_product, p_date, p_status, p_file_number, false, p_currency) a;
end $$;

create or replace function visa_settl_info_editor.addmanualglentry(p_current_uid numeric, p_product numeric, p_evnt_code varchar,
  p_amt varchar, p_amt_sign varchar, p_file_number numeric, p_settl_date varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  select a.p_res_code, a.p_res_type, a.p_res_msg into p_res_code, p_res_type, p_res_msg
    from cs_settl_info_editor.addmanualglentry(p_current_uid, p_product, p_evnt_code, p_amt, p_amt_sign, p_file_number, p_settl_date, null, 15) a;
end $$;
