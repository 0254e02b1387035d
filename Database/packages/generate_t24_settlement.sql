create schema if not exists generate_t24_settlement;

-- the T24 settlement entries of a settlement date (yyyyMMdd), all columns as text as the T24 file gives them
create or replace function generate_t24_settlement.get_t24_settlement_entries(p_settlement_date varchar,
  out p_settlement_entries refcursor)
language plpgsql as $$
begin
  open p_settlement_entries for
    select amount, credit_account, debit_account, settle_date, file_number, narrative, posted_date, re_code
      from t24_settlement_entries where settle_date = p_settlement_date order by file_number, id;
end $$;
