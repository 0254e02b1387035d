create schema if not exists gl_posting_approver;

-- GL entries of a search, one page of them; the grid reads the columns by name (Posted/Approved/Declined as Yes/No)
create or replace function gl_posting_approver.get_gl_entities(p_current_uid numeric, p_re_code numeric, p_product numeric,
  p_currency varchar, p_rc_code numeric, p_branch varchar, p_atm_no varchar, p_atm_type varchar, p_client_num numeric,
  p_term_id varchar, p_claim_id varchar, p_card_no varchar, p_trace_id varchar, p_approved numeric, p_posted numeric,
  p_decline numeric, p_date varchar, p_acct_type numeric, p_ch_type numeric, p_claim_src numeric, p_page_size numeric,
  p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
declare
  v_date date;
  v_count numeric;
  v_size numeric := greatest(coalesce(p_page_size, 10), 1);
begin
  if p_date is not null then
    begin
      v_date := to_date(p_date, 'YYMMDD');
    exception when others then
      p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Invalid date ' || p_date; open p_output for select 1 where false;
      p_total_pages := 0; return;
    end;
  end if;
  create temp table if not exists gl_search (like gl_posting_entries) on commit drop;
  delete from gl_search;
  insert into gl_search select g.* from gl_posting_entries g
   where (p_ch_type is null or g.ch_type = p_ch_type)
     and (p_re_code is null or p_re_code = -1 or g.re_code = p_re_code)
     and (p_rc_code is null or g.rc_code = p_rc_code)
     and (p_product is null or g.product = p_product)
     and (p_currency is null or g.currency = p_currency)
     and (p_branch is null or g.branch = p_branch)
     and (p_atm_no is null or g.atm_no = p_atm_no)
     and (p_atm_type is null or g.atm_type = p_atm_type)
     and (p_client_num is null or g.client_num = p_client_num)
     and (p_term_id is null or g.term_id = p_term_id)
     and (p_claim_id is null or g.claim_id = p_claim_id)
     and (p_card_no is null or g.card_no = p_card_no)
     and (p_trace_id is null or g.trace_id = p_trace_id)
     and (p_ch_type is distinct from 8 or p_claim_src is null or p_claim_src = 3 or g.claim_src = p_claim_src)
     and (p_ch_type in (5, 6, 8, 9) or p_acct_type is null or g.acct_type = p_acct_type)
     and (v_date is null or g.gl_date = v_date)
     and (p_approved is null or (p_approved = 9 and g.approved = 9) or (p_approved = 1 and g.approved in (1, 9))
          or (p_approved = 0 and g.approved = 0))
     and (p_posted is null or g.posted = p_posted)
     and (p_decline is null or g.declined = p_decline);
  select count(*) into v_count from gl_search;
  p_total_pages := ceil(v_count / v_size);
  open p_output for
    select g.gpe_code, to_char(g.gl_date, 'DD-MM-YYYY') as recon_date, g.md, g.account,
           case when g.ch_type = 8 then g.claim_id else coalesce(e.re_name, c.rc_name, t.ch_type_name) end as entry_name, g.atm_no, g.gl_type,
           case when g.posted = 1 then 'Yes' else 'No' end as posted,
           case when g.approved in (1, 9) then 'Yes' else 'No' end as approved,
           case when g.declined = 1 then 'Yes' else 'No' end as declined,
           g.amount, t.ch_type_name, e.re_name, g.currency, g.branch, g.term_id, g.card_no,
           g.tx_amount, g.fees, g.atm_fees, g.rv, g.sale_load, g.atm_cash, g.claim_amount, g.cb_timer_fees, g.cb_timer_vat,
           g.net_fees, g.vat, g.tax, g.settle_acct, g.post_status, g.gl_desc, g.adj_timer_fees, g.posting_card_no,
           g.uniq_id, g.mw_resp, coalesce(g.sar_amount, g.amount) as sar_amount, g.dr_currency, g.cr_currency,
           to_char(g.approved_on, 'DD-MM-YYYY HH24:MI') as approved_on
      from gl_search g
      left join recon_events e on e.re_code = g.re_code
      left join recon_channels c on c.rc_code = g.rc_code
      left join channel_types t on t.ch_type = g.ch_type
     order by g.gl_date, g.gpe_code
     limit v_size offset (greatest(coalesce(p_page_num, 1), 1) - 1) * v_size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := v_count || ' GL entries';
end $$;

create or replace function gl_posting_approver.approve_gl_entity(p_current_uid numeric, p_gpe_code numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare g gl_posting_entries;
begin
  select * into g from gl_posting_entries where gpe_code = p_gpe_code for update;
  p_res_code := 1; p_res_type := 'E';
  if not found then p_res_msg := 'GL entry ' || p_gpe_code || ' not found'; return; end if;
  if g.declined = 1 then p_res_msg := 'Cannot approve a declined entry'; return; end if;
  if g.approved <> 0 then p_res_msg := 'Entry is already approved'; return; end if;
  update gl_posting_entries set approved = 1, approved_by = p_current_uid, approved_on = now() where gpe_code = p_gpe_code;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Entity Approved';
end $$;

create or replace function gl_posting_approver.decline_gl_entity(p_current_uid numeric, p_gpe_code numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare g gl_posting_entries;
begin
  select * into g from gl_posting_entries where gpe_code = p_gpe_code for update;
  p_res_code := 1; p_res_type := 'E';
  if not found then p_res_msg := 'GL entry ' || p_gpe_code || ' not found'; return; end if;
  if g.approved <> 0 then p_res_msg := 'Cannot decline an approved entry'; return; end if;
  if g.declined = 1 then p_res_msg := 'Entry already declined'; return; end if;
  update gl_posting_entries set declined = 1, declined_by = p_current_uid, declined_on = now() where gpe_code = p_gpe_code;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Entity Declined';
end $$;

-- an entry may be posted when approved, not declined, not posted and no posting of it is running
create or replace function gl_posting_approver.can_post(p_current_uid numeric, p_gpe_code numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare g gl_posting_entries;
begin
  select * into g from gl_posting_entries where gpe_code = p_gpe_code;
  p_res_code := 1; p_res_type := 'E';
  if not found then p_res_msg := 'GL entry ' || p_gpe_code || ' not found';
  elsif g.posted = 1 then p_res_msg := 'Cannot post an already posted entry';
  elsif g.declined = 1 then p_res_msg := 'Cannot post a declined entry';
  elsif g.approved = 0 then p_res_msg := 'Cannot post an entry until it is approved';
  elsif g.post_status = 'B' then p_res_msg := 'The entry is being posted (begun ' || coalesce(to_char(g.posted_on, 'DD-MM-YYYY HH24:MI'), '') || ')';
  else p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Entry can be posted';
  end if;
end $$;

create or replace function gl_posting_approver.begin_post_gl(p_current_uid numeric, p_gpe_code numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  select c.p_res_code, c.p_res_type, c.p_res_msg into p_res_code, p_res_type, p_res_msg
    from gl_posting_approver.can_post(p_current_uid, p_gpe_code, p_lang) c;
  if p_res_code <> 0 then return; end if;
  update gl_posting_entries set post_status = 'B', posted_by = p_current_uid, posted_on = now() where gpe_code = p_gpe_code;
  p_res_msg := 'Posting begun';
end $$;

create or replace function gl_posting_approver.post_gl_entity(p_current_uid numeric, p_gpe_code numeric, p_mw_journal_ref varchar,
  p_mw_resp varchar, p_settle_acct varchar, p_gl_desc varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  update gl_posting_entries set posted = 1, post_status = 'P', posted_by = p_current_uid, posted_on = now(),
         mw_journal_ref = p_mw_journal_ref, mw_resp = p_mw_resp,
         settle_acct = coalesce(p_settle_acct, settle_acct), gl_desc = coalesce(p_gl_desc, gl_desc)
   where gpe_code = p_gpe_code and posted = 0 and declined = 0 and approved <> 0;
  if not found then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'GL entry ' || p_gpe_code || ' cannot be marked posted'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Posted';
end $$;

create or replace function gl_posting_approver.post_gl_failed(p_current_uid numeric, p_gpe_code numeric, p_mw_resp varchar,
  p_settle_acct varchar, p_gl_desc varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  update gl_posting_entries set post_status = 'F', posted_by = p_current_uid, posted_on = now(), mw_resp = p_mw_resp,
         settle_acct = coalesce(p_settle_acct, settle_acct), gl_desc = coalesce(p_gl_desc, gl_desc)
   where gpe_code = p_gpe_code and posted = 0;
  if not found then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'GL entry ' || p_gpe_code || ' not found or already posted'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Posting failure recorded';
end $$;

-- a reset takes an entry that is not posted back to new (not approved, not declined, no posting attempt)
create or replace function gl_posting_approver.can_reset(p_current_uid numeric, p_gpe_code numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare g gl_posting_entries;
begin
  select * into g from gl_posting_entries where gpe_code = p_gpe_code;
  p_res_code := 1; p_res_type := 'E';
  if not found then p_res_msg := 'GL entry ' || p_gpe_code || ' not found';
  elsif g.posted = 1 then p_res_msg := 'Cannot reset a posted entry';
  elsif g.post_status = 'B' then p_res_msg := 'Cannot reset an entry while it is being posted';
  elsif g.approved = 0 and g.declined = 0 and g.post_status is null then p_res_msg := 'Nothing to reset: the entry is new';
  else p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Entry can be reset';
  end if;
end $$;

create or replace function gl_posting_approver.reset_gl_entity(p_current_uid numeric, p_gpe_code numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  update gl_posting_entries set approved = 0, approved_by = null, approved_on = null, declined = 0, declined_by = null,
         declined_on = null, post_status = null, posted_by = null, posted_on = null, mw_resp = null
   where gpe_code = p_gpe_code and posted = 0;
  if not found then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'GL entry ' || p_gpe_code || ' cannot be reset'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Entity Reset Successful';
end $$;

-- a claim's GL entries go back together: every unposted entry of the same claim is reset
create or replace function gl_posting_approver.reset_claim(p_current_uid numeric, p_gpe_code numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v_claim varchar;
begin
  select claim_id into v_claim from gl_posting_entries where gpe_code = p_gpe_code;
  update gl_posting_entries set approved = 0, approved_by = null, approved_on = null, declined = 0, declined_by = null,
         declined_on = null, post_status = null, posted_by = null, posted_on = null, mw_resp = null
   where posted = 0 and (gpe_code = p_gpe_code or (v_claim is not null and claim_id = v_claim and ch_type = 8));
  if not found then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Claim of GL entry ' || p_gpe_code || ' cannot be reset'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Entity Reset Successful';
end $$;

-- approves every new entry of a channel type for a date
create or replace function gl_posting_approver.approve_all(p_current_uid numeric, p_date varchar, p_ch_type numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare v_count numeric;
begin
  if p_date is null or p_ch_type is null then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Date and channel type are required'; return;
  end if;
  update gl_posting_entries set approved = 1, approved_by = p_current_uid, approved_on = now()
   where ch_type = p_ch_type and gl_date = to_date(p_date, 'YYMMDD') and approved = 0 and declined = 0 and posted = 0;
  get diagnostics v_count = row_count;
  if v_count = 0 then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'No entries to approve for ' || to_char(to_date(p_date, 'YYMMDD'), 'DD-MM-YYYY'); return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := v_count || ' entries approved';
end $$;

-- prepares the card-scheme settlement GL posting report (rpt 9000): the card-scheme settlement entries
-- (ch_type 9) of a channel, one product or all (null), settled between two dates (yyMMdd).
create or replace function gl_posting_approver.cssettlement_glpost_rpt(p_product numeric, p_rc_code varchar,
  p_fromdate varchar, p_todate varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare d1 date; d2 date; n integer;
begin
  begin
    d1 := to_date(p_fromdate, 'YYMMDD'); d2 := to_date(p_todate, 'YYMMDD');
  exception when others then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Invalid date'; return;
  end;
  delete from cs_glpost_rpt;
  insert into cs_glpost_rpt (rc_code, product, gl_date, account, gl_type, currency, amount, post_status, from_date, to_date)
    select rc_code, product, gl_date, account, gl_type, coalesce(currency, dr_currency),
      amount, case post_status when 'P' then 'Posted' when 'F' then 'Failed' when 'B' then 'Posting' else 'Not posted' end,
      d1, d2
    from gl_posting_entries
    where ch_type = 9 and rc_code::varchar = p_rc_code and (p_product is null or product = p_product)
      and gl_date between d1 and d2;
  get diagnostics n = row_count;
  if n = 0 then
    p_res_code := 2; p_res_type := 'E'; p_res_msg := 'No card scheme settlement GL entries for this channel and period'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;
