create schema if not exists gl_posting_approver;

-- issue 10: prepares the card-scheme settlement GL posting report (rpt 9000): the card-scheme settlement entries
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
