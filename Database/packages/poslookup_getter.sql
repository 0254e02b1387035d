create schema if not exists poslookup_getter;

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

create or replace function poslookup_getter.get_terminal_status(out c_terminal_status refcursor)
language plpgsql as $$
begin
  open c_terminal_status for select code, description from merchant_lookups where lookup_type = 'TERMINAL_STATUS' order by code;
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

create or replace function poslookup_getter.get_banc_repl_status(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select status_code, status_desc from banc_repl_status order by status_code;
end $$;
