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
