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

create or replace function lookup_getter.get_recon_channels(out p_recon_channels refcursor)
language plpgsql as $$
begin
  open p_recon_channels for select rc_code, rc_name from recon_channels order by rc_code;
end $$;

create or replace function lookup_getter.get_recon_events(out p_recon_events refcursor)
language plpgsql as $$
begin
  open p_recon_events for select re_code, re_name from recon_events order by re_code;
end $$;

create or replace function lookup_getter.get_post_acct_type(out p_acct_type refcursor)
language plpgsql as $$
begin
  open p_acct_type for select acct_type, acct_type_name from post_acct_types order by acct_type;
end $$;

create or replace function lookup_getter.get_channel_types(out p_ch_types refcursor)
language plpgsql as $$
begin
  open p_ch_types for select ch_type, ch_type_name from channel_types order by ch_type;
end $$;

-- the pages whose changes go through maker-checker
create or replace function lookup_getter.get_configuration_pages(out p_pages refcursor)
language plpgsql as $$
begin
  open p_pages for select pid, name_en from pages
    where url = 'Business/ATM.aspx' or pid in (select page_id from maker_checker) order by name_en;
end $$;

create or replace function lookup_getter.get_change_type(out p_chg_types refcursor)
language plpgsql as $$
begin
  open p_chg_types for select chg_type, chg_type_desc from maker_checker_chg_types order by chg_type;
end $$;

create or replace function lookup_getter.get_change_status(out p_chg_status refcursor)
language plpgsql as $$
begin
  open p_chg_status for select chg_status, chg_status_desc from maker_checker_chg_status order by chg_status;
end $$;

-- a table's columns, upper case, with Oracle's type names (VARCHAR2 for text)
create or replace function lookup_getter.get_column_names(p_table_name varchar, out p_columns refcursor)
language plpgsql as $$
begin
  open p_columns for select upper(column_name::text) as column_name,
      case when data_type in ('character varying', 'character', 'text') then 'VARCHAR2'
           when data_type like 'timestamp%' or data_type = 'date' then 'DATE' else 'NUMBER' end as data_type
    from information_schema.columns where table_schema = 'public' and table_name = lower(p_table_name)
    order by ordinal_position;
end $$;
