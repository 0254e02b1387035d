create schema if not exists device_vendor_notifier;

-- the vendor's answer (date yyMMdd, time HH:MM) for a SAMA-approved link: the terminal is installed then
create or replace function device_vendor_notifier.update_vendor_response(p_current_uid numeric, p_dvl_code numeric,
  p_date varchar, p_time varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v_at timestamp;
begin
  p_res_type := 'E';
  if coalesce(p_date, '') = '' then
    p_res_code := 1; p_res_msg := 'Please enter the response date'; return;
  end if;
  v_at := to_timestamp(p_date || lpad(regexp_replace(coalesce(p_time, ''), '[^0-9]', '', 'g'), 4, '0'), 'YYMMDDHH24MI');
  update device_links set status = '004', vndr_resp_dt = v_at, installed_date = v_at::date,
    updated_by = p_current_uid, updated_date = now()
  where dvl_code = p_dvl_code and status = '002';
  if not found then
    p_res_code := 2; p_res_msg := 'Terminal link ' || coalesce(p_dvl_code::text, '') || ' is not waiting for the vendor';
    return;
  end if;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Vendor response saved';
end $$;
