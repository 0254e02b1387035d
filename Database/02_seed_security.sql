-- Security administration: columns the pages read, seed rows to try the jobs with.
alter table sec_users add column if not exists super_user numeric default 0;
alter table sec_users add column if not exists user_tel_no varchar(50);
alter table sec_users add column if not exists tel_exten varchar(20);
alter table system_parameters add column if not exists param_value_type varchar(1) default '0';  -- 0 text, 1 Y/N, 2 list
alter table system_parameters add column if not exists param_value_lkp varchar(1000);            -- the list, ';' between values

update sec_users set super_user = 1 where uid = 1;
update system_parameters set param_value_type = '1' where param_id in (5, 10);
update system_parameters set param_value_type = '2', param_value_lkp = 'DB;AU;AD' where param_id = 200;

-- a second group and two users of it
insert into sec_groups (gid, group_name, group_desc) values (2, 'RECONSS 1- OPERATIONS', 'Reconciliation operators');
insert into sec_users (uid, user_id, user_name, password, user_tel_no, tel_exten) values
  (2, 'OPERATOR1', 'Fahad Operator', 'Rshudwru4', '0112345678', '201'),
  (3, 'AUDITOR1', 'Noura Auditor', 'Dxglwru4', '0112345679', '202');
insert into sec_user_groups values (2, 2), (3, 2);
insert into sec_group_pages (gid, pid) select 2, pid from pages where url in ('Business/Default.aspx', 'Security/SecurityReports.aspx');

-- functions (controls) of the security pages; the admin group has them all
insert into sec_page_functions (fid, pid, fn_name, control_name)
  select 101, pid, 'Add user', 'btnAdd' from pages where url = 'Security/Users.aspx'
  union all select 102, pid, 'Add group', 'btnAdd' from pages where url = 'Security/Groups.aspx'
  union all select 103, pid, 'Add page permission', 'btnAdd' from pages where url = 'Security/GroupPermissions.aspx';
insert into sec_group_page_functions (gid, pid, fid) select 1, pid, fid from sec_page_functions where fid in (101, 102, 103);

-- reports: group 1 holds the security reports SecurityReports opens
insert into reports_groups values (1, 'Security Reports'), (2, 'Operations Reports');
insert into reports values
  (49, 'Group Details', 1), (50, 'User Activities', 1), (51, 'User Violations', 1), (52, 'Group Activity', 1),
  (3, 'ATM Summary', 2), (223, 'ATM JARD', 2);
insert into group_reports (gid, report_id, rg_id, status) values
  (1, 49, 1, 1), (1, 50, 1, 1), (1, 51, 1, 1), (1, 52, 1, 1), (2, 50, 1, 1);
