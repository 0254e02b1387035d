create schema if not exists replinshiment_reports;

-- prepares the deposit transactions exception report (rpt 950) of an ATM and a day (yyMMdd): the ATM switch's
-- deposits (credits) that the ATM host does not have with the same RRN and amount
create or replace function replinshiment_reports.report_dep_txn_exception(p_date varchar, p_terminal varchar)
returns void language plpgsql as $$
declare d date := to_date(p_date, 'YYMMDD');
begin
  delete from dep_txn_exception_rpt where terminal_id = p_terminal and tran_date = d;
  insert into dep_txn_exception_rpt (terminal_id, tran_date, rrn, card_no, amount, exception)
    select s.terminal_id, s.tran_date, s.rrn, s.card_no, s.amount,
      case when exists (select 1 from channel_transactions h where h.file_type = 'ATM_HOST' and h.rrn = s.rrn
                          and h.tran_date = s.tran_date)
           then 'Amount differs from the host' else 'Not in the host' end
    from channel_transactions s
    where s.file_type = 'ATM_SW' and s.dr_cr = 'C' and s.terminal_id = p_terminal and s.tran_date = d
      and not exists (select 1 from channel_transactions h where h.file_type = 'ATM_HOST' and h.rrn = s.rrn
                        and h.tran_date = s.tran_date and h.amount = s.amount);
end $$;
