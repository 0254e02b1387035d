create schema if not exists sec_user_maintain;

-- Users whose login id / name contain the given text (null = all), with their groups.
create or replace function sec_user_maintain.get_sec_user(p_current_uid numeric, p_user_id varchar, p_user_name varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for
    select u.uid, u.user_id, u.user_name, u.pass_date, u.created_by, u.created_on, u.wrong_tries,
      (select string_agg(g.group_name, ', ' order by g.group_name) from sec_user_groups ug join sec_groups g on g.gid = ug.gid
        where ug.uid = u.uid) as groups,
      u.user_tel_no, u.tel_exten,
      case when u.status = '1' then 'Active' else 'Inactive' end as status_desc,
      u.locked, u.super_user, u.status
    from sec_users u
    where (p_user_id is null or u.user_id like '%' || upper(p_user_id) || '%')
      and (p_user_name is null or u.user_name ilike '%' || p_user_name || '%')
    order by u.user_id;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- Adds a user and puts him in the groups of p_gid (ids, comma between).
create or replace function sec_user_maintain.create_sec_user(p_current_uid numeric, p_user_id varchar, p_user_name varchar,
  p_super_user numeric, p_status numeric, p_user_tel_no varchar, p_tel_exten varchar, p_gid varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v_uid numeric;
begin
  if p_user_id is null or p_user_name is null then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Please enter the User ID and the User Name'; return;
  end if;
  if exists (select 1 from sec_users where user_id = upper(p_user_id)) then
    p_res_code := 2; p_res_type := 'E'; p_res_msg := 'User ID ' || upper(p_user_id) || ' already exists'; return;
  end if;
  v_uid := nextval('sec_users_seq');
  insert into sec_users (uid, user_id, user_name, status, super_user, user_tel_no, tel_exten, created_by)
    values (v_uid, upper(p_user_id), p_user_name, p_status::varchar, coalesce(p_super_user, 0), p_user_tel_no, p_tel_exten, p_current_uid);
  insert into sec_user_groups (uid, gid)
    select distinct v_uid, g.gid from sec_groups g where g.gid::varchar = any (string_to_array(p_gid, ','));
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'User Data Saved';
end $$;

create or replace function sec_user_maintain.update_sec_user(p_current_uid numeric, p_uid numeric, p_user_name varchar,
  p_super_user numeric, p_user_tel_no varchar, p_tel_exten varchar, p_gid varchar, p_status numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if p_user_name is null then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Please enter the User Name'; return;
  end if;
  update sec_users set user_name = p_user_name, super_user = coalesce(p_super_user, 0), user_tel_no = p_user_tel_no,
    tel_exten = p_tel_exten, status = p_status::varchar
    where uid = p_uid;
  if not found then
    p_res_code := 3; p_res_type := 'E'; p_res_msg := 'User not found'; return;
  end if;
  delete from sec_user_groups where uid = p_uid;
  insert into sec_user_groups (uid, gid)
    select distinct p_uid, g.gid from sec_groups g where g.gid::varchar = any (string_to_array(p_gid, ','));
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'User Data Saved';
end $$;

-- The user's group ids, ':' between.
create or replace function sec_user_maintain.get_sec_multigroups(p_user_id varchar, out p_multi_groups varchar)
language plpgsql as $$
begin
  select string_agg(ug.gid::varchar, ':' order by ug.gid) into p_multi_groups
    from sec_user_groups ug join sec_users u on u.uid = ug.uid where u.user_id = upper(p_user_id);
end $$;

create or replace function sec_user_maintain.delete_sec_user(p_current_uid numeric, p_uid numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if p_uid = p_current_uid then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'You can not delete your own user'; return;
  end if;
  delete from sec_users where uid = p_uid;
  if not found then
    p_res_code := 3; p_res_type := 'E'; p_res_msg := 'User not found'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'User Deleted';
end $$;

-- Sets a new password (as the page sends it), unlocks the user and restarts the validity period.
create or replace function sec_user_maintain.reset_password(p_current_uid numeric, p_user_id numeric, p_new_pass varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if p_new_pass is null or length(p_new_pass) < 6 then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'The password must be at least 6 characters'; return;
  end if;
  update sec_users set password = p_new_pass, pass_date = current_date, wrong_tries = 0, locked = 'N' where uid = p_user_id;
  if not found then
    p_res_code := 3; p_res_type := 'E'; p_res_msg := 'User not found'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Password changed';
end $$;

-- 1 when the login id is registered.
create or replace function sec_user_maintain.is_user_exsited(p_user_id varchar, out p_is_existed numeric)
language plpgsql as $$
begin
  p_is_existed := case when exists (select 1 from sec_users where user_id = upper(p_user_id)) then 1 else 0 end;
end $$;
