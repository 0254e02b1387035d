-- SAMA daily and monthly settlement: the settlement files' amounts, the switch (bank) side, the
-- settlement ticket entries and the GL lines their approval creates.

-- daily settlement amounts per date: SAMA's SPAN file, the bank's switch, reversals (EXTL) and unmatched (EXCEPTION)
create table if not exists sama_settl_amounts (
  settl_date varchar(6) not null,        -- yyMMdd
  source varchar(10) not null,           -- SAMA, BANK, EXTL, EXCEPTION
  product varchar(20) not null,          -- ATM, POS, ECOM, GCC_ATM, GCC_ATM_FEES
  credit numeric(15,2) default 0,
  debit numeric(15,2) default 0,
  primary key (settl_date, source, product)
);

-- GCC and Discovery (DGN) settlement: the network's PDF against the switch, per product, acquirer and issuer side
create table if not exists network_settl_amounts (
  network varchar(10) not null,          -- GCC, DGN
  settl_date varchar(6) not null,
  source varchar(10) not null,           -- PDF, SWITCH
  product varchar(3) not null,           -- ATM, POS
  acq_amount numeric(15,2) default 0,    -- credit
  iss_amount numeric(15,2) default 0,    -- debit
  file_name varchar(200),
  loaded_on timestamp default now(),
  primary key (network, settl_date, source, product)
);

-- GCC network settlement per member country and bank
create table if not exists gcc_net_settl (
  settl_date varchar(6) not null,
  product_id numeric not null,           -- 1 ATM, 2 POS
  country varchar(50) not null,
  bank varchar(100) not null,
  acq_count numeric default 0,
  acq_amount numeric(15,2) default 0,
  iss_count numeric default 0,
  iss_amount numeric(15,2) default 0,
  primary key (settl_date, product_id, country, bank)
);

-- the switch's TLF totals per GL response code and date
create table if not exists tlf_gl_totals (
  settle_date varchar(6) not null,
  re_code numeric not null,
  tot_amount numeric(15,2) default 0,
  primary key (settle_date, re_code)
);

-- MADA monthly settlement PDF files: status 0 loaded, 1 processed (entries generated); no row = not loaded (9)
create table if not exists mm_pdf_files (
  file_date varchar(6) primary key,
  file_number numeric not null,
  status numeric default 0,
  file_name varchar(200),
  loaded_on timestamp default now()
);

-- the SPAN settlement summary: the MADA monthly PDF's lines (SPSETSUM = a summary line) and the ADJ Diff Entries
create table if not exists span_settlement_summary (
  id serial primary key,
  settl_date varchar(6) not null,
  file_number numeric,
  seq numeric,
  settl_category varchar(20),
  description varchar(200),
  event_desc varchar(200),               -- "<event> - <category>"
  amount numeric(15,2) default 0,        -- settlement amount in the PDF
  net_summary numeric(15,2) default 0,   -- the switch's net for a summary line
  vat_amount numeric(15,2) default 0,
  vat_summary numeric(15,2) default 0,
  event_code varchar(20),
  prd_grp_id varchar(10),
  gl_account varchar(50),
  status varchar(30) default 'NOT PROCESSED',
  narrative varchar(500)
);

-- the entries as the settlement pages' grids show them (columns in grid order: [7] event code, [8] file number,
-- [9] status, [10] manual flag), with the file's GL status
create or replace view sama_settl_entries_v as
select e.entry_id, e.settl_date, e.event_name, e.dr_amount as dbamt, e.cr_amount as cramt, e.gl_account, e.narrative,
       e.event_code, e.file_number, e.status, e.manual_flag,
       case when bool_and(e.status = 'Approved') over w then 'GL Created'
            when bool_or(e.status = 'Submitted') over w then 'Pending Approval'
            else 'Not Submitted' end::varchar as cs_gl_code,
       e.scheme, e.prd_id
  from sama_settl_entries e
window w as (partition by e.scheme, e.settl_date, e.file_number);
