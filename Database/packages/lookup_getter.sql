create schema if not exists lookup_getter;

create or replace function lookup_getter.get_card_numbers(p_card_no varchar, out p_cards refcursor)
language plpgsql as $$
begin
  open p_cards for select card_no, card_type, holder_name from cards
    where card_no like '%' || coalesce(p_card_no, '') || '%' order by card_no;
end $$;

create or replace function lookup_getter.get_user_group(p_user_id numeric, out p_group_id numeric)
language plpgsql as $$
begin
  select min(gid) into p_group_id from sec_user_groups where uid = p_user_id;
end $$;

create or replace function lookup_getter.get_pages(p_url varchar, out p_pages refcursor)
language plpgsql as $$
begin
  open p_pages for select pid, name_en, url from pages where lower(url) = lower(p_url);
end $$;

create or replace function lookup_getter.get_curr(out p_repl_curr refcursor)
language plpgsql as $$
begin
  open p_repl_curr for select curr_code, curr_name from currency_lkp order by curr_code desc;
end $$;

create or replace function lookup_getter.get_atm_groups(out p_atm_groups refcursor)
language plpgsql as $$
begin
  open p_atm_groups for select gid, group_name from atm_group_tbl order by gid;
end $$;

create or replace function lookup_getter.get_branches(p_lang varchar, out p_branches refcursor)
language plpgsql as $$
begin
  open p_branches for select branch_code, case when upper(p_lang) = 'AR' then coalesce(ar_branch, en_branch) else en_branch end as branch_name
    from branch_info order by branch_code;
end $$;

create or replace function lookup_getter.get_atm_types(p_lang varchar, out p_types refcursor)
language plpgsql as $$
begin
  open p_types for select type_code, type_name from atm_types order by type_code;
end $$;

create or replace function lookup_getter.get_services(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select service_id, service_name from card_services order by service_id;
end $$;
create or replace function lookup_getter.get_sys_param(p_param_id numeric) returns varchar
language sql stable as $$
  select param_value from system_parameters where param_id = p_param_id
$$;

create or replace function lookup_getter.get_events(p_product numeric, out p_recon_events refcursor)
language plpgsql as $$
begin
  open p_recon_events for select event_id, event_name from claim_events where product = p_product order by event_id;
end $$;

create or replace function lookup_getter.get_sama_claim_types(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select type_code, type_desc from sama_claim_types order by type_desc;
end $$;
