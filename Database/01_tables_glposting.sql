-- GL posting and maker-checker: GL entries to approve and post, the lookups of the GL posting search,
-- T24 settlement entries, the GL files written, and the core-banking host the MQ stand-ins answer from.

-- reconciliation channels and events, channel types, posting account types
create table if not exists channel_types (
  ch_type numeric primary key,
  ch_type_name varchar(100) not null
);
create table if not exists post_acct_types (
  acct_type numeric primary key,
  acct_type_name varchar(100) not null
);

-- GL entries: ch_type 2 event, 3 channel, 5 ATM, 6 POS settlement, 8 claims, 9 card-scheme settlement.
-- approved 0 no, 1 yes, 9 approved by SAMA (claims); post_status B posting begun, F failed, P posted.
create sequence if not exists gl_posting_entries_seq start 1000;
create table if not exists gl_posting_entries (
  gpe_code numeric primary key default nextval('gl_posting_entries_seq'),
  ch_type numeric not null,
  rc_code numeric, re_code numeric, product numeric, currency varchar(3),
  branch varchar(10), atm_no varchar(4), atm_type varchar(3),
  client_num numeric, term_id varchar(16),
  claim_id varchar(30), card_no varchar(19), trace_id varchar(20), claim_src numeric,
  acct_type numeric default 1,
  gl_date date not null,                     -- recon, replenishment, settlement or claim approval date
  recon_ref varchar(30), md varchar(30),
  account varchar(30) not null, settle_acct varchar(30), gl_type varchar(50),
  amount numeric(18,2) not null, sar_amount numeric(18,2),
  dr_currency varchar(3), cr_currency varchar(3),
  gl_desc varchar(200), posting_card_no varchar(19), uniq_id varchar(50),
  tx_amount numeric(18,2), fees numeric(18,2), atm_fees numeric(18,2), rv numeric(18,2), sale_load numeric(18,2),
  atm_cash numeric(18,2), claim_amount numeric(18,2), cb_timer_fees numeric(18,2), cb_timer_vat numeric(18,2),
  net_fees numeric(18,2), vat numeric(18,2), tax numeric(18,2), adj_timer_fees numeric(18,2),
  approved numeric default 0, approved_by numeric, approved_on timestamp,
  declined numeric default 0, declined_by numeric, declined_on timestamp,
  posted numeric default 0, posted_by numeric, posted_on timestamp,
  post_status varchar(1), mw_journal_ref varchar(50), mw_resp varchar(1000), gl_file varchar(100)
);

-- the GL files GENERATE_GL_FILE writes (the database's "OUTPUT" directory)
create table if not exists gl_files (
  file_name varchar(100) primary key,
  file_dir varchar(100),
  content text,
  created_by numeric,
  created_on timestamp default now()
);

-- T24 settlement entries (text columns, as the T24 interface file gives them; amount in thousandths)
create table if not exists t24_settlement_entries (
  id serial primary key,
  settle_date varchar(8) not null,           -- yyyyMMdd
  debit_account varchar(30), credit_account varchar(30),
  amount varchar(20), narrative varchar(200), file_number varchar(10), posted_date varchar(8), re_code varchar(10)
);

-- the core-banking host behind the MQ (stubs/EvlevexMQProcessor.cs): accounts and the journal it books
create sequence if not exists ift_msg_seq start 1;
create sequence if not exists cb_journal_seq start 500000;
create table if not exists cb_accounts (
  account_no varchar(30) primary key,
  account_name varchar(200),
  currency varchar(3) default 'SAR',
  balance numeric(18,2) default 0,
  status varchar(1) default 'A'              -- A active, C closed
);
create table if not exists cb_journal (
  journal_no numeric primary key default nextval('cb_journal_seq'),
  msg_ref varchar(30),
  dr_account varchar(30), cr_account varchar(30),
  amount numeric(18,2), currency varchar(3), narrative varchar(200),
  booked_on timestamp default now()
);
