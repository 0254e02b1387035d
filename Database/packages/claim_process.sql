create schema if not exists claim_process;

-- the claims on an ATM's transactions within a replenishment's period (dates yyMMdd, times HHMM[SS])
create or replace function claim_process.get_atm_claims_for_period(p_current_uid numeric, p_atm_num varchar, p_rec_type varchar,
  p_from_date varchar, p_to_date varchar, p_from_time varchar, p_to_time varchar, p_page_size numeric, p_page_num numeric,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor,
  out p_total_pages numeric)
language plpgsql as $$
declare f timestamp := atm_replenishment_editor.to_ts(atm_replenishment_editor.to_d(p_from_date), atm_replenishment_editor.to_t(p_from_time));
        t timestamp := atm_replenishment_editor.to_ts(atm_replenishment_editor.to_d(p_to_date), atm_replenishment_editor.to_t(p_to_time));
        n numeric;
begin
  select count(*) into n from atm_repl_claims c
    where c.terminal_id like '%' || coalesce(p_atm_num, '') and c.rec_type = p_rec_type
      and (f is null or atm_replenishment_editor.to_ts(c.txn_date, c.txn_time) >= f)
      and (t is null or atm_replenishment_editor.to_ts(c.txn_date, c.txn_time) <= t);
  p_total_pages := ceil(n / p_page_size);
  open p_output for select c.claim_id, c.terminal_id, to_char(c.txn_date, 'DD-MM-YYYY') as txn_date,
      atm_replenishment_editor.show_t(c.txn_time) as txn_time, c.card_no, c.amount, c.claim_status
    from atm_repl_claims c
    where c.terminal_id like '%' || coalesce(p_atm_num, '') and c.rec_type = p_rec_type
      and (f is null or atm_replenishment_editor.to_ts(c.txn_date, c.txn_time) >= f)
      and (t is null or atm_replenishment_editor.to_ts(c.txn_date, c.txn_time) <= t)
    order by c.txn_date, c.txn_time limit p_page_size offset (p_page_num - 1) * p_page_size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;
