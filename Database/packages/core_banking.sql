create schema if not exists core_banking;

-- The core-banking host behind the MQ (stubs/EvlevexMQProcessor.cs) books an internal funds transfer:
-- 000 booked, 094 the same transfer is already booked today (duplicate), 114 debit account invalid or closed,
-- 115 credit account invalid or closed, 013 invalid amount.
create or replace function core_banking.transfer(p_ref varchar, p_dr varchar, p_cr varchar, p_amount numeric, p_currency varchar,
  p_narrative varchar, out p_resp_code varchar, out p_journal_no numeric, out p_resp_text varchar)
language plpgsql as $$
begin
  if p_amount is null or p_amount <= 0 then p_resp_code := '013'; p_resp_text := 'Invalid amount'; return; end if;
  if not exists (select 1 from cb_accounts where account_no = p_dr and status = 'A') then
    p_resp_code := '114'; p_resp_text := 'Debit account ' || coalesce(p_dr, '') || ' invalid or closed'; return;
  end if;
  if not exists (select 1 from cb_accounts where account_no = p_cr and status = 'A') then
    p_resp_code := '115'; p_resp_text := 'Credit account ' || coalesce(p_cr, '') || ' invalid or closed'; return;
  end if;
  select journal_no into p_journal_no from cb_journal where dr_account = p_dr and cr_account = p_cr and amount = p_amount
     and coalesce(narrative, '') = coalesce(p_narrative, '') and booked_on::date = current_date;
  if found then p_resp_code := '094'; p_resp_text := 'Duplicate transfer'; p_journal_no := null; return; end if;
  insert into cb_journal (msg_ref, dr_account, cr_account, amount, currency, narrative)
    values (p_ref, p_dr, p_cr, p_amount, p_currency, p_narrative) returning journal_no into p_journal_no;
  update cb_accounts set balance = balance - p_amount where account_no = p_dr;
  update cb_accounts set balance = balance + p_amount where account_no = p_cr;
  p_resp_code := '000'; p_resp_text := 'Transfer booked';
end $$;

-- A doubt inquiry: was this transfer booked today? 000 yes (its journal number), 025 no record.
create or replace function core_banking.inquire(p_ref varchar, p_dr varchar, p_cr varchar, p_amount numeric, p_currency varchar,
  p_narrative varchar, out p_resp_code varchar, out p_journal_no numeric, out p_resp_text varchar)
language plpgsql as $$
begin
  select journal_no into p_journal_no from cb_journal where dr_account = p_dr and cr_account = p_cr and amount = p_amount
     and coalesce(narrative, '') = coalesce(p_narrative, '') and booked_on::date = current_date order by journal_no limit 1;
  if found then p_resp_code := '000'; p_resp_text := 'Transfer booked';
  else p_resp_code := '025'; p_resp_text := 'No record of the transfer';
  end if;
end $$;
