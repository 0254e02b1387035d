create schema if not exists gl_setup_editor;

-- the GL accounts of a channel (p_rc_code), an event (p_re_code) or a POS settlement, of a channel type
create or replace function gl_setup_editor.get_gl_setup_info(p_current_uid numeric, p_re_code numeric, p_rc_code numeric,
  p_ch_type numeric, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
declare n numeric;
begin
  select count(*) into n from gl_setup g
    where (p_re_code is null or g.re_code = p_re_code) and (p_rc_code is null or g.rc_code = p_rc_code)
      and (p_ch_type is null or g.ch_type = p_ch_type);
  p_total_pages := ceil(n / p_page_size);
  open p_output for select g.rc_code, g.re_code, g.ga_code, g.acct_name, coalesce(u.user_name, '') as created_by,
      to_char(g.create_date, 'DD-MM-YYYY') as create_date, g.account_number, g.match_res,
      coalesce(m.user_name, '') as modified_by, coalesce(to_char(g.modify_date, 'DD-MM-YYYY'), '') as modify_date,
      coalesce(e.re_name, c.rc_name) as source_name, t.ch_type_name, coalesce(r.match_desc, '') as match_desc,
      case when g.gl_posting_req = '1' then 'Yes' else 'No' end as gl_posting_req, g.ch_type
    from gl_setup g
      left join recon_events e on e.re_code = g.re_code
      left join recon_channels c on c.rc_code = g.rc_code
      left join channel_types t on t.ch_type = g.ch_type
      left join match_results r on r.ch_type = g.ch_type and r.match_res = g.match_res
      left join sec_users u on u.uid = g.created_by
      left join sec_users m on m.uid = g.modified_by
    where (p_re_code is null or g.re_code = p_re_code) and (p_rc_code is null or g.rc_code = p_rc_code)
      and (p_ch_type is null or g.ch_type = p_ch_type)
    order by g.ch_type, g.re_code, g.rc_code, g.match_res, g.ga_code
    limit p_page_size offset (p_page_num - 1) * p_page_size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

create or replace function gl_setup_editor.add_gl_account(p_current_uid numeric, p_acct_no varchar, p_re_code numeric,
  p_rc_code numeric, p_acct_name varchar, p_match_res numeric, p_ch_type numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  p_res_code := 1; p_res_type := 'E';
  if coalesce(trim(p_acct_no), '') = '' then p_res_msg := 'Please enter the Account Number'; return; end if;
  if p_ch_type is null then p_res_msg := 'Please choose a Channel Type'; return; end if;
  if p_ch_type in (3, 6) and p_rc_code is null then p_res_msg := 'You must choose a Channel'; return; end if;
  if p_ch_type not in (3, 6, 7) and p_re_code is null then p_res_msg := 'You must choose an Event'; return; end if;
  if exists (select 1 from gl_setup where ch_type = p_ch_type and re_code is not distinct from p_re_code
      and rc_code is not distinct from p_rc_code and match_res is not distinct from p_match_res) then
    p_res_msg := 'A GL account is already set up for this selection'; return;
  end if;
  insert into gl_setup (ch_type, re_code, rc_code, match_res, acct_name, account_number, created_by)
    values (p_ch_type, p_re_code, p_rc_code, p_match_res, p_acct_name, trim(p_acct_no), p_current_uid);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

create or replace function gl_setup_editor.edit_gl_setup_info(p_current_uid numeric, p_ga_code numeric, p_acct_name varchar,
  p_account_number varchar, p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  p_res_code := 1; p_res_type := 'E';
  if coalesce(trim(p_account_number), '') = '' then p_res_msg := 'Please enter the Account Number'; return; end if;
  update gl_setup set acct_name = p_acct_name, account_number = trim(p_account_number), modified_by = p_current_uid,
      modify_date = now()
    where ga_code = p_ga_code;
  if not found then p_res_msg := 'GL account not found'; return; end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

create or replace function gl_setup_editor.delete_gl_account(p_current_uid numeric, p_ga_code numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  delete from gl_setup where ga_code = p_ga_code;
  if not found then p_res_code := 1; p_res_type := 'E'; p_res_msg := 'GL account not found'; return; end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

-- whether the entries of the GL accounts of an event / channel (and match result) of a channel type are posted.
-- The grid's empty cells come as '&nbsp;'.
create or replace function gl_setup_editor.update_gl_posting(p_current_uid numeric, p_re_code varchar, p_rc_code varchar,
  p_match_res varchar, p_gl_posting_req varchar, p_ch_type varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare re numeric := nullif(nullif(trim(p_re_code), '&nbsp;'), '')::numeric;
        rc numeric := nullif(nullif(trim(p_rc_code), '&nbsp;'), '')::numeric;
        mr numeric := nullif(nullif(trim(p_match_res), '&nbsp;'), '')::numeric;
        ct numeric := nullif(nullif(trim(p_ch_type), '&nbsp;'), '')::numeric;
begin
  update gl_setup set gl_posting_req = p_gl_posting_req, modified_by = p_current_uid, modify_date = now()
    where ch_type = ct and re_code is not distinct from re and rc_code is not distinct from rc and match_res is not distinct from mr;
  if not found then p_res_code := 1; p_res_type := 'E'; p_res_msg := 'GL account not found'; return; end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;
