-- Replenishment and GL entries (issue 5).
-- The ATM tables below (currencies, branches, ATM types, ATMs, replenishments) are issue 4's (01_tables_atm.sql),
-- copied verbatim; this area's extra columns on atm_repl_details are added in 02_seed_repl.sql.

-- currencies of cassettes, replenishments and JARD forms
create table if not exists currency_lkp (
  curr_code numeric primary key,            -- ISO number (682 SAR, 840 USD)
  curr_name varchar(3) not null unique      -- ISO letters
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

-- Oracle's SUBSTR counts a negative start from the end (the autocomplete SQL: substr(terminal_id,-4));
-- PostgreSQL's would return the whole text. For varchar arguments this one is chosen; it is Oracle's for any start.
create or replace function substr(s varchar, p integer) returns varchar language sql immutable as
$$ select case when p < 0 then case when length(s) >= -p then right(s, -p) end when p = 0 then s
  else pg_catalog.substr(s, p) end $$;

-- record statuses of a replenishment (LOOKUP_GETTER.get_repl_status) and the reasons for changing one
create table if not exists atm_repl_status (status_code varchar(3) primary key, status_desc varchar(100));
create table if not exists atm_repl_mod_reasons (reason_code varchar(3) primary key, reason_desc varchar(100));

-- the switch's and the core's transactions around a replenishment, by terminal and time. kind:
-- DIVERTED (a dispense ATM's cash counted on another ATM), REJECTED / RETRACTED (deposit ATMs),
-- FIN_CR / FIN_DR (Finacle postings dropped from the recon), FIN_ND (Finacle postings not dropped)
create sequence if not exists atm_repl_txns_seq start 1;
create table if not exists atm_repl_txns (
  id numeric primary key default nextval('atm_repl_txns_seq'),
  terminal_id varchar(16) not null,
  txn_date date not null,
  txn_time varchar(6) not null,             -- HHMMSS
  kind varchar(10) not null,
  amount numeric not null,
  currency varchar(3) default 'SAR',
  txn_ref varchar(30),
  description varchar(200)
);

-- replenishments as each channel reports them (re_code 1 Finacle, 2 Base24)
create sequence if not exists atm_channel_repl_seq start 1;
create table if not exists atm_channel_repl (
  id numeric primary key default nextval('atm_channel_repl_seq'),
  terminal_id varchar(16) not null,
  re_code numeric not null,
  repl_date date not null,
  repl_time varchar(6),                     -- HHMMSS
  amount numeric,
  currency varchar(3) default 'SAR',
  channel_ref varchar(30)
);

-- claims raised on ATM transactions (the claims a replenishment's period covers)
create sequence if not exists atm_repl_claims_seq start 1;
create table if not exists atm_repl_claims (
  claim_id numeric primary key default nextval('atm_repl_claims_seq'),
  terminal_id varchar(16) not null,
  rec_type varchar(3) not null,             -- 009 dispense, 030 deposit
  txn_date date not null,
  txn_time varchar(6),                      -- HHMMSS
  card_no varchar(19),
  amount numeric,
  claim_status varchar(50),
  created_on timestamp default now()
);

-- manual (BaNCS) GL entries of a replenishment, approved by a checker on ManualGLEntry.aspx
create table if not exists banc_repl_status (status_code varchar(3) primary key, status_desc varchar(50));
create sequence if not exists banc_atm_repl_seq start 1;
create table if not exists banc_atm_repl_data (
  bard_id numeric primary key default nextval('banc_atm_repl_seq'),
  rid numeric,                              -- the replenishment (atm_repl_details) it was entered from
  atm_no varchar(4) not null,
  atm_type varchar(3) not null,             -- 009 dispense, 030 deposit
  repl_date date not null,
  repl_time varchar(6),                     -- HHMMSS
  spot_time varchar(6),
  repl_cur numeric,                         -- currency_lkp.curr_code
  gl_account varchar(30),
  opening_balance numeric,
  closing_balance numeric,
  retract_amt numeric,
  rec_status varchar(3) not null,           -- banc_repl_status
  created_by numeric,
  create_date timestamp default now(),
  checked_by numeric,
  check_date timestamp
);

-- overage / shortage GL entries of a replenishment's difference
create sequence if not exists atm_repl_gl_seq start 1;
create table if not exists atm_repl_gl_entries (
  gpe_code numeric primary key default nextval('atm_repl_gl_seq'),
  rid numeric not null,
  atm_no varchar(4),
  acct_type numeric,                        -- 1 overage, 2 shortage
  sub_acct_type numeric,                    -- shortage type: 1 customer, 2 cash in transit
  posting_for_repl_date date,
  acct_number varchar(30),
  settle_account varchar(30),
  txn_type varchar(2),                      -- DR / CR on the ATM's account
  gl_tran_amt numeric,
  gl_desc varchar(200),
  posted varchar(1) default 'N',
  approved_by numeric,
  approve_date timestamp,
  created_by numeric,
  gl_created_date timestamp default now()
);
