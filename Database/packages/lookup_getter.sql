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
