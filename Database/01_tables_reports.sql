-- Report launchers: Business/ReconResult, POS/ReconResult, POS/Slip, POS/SpanExtractor.
-- Tables of other areas these pages read, as those areas define them (verbatim):
create table if not exists reports_groups (
  rg_id numeric primary key,
  rg_name varchar(200) not null unique
);
create table if not exists reports (
  report_id numeric not null,            -- the number the report launchers open (49 -> rpt=1049, ...)
  report_name varchar(200) not null,
  rg_id numeric not null,                -- its reports group
  primary key (rg_id, report_id)         -- a number is per reports group (63 is in groups 2 and 3)
);
create table if not exists group_reports (
  gid numeric not null,
  report_id numeric not null,
  rg_id numeric not null,
  status numeric default 0,              -- 0 pending, 1 approved, 3 pending deletion
  created_by numeric,
  created_on timestamp default now(),
  primary key (gid, rg_id, report_id)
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
