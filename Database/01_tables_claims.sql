-- Claims: ATM/POS claims, their amendment history, the SAMA (CPS) claim files and the claim lookups.

-- claim statuses (claim_status) and SAMA/CPS statuses (sama_status, the "claim action status"); a summary key is
-- claim_status || sama_status, e.g. 3011 = sent to CPS (301) and pending (1)
create table if not exists claim_statuses (
  status_code varchar(3) primary key,
  status_desc varchar(100) not null
);
create table if not exists claim_sama_statuses (
  status_code varchar(1) primary key,
  status_desc varchar(100) not null
);
create table if not exists sama_claim_types (
  type_code varchar(10) primary key,
  type_desc varchar(100) not null
);
-- the events a claim may be raised on, per product (1 ATM, 2 POS)
create table if not exists claim_events (
  event_id numeric primary key,
  event_name varchar(200) not null,
  product numeric not null
);
-- the folders the SAMA claim files pass through (SFTP account's folders, read and written by the database):
-- CLAIM_FILES_DIR incoming claim files, RECONSS_CPS_OUT the CPS files generated for SAMA
create table if not exists claim_dirs (
  dir_name varchar(30) primary key,
  dir_path varchar(250) not null             -- ends in /
);

create sequence if not exists claims_seq start 1000;
create table if not exists claims (
  claim_id varchar(30) primary key,
  org_claim_id varchar(30),                  -- the SAMA (CPS) claim id
  parent_claim_id varchar(30),
  product numeric not null,                  -- 1 ATM, 2 POS
  on_off_us varchar(5) not null,             -- on: our card at another bank's terminal; off: another bank's card at ours; on-us
  claim_status varchar(3) not null,
  org_claim_status varchar(3) not null,      -- the status the claim was raised with
  sama_status varchar(1) not null default '0',
  sama_claim_type varchar(10),
  event_id numeric,
  atm_type varchar(3),
  claim_source varchar(20),
  claim_type varchar(50),
  claim_curr varchar(3),
  claim_amount numeric(18,2),
  client_number varchar(20),
  card_number varchar(19),
  tran_date date,
  tran_time varchar(6),                      -- HHMMSS
  term_id varchar(16),
  retailer_id varchar(20),
  tran_curr varchar(3),
  tran_amount numeric(18,2),
  pcode varchar(6),
  trace_id varchar(12),
  auth_code varchar(6),
  rrn varchar(12),
  financial_flag varchar(1),
  sama_file_id varchar(60),                  -- the claim file it came in
  onus_file_id varchar(60),                  -- the CPS file it went out in
  sama_date date,
  issuer_bank_code varchar(10),
  acquirer_bank_code varchar(10),
  message_text varchar(500),
  note_text varchar(500),
  from_acct_desc varchar(100),
  to_acct_desc varchar(100),
  new_rrn varchar(12),
  credit_issuer numeric(18,2),
  credit_acquirer numeric(18,2),
  debit_issuer numeric(18,2),
  debit_acquirer numeric(18,2),
  active varchar(1) not null default 'Y',
  claim_date timestamp not null default now(),   -- raised on (ageing)
  last_modified_by numeric,
  last_modified_date timestamp not null default clock_timestamp()
);

-- every version of a claim: written by the trigger on each insert and update
create table if not exists claims_hist (
  hist_id bigserial primary key,
  amend_date timestamp not null default clock_timestamp(),
  like claims
);
create or replace function claims_keep_history() returns trigger
language plpgsql as $$
begin
  insert into claims_hist select nextval('claims_hist_hist_id_seq'), clock_timestamp(), new.*;
  return new;
end $$;
create or replace trigger claims_history after insert or update on claims for each row execute function claims_keep_history();

-- the SAMA claim files loaded (loadsamaclaims) and the CPS files generated (gensamaclaims)
create table if not exists claim_files (
  file_name varchar(100) primary key,
  direction varchar(3) not null,             -- IN loaded, ON / OFF generated
  file_date timestamp not null default now(),
  claims_count numeric default 0,
  rejected_count numeric default 0
);
