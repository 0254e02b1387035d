create schema if not exists sec_authenticate;

-- Checks a login id and password (as the login page sends it); three wrong passwords lock the user (code 4).
create or replace function sec_authenticate.authenticate_user_login(p_user_id varchar, p_password varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output numeric, out p_output1 varchar)
language plpgsql as $$
declare u sec_users%rowtype;
begin
  select * into u from sec_users where user_id = upper(p_user_id);
  if not found then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Invalid User ID or Password'; return;
  end if;
  if u.locked = 'Y' then
    p_res_code := 4; p_res_type := 'E'; p_res_msg := 'Your account is locked, please contact the administrator'; return;
  end if;
  if u.status <> '1' then
    p_res_code := 2; p_res_type := 'E'; p_res_msg := 'Your account is inactive'; return;
  end if;
  if u.password is distinct from p_password then
    update sec_users set wrong_tries = wrong_tries + 1, locked = case when wrong_tries + 1 >= 3 then 'Y' else 'N' end
      where uid = u.uid;
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Invalid User ID or Password'; return;
  end if;
  update sec_users set wrong_tries = 0 where uid = u.uid;
  p_output := u.uid; p_output1 := u.user_name;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- The same for a user already known to the domain (no password).
create or replace function sec_authenticate.authenticate_user_login_au(p_user_id varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output numeric, out p_output1 varchar)
language plpgsql as $$
declare u sec_users%rowtype;
begin
  select * into u from sec_users where user_id = upper(p_user_id);
  if not found then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Sorry your User ID is not register in ReconSS System.'; return;
  end if;
  if u.locked = 'Y' then
    p_res_code := 4; p_res_type := 'E'; p_res_msg := 'Your account is locked, please contact the administrator'; return;
  end if;
  if u.status <> '1' then
    p_res_code := 2; p_res_type := 'E'; p_res_msg := 'Your account is inactive'; return;
  end if;
  p_output := u.uid; p_output1 := u.user_name;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- May the user open the page? Its cursor lists the page's functions (controls) the user's groups are not given.
create or replace function sec_authenticate.authenticate_user_page(p_current_uid numeric, p_page_url varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
declare v_pid numeric;
begin
  select p.pid into v_pid from pages p
    join sec_group_pages gp on gp.pid = p.pid and gp.app_status in (1, 3)
    join sec_groups g on g.gid = gp.gid and g.status = '1' and g.app_status in (1, 3)
    join sec_user_groups ug on ug.gid = g.gid and ug.uid = p_current_uid
    where lower(p.url) = lower(p_page_url) and p.status = '1'
    limit 1;
  if v_pid is null then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'You are not Authorized to enter this page';
    open p_output for select null::numeric as pid, null::numeric as fid, null::varchar as fn_name, null::varchar as control_name where false;
    return;
  end if;
  open p_output for
    select f.pid, f.fid, f.fn_name, f.control_name from sec_page_functions f
    where f.pid = v_pid and not exists (
      select 1 from sec_group_page_functions gf join sec_user_groups ug on ug.gid = gf.gid and ug.uid = p_current_uid
      where gf.fid = f.fid and gf.app_status in (1, 3))
    order by f.fid;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;
