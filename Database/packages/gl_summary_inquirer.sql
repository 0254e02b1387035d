create schema if not exists gl_summary_inquirer;

-- the switch's TLF totals of a date per GL response code (SPAN daily settlement: 5, 8, 10, 14, 17, 33, 34, 35)
create or replace function gl_summary_inquirer.tlf_gl_totals(p_current_uid numeric, p_settle_date varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select re_code, tot_amount from tlf_gl_totals
    where settle_date = p_settle_date and re_code in (5, 8, 10, 14, 17, 33, 34, 35) order by re_code;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- GCC: ATM (1) debit 61-65 / credit 111-115, POS (2) debit 66-70 / credit 116-120
create or replace function gl_summary_inquirer.gcc_tlf_gl_totals(p_current_uid numeric, p_settle_date varchar, p_product_id numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select re_code, tot_amount from tlf_gl_totals
    where settle_date = p_settle_date
      and ((p_product_id = 1 and (re_code between 61 and 65 or re_code between 111 and 115))
        or (p_product_id = 2 and (re_code between 66 and 70 or re_code between 116 and 120)))
    order by re_code;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- Discovery: ATM (1) credit 41 / debit 44, POS (2) credit 42 / debit 45
create or replace function gl_summary_inquirer.dgn_tlf_gl_totals(p_current_uid numeric, p_settle_date varchar, p_product_id numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select re_code, tot_amount from tlf_gl_totals
    where settle_date = p_settle_date
      and ((p_product_id = 1 and re_code in (41, 44)) or (p_product_id = 2 and re_code in (42, 45)))
    order by re_code;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;
