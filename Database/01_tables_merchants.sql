-- merchants (merchant registration, addresses, services, device links, notes, merchant settlement)

-- the merchant lookups (poslookup_getter): client levels, languages, business classes (rate = category commission),
-- cities, product types, posting/settlement methods, business units (acct = the unit's account), services
-- (rate = default fee percent), currencies, income ranges, relationship officers, address categories,
-- terminal statuses, charge reasons, dynamic and fixed fee groups
create table if not exists merchant_lookups (
  lookup_type varchar(30) not null,
  code varchar(20) not null,
  description varchar(200),
  rate numeric,
  acct varchar(40),
  primary key (lookup_type, code)
);

create sequence if not exists merchants_seq start 1001;
create table if not exists merchants (
  client_number numeric primary key,
  retailer_id varchar(20) unique,
  client_level varchar(3),
  parent_retailer_id varchar(20),
  retailer_name varchar(200),
  retailer_name_ar varchar(200),
  registration_number varchar(50),
  legal_form varchar(100),
  client_language varchar(3),
  business_class varchar(10),
  city_code varchar(10),
  street varchar(200),
  product_type varchar(10),
  posting_method varchar(10),
  settlement_method varchar(10),
  business_unit varchar(10),
  relationship_officer varchar(10),
  manual_application_number numeric,
  merchant_contact varchar(100),
  registration_date date,
  income_range varchar(10),
  acct_number varchar(40),
  rental_percent numeric,
  dynamic_group_code varchar(10),
  fixed_group_code varchar(10),
  status varchar(3) default '001',          -- 001 registered, 002 submitted
  created_by numeric,
  created_date timestamp default now(),
  updated_by numeric,
  updated_date timestamp,
  -- the values as last submitted: the page shows the ones that differ
  acct_number_old varchar(40),
  retailer_name_old varchar(200),
  retailer_name_ar_old varchar(200),
  legal_form_old varchar(100),
  client_language_old varchar(3),
  business_class_old varchar(10),
  city_code_old varchar(10),
  street_old varchar(200),
  product_type_old varchar(10),
  dynamic_group_code_old varchar(10),
  fixed_group_code_old varchar(10),
  business_unit_old varchar(10),
  income_range_old varchar(10),
  relationship_officer_old varchar(10),
  manual_application_number_old numeric,
  merchant_contact_old varchar(100),
  registration_date_old date,
  registration_number_old varchar(50)
);

create sequence if not exists merchant_addresses_seq start 1;
create table if not exists merchant_addresses (
  ma_code numeric primary key,
  client_number numeric not null,
  record_type varchar(3),
  effective_date varchar(6),
  address_category varchar(10),
  contact_name varchar(100),
  po_box varchar(20),
  english_address1 varchar(200),
  english_address2 varchar(200),
  english_address3 varchar(200),
  arabic_address1 varchar(200),
  arabic_address2 varchar(200),
  arabic_address3 varchar(200),
  post_code varchar(20),
  city varchar(10),
  country varchar(3),
  tel_work varchar(30),
  tel_other varchar(30),
  fax varchar(30),
  mobile varchar(30),
  email_address varchar(100),
  status numeric default 1,                 -- 1 active
  rec_flag numeric default 1,               -- 1 changed since the merchant was last submitted
  created_by numeric,
  created_date timestamp default now(),
  updated_by numeric,
  updated_date timestamp,
  contact_name_old varchar(100),
  po_box_old varchar(20),
  english_address1_old varchar(200),
  english_address2_old varchar(200),
  english_address3_old varchar(200),
  arabic_address1_old varchar(200),
  arabic_address2_old varchar(200),
  arabic_address3_old varchar(200),
  post_code_old varchar(20),
  city_old varchar(10),
  tel_work_old varchar(30),
  tel_other_old varchar(30),
  fax_old varchar(30),
  mobile_old varchar(30),
  email_address_old varchar(100),
  address_category_old varchar(10)
);

create sequence if not exists merchant_services_seq start 1;
create table if not exists merchant_services (
  as_code numeric primary key,
  client_number numeric not null,
  service_id varchar(10) not null,
  fee_percent numeric,
  fee_base numeric,
  fee_curr varchar(3),
  fee_rule numeric,
  bank_fee_percent numeric,
  acct_number varchar(40),
  key_entry_service numeric default 0,
  status numeric default 1,                 -- 1 active, 0 disabled
  rec_flag numeric default 1,
  created_by numeric,
  created_date timestamp default now(),
  updated_by numeric,
  updated_date timestamp,
  fee_curr_old varchar(3),
  fee_percent_old numeric,
  bank_fee_percent_old numeric,
  acct_number_old varchar(40),
  key_entry_service_old numeric
);

-- the device (POS terminal) repository
create table if not exists devices (
  terminal_id varchar(20) primary key,
  serial_no varchar(40),
  model varchar(60),
  vendor varchar(60),
  status varchar(1) default 'A'             -- A available, L linked to a merchant
);

create sequence if not exists device_links_seq start 1;
create table if not exists device_links (
  dvl_code numeric primary key,
  client_number numeric not null,
  terminal_id varchar(20) not null,
  region varchar(10),
  language varchar(3),
  terminal_location varchar(200),
  primary_host_access varchar(60),
  alternative_host_access varchar(60),
  primary_phone_number varchar(30),
  status varchar(3) default '001',          -- terminal status (merchant_lookups TERMINAL_STATUS)
  installed_date date,
  sama_confirm_date date,
  terminal_identity_data varchar(100),
  old_client_number numeric,
  replacement_term_id varchar(20),
  vndr_notif_dt timestamp,
  vndr_resp_dt timestamp,
  transfer_to numeric,                      -- the merchant a pending transfer goes to
  rec_flag numeric default 1,
  created_by numeric,
  created_date timestamp default now(),
  updated_by numeric,
  updated_date timestamp,
  terminal_location_old varchar(200),
  primary_host_access_old varchar(60),
  alternative_host_access_old varchar(60),
  primary_phone_number_old varchar(30),
  replacement_term_id_old varchar(20),
  language_old varchar(3)
);

create sequence if not exists terminal_charges_seq start 1;
create table if not exists terminal_charges (
  chg_code numeric primary key,
  dvl_code numeric not null,
  chg_amt numeric not null,
  chg_reason varchar(10),
  created_by numeric,
  created_date timestamp default now()
);

create sequence if not exists merchant_reg_notes_seq start 1;
create table if not exists merchant_reg_notes (
  note_id numeric primary key,
  client_number numeric not null,
  act_name varchar(200),
  note varchar(2000),
  created_by numeric,
  created_date timestamp default now()
);

-- POS merchant settlement: a terminal's settlement (batch), its services, their transactions
create table if not exists pos_term_settl (
  term_id varchar(20) not null,
  client_number numeric not null,
  settl_date date not null,
  settl_time varchar(6) not null,
  batch_no varchar(10),
  txn_count numeric,
  gross_amount numeric(14,2),
  fee_amount numeric(14,2),
  net_amount numeric(14,2),
  primary key (term_id, settl_date, settl_time)
);
create sequence if not exists pos_term_services_seq start 1;
create table if not exists pos_term_services (
  pts_code numeric primary key,
  term_id varchar(20) not null,
  settl_date date not null,
  settl_time varchar(6) not null,
  service_id varchar(10),
  txn_count numeric,
  gross_amount numeric(14,2),
  merchant_fee numeric(14,2),
  bank_fee numeric(14,2),
  net_amount numeric(14,2),
  acct_number varchar(40),
  status varchar(20)                        -- loaded, settled
);
create table if not exists pos_term_service_trx (
  pts_code numeric not null,
  card_no varchar(19),
  trx_date timestamp,
  amount numeric(14,2),
  auth_code varchar(6),
  rrn varchar(12)
);
