create schema if not exists merchant_reg_main;

-- merchants whose retailer ID starts with the given text, a page at a time
create or replace function merchant_reg_main.get_merchants(p_current_uid numeric, p_retailer_id varchar,
  p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor,
  out p_total_pages numeric)
language plpgsql as $$
declare v_count numeric;
begin
  select count(*) into v_count from merchants where retailer_id like coalesce(p_retailer_id, '') || '%';
  p_total_pages := ceil(v_count / p_page_size);
  open p_output for select retailer_id, retailer_name, acct_number, client_number
    from merchants where retailer_id like coalesce(p_retailer_id, '') || '%'
    order by retailer_id limit p_page_size offset (p_page_num - 1) * p_page_size;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := v_count || ' merchants';
end $$;

create or replace function merchant_reg_main.add_merchant(p_current_uid numeric, p_retailer_name varchar,
  p_retailer_id varchar, p_account_number varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v_no numeric;
begin
  p_res_type := 'E';
  if coalesce(p_retailer_name, '') = '' or coalesce(p_retailer_id, '') = '' then
    p_res_code := 1; p_res_msg := 'Retailer ID and merchant name are required'; return;
  end if;
  if exists (select 1 from merchants where retailer_id = p_retailer_id) then
    p_res_code := 2; p_res_msg := 'Retailer ID ' || p_retailer_id || ' already exists'; return;
  end if;
  v_no := nextval('merchants_seq');
  insert into merchants (client_number, retailer_id, client_level, retailer_name, acct_number, status, created_by)
  values (v_no, p_retailer_id, '001', p_retailer_name, p_account_number, '001', p_current_uid);
  perform merchant_reg.keep_submitted(v_no);
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Merchant ' || v_no || ' added';
end $$;

-- renames a merchant or changes its retailer ID; a NULL account keeps the account
create or replace function merchant_reg_main.update_merchant(p_current_uid numeric, p_client_number varchar,
  p_retailer_name varchar, p_retailer_id varchar, p_account_number varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  p_res_type := 'E';
  if coalesce(p_retailer_name, '') = '' or coalesce(p_retailer_id, '') = '' then
    p_res_code := 1; p_res_msg := 'Retailer ID and merchant name are required'; return;
  end if;
  if exists (select 1 from merchants where retailer_id = p_retailer_id and client_number::text <> p_client_number) then
    p_res_code := 2; p_res_msg := 'Retailer ID ' || p_retailer_id || ' already exists'; return;
  end if;
  update merchants set retailer_name = p_retailer_name, retailer_id = p_retailer_id,
    acct_number = coalesce(p_account_number, acct_number), updated_by = p_current_uid, updated_date = now()
  where client_number::text = p_client_number;
  if not found then
    p_res_code := 3; p_res_msg := 'Merchant ' || coalesce(p_client_number, '') || ' not found'; return;
  end if;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Merchant saved';
end $$;

-- deletes a merchant that has no live terminal, with its addresses, services, notes and cancelled links
create or replace function merchant_reg_main.delete_merchant(p_current_uid numeric, p_client_num varchar,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v_no numeric;
begin
  p_res_type := 'E';
  select client_number into v_no from merchants where client_number::text = p_client_num;
  if v_no is null then
    p_res_code := 1; p_res_msg := 'Merchant ' || coalesce(p_client_num, '') || ' not found'; return;
  end if;
  if exists (select 1 from device_links where client_number = v_no and status not in ('003', '005', '006')) then
    p_res_code := 2; p_res_msg := 'Merchant ' || v_no || ' still has terminals: delete them first'; return;
  end if;
  delete from terminal_charges where dvl_code in (select dvl_code from device_links where client_number = v_no);
  delete from device_links where client_number = v_no;
  delete from merchant_services where client_number = v_no;
  delete from merchant_addresses where client_number = v_no;
  delete from merchant_reg_notes where client_number = v_no;
  delete from merchants where client_number = v_no;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Merchant ' || v_no || ' deleted';
end $$;

-- the merchant's live terminals
create or replace function merchant_reg_main.get_terminals(p_current_uid numeric, p_client_number varchar,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select l.terminal_id, s.description as status, l.terminal_location,
      to_char(l.installed_date, 'DD-MM-YYYY') as installed_date
    from device_links l
    left join merchant_lookups s on s.lookup_type = 'TERMINAL_STATUS' and s.code = l.status
    where l.client_number::text = p_client_number and l.status <> '006' order by l.terminal_id;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := '';
end $$;

-- links a terminal to the merchant as installed (a terminal new to the repository is added to it)
create or replace function merchant_reg_main.add_terminal(p_current_uid numeric, p_client_number varchar,
  p_terminal_id varchar, p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v_no numeric;
begin
  p_res_type := 'E';
  select client_number into v_no from merchants where client_number::text = p_client_number;
  if v_no is null then
    p_res_code := 1; p_res_msg := 'Merchant ' || coalesce(p_client_number, '') || ' not found'; return;
  end if;
  if coalesce(p_terminal_id, '') = '' then
    p_res_code := 2; p_res_msg := 'Please enter the terminal ID'; return;
  end if;
  if exists (select 1 from devices where terminal_id = p_terminal_id and status = 'L') then
    p_res_code := 3; p_res_msg := 'Terminal ' || p_terminal_id || ' is already linked to a merchant'; return;
  end if;
  insert into devices (terminal_id, status) values (p_terminal_id, 'L')
    on conflict (terminal_id) do update set status = 'L';
  insert into device_links (dvl_code, client_number, terminal_id, status, installed_date, rec_flag, created_by)
  values (nextval('device_links_seq'), v_no, p_terminal_id, '004', current_date, 0, p_current_uid);
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Terminal ' || p_terminal_id || ' linked';
end $$;

-- unlinks a terminal: its live links go, the device is available again
create or replace function merchant_reg_main.delete_terminal(p_current_uid numeric, p_terminal_id varchar,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  delete from terminal_charges where dvl_code in
    (select dvl_code from device_links where terminal_id = p_terminal_id and status <> '006');
  delete from device_links where terminal_id = p_terminal_id and status <> '006';
  if not found then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Terminal ' || coalesce(p_terminal_id, '') || ' is not linked'; return;
  end if;
  update devices set status = 'A' where terminal_id = p_terminal_id;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Terminal ' || p_terminal_id || ' unlinked';
end $$;

-- the merchant's active services
create or replace function merchant_reg_main.get_services(p_current_uid numeric, p_client_num numeric,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select s.service_id, l.description as service_name, s.acct_number, s.fee_percent
    from merchant_services s
    left join merchant_lookups l on l.lookup_type = 'MER_SERVICE' and l.code = s.service_id
    where s.client_number = p_client_num and s.status = 1 order by s.service_id;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := '';
end $$;

create or replace function merchant_reg_main.add_service(p_current_uid numeric, p_client_num numeric,
  p_service_id varchar, p_acct_no varchar, p_merchant_fee numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  p_res_type := 'E';
  if not exists (select 1 from merchants where client_number = p_client_num) then
    p_res_code := 1; p_res_msg := 'Merchant ' || coalesce(p_client_num::text, '') || ' not found'; return;
  end if;
  if exists (select 1 from merchant_services where client_number = p_client_num and service_id = p_service_id
             and status = 1) then
    p_res_code := 2; p_res_msg := 'The merchant already has this service'; return;
  end if;
  if p_merchant_fee < 0 or p_merchant_fee > 100 then
    p_res_code := 3; p_res_msg := 'The merchant fee must be between 0 and 100'; return;
  end if;
  insert into merchant_services (as_code, client_number, service_id, fee_percent, fee_base, fee_curr, fee_rule,
    bank_fee_percent, acct_number, created_by, fee_curr_old, fee_percent_old, bank_fee_percent_old, acct_number_old,
    key_entry_service_old)
  values (nextval('merchant_services_seq'), p_client_num, p_service_id, p_merchant_fee, 1, '682', 1, 0, p_acct_no,
    p_current_uid, '682', p_merchant_fee, 0, p_acct_no, 0);
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Service added';
end $$;

create or replace function merchant_reg_main.delete_service(p_current_uid numeric, p_client_num varchar,
  p_service_id varchar, p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  delete from merchant_services where client_number::text = p_client_num and service_id = p_service_id;
  if not found then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Service not found'; return;
  end if;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Service deleted';
end $$;
