create schema if not exists mer_device_link_editor;

create or replace function mer_device_link_editor.get_client_device_links(p_current_uid numeric, p_client_no numeric,
  p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_outputdevicelink refcursor,
  out p_total_pages numeric)
language plpgsql as $$
begin
  select ceil(count(*) / p_page_size) into p_total_pages from device_links where client_number = p_client_no;
  open p_outputdevicelink for select d.dvl_code, d.terminal_id, d.terminal_location, s.description as status_desc,
      to_char(d.installed_date, 'DD-MM-YYYY') as installed_date, d.replacement_term_id, d.transfer_to,
      d.rec_flag, d.status
    from device_links d
    left join merchant_lookups s on s.lookup_type = 'TERMINAL_STATUS' and s.code = d.status
    where d.client_number = p_client_no order by d.dvl_code
    limit p_page_size offset (p_page_num - 1) * p_page_size;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := '';
end $$;

create or replace function mer_device_link_editor.get_device_link_by_id(p_dvl_code varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select to_char(installed_date, 'DD-MM-YYYY') as installed_date,
      to_char(sama_confirm_date, 'DD-MM-YYYY') as sama_confirm_date, terminal_identity_data, language,
      terminal_location, primary_host_access, alternative_host_access, primary_phone_number, status,
      old_client_number, replacement_term_id, to_char(vndr_notif_dt, 'DD-MM-YYYY HH24:MI') as vndr_notif_dt,
      to_char(vndr_resp_dt, 'DD-MM-YYYY HH24:MI') as vndr_resp_dt, terminal_location_old, primary_host_access_old,
      alternative_host_access_old, primary_phone_number_old, replacement_term_id_old, language_old
    from device_links where dvl_code::text = p_dvl_code;
end $$;

-- links an available device to the merchant; the link waits for SAMA's approval
create or replace function mer_device_link_editor.add_client_device_link(p_current_uid numeric, p_client_no numeric,
  p_terminal_id varchar, p_region varchar, p_language varchar, p_terminal_location varchar,
  p_primary_host_access varchar, p_alternative_host_access varchar, p_primary_phone_number varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  p_res_type := 'E';
  if not exists (select 1 from merchants where client_number = p_client_no) then
    p_res_code := 1; p_res_msg := 'Merchant ' || coalesce(p_client_no::text, '') || ' not found'; return;
  end if;
  update devices set status = 'L' where terminal_id = p_terminal_id and status = 'A';
  if not found then
    p_res_code := 2; p_res_msg := 'Terminal ' || coalesce(p_terminal_id, '') || ' is not available'; return;
  end if;
  insert into device_links (dvl_code, client_number, terminal_id, region, language, terminal_location,
    primary_host_access, alternative_host_access, primary_phone_number, status, terminal_identity_data, created_by,
    terminal_location_old, primary_host_access_old, alternative_host_access_old, primary_phone_number_old, language_old)
  values (nextval('device_links_seq'), p_client_no, p_terminal_id, p_region, p_language, p_terminal_location,
    p_primary_host_access, p_alternative_host_access, p_primary_phone_number, '001', 'TID' || p_terminal_id,
    p_current_uid, p_terminal_location, p_primary_host_access, p_alternative_host_access, p_primary_phone_number,
    p_language);
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Terminal ' || p_terminal_id || ' linked';
end $$;

create or replace function mer_device_link_editor.update_client_device_link(p_current_uid numeric, p_dvl_code numeric,
  p_language varchar, p_terminal_location varchar, p_primary_host_access varchar, p_alternative_host_access varchar,
  p_primary_phone_number varchar, p_replace_term_id varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  p_res_type := 'E';
  update device_links set language = p_language, terminal_location = p_terminal_location,
    primary_host_access = p_primary_host_access, alternative_host_access = p_alternative_host_access,
    primary_phone_number = p_primary_phone_number, replacement_term_id = p_replace_term_id, rec_flag = 1,
    updated_by = p_current_uid, updated_date = now()
  where dvl_code = p_dvl_code and status <> '006';
  if not found then
    p_res_code := 1; p_res_msg := 'Terminal link ' || coalesce(p_dvl_code::text, '') || ' not found or cancelled'; return;
  end if;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Terminal saved';
end $$;

-- moves a link from one status to another; a declined link frees its device
create or replace function mer_device_link_editor.move_link(p_current_uid numeric, p_dvl_code numeric,
  p_from varchar[], p_to varchar, p_refusal varchar, out p_res_code numeric, out p_res_type varchar,
  out p_res_msg varchar)
language plpgsql as $$
declare v_link device_links%rowtype;
begin
  p_res_type := 'E';
  select * into v_link from device_links where dvl_code = p_dvl_code;
  if v_link.dvl_code is null then
    p_res_code := 1; p_res_msg := 'Terminal link ' || coalesce(p_dvl_code::text, '') || ' not found'; return;
  end if;
  if not v_link.status = any (p_from) then
    p_res_code := 2; p_res_msg := 'Terminal ' || v_link.terminal_id || ' ' || p_refusal; return;
  end if;
  if p_to = '001' and v_link.status in ('003', '005') then   -- a reset takes the freed device again
    update devices set status = 'L' where terminal_id = v_link.terminal_id and status = 'A';
    if not found then
      p_res_code := 3; p_res_msg := 'Terminal ' || v_link.terminal_id || ' is no longer available'; return;
    end if;
  end if;
  update device_links set status = p_to, updated_by = p_current_uid, updated_date = now(),
    sama_confirm_date = case when p_to = '002' then current_date when p_to = '001' then null else sama_confirm_date end,
    vndr_notif_dt = case when p_to = '002' then now() when p_to = '001' then null else vndr_notif_dt end,
    vndr_resp_dt = case when p_to = '001' then null else vndr_resp_dt end,
    transfer_to = case when p_to = '001' then null else transfer_to end
  where dvl_code = p_dvl_code;
  if p_to in ('003', '005') then
    update devices set status = 'A' where terminal_id = v_link.terminal_id;
  end if;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Terminal ' || v_link.terminal_id || ' updated';
end $$;

create or replace function mer_device_link_editor.approve_sama(p_current_uid numeric, p_dvl_code numeric,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language sql as $$
  select * from mer_device_link_editor.move_link(p_current_uid, p_dvl_code, array['001'], '002',
    'is not waiting for SAMA approval');
$$;

create or replace function mer_device_link_editor.decline_sama(p_current_uid numeric, p_dvl_code numeric,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language sql as $$
  select * from mer_device_link_editor.move_link(p_current_uid, p_dvl_code, array['001'], '003',
    'is not waiting for SAMA approval');
$$;

create or replace function mer_device_link_editor.decline_support(p_current_uid numeric, p_dvl_code numeric,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language sql as $$
  select * from mer_device_link_editor.move_link(p_current_uid, p_dvl_code, array['002'], '005',
    'is not waiting for the vendor');
$$;

-- a declined, pending or transferring link starts over, waiting for SAMA
create or replace function mer_device_link_editor.reset_client_device_link(p_current_uid numeric, p_dvl_code numeric,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language sql as $$
  select * from mer_device_link_editor.move_link(p_current_uid, p_dvl_code, array['002', '003', '005', '007'], '001',
    'can''t be reset in its status');
$$;

-- cancels a link and frees its device; a replacement terminal, when given, is linked in its place
create or replace function mer_device_link_editor.cancel_client_device_link(p_current_uid numeric, p_dvl_code numeric,
  p_replace_term varchar, p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v_link device_links%rowtype;
begin
  p_res_type := 'E';
  select * into v_link from device_links where dvl_code = p_dvl_code;
  if v_link.dvl_code is null or v_link.status = '006' then
    p_res_code := 1; p_res_msg := 'Terminal link ' || coalesce(p_dvl_code::text, '') || ' not found or already cancelled';
    return;
  end if;
  if coalesce(p_replace_term, '') <> '' then
    update devices set status = 'L' where terminal_id = p_replace_term and status = 'A';
    if not found then
      p_res_code := 2; p_res_msg := 'Replacement terminal ' || p_replace_term || ' is not available'; return;
    end if;
    insert into device_links (dvl_code, client_number, terminal_id, region, language, terminal_location,
      primary_host_access, alternative_host_access, primary_phone_number, status, terminal_identity_data, created_by,
      terminal_location_old, primary_host_access_old, alternative_host_access_old, primary_phone_number_old,
      language_old)
    values (nextval('device_links_seq'), v_link.client_number, p_replace_term, v_link.region, v_link.language,
      v_link.terminal_location, v_link.primary_host_access, v_link.alternative_host_access,
      v_link.primary_phone_number, '001', 'TID' || p_replace_term, p_current_uid, v_link.terminal_location,
      v_link.primary_host_access, v_link.alternative_host_access, v_link.primary_phone_number, v_link.language);
  end if;
  update device_links set status = '006', replacement_term_id = nullif(p_replace_term, ''), updated_by = p_current_uid,
    updated_date = now() where dvl_code = p_dvl_code;
  update devices set status = 'A' where terminal_id = v_link.terminal_id and v_link.status not in ('003', '005');
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Terminal ' || v_link.terminal_id || ' cancelled';
end $$;

create or replace function mer_device_link_editor.display_term_charges(p_dvl_code varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select c.chg_code as "Charge", to_char(c.created_date, 'DD-MM-YYYY HH24:MI') as "Date",
      c.chg_amt as "Amount", r.description as "Reason", u.user_name as "By"
    from terminal_charges c
    left join merchant_lookups r on r.lookup_type = 'CHARGE_REASON' and r.code = c.chg_reason
    left join sec_users u on u.uid = c.created_by
    where c.dvl_code::text = p_dvl_code order by c.chg_code;
end $$;

create or replace function mer_device_link_editor.add_term_charge(p_current_uid numeric, p_dvl_code numeric,
  p_chg_amt numeric, p_chg_reason numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  p_res_type := 'E';
  if not exists (select 1 from device_links where dvl_code = p_dvl_code) then
    p_res_code := 1; p_res_msg := 'Terminal link ' || coalesce(p_dvl_code::text, '') || ' not found'; return;
  end if;
  if coalesce(p_chg_amt, 0) <= 0 then
    p_res_code := 2; p_res_msg := 'The charge amount must be greater than zero'; return;
  end if;
  insert into terminal_charges (chg_code, dvl_code, chg_amt, chg_reason, created_by)
  values (nextval('terminal_charges_seq'), p_dvl_code, p_chg_amt, p_chg_reason::text, p_current_uid);
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Charge added';
end $$;

-- asks to move a link to another merchant (by client number or retailer ID); a supervisor approves it
create or replace function mer_device_link_editor.transfer_client_device_link(p_current_uid numeric,
  p_dvl_code numeric, p_new_retailed_id varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v_link device_links%rowtype; v_to numeric;
begin
  p_res_type := 'E';
  select * into v_link from device_links where dvl_code = p_dvl_code;
  if v_link.dvl_code is null or v_link.status = '006' then
    p_res_code := 1; p_res_msg := 'Terminal link ' || coalesce(p_dvl_code::text, '') || ' not found or cancelled'; return;
  end if;
  select client_number into v_to from merchants
    where client_number::text = p_new_retailed_id or retailer_id = p_new_retailed_id;
  if v_to is null then
    p_res_code := 2; p_res_msg := 'Merchant ' || coalesce(p_new_retailed_id, '') || ' not found'; return;
  end if;
  if v_to = v_link.client_number then
    p_res_code := 3; p_res_msg := 'The terminal already belongs to merchant ' || v_to; return;
  end if;
  update device_links set status = '007', transfer_to = v_to, updated_by = p_current_uid, updated_date = now()
    where dvl_code = p_dvl_code;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Transfer to merchant ' || v_to || ' requested';
end $$;
