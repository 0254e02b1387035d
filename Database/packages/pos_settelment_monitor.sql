create schema if not exists pos_settelment_monitor;

-- The PTLF dates of the POS switch, oldest first, with their state.
create or replace function pos_settelment_monitor.get_ptlf_files(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select to_char(ptlf_date, 'YYYY-MM-DD') as ptlf_date,
      to_char(ptlf_date, 'DD-MM-YYYY') || case status when 'S' then ' (settled)' else ' (pending)' end as ptlf_desc
    from ptlf_files order by ptlf_date;
end $$;

-- Settles the oldest pending PTLF date: one batch per merchant, its transactions marked settled.
create or replace function pos_settelment_monitor.execute_next_pos() returns void
language plpgsql as $$
declare v_date date;
begin
  select ptlf_date into v_date from ptlf_files where status = 'P' order by ptlf_date limit 1 for update;
  if v_date is null then return; end if;
  insert into pos_settlement_batches (ptlf_date, merchant_id, tran_count, total_amount)
    select ptlf_date, merchant_id, count(*), sum(amount) from ptlf_transactions
     where ptlf_date = v_date and settled = 'N' group by ptlf_date, merchant_id
    on conflict (ptlf_date, merchant_id) do update set tran_count = pos_settlement_batches.tran_count + excluded.tran_count,
       total_amount = pos_settlement_batches.total_amount + excluded.total_amount, settled_on = now();
  update ptlf_transactions set settled = 'Y' where ptlf_date = v_date and settled = 'N';
  update ptlf_files set status = 'S', settled_on = now() where ptlf_date = v_date;
end $$;

-- The rows of a PTLF date, those settled, and the percent settled.
create or replace function pos_settelment_monitor.display_percent(p_date varchar, out p_tot_num numeric, out p_calc_num numeric,
  out p_percent numeric)
language plpgsql as $$
begin
  select count(*), count(*) filter (where settled = 'Y') into p_tot_num, p_calc_num
    from ptlf_transactions where to_char(ptlf_date, 'YYYY-MM-DD') = p_date;
  p_percent := case when p_tot_num = 0 then 0 else round(p_calc_num * 100 / p_tot_num) end;
end $$;
