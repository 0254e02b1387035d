-- ATM and branches: maker-checker, ATM groups, branches, ATMs, replenishment summary, JARD forms.

-- maker-checker: one row per changed column of a request; the rows of one request share chg_id.
-- chg_type 0 add, 1 update, 2 delete; chg_status 0 pending, 1 approved, 2 declined.
create sequence if not exists maker_checker_seq start 1;
create table if not exists maker_checker (
  id serial primary key,
  chg_id numeric not null,
  chg_type numeric not null,
  page_id numeric,
  table_name varchar(100),
  column_name varchar(100),
  old_value varchar(500),
  new_value varchar(500),
  maker_id numeric,
  made_on_date timestamp default now(),
  checker_id numeric,
  checked_on_date timestamp,
  changed_rec_id varchar(100),              -- key of the changed row ('' for an add)
  chg_status numeric default 0,
  checker_notes varchar(500),
  old_number numeric,
  new_number numeric
);
create table if not exists maker_checker_chg_types (chg_type numeric primary key, chg_type_desc varchar(50));
create table if not exists maker_checker_chg_status (chg_status numeric primary key, chg_status_desc varchar(50));
-- the tables a request may change, with the key column its changed_rec_id names
create table if not exists maker_checker_tables (table_name varchar(100) primary key, key_column varchar(100) not null);

-- currencies of cassettes, replenishments and JARD forms
create table if not exists currency_lkp (
  curr_code numeric primary key,            -- ISO number (682 SAR, 840 USD)
  curr_name varchar(3) not null unique      -- ISO letters
);

-- ATM groups: cassette currency (curr_code) and denomination per cassette.
-- app_status 1 approved, 0 a change is pending with the checker.
create sequence if not exists atm_group_seq start 1;
create table if not exists atm_group_tbl (
  gid numeric primary key default nextval('atm_group_seq'),
  group_name varchar(100) not null,
  status varchar(1) default '1',
  cass1_curr numeric, cass1_value numeric,
  cass2_curr numeric, cass2_value numeric,
  cass3_curr numeric, cass3_value numeric,
  cass4_curr numeric, cass4_value numeric,
  cass5_curr numeric, cass5_value numeric,
  cass6_curr numeric, cass6_value numeric,
  app_status numeric default 1
);

-- branches
create table if not exists branch_info (
  branch_code varchar(10) primary key,
  en_branch varchar(200) not null,
  ar_branch varchar(200),
  created_by numeric,
  create_date timestamp default now(),
  modified_by numeric,
  modify_date timestamp
);

-- ATM types ('009' Dispense, '030' Deposit: the record types of replenishments)
create table if not exists atm_types (
  type_code varchar(3) primary key,
  type_name varchar(100) not null
);

-- ATMs: atm_number = the last 4 characters of the terminal id
create table if not exists atm_data_table (
  atm_number varchar(4) primary key,
  term_id varchar(16) not null unique,
  branch_code varchar(10),
  type_code varchar(3),
  atm_group numeric,
  overage_acct_number varchar(30),
  shortage_acct_number varchar(30),
  cash_acct_number varchar(30),
  overage_dep_acct_number varchar(30),
  shortage_dep_acct_number varchar(30),
  cash_dep_acct_number varchar(30),
  status numeric default 1,                 -- 1 active, 0 inactive
  modified_by varchar(50),
  modify_date timestamp default now()
);

-- replenishments: one row per ATM replenishment (record_type '009' Dispense, '030' Deposit)
-- record_status (match): 1 Matched, 2 Unmatched, 3 Partially matched
-- recon_status (cash): 1 Balanced, 2 Overage, 3 Shortage
-- ej_flag / gl_flag: 'Y' the EJ / the GL entry is there; gl_manual_status 'A' a manual GL entry was approved
create sequence if not exists atm_repl_details_seq start 1;
create table if not exists atm_repl_details (
  rid numeric primary key default nextval('atm_repl_details_seq'),
  terminal_id varchar(16) not null,
  record_type varchar(3) not null,
  prev_repl_date date,
  prev_repl_time varchar(4),
  repl_date date not null,
  repl_time varchar(4),
  repl_curr varchar(3),
  opening_balance numeric,
  closing_balance numeric,
  amount_dispensed numeric,
  record_status varchar(2),
  recon_status varchar(2),
  ej_flag varchar(1) default 'Y',
  gl_flag varchar(1) default 'Y',
  gl_manual_status varchar(1),
  created_by numeric,
  create_date timestamp default now()
);
create table if not exists atm_repl_match_status (status_code varchar(2) primary key, status_desc varchar(100));
create table if not exists atm_repl_recon_status (status_code varchar(2) primary key, status_desc varchar(100));

-- JARD forms (ATM cash count at replenishment) and their captured cards
create sequence if not exists atm_jard_seq start 1;
create table if not exists atm_jard (
  ajt numeric primary key default nextval('atm_jard_seq'),
  atm_no varchar(4) not null,
  last_repl_date varchar(10),               -- yyMMdd or '------'
  curr_repl_date date default current_date,
  repl_time varchar(10),
  repl_curr varchar(3),
  open_cash_10 numeric, open_cash_20 numeric, open_cash_50 numeric, open_cash_100 numeric, open_cash_500 numeric, open_cash_100_usd numeric,
  open_ej_cash_10 numeric, open_ej_cash_20 numeric, open_ej_cash_50 numeric, open_ej_cash_100 numeric, open_ej_cash_500 numeric, open_ej_cash_100_usd numeric,
  cash_desp_ej_10 numeric, cash_desp_ej_20 numeric, cash_desp_ej_50 numeric, cash_desp_ej_100 numeric, cash_desp_ej_500 numeric, cash_desp_ej_100_usd numeric,
  closing_ej_10 numeric, closing_ej_20 numeric, closing_ej_50 numeric, closing_ej_100 numeric, closing_ej_500 numeric, closing_ej_100_usd numeric,
  closing_phy_10 numeric, closing_phy_20 numeric, closing_phy_50 numeric, closing_phy_100 numeric, closing_phy_500 numeric, closing_phy_100_usd numeric,
  sequence_frst_txn numeric,
  sequence_last_txn numeric,
  no_of_captured_crd numeric,
  retract_amount numeric,
  jard_status numeric default 0,            -- 0 open, 1 closed
  created_by numeric,
  create_date timestamp default now()
);
create table if not exists card_services (
  service_id numeric primary key,
  service_name varchar(100) not null
);
create table if not exists atm_jard_cards (
  ajt numeric not null,
  card_number varchar(19) not null,
  card_type numeric,
  issuer varchar(100),
  cardholder_name varchar(200),
  created_by numeric,
  create_date timestamp default now(),
  primary key (ajt, card_number)
);
