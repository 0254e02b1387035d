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

-- issue 10: the report launchers' lookups (get_recon_channel_events and get_repl_status as issues 9 and 5 wrote them)
create or replace function lookup_getter.get_recon_channel_events(p_rc_code numeric, out p_recon_events refcursor)
language plpgsql as $$
begin
  open p_recon_events for select re_code, re_name from recon_event
    where rc_code = p_rc_code and status = '1' order by re_code;
end $$;

create or replace function lookup_getter.get_repl_status(out p_status refcursor)
language plpgsql as $$
begin
  open p_status for select status_code, status_desc from atm_repl_status order by status_code;
end $$;

-- the active channels the reports may be run for
create or replace function lookup_getter.get_recon_job_channels_rpt(out p_recon_channels refcursor)
language plpgsql as $$
begin
  open p_recon_channels for select rc_code, rc_name from recon_channel where status = '1' order by rc_code;
end $$;

-- the active events of a channel that has a reconciliation job
create or replace function lookup_getter.get_recon_job_channel_events(p_rc_code varchar, out p_recon_events refcursor)
language plpgsql as $$
begin
  open p_recon_events for select e.re_code, e.re_name from recon_event e
    where e.rc_code::varchar = p_rc_code and e.status = '1'
      and exists (select 1 from application_jobs j where j.job_type = 'R' and j.rc_code = e.rc_code)
    order by e.re_code;
end $$;

-- the active events of the ATM channel (1)
create or replace function lookup_getter.get_recon_events_fennerio_atm(out p_recon_events refcursor)
language plpgsql as $$
begin
  open p_recon_events for select re_code, re_name from recon_event where rc_code = 1 and status = '1' order by re_code;
end $$;

-- the active events of the SPAN channel (5)
create or replace function lookup_getter.get_span_events(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select re_code, re_name from recon_event where rc_code = 5 and status = '1' order by re_code;
end $$;

create or replace function lookup_getter.get_job_names(p_job_type varchar, out p_jobs refcursor)
language plpgsql as $$
begin
  open p_jobs for select job_name, job_desc from application_jobs where job_type = p_job_type order by job_name;
end $$;

create or replace function lookup_getter.get_atm_bal_types(p_lang varchar, out p_types refcursor)
language plpgsql as $$
begin
  open p_types for select type_code, type_name from atm_types order by type_code;
end $$;
