create schema if not exists generate_gl_file;

-- The GW56 GL file: every approved entry not yet posted or declined becomes a line of the file (kept in gl_files,
-- the "OUTPUT" directory) and is marked posted by that file. Amounts and counts per kind: claims (8), ATM (5),
-- settlement (the other channel types).
create or replace function generate_gl_file.gw56_files(p_file_dir varchar, p_current_uid numeric,
  out p_settl_cnt numeric, out p_settl_amt numeric, out p_claim_amt numeric, out p_claim_cnt numeric,
  out p_atm_gl_amt numeric, out p_atm_gl_cnt numeric, out p_file_name varchar, out v_res varchar)
language plpgsql as $$
declare v_content text;
begin
  select coalesce(sum(amount) filter (where ch_type not in (5, 8)), 0), count(*) filter (where ch_type not in (5, 8)),
         coalesce(sum(amount) filter (where ch_type = 8), 0), count(*) filter (where ch_type = 8),
         coalesce(sum(amount) filter (where ch_type = 5), 0), count(*) filter (where ch_type = 5)
    into p_settl_amt, p_settl_cnt, p_claim_amt, p_claim_cnt, p_atm_gl_amt, p_atm_gl_cnt
    from gl_posting_entries where approved <> 0 and declined = 0 and posted = 0 and gl_date <= current_date;
  if p_settl_cnt + p_claim_cnt + p_atm_gl_cnt = 0 then
    v_res := 'No approved GL entries to post'; return;
  end if;
  p_file_name := 'GW56_' || to_char(clock_timestamp(), 'YYMMDDHH24MISSMS') || '.txt';
  select string_agg(lpad(gpe_code::text, 10, '0') || '|' || to_char(gl_date, 'YYYYMMDD') || '|' || account || '|'
           || coalesce(settle_acct, '') || '|' || to_char(amount, 'FM999999999990.00') || '|' || coalesce(dr_currency, 'SAR')
           || '|' || coalesce(gl_desc, ''), E'\n' order by gpe_code)
    into v_content
    from gl_posting_entries where approved <> 0 and declined = 0 and posted = 0 and gl_date <= current_date;
  insert into gl_files (file_name, file_dir, content, created_by) values (p_file_name, p_file_dir, v_content, p_current_uid);
  update gl_posting_entries set posted = 1, post_status = 'P', posted_by = p_current_uid, posted_on = now(),
         gl_file = p_file_name, mw_resp = 'Posted by file ' || p_file_name
   where approved <> 0 and declined = 0 and posted = 0 and gl_date <= current_date;
  v_res := 'Successful';
end $$;

-- The GW56 file of one channel type and date (GLPosting's post-all)
create or replace function generate_gl_file.gw56_files(p_file_dir varchar, p_date varchar, p_channel_type numeric,
  p_current_uid numeric, out v_res varchar)
language plpgsql as $$
declare v_file varchar; v_content text;
begin
  select string_agg(lpad(gpe_code::text, 10, '0') || '|' || to_char(gl_date, 'YYYYMMDD') || '|' || account || '|'
           || coalesce(settle_acct, '') || '|' || to_char(amount, 'FM999999999990.00') || '|' || coalesce(dr_currency, 'SAR')
           || '|' || coalesce(gl_desc, ''), E'\n' order by gpe_code)
    into v_content
    from gl_posting_entries where approved <> 0 and declined = 0 and posted = 0 and ch_type = p_channel_type
     and gl_date = to_date(p_date, 'YYMMDD');
  if v_content is null then v_res := 'No approved GL entries to post'; return; end if;
  v_file := 'GW56_' || p_channel_type || '_' || to_char(clock_timestamp(), 'YYMMDDHH24MISSMS') || '.txt';
  insert into gl_files (file_name, file_dir, content, created_by) values (v_file, p_file_dir, v_content, p_current_uid);
  update gl_posting_entries set posted = 1, post_status = 'P', posted_by = p_current_uid, posted_on = now(),
         gl_file = v_file, mw_resp = 'Posted by file ' || v_file
   where approved <> 0 and declined = 0 and posted = 0 and ch_type = p_channel_type and gl_date = to_date(p_date, 'YYMMDD');
  v_res := 'Successful';
end $$;

-- The GW56 POS gateway file: the approved POS settlement entries (channel type 6) not yet posted
create or replace function generate_gl_file.gw56_pos_files(p_file_dir varchar, p_current_uid numeric,
  out p_pos_settl_cnt numeric, out p_pos_settl_amt numeric, out p_file_name varchar, out v_res varchar)
language plpgsql as $$
declare v_content text;
begin
  select count(*), coalesce(sum(amount), 0),
         string_agg(lpad(gpe_code::text, 10, '0') || '|' || to_char(gl_date, 'YYYYMMDD') || '|' || coalesce(client_num::text, '')
           || '|' || coalesce(term_id, '') || '|' || account || '|' || coalesce(settle_acct, '') || '|'
           || to_char(amount, 'FM999999999990.00'), E'\n' order by gpe_code)
    into p_pos_settl_cnt, p_pos_settl_amt, v_content
    from gl_posting_entries where ch_type = 6 and approved <> 0 and declined = 0 and posted = 0 and gl_date <= current_date;
  if p_pos_settl_cnt = 0 then
    v_res := 'No approved POS settlement entries to post'; return;
  end if;
  p_file_name := 'GW56_POS_' || to_char(clock_timestamp(), 'YYMMDDHH24MISSMS') || '.txt';
  insert into gl_files (file_name, file_dir, content, created_by) values (p_file_name, p_file_dir, v_content, p_current_uid);
  update gl_posting_entries set posted = 1, post_status = 'P', posted_by = p_current_uid, posted_on = now(),
         gl_file = p_file_name, mw_resp = 'Posted by file ' || p_file_name
   where ch_type = 6 and approved <> 0 and declined = 0 and posted = 0 and gl_date <= current_date;
  v_res := 'Successful';
end $$;
