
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

-- a replenishment's overage / shortage GL entry (gl_posting_entries) is one of ch_type 5, recon_ref 'RPL' || rid

-- GL accounts per channel, event (with its channel type and match result), or POS settlement (GL_SETUP_EDITOR)
-- ch_type 3 channel, 6 POS settlement 1, 7 POS settlement 2, else an event's channel type
create sequence if not exists gl_setup_seq start 1;
create table if not exists gl_setup (
  ga_code numeric primary key default nextval('gl_setup_seq'),
  ch_type numeric not null,
  re_code numeric,
  rc_code numeric,
  match_res numeric,
  acct_name varchar(200),
  account_number varchar(30) not null,
  gl_posting_req varchar(1) default '1',    -- 1 the entries of this account are posted, 0 not
  created_by numeric,
  create_date timestamp default now(),
  modified_by numeric,
  modify_date timestamp
);
-- the match results an event's GL account is set up for, per channel type (LOOKUP_GETTER.Get_Match_Result)
create table if not exists match_results (
  ch_type numeric not null,
  match_res numeric not null,
  match_desc varchar(100) not null,
  primary key (ch_type, match_res)
);
-- the channels an event reconciles, with the reference number of each side (RECON_EVENT_EDITOR)
create table if not exists recon_event_channels (
  re_code numeric not null,
  rc_code numeric not null,
  ref_num numeric,
  created_by numeric,
  create_date timestamp default now(),
  primary key (re_code, rc_code)
);
-- banks and their card BINs (BANK_LKP_EDITOR)
create table if not exists bank_bins (
  bank_code varchar(10) not null,
  bin varchar(11) not null primary key,
  created_by numeric,
  create_date timestamp default now()
);
