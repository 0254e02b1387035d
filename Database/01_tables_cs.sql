-- Card-scheme settlement and billing: the schemes' settlement files and their transactions, the settlement
-- entries generated from them, MasterCard acquirer cycles, SWIFT fees, the Visa / MasterCard billing files, the
-- channel keys of Visa billing, the card-scheme currencies and the host's exchange rates.

-- Oracle's implicit conversions the plain SQL of CSBilling needs: NVL(<numeric column>, 0) and
-- "PROCESSING_STATUS = 002" on a char(3) status that is read back as "002".
create or replace function nvl(numeric, integer) returns numeric language sql immutable as 'select coalesce($1, $2)';
create or replace function bpchar_eq_int(bpchar, integer) returns boolean language sql immutable as 'select $1::text::numeric = $2';
do $$ begin
  if not exists (select 1 from pg_operator where oprname = '=' and oprleft = 'bpchar'::regtype and oprright = 'int4'::regtype) then
    create operator = (leftarg = bpchar, rightarg = integer, function = bpchar_eq_int);
  end if;
end $$;
create table if not exists cs_products (
  product_id numeric primary key,
  product_name varchar(100) not null,
  rc_code numeric,
  billing varchar(1) default 'N'
);
create table if not exists application_jobs (
  job_name varchar(50) primary key,
  job_desc varchar(200),
  job_type varchar(1) not null,          -- L load, R reconciliation
  load_type varchar(10),                 -- AA: database job; DLL: EvlevexCSLoader
  directroy varchar(200),                -- the CS loader's folder of the job (DLL jobs), spelled as the code reads it
  rc_code numeric                        -- the channel of a recon job
);
create table if not exists sama_settl_entries (
  entry_id serial primary key,
  scheme varchar(10) not null,           -- SPAN, GCC, DGN, MADA
  prd_id numeric,                        -- GCC 13/14, DGN 24/25 (ATM/POS)
  settl_date varchar(6) not null,
  file_number numeric not null,
  event_code varchar(20) not null,
  event_name varchar(200),
  gl_account varchar(50),
  dr_amount numeric(15,2) default 0,
  cr_amount numeric(15,2) default 0,
  narrative varchar(500),
  status varchar(30) default 'Entered',  -- Entered, Submitted, Approved, Cancelled
  manual_flag varchar(1) default 'N',    -- Y: entered by hand (may be deleted), N: generated
  created_by numeric,
  created_on timestamp default now(),
  submitted_by numeric,
  approved_by numeric
);

-- the host's exchange rates against SAR (what the MQ rate request answers from: stubs/EjadaMQProcessor.cs)
create table if not exists cb_exchange_rates (
  currency varchar(3) primary key,
  sell_rate numeric(12,6) not null,
  buy_rate numeric(12,6) not null,
  mid_rate numeric(12,6),
  rate_date timestamp default now()
);

-- the card-scheme currencies: the account the rate request names, and the rates the settlement uses (UpdtExChgRate)
create table if not exists cs_currencies (
  cardscheme_curr_name varchar(3) primary key,
  curr_code numeric,
  exchg_account_number varchar(30),
  sell_rate numeric(12,6),
  buy_rate numeric(12,6),
  rate_date timestamp,
  fees_flag varchar(1) default 'N'        -- Y: a currency of SWIFT fees
);

-- settlement events: the entry a transaction type of a scheme's product rolls into (tran_type NET: the scheme's net)
create table if not exists cs_events (
  event_code varchar(20) primary key,
  event_name varchar(200) not null,
  cs_rc_code numeric not null,             -- 15 Visa, 12 Amex, 11 MasterCard, 7 Maestro
  product_id numeric,                      -- null: every product of the scheme
  tran_type varchar(20),                   -- null: manual entries only
  vat_flag varchar(1) default 'E',         -- E entry, V VAT entry
  vat_event_code varchar(20),              -- the VAT event of a fee event
  narrative varchar(200),
  from_account varchar(30),
  to_account varchar(30),
  settl_currency varchar(3) default 'SAR'
);

