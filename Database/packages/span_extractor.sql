create schema if not exists span_extractor;

-- the SPAN transactions of a settlement date (p_date yyMMdd as a number), financial or not (null: both), of one file
-- type, in the CSV's column order
create or replace function span_extractor.generatecsv_file(p_date numeric, p_financial_flag varchar, p_filename varchar,
  out p_output refcursor)
language plpgsql as $$
begin
  open p_output for
    select to_char(t.settl_date, 'DD-MM-YYYY') as settl_date, to_char(t.tran_date, 'DD-MM-YYYY') as tran_date,
      t.tran_time, t.card_number, t.term_id, to_char(t.tran_amount, 'FM999,999,990.00') as tran_amount,
      to_char(t.b24_amount, 'FM999,999,990.00') as b24_amount, t.retailer_id, t.tran_source, t.tran_dest, t.msg_type,
      t.match_result, t.financial_flag, e.re_name as event_name, t.b24_financial, t.claim_id
    from span_transactions t left join recon_event e on e.re_code = t.re_code
    where t.settl_date = to_date(lpad(p_date::bigint::text, 6, '0'), 'YYMMDD')
      and t.file_type = p_filename and (p_financial_flag is null or t.financial_flag = p_financial_flag)
    order by t.tran_date, t.tran_time, t.span_id;
end $$;
