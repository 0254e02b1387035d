create schema if not exists poslookup_getter;

create or replace function poslookup_getter.get_banc_repl_status(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select status_code, status_desc from banc_repl_status order by status_code;
end $$;

-- the report launchers' lookups
create or replace function poslookup_getter.get_terminal_status(out c_terminal_status refcursor)
language plpgsql as $$
begin
  open c_terminal_status for select code, description from merchant_lookups where lookup_type = 'TERMINAL_STATUS' order by code;
end $$;

create or replace function poslookup_getter.get_posmerchant_status(out c_merchant_status refcursor)
language plpgsql as $$
begin
  open c_merchant_status for select code, description from merchant_lookups where lookup_type = 'MERCHANT_STATUS' order by code;
end $$;

create or replace function poslookup_getter.get_merservices_dailyreport(out p_servicename refcursor)
language plpgsql as $$
begin
  open p_servicename for select code, description from merchant_lookups where lookup_type = 'MER_SERVICE' order by code;
end $$;

create or replace function poslookup_getter.get_claimchannel(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select code, description from claim_lookups where lookup_type = 'CLAIM_CHANNEL' order by code;
end $$;

create or replace function poslookup_getter.get_claimchanneltype(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select code, description from claim_lookups where lookup_type = 'CLAIM_CHANNEL_TYPE' order by code;
end $$;

create or replace function poslookup_getter.get_claim_status(out p_claim_id refcursor)
language plpgsql as $$
begin
  open p_claim_id for select status_code, status_desc from claim_statuses order by status_code;
end $$;

create or replace function poslookup_getter.rprt_grpclaimstatus(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select code, description from claim_lookups where lookup_type = 'RPT_CLAIM_STATUS' order by code;
end $$;

create or replace function poslookup_getter.get_claim_samastatus(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select status_code, status_desc from claim_sama_statuses where status_code <> '0' order by status_code;
end $$;

-- the claim types of a product (1 ATM, 2 POS)
create or replace function poslookup_getter.get_claimtype(p_product numeric, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select code, description from claim_lookups where lookup_type = 'CLAIM_TYPE' and product = p_product order by code;
end $$;

create or replace function poslookup_getter.get_rpt_channel_types(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select code, description from claim_lookups where lookup_type = 'RPT_CHANNEL_TYPE' order by code;
end $$;

create or replace function poslookup_getter.get_vendors_list(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select code, description from claim_lookups where lookup_type = 'VENDOR' order by code;
end $$;

-- the POS channel's (2) active events
create or replace function poslookup_getter.get_pos_recon_events(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select re_code, re_name from recon_event where rc_code = 2 and status = '1' order by re_code;
end $$;

create or replace function poslookup_getter.get_clientlevel(out p_client_desc refcursor)
language plpgsql as $$
begin
  open p_client_desc for select code, description from merchant_lookups where lookup_type = 'CLIENT_LEVEL' order by code;
end $$;

create or replace function poslookup_getter.get_language(out p_lang refcursor)
language plpgsql as $$
begin
  open p_lang for select code, description from merchant_lookups where lookup_type = 'LANGUAGE' order by code;
end $$;

create or replace function poslookup_getter.get_businessclass(out p_bclass refcursor)
language plpgsql as $$
begin
  open p_bclass for select code, description from merchant_lookups where lookup_type = 'BUSINESS_CLASS' order by code;
end $$;

create or replace function poslookup_getter.get_city(out p_city_names refcursor)
language plpgsql as $$
begin
  open p_city_names for select '-1' as code, '--- Select ---' as description union all select code, description from merchant_lookups where lookup_type = 'CITY' order by code;
end $$;

create or replace function poslookup_getter.get_product_type(out p_ptype refcursor)
language plpgsql as $$
begin
  open p_ptype for select code, description from merchant_lookups where lookup_type = 'PRODUCT_TYPE' order by code;
end $$;

create or replace function poslookup_getter.get_posting_method(out p_pmethod refcursor)
language plpgsql as $$
begin
  open p_pmethod for select code, description from merchant_lookups where lookup_type = 'POSTING_METHOD' order by code;
end $$;

create or replace function poslookup_getter.get_settl_method(out p_smethod refcursor)
language plpgsql as $$
begin
  open p_smethod for select code, description from merchant_lookups where lookup_type = 'SETTL_METHOD' order by code;
end $$;

create or replace function poslookup_getter.get_business_units(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select '-1' as code, '--- Select ---' as description union all select code, description from merchant_lookups where lookup_type = 'BUSINESS_UNIT' order by code;
end $$;

create or replace function poslookup_getter.get_merservices(out p_servicename refcursor)
language plpgsql as $$
begin
  open p_servicename for select code, description from merchant_lookups where lookup_type = 'MER_SERVICE' order by code;
end $$;

create or replace function poslookup_getter.get_merch_currency(out c_merchant_currency refcursor)
language plpgsql as $$
begin
  open c_merchant_currency for select code, description from merchant_lookups where lookup_type = 'CURRENCY' order by code;
end $$;

create or replace function poslookup_getter.get_income_range(out c_income_range refcursor)
language plpgsql as $$
begin
  open c_income_range for select code, description from merchant_lookups where lookup_type = 'INCOME_RANGE' order by code;
end $$;

create or replace function poslookup_getter.get_relationship_officer(out c_relationship_officer refcursor)
language plpgsql as $$
begin
  open c_relationship_officer for select code, description from merchant_lookups where lookup_type = 'REL_OFFICER' order by code;
end $$;

create or replace function poslookup_getter.get_address_category(out c_address_category refcursor)
language plpgsql as $$
begin
  open c_address_category for select code, description from merchant_lookups where lookup_type = 'ADDRESS_CAT' order by code;
end $$;

create or replace function poslookup_getter.get_charge_reasons(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select code, description from merchant_lookups where lookup_type = 'CHARGE_REASON' order by code;
end $$;

create or replace function poslookup_getter.get_dyn_fee_groups(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select code, description from merchant_lookups where lookup_type = 'DYN_FEE_GROUP' order by code;
end $$;

create or replace function poslookup_getter.get_fixed_fee_groups(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select code, description from merchant_lookups where lookup_type = 'FIXED_FEE_GROUP' order by code;
end $$;

-- the account of a business unit (one row, empty when the unit has none, e.g. "-1")
create or replace function poslookup_getter.get_business_unit_acct(p_bu_code varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select coalesce((select acct from merchant_lookups
    where lookup_type = 'BUSINESS_UNIT' and code = p_bu_code), '') as bu_acct;
end $$;

-- the SFTP folder the SAMA claim files are uploaded into (CLAIM_FILES_DIR), and the one the CPS files are generated in
create or replace function poslookup_getter.get_claim_dir(out p_dir varchar)
language plpgsql as $$
begin
  select dir_path into p_dir from claim_dirs where dir_name = 'CLAIM_FILES_DIR';
end $$;

create or replace function poslookup_getter.get_claim_dir_out(out p_dir varchar)
language plpgsql as $$
begin
  select dir_path into p_dir from claim_dirs where dir_name = 'RECONSS_CPS_OUT';
end $$;

-- the claim files waiting in CLAIM_FILES_DIR (loaded files are moved into its Processed folder)
create or replace function poslookup_getter.get_dir_files(out p_dir_list refcursor)
language plpgsql as $$
declare d varchar;
begin
  select dir_path into d from claim_dirs where dir_name = 'CLAIM_FILES_DIR';
  create temp table if not exists claim_dir_files (file_name varchar(250)) on commit drop;
  delete from claim_dir_files;
  execute format('copy claim_dir_files from program %L with (format csv, delimiter %L, quote %L)',
    'find ' || $q$'$q$ || replace(d, $q$'$q$, $q$'\''$q$) || $q$'$q$ || ' -maxdepth 1 -type f -printf ''%f\n''',
    E'\x01', E'\x02');
  open p_dir_list for select file_name from claim_dir_files order by file_name;
end $$;
