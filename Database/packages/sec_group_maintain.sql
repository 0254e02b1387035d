create schema if not exists sec_group_maintain;

-- app_status of groups, group pages and group functions: 0 pending approval, 1 approved, 2 declined, 3 pending deletion.

create or replace function sec_group_maintain.get_sec_group(p_current_uid numeric, p_gid numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for
    select g.group_name, g.group_desc, g.status,
      case when g.status = '1' then 'Active' else 'Inactive' end as status_desc,
      case g.app_status when 0 then 'Pending approval' when 1 then 'Approved' when 2 then 'Declined'
        when 3 then 'Pending deletion' end as app_status_desc,
      g.gid, g.app_status
    from sec_groups g where p_gid is null or g.gid = p_gid order by g.group_name;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

create or replace function sec_group_maintain.create_sec_group(p_current_uid numeric, p_group_name varchar, p_group_desc varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if p_group_name is null then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Please enter the Group Name'; return;
  end if;
  if exists (select 1 from sec_groups where upper(group_name) = upper(p_group_name)) then
    p_res_code := 2; p_res_type := 'E'; p_res_msg := 'This group name already exists'; return;
  end if;
  insert into sec_groups (gid, group_name, group_desc, status, app_status, created_by)
    values (nextval('sec_groups_seq'), p_group_name, p_group_desc, '1', 0, p_current_uid);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Group Saved';
end $$;

create or replace function sec_group_maintain.update_sec_group(p_current_uid numeric, p_gid varchar, p_group_name varchar,
  p_group_desc varchar, p_status varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if p_group_name is null then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Please enter the Group Name'; return;
  end if;
  if exists (select 1 from sec_groups where upper(group_name) = upper(p_group_name) and gid <> p_gid::numeric) then
    p_res_code := 2; p_res_type := 'E'; p_res_msg := 'This group name already exists'; return;
  end if;
  update sec_groups set group_name = p_group_name, group_desc = p_group_desc, status = p_status where gid = p_gid::numeric;
  if not found then
    p_res_code := 3; p_res_type := 'E'; p_res_msg := 'Group not found'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Group Saved';
end $$;

-- A group may be deleted when no user is in it and no deletion is pending.
create or replace function sec_group_maintain.can_delete(p_gid numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare n numeric;
begin
  select count(*) into n from sec_user_groups where gid = p_gid;
  if n > 0 then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'The group has ' || n || ' user(s) and can not be deleted'; return;
  end if;
  if exists (select 1 from sec_groups where gid = p_gid and app_status = 3) then
    p_res_code := 2; p_res_type := 'E'; p_res_msg := 'A delete request for this group is already pending'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- Asks for the deletion: the checker approves it (approve_sec_group).
create or replace function sec_group_maintain.delete_sec_group(p_current_uid numeric, p_gid numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  update sec_groups set app_status = 3 where gid = p_gid;
  if not found then
    p_res_code := 3; p_res_type := 'E'; p_res_msg := 'Group not found'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Group Delete request sent.';
end $$;

create or replace function sec_group_maintain.approve_sec_group(p_current_uid numeric, p_gid numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare s numeric;
begin
  select app_status into s from sec_groups where gid = p_gid;
  if s is null or s not in (0, 3) then
    p_res_code := 4; p_res_type := 'E'; p_res_msg := 'Nothing is pending approval for this group'; return;
  end if;
  if s = 3 then
    delete from sec_groups where gid = p_gid;
    delete from group_reports where gid = p_gid;
  else
    update sec_groups set app_status = 1 where gid = p_gid;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Group status updated';
end $$;

create or replace function sec_group_maintain.decline_sec_group(p_current_uid numeric, p_gid numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare s numeric;
begin
  select app_status into s from sec_groups where gid = p_gid;
  if s is null or s not in (0, 3) then
    p_res_code := 4; p_res_type := 'E'; p_res_msg := 'Nothing is pending approval for this group'; return;
  end if;
  update sec_groups set app_status = case when s = 3 then 1 else 2 end where gid = p_gid;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Group status updated';
end $$;

-- Pages of the group, and the pages it does not have yet.
create or replace function sec_group_maintain.get_group_pages(p_gid numeric, p_lang varchar, out p_grp_pages refcursor)
language plpgsql as $$
begin
  open p_grp_pages for
    select p.name_en, p.url,
      case gp.app_status when 0 then 'Pending approval' when 1 then 'Approved' when 2 then 'Declined'
        when 3 then 'Pending deletion' end as app_status_desc,
      p.pid, gp.app_status
    from sec_group_pages gp join pages p on p.pid = gp.pid where gp.gid = p_gid order by p.url;
end $$;

create or replace function sec_group_maintain.get_group_unassigned_pages(p_gid numeric, p_lang varchar, out p_pages refcursor)
language plpgsql as $$
begin
  open p_pages for
    select p.pid, p.url || ' (' || coalesce(p.name_en, '') || ')' as name_en from pages p
    where not exists (select 1 from sec_group_pages gp where gp.gid = p_gid and gp.pid = p.pid) order by p.url;
end $$;

-- 'A' gives the group the page (pending approval), 'D' asks to take it away.
create or replace function sec_group_maintain.assign_group_pages(p_current_uid numeric, p_gid numeric, p_pid numeric, p_action varchar,
  p_add_fn_list varchar, p_del_fn_list varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if p_pid is null or not exists (select 1 from pages where pid = p_pid) then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Please choose a page'; return;
  end if;
  if p_action = 'A' then
    if exists (select 1 from sec_group_pages where gid = p_gid and pid = p_pid) then
      p_res_code := 2; p_res_type := 'E'; p_res_msg := 'The group already has this page'; return;
    end if;
    insert into sec_group_pages (gid, pid, app_status, created_by) values (p_gid, p_pid, 0, p_current_uid);
  elsif p_action = 'D' then
    update sec_group_pages set app_status = 3 where gid = p_gid and pid = p_pid and app_status in (1, 2);
    if not found then
      p_res_code := 3; p_res_type := 'E'; p_res_msg := 'The page is not approved for this group, nothing to delete'; return;
    end if;
  else
    p_res_code := 5; p_res_type := 'E'; p_res_msg := 'Unknown action ' || coalesce(p_action, ''); return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

create or replace function sec_group_maintain.approve_sec_page(p_current_uid numeric, p_gid numeric, p_pid numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare s numeric;
begin
  select app_status into s from sec_group_pages where gid = p_gid and pid = p_pid;
  if s is null or s not in (0, 3) then
    p_res_code := 4; p_res_type := 'E'; p_res_msg := 'Nothing is pending approval for this page'; return;
  end if;
  if s = 3 then
    delete from sec_group_pages where gid = p_gid and pid = p_pid;
    delete from sec_group_page_functions where gid = p_gid and pid = p_pid;
  else
    update sec_group_pages set app_status = 1 where gid = p_gid and pid = p_pid;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- A declined addition is taken back; a declined deletion leaves the page approved.
create or replace function sec_group_maintain.decline_sec_page(p_current_uid numeric, p_gid numeric, p_pid numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare s numeric;
begin
  select app_status into s from sec_group_pages where gid = p_gid and pid = p_pid;
  if s is null or s not in (0, 3) then
    p_res_code := 4; p_res_type := 'E'; p_res_msg := 'Nothing is pending approval for this page'; return;
  end if;
  if s = 0 then
    delete from sec_group_pages where gid = p_gid and pid = p_pid;
  else
    update sec_group_pages set app_status = 1 where gid = p_gid and pid = p_pid;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- The functions of the page the group has.
create or replace function sec_group_maintain.get_all_group_page_functions(p_gid numeric, p_pid numeric, out p_functions refcursor)
language plpgsql as $$
begin
  open p_functions for
    select f.fn_name, f.control_name,
      case gf.app_status when 0 then 'Pending approval' when 1 then 'Approved' when 3 then 'Pending deletion' end as app_status_desc,
      f.fid, gf.app_status
    from sec_group_page_functions gf join sec_page_functions f on f.fid = gf.fid
    where gf.gid = p_gid and f.pid = p_pid order by f.fid;
end $$;

create or replace function sec_group_maintain.add_group_page_function(p_current_uid numeric, p_gid numeric, p_pid numeric, p_fid numeric,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if p_fid is null or not exists (select 1 from sec_page_functions where fid = p_fid and pid = p_pid) then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Please choose a function of this page'; return;
  end if;
  if exists (select 1 from sec_group_page_functions where gid = p_gid and fid = p_fid) then
    p_res_code := 2; p_res_type := 'E'; p_res_msg := 'The group already has this function'; return;
  end if;
  insert into sec_group_page_functions (gid, pid, fid, app_status) values (p_gid, p_pid, p_fid, 0);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

create or replace function sec_group_maintain.delete_function(p_current_uid numeric, p_gid numeric, p_pid numeric, p_fid numeric,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  update sec_group_page_functions set app_status = 3 where gid = p_gid and fid = p_fid and app_status = 1;
  if not found then
    p_res_code := 3; p_res_type := 'E'; p_res_msg := 'The function is not approved for this group, nothing to delete'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

create or replace function sec_group_maintain.approve_sec_function(p_current_uid numeric, p_gid numeric, p_pid numeric, p_fid numeric,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare s numeric;
begin
  select app_status into s from sec_group_page_functions where gid = p_gid and fid = p_fid;
  if s is null or s not in (0, 3) then
    p_res_code := 4; p_res_type := 'E'; p_res_msg := 'Nothing is pending approval for this function'; return;
  end if;
  if s = 3 then
    delete from sec_group_page_functions where gid = p_gid and fid = p_fid;
  else
    update sec_group_page_functions set app_status = 1 where gid = p_gid and fid = p_fid;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

create or replace function sec_group_maintain.decline_sec_function(p_current_uid numeric, p_gid numeric, p_pid numeric, p_fid numeric,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare s numeric;
begin
  select app_status into s from sec_group_page_functions where gid = p_gid and fid = p_fid;
  if s is null or s not in (0, 3) then
    p_res_code := 4; p_res_type := 'E'; p_res_msg := 'Nothing is pending approval for this function'; return;
  end if;
  if s = 0 then
    delete from sec_group_page_functions where gid = p_gid and fid = p_fid;
  else
    update sec_group_page_functions set app_status = 1 where gid = p_gid and fid = p_fid;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;