-- the schemes' settlement (and billing) files: status 0 loaded (MasterCard: cycles to set), 5 entries to generate,
-- 1 entries generated; no file = 9 not loaded
create sequence if not exists cs_file_seq start 7100;
create table if not exists cs_settl_files (
  file_number numeric primary key,
  cs_rc_code numeric not null,
  product_id numeric not null,
  file_date varchar(6) not null,           -- yyMMdd
  file_name varchar(200),
  currency varchar(3),
  net_amount numeric(18,2) default 0,      -- the scheme's net settlement (in currency): what it pays (+) or takes (-)
  status varchar(1) default '5',
  loaded_on timestamp default now()
);
create table if not exists cs_settl_trans (
  tran_id serial primary key,
  file_number numeric not null,
  tran_type varchar(20) not null,          -- PURCHASE, REFUND, ATM, FEE, ...
  card_no varchar(19),
  arn varchar(30),
  tran_date varchar(6),
  currency varchar(3) not null,
  amount numeric(18,2) not null,
  dr_cr varchar(1) not null                -- D debit, C credit (bank side)
);
-- MasterCard acquirer settlement cycles of a file
create table if not exists cs_mcacq_cycles (
  file_number numeric not null,
  cycle_no varchar(2) not null,
  settl_date varchar(6),
  currency varchar(3),
  amount numeric(18,2),
  processed varchar(1) default 'N',
  result varchar(200),
  primary key (file_number, cycle_no)
);
-- SWIFT fee files (Log_SWIFT_FEES)
create table if not exists cs_swift_fee_files (
  file_number numeric primary key,
  file_date varchar(6) not null,
  status varchar(20) default 'STARTED',
  rec_cnt numeric,
  created_by numeric,
  created_on timestamp default now()
);

-- billing: Visa monthly (M) / quarterly (Q) and MasterCard (MC) billing lines, in USD, per card type and channel
create table if not exists cs_bill_records (
  id serial primary key,
  file_number numeric not null,
  file_date varchar(6) not null,
  bill_type varchar(2) not null,
  card_type varchar(50),
  description varchar(200),
  channel varchar(20),                     -- ATM, POS, GENERAL (from the channel keys)
  usd_amount numeric(18,2) not null
);
-- the Visa quarterly file's totals per channel (the breakdown must match them)
create table if not exists cs_visa_bill_totals (
  file_number numeric not null,
  channel varchar(20) not null,
  usd_amount numeric(18,2) not null,
  primary key (file_number, channel)
);
-- the Visa quarterly breakdown file, as loaded (text, as the file gives it)
create table if not exists cardschemes_tran_visaqbrk (
  card_type_1 varchar(100),
  file_number numeric,
  description varchar(200),
  atm_amount varchar(50),
  pos_amount varchar(50),
  general_amount varchar(50),
  other_amount varchar(50),
  total_amount varchar(50),
  id serial primary key
);
-- the keys (words of a billing line's description) that put a line into a channel, per bill type
create sequence if not exists vb_chnl_keys_seq start 100;
create table if not exists vb_chnl_keys (
  id numeric primary key default nextval('vb_chnl_keys_seq'),
  vb_chnl_code numeric not null,
  channel_type varchar(1) not null,        -- M monthly, Q quarterly
  channel_name varchar(20) not null,       -- ATM, POS, GENERAL
  channel_keys varchar(500),
  updated_by numeric,
  updated_on timestamp
);
-- the loading log of the billing files (File_Id <type>_<yyMMdd>; 002 loaded)
create table if not exists channels_process_log (
  file_id varchar(50) not null,
  file_name varchar(200),
  file_date varchar(6),
  file_number numeric,
  processing_status char(3),
  total_records numeric,
  proc_time timestamp default now()
);
-- the file process types and the log of the processed (settled) billing files (002: entries generated)
create table if not exists lkp_file_process_types (
  lfpt_code varchar(10) primary key,
  lfpt_filename_type varchar(50),
  lfpt_code_description varchar(100)
);
create table if not exists file_process_log (
  file_type varchar(10),
  file_id varchar(20),
  file_name varchar(200),
  processing_status char(3),
  processed_on timestamp default now()
);

-- the billing amounts per file and card type, a column per channel, in USD and in SAR (USD rate of cs_currencies)
create or replace view pvt_vc_bill_usdtotal_v as
select file_date, file_number, card_type,
       sum(usd_amount) filter (where channel = 'ATM') as atm_usd_amount,
       sum(usd_amount) filter (where channel = 'POS') as pos_usd_amount,
       sum(usd_amount) filter (where channel = 'GENERAL') as general_usd_amount
  from cs_bill_records where bill_type in ('M', 'Q')
 group by file_date, file_number, card_type;
create or replace view pvt_vc_bill_sartotal_v as
select v.file_date, v.file_number, v.card_type,
       round(v.atm_usd_amount * r.sell_rate, 2) as atm_sar_amount,
       round(v.pos_usd_amount * r.sell_rate, 2) as pos_sar_amount,
       round(v.general_usd_amount * r.sell_rate, 2) as general_sar_amount
  from pvt_vc_bill_usdtotal_v v cross join (select max(sell_rate) as sell_rate from cs_currencies where cardscheme_curr_name = 'USD') r;
-- the amounts of a file the entries are made from: its transactions, and its billing lines (BILL_<channel>)
create or replace view cs_file_amounts_v as
select file_number, tran_type, card_no, arn as reference, tran_date, currency, amount, dr_cr from cs_settl_trans
union all
select file_number, 'BILL_' || channel, card_type, description, file_date, 'USD', usd_amount, 'D' from cs_bill_records;
