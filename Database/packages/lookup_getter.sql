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

create or replace function lookup_getter.get_repl_curr(out p_repl_curr refcursor)
language plpgsql as $$
begin
  open p_repl_curr for select curr_code, curr_name from currency_lkp order by curr_code;
end $$;

create or replace function lookup_getter.get_repl_status(out p_status refcursor)
language plpgsql as $$
begin
  open p_status for select status_code, status_desc from atm_repl_status order by status_code;
end $$;

create or replace function lookup_getter.get_repl_mod_reasons(out p_reasons refcursor)
language plpgsql as $$
begin
  open p_reasons for select reason_code, reason_desc from atm_repl_mod_reasons order by reason_code;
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

create or replace function lookup_getter.get_match_result(p_ch_type numeric, out p_match_res refcursor)
language plpgsql as $$
begin
  open p_match_res for select match_res, match_desc from match_results where ch_type = p_ch_type order by match_res;
end $$;

-- the channel types an event's GL account may be set up for (3 channel and 6 / 7 POS settlement have their own modes)
create or replace function lookup_getter.get_gsetup_channel_types(out p_ch_types refcursor)
language plpgsql as $$
begin
  open p_ch_types for select ch_type, ch_type_name from channel_types where ch_type not in (3, 6, 7) order by ch_type;
end $$;
