create schema if not exists poslookup_getter;

-- issue 10: the report launchers' lookups (get_terminal_status as issue 11 wrote it)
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
  open p_claim_id for select code, description from claim_lookups where lookup_type = 'CLAIM_STATUS' order by code;
end $$;

create or replace function poslookup_getter.rprt_grpclaimstatus(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select code, description from claim_lookups where lookup_type = 'RPT_CLAIM_STATUS' order by code;
end $$;

create or replace function poslookup_getter.get_claim_samastatus(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select code, description from claim_lookups where lookup_type = 'SAMA_STATUS' order by code;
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
