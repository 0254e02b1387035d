create schema if not exists visa_settl_interface;

-- The Visa settlement page (VisaSettlSearch): the day's Visa settlement file, as CS_SETTL_INTERFACE for channel 15.
create or replace function visa_settl_interface.chkfileprocessstatus(p_file_date varchar, out p_prcstatus varchar, out p_filenumber numeric)
language plpgsql as $$
begin
  select status, file_number into p_prcstatus, p_filenumber from cs_settl_files f
   where cs_rc_code = 15 and file_date = p_file_date
     and product_id in (select product_id from cs_products where rc_code = 15 and billing = 'N' and product_id <> 17)
   order by case status when '5' then 0 else 1 end, file_number limit 1;
  if not found then p_prcstatus := '9'; p_filenumber := 0; end if;
end $$;

create or replace function visa_settl_interface.get_all_curr_rec(out p_curr_rec refcursor)
language plpgsql as $$
begin
  open p_curr_rec for select cardscheme_curr_name, exchg_account_number from cs_currencies order by cardscheme_curr_name;
end $$;

create or replace function visa_settl_interface.updtexchgrate(p_curcode varchar, p_sellrate varchar, p_buyrate varchar, out p_flag numeric)
language plpgsql as $$
begin
  p_flag := cs_settl_interface.updtexchgrate(p_curcode, p_sellrate, p_buyrate);
end $$;

create or replace function visa_settl_interface.process_cs_settlement_entries(p_file_number varchar, out p_rsp varchar)
language plpgsql as $$
begin
  p_rsp := cs_settl_interface.generate_entries(p_file_number::numeric, null);
end $$;

create or replace function visa_settl_interface.reprocess_settlement_entries(p_current_uid numeric, p_product numeric, p_currency varchar,
  p_settl_date varchar, p_status varchar, p_lang varchar,
  out p_rsp varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  select r.p_rsp, r.p_res_code, r.p_res_type, r.p_res_msg into p_rsp, p_res_code, p_res_type, p_res_msg
    from cs_settl_interface.reprocess_settlement_entries(p_current_uid, p_product, p_currency, p_settl_date, p_status, p_lang, 15) r;
end $$;
