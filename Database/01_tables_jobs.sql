create table if not exists job_file_types (
  job_name varchar(50) not null,
  file_type varchar(20) not null,
  file_type_desc varchar(200),
  rc_code numeric not null,
  master_flag varchar(1) default 'N',    -- Y: a Master file (FLS' Master procedures)
  primary key (job_name, file_type)
);
create table if not exists job_runs (
  run_id serial primary key,
  job_name varchar(50) not null,
  job_type varchar(1) not null,
  run_date date not null,                -- the file date (load) or the recon date
  file_type varchar(20),                 -- load: one file type, null for all
  rc_code numeric,                       -- recon: the channel
  re_code numeric,                       -- recon: one event, null for all
  status varchar(20) not null,           -- STARTED, RUNNING, COMPLETED, FAILED
  start_time timestamp not null default clock_timestamp(),
  running_time timestamp,
  end_time timestamp,
  records numeric,
  message varchar(500),
  started_by numeric
);

-- files as they arrive from the switch, the hosts and the schemes, waiting to be loaded; then what was loaded
create table if not exists incoming_files (
  file_name varchar(200) primary key,
  file_type varchar(20) not null,
  file_date date not null,               -- the business date of the records
  content text not null,                 -- H|<file number>, then D|rrn|card|terminal|amount|D or C
  received_on timestamp default now()
);
create table if not exists loaded_files (
  file_id serial primary key,
  file_name varchar(200) not null,
  file_type varchar(20) not null,
  rc_code numeric not null,
  master_flag varchar(1) default 'N',
  record_date date not null,
  file_number varchar(20),
  proc_start_time timestamp,
  proc_end_time timestamp,
  processing_status varchar(3),          -- 001 in process, 002 completed, 003 reverted
  records_loaded numeric default 0,
  records_rejected numeric default 0,
  total_records numeric default 0,
  run_id numeric,
  reverted_by numeric
);
create table if not exists channel_transactions (
  tran_id serial primary key,
  file_id numeric not null,
  rc_code numeric not null,
  file_type varchar(20) not null,
  tran_date date not null,
  rrn varchar(30) not null,
  card_no varchar(19),
  terminal_id varchar(20),
  amount numeric(18,2) not null,
  dr_cr varchar(1) not null              -- D debit, C credit
);

-- reconciliation results: one summary per channel, event and date; each record's result
create table if not exists recon_summary (
  recon_id serial primary key,
  run_id numeric,
  rc_code numeric not null,
  re_code numeric not null,
  settle_date date not null,
  recon_type varchar(20),
  file_no varchar(200),                  -- the transaction side's file numbers
  recon_time timestamp default clock_timestamp(),
  number_of_match numeric default 0,
  matched_amount numeric(18,2) default 0,
  non_match_recon numeric default 0,
  non_match_recon_amount numeric(18,2) default 0,
  non_match_recon_cr numeric default 0,
  non_match_recon_amount_cr numeric(18,2) default 0,
  non_match_recon_dr numeric default 0,
  non_match_recon_amount_dr numeric(18,2) default 0,
  non_match_transaction numeric default 0,
  non_match_tran_amount numeric(18,2) default 0,
  non_match_transaction_cr numeric default 0,
  non_match_tran_amount_cr numeric(18,2) default 0,
  non_match_transaction_dr numeric default 0,
  non_match_tran_amount_dr numeric(18,2) default 0,
  duplicate_number numeric default 0,
  duplicate_amount numeric(18,2) default 0,
  duplicate_number_cr numeric default 0,
  duplicate_amount_cr numeric(18,2) default 0,
  duplicate_number_dr numeric default 0,
  duplicate_amount_dr numeric(18,2) default 0
);
create table if not exists recon_results (
  recon_id numeric not null,
  tran_id numeric not null,
  side varchar(1) not null,              -- R recon (master) side, T transaction side
  result varchar(1) not null,            -- M matched, U not matched, D duplicate
  primary key (recon_id, tran_id)
);

-- EJ runs of the ATMs (loaded by the EJ loader, a CS loader job)
create table if not exists ej_runs (
  run_id serial primary key,
  term_id varchar(20) not null,
  ej_date date,
  lastrun_cutoff timestamp not null,
  lastrun_replenishment timestamp,
  txn_count numeric,
  file_name varchar(200),
  updated_by numeric,
  updated_on timestamp
);

-- POS: the PTLF files of the POS switch and their transactions, settled date by date
create table if not exists ptlf_files (
  ptlf_date date primary key,
  file_name varchar(200),
  status varchar(1) default 'P',         -- P pending, S settled
  settled_on timestamp
);
create table if not exists ptlf_transactions (
  ptlf_id serial primary key,
  ptlf_date date not null,
  merchant_id varchar(20) not null,
  terminal_id varchar(20),
  card_no varchar(19),
  amount numeric(18,2) not null,
  settled varchar(1) default 'N'
);
create table if not exists pos_settlement_batches (
  ptlf_date date not null,
  merchant_id varchar(20) not null,
  tran_count numeric,
  total_amount numeric(18,2),
  settled_on timestamp default now(),
  primary key (ptlf_date, merchant_id)
);

-- archiving: the parameters, the archive tables and the runs
create table if not exists archive_par (
  id numeric primary key default 1,
  days_kept numeric not null,
  min_days numeric not null,
  est_records numeric,
  schedule_enabled varchar(1) default 'N'
);
create table if not exists arch_channel_transactions (like channel_transactions);
create table if not exists arch_job_runs (like job_runs);
create table if not exists arch_ej_runs (like ej_runs);
create table if not exists archive_runs (
  id serial primary key,
  run_time timestamp default now(),
  days_kept numeric,
  records_moved numeric
);
