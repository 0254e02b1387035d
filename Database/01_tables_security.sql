-- Security administration (issue 3): report permissions per group.
create table if not exists reports_groups (
  rg_id numeric primary key,
  rg_name varchar(200) not null unique
);
create table if not exists reports (
  report_id numeric primary key,         -- the number the report launchers open (49 -> rpt=1049, ...)
  report_name varchar(200) not null,
  rg_id numeric not null                 -- its reports group
);
create table if not exists group_reports (
  gid numeric not null,
  report_id numeric not null,
  rg_id numeric not null,
  status numeric default 0,              -- 0 pending, 1 approved, 3 pending deletion
  created_by numeric,
  created_on timestamp default now(),
  primary key (gid, report_id)
);
create sequence if not exists sys_params_seq start 1000;
