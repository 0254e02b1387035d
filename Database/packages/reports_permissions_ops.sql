create schema if not exists reports_permissions_ops;

-- group_reports.status: 0 pending approval, 1 approved, 3 pending deletion. Code 10: nothing found.

create or replace function reports_permissions_ops.get_reports_groups_list(p_current_uid numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select rg_id, rg_name from reports_groups order by rg_id;
  if not exists (select 1 from reports_groups) then
    p_res_code := 10; p_res_type := 'E'; p_res_msg := 'No reports groups found'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- The reports of a reports group the group has (any status).
create or replace function reports_permissions_ops.get_permitted_reports_list(p_current_uid numeric, p_lang varchar, p_group_id numeric,
  p_reports_group_id numeric, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for
    select r.report_name,
      case gr.status when 0 then 'Pending approval' when 1 then 'Approved' when 3 then 'Pending deletion' end as status_desc,
      r.report_id, gr.status
    from group_reports gr join reports r on r.report_id = gr.report_id and r.rg_id = gr.rg_id
    where gr.gid = p_group_id and gr.rg_id = p_reports_group_id order by r.report_id;
  if not exists (select 1 from group_reports where gid = p_group_id and rg_id = p_reports_group_id) then
    p_res_code := 10; p_res_type := 'E'; p_res_msg := 'No reports found'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- The approved reports of a reports group the group may run (code 9: none).
create or replace function reports_permissions_ops.get_active_permitted_reports(p_current_uid numeric, p_lang varchar, p_group_id numeric,
  p_reports_group_id numeric, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for
    select r.report_id, r.report_name from group_reports gr join reports r on r.report_id = gr.report_id and r.rg_id = gr.rg_id
    where gr.gid = p_group_id and gr.rg_id = p_reports_group_id and gr.status in (1, 3) order by r.report_id;
  if not exists (select 1 from group_reports where gid = p_group_id and rg_id = p_reports_group_id and status in (1, 3)) then
    p_res_code := 9; p_res_type := 'E'; p_res_msg := 'You are not permitted to run any of these reports'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

create or replace function reports_permissions_ops.get_reports_list(p_current_uid numeric, p_lang varchar, p_reports_group_id numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select report_id, report_name from reports where rg_id = p_reports_group_id order by report_id;
  if not exists (select 1 from reports where rg_id = p_reports_group_id) then
    p_res_code := 10; p_res_type := 'E'; p_res_msg := 'No reports found'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

create or replace function reports_permissions_ops.assign_report_to_group(p_current_uid numeric, p_lang varchar, p_group_id numeric,
  p_report_id numeric, p_reports_group_id numeric, p_status numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if not exists (select 1 from reports where report_id = p_report_id and rg_id = p_reports_group_id) then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'The report is not in this reports group'; return;
  end if;
  if exists (select 1 from group_reports where gid = p_group_id and report_id = p_report_id and rg_id = p_reports_group_id) then
    p_res_code := 2; p_res_type := 'E'; p_res_msg := 'The report is already assigned to this group'; return;
  end if;
  insert into group_reports (gid, report_id, rg_id, status, created_by)
    values (p_group_id, p_report_id, p_reports_group_id, coalesce(p_status, 0), p_current_uid);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- Asks for the removal: approving it (approve_decline_report) removes the report.
create or replace function reports_permissions_ops.unassign_report_from_group(p_current_uid numeric, p_lang varchar, p_group_id numeric,
  p_report_id numeric, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  update group_reports set status = 3 where gid = p_group_id and report_id = p_report_id and status = 1;
  if not found then
    p_res_code := 3; p_res_type := 'E'; p_res_msg := 'The report is not approved for this group, nothing to delete'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- p_action 1 approves the pending request, 0 declines it.
create or replace function reports_permissions_ops.approve_decline_report(p_current_uid numeric, p_lang varchar, p_group_id numeric,
  p_report_id numeric, p_action numeric, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare s numeric;
begin
  select status into s from group_reports where gid = p_group_id and report_id = p_report_id and status in (0, 3);
  if s is null or s not in (0, 3) then
    p_res_code := 4; p_res_type := 'E'; p_res_msg := 'Nothing is pending approval for this report'; return;
  end if;
  if (s = 3 and p_action = 1) or (s = 0 and p_action = 0) then
    delete from group_reports where gid = p_group_id and report_id = p_report_id and status = s;
  else
    update group_reports set status = 1 where gid = p_group_id and report_id = p_report_id and status = s;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;
