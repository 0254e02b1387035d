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

create or replace function lookup_getter.get_sys_param(p_param_id numeric) returns varchar
language sql stable as $$
  select param_value from system_parameters where param_id = p_param_id
$$;

create or replace function lookup_getter.get_list_jobtype(p_job_type varchar, p_load_type varchar, out p_jobs refcursor)
language plpgsql as $$
begin
  open p_jobs for select job_name, job_desc from application_jobs
    where job_type = p_job_type and load_type = p_load_type order by job_name;
end $$;

create or replace function lookup_getter.get_job_file_types(p_job_name varchar, out p_file_types refcursor)
language plpgsql as $$
begin
  open p_file_types for select file_type, file_type_desc from job_file_types
    where job_name = p_job_name order by file_type;
end $$;

create or replace function lookup_getter.get_recon_job_channels(out p_recon_channels refcursor)
language plpgsql as $$
begin
  open p_recon_channels for select c.rc_code, c.rc_name from recon_channel c
    where c.status = '1' and exists (select 1 from application_jobs j where j.job_type = 'R' and j.rc_code = c.rc_code)
    order by c.rc_code;
end $$;

create or replace function lookup_getter.get_recon_events_on_reconpage(p_rc_code varchar, out p_recon_events refcursor)
language plpgsql as $$
begin
  open p_recon_events for select re_code, re_name from recon_event
    where rc_code::varchar = p_rc_code and status = '1' and on_recon_page = 'Y' order by re_code;
end $$;

create or replace function lookup_getter.get_recon_channel_events(p_rc_code numeric, out p_recon_events refcursor)
language plpgsql as $$
begin
  open p_recon_events for select re_code, re_name from recon_event
    where rc_code = p_rc_code and status = '1' order by re_code;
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
