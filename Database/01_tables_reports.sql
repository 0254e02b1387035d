-- Report launchers (issue 10): Business/ReconResult, POS/ReconResult, POS/Slip, POS/SpanExtractor.
-- Tables of other areas these pages read, as those areas define them (verbatim):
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
create table if not exists recon_channel (
  rc_code numeric primary key,
  rc_name varchar(100) not null,
  revert_flag varchar(1) default 'N',    -- Y: a loaded file of this channel may be reverted (FLS)
  status varchar(1) default '1'
);
create table if not exists recon_event (
  re_code numeric primary key,
  rc_code numeric not null,
  re_name varchar(200) not null,
  re_type varchar(20),                   -- ISSUER / ACQUIRER (RECONS' event types)
  master_file_type varchar(20),          -- the "recon" side (Master / host / GL)
  tran_file_type varchar(20),            -- the "transaction" side (Switch)
  on_recon_page varchar(1) default 'Y',  -- offered on the recon monitor
  status varchar(1) default '1'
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
create table if not exists atm_repl_status (status_code varchar(3) primary key, status_desc varchar(100));
create table if not exists merchant_lookups (
  lookup_type varchar(30) not null,
  code varchar(20) not null,
  description varchar(200),
  rate numeric,
  acct varchar(40),
  primary key (lookup_type, code)
);
create table if not exists cs_products (
  product_id numeric primary key,
  product_name varchar(100) not null,
  rc_code numeric,
  billing varchar(1) default 'N'
);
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

-- the claim lookups the launchers offer: lookup_type CLAIM_CHANNEL (get_claimchannel), CLAIM_CHANNEL_TYPE
-- (get_claimchanneltype), CLAIM_STATUS, RPT_CLAIM_STATUS (rprt_grpclaimstatus), SAMA_STATUS, CLAIM_TYPE (per product:
-- 1 ATM, 2 POS), RPT_CHANNEL_TYPE (get_rpt_channel_types), VENDOR (Get_Vendors_List)
create table if not exists claim_lookups (
  lookup_type varchar(30) not null,
  code varchar(20) not null,
  description varchar(200) not null,
  product numeric,
  primary key (lookup_type, code)
);

-- SPAN (mada switch) transactions of a settlement date, as the SPAN extractor writes them to CSV
create table if not exists span_transactions (
  span_id serial primary key,
  file_type varchar(10) not null,         -- ACQ acquirer file, ISS issuer file
  settl_date date not null,
  tran_date date not null,
  tran_time varchar(6),
  card_number varchar(19),
  term_id varchar(16),
  tran_amount numeric(18,2),
  b24_amount numeric(18,2),
  retailer_id varchar(20),
  tran_source varchar(20),
  tran_dest varchar(20),
  msg_type varchar(4),
  match_result varchar(20),
  financial_flag varchar(1),              -- Y financial, N non financial
  re_code numeric,                        -- the recon event
  b24_financial varchar(1),
  claim_id varchar(30)
);

-- rows prepared for the card-scheme settlement GL posting report (rpt 9000) by CSSettlement_GlPOST_Rpt
create table if not exists cs_glpost_rpt (
  rc_code numeric, product numeric, gl_date date, account varchar(30), gl_type varchar(50), currency varchar(3),
  amount numeric(18,2), post_status varchar(20), from_date date, to_date date
);

-- rows prepared for the deposit transactions exception report (rpt 950) by Report_Dep_Txn_Exception
create table if not exists dep_txn_exception_rpt (
  terminal_id varchar(20), tran_date date, rrn varchar(30), card_no varchar(19), amount numeric(18,2),
  exception varchar(100), prepared_on timestamp default now()
);
