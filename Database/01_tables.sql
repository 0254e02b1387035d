-- Tables the code and the procedures use, in their plainest form, named as the code names them.

-- security
create table sec_users (
  uid numeric primary key,               -- Session["uid"]
  user_id varchar(50) not null unique,   -- the login id, upper case
  user_name varchar(200) not null,
  password varchar(100),                 -- as the login page sends it (Helper.DecPassword of what is typed)
  status varchar(1) default '1',         -- 1 active, 0 inactive
  locked varchar(1) default 'N',
  wrong_tries numeric default 0,
  pass_date date default current_date,
  created_by numeric,
  created_on timestamp default now()
);
create sequence sec_users_seq start 100;
create table sec_groups (
  gid numeric primary key,
  group_name varchar(200) not null unique,
  group_desc varchar(500),
  status varchar(1) default '1',         -- 1 active, 0 inactive
  app_status numeric default 1,          -- 0 pending, 1 approved, 2 declined, 3 pending deletion
  created_by numeric,
  created_on timestamp default now()
);
create sequence sec_groups_seq start 100;
create table sec_user_groups (
  uid numeric references sec_users(uid) on delete cascade,
  gid numeric references sec_groups(gid) on delete cascade,
  primary key (uid, gid)
);
create table pages (
  pid numeric primary key,
  name_en varchar(200),
  description varchar(500),
  url varchar(200) not null,             -- "<Folder>/<page>.aspx", as Main.master keys the page
  mid numeric,
  status varchar(1) default '1',
  original_pid numeric
);
create sequence pages_seq start 1000;
create table sec_group_pages (
  gid numeric references sec_groups(gid) on delete cascade,
  pid numeric references pages(pid) on delete cascade,
  app_status numeric default 1,          -- 0 pending, 1 approved, 2 declined, 3 pending deletion
  created_by numeric,
  primary key (gid, pid)
);
create table sec_page_functions (      -- a function of a page: the control (or "Grid.column") it stands for
  fid numeric primary key,
  pid numeric references pages(pid) on delete cascade,
  fn_name varchar(200),
  control_name varchar(200) not null
);
create table sec_group_page_functions (
  gid numeric references sec_groups(gid) on delete cascade,
  pid numeric,
  fid numeric references sec_page_functions(fid) on delete cascade,
  app_status numeric default 1,
  primary key (gid, fid)
);
create table login_violations (
  id serial primary key,
  user_id varchar(50),
  ip_address varchar(50),
  violation_date timestamp default now()
);

-- system parameters
create table system_parameters (
  param_id numeric primary key,
  param_name varchar(200),
  param_value varchar(1000),
  param_desc varchar(500)
);

-- reconciliation channels and their events: one table each (recon_channel is the name FLS' SQL uses); the lookups
-- that name them recon_channels / recon_events read the same rows through views
create table recon_channel (
  rc_code numeric primary key,
  rc_name varchar(100) not null,
  revert_flag varchar(1) default 'N',    -- Y: a loaded file of this channel may be reverted (FLS)
  status varchar(1) default '1'
);
create table recon_event (
  re_code numeric primary key,
  rc_code numeric,
  re_name varchar(200) not null,
  re_type varchar(20),                   -- ISSUER / ACQUIRER (RECONS' event types)
  master_file_type varchar(20),          -- the "recon" side (Master / host / GL)
  tran_file_type varchar(20),            -- the "transaction" side (Switch)
  on_recon_page varchar(1) default 'Y',  -- offered on the recon monitor
  status varchar(1) default '1',
  ch_type numeric                        -- the GL posting channel type of the event
);
create view recon_channels as select rc_code, rc_name from recon_channel;
create view recon_events as select re_code, re_name, ch_type from recon_event;

-- cards (the card-number lookup)
create table cards (
  card_no varchar(19) primary key,
  card_type varchar(50),
  holder_name varchar(200)
);
