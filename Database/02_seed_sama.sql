-- Seed of the SAMA daily and monthly settlement pages.
set client_min_messages = warning;
alter table application_jobs add column if not exists xml_directory varchar(200);

insert into system_parameters (param_id, param_name, param_value) values
  (310, 'MADA Claims Report From Date', ''),
  (311, 'MADA Claims Report To Date', ''),
  (320, 'MADA Monthly PDF Exchange Difference Limit', '100')
on conflict (param_id) do nothing;

-- the Discovery settlement PDF loader (EvlevexCSLoader, folder <CSLoader_Files>/MADADGN, cs_loader.load_madadgn)
insert into application_jobs (job_name, job_desc, job_type, load_type, directroy, xml_directory)
values ('LOAD_MADADGN_WIN', 'Discovery (DGN) settlement PDF', 'L', 'DLL', 'MADADGN', 'MADADGN')
on conflict (job_name) do nothing;

-- SPAN daily settlement of 15-03-2025 (SAMA file and the bank's switch), and of 16-03-2025 (SAMA file only)
insert into sama_settl_amounts (settl_date, source, product, credit, debit) values
  ('250315', 'SAMA', 'ATM', 125000.00, 98000.00),
  ('250315', 'SAMA', 'POS', 56000.00, 61000.00),
  ('250315', 'SAMA', 'ECOM', 8000.00, 3000.00),
  ('250315', 'SAMA', 'GCC_ATM', 4000.00, 2500.00),
  ('250315', 'SAMA', 'GCC_ATM_FEES', 40.00, 25.00),
  ('250315', 'BANK', 'ATM', 125000.00, 98150.00),
  ('250315', 'BANK', 'POS', 55900.00, 61000.00),
  ('250315', 'BANK', 'ECOM', 8000.00, 3000.00),
  ('250315', 'BANK', 'GCC_ATM', 4000.00, 2500.00),
  ('250315', 'BANK', 'GCC_ATM_FEES', 40.00, 25.00),
  ('250315', 'EXTL', 'ATM', 150.00, 200.00),
  ('250315', 'EXTL', 'POS', 100.00, 0),
  ('250315', 'EXCEPTION', 'ATM', 0, 150.00),
  ('250315', 'EXCEPTION', 'POS', 100.00, 0),
  ('250316', 'SAMA', 'ATM', 90000.00, 70000.00),
  ('250316', 'SAMA', 'POS', 40000.00, 45000.00),
  ('250316', 'SAMA', 'ECOM', 5000.00, 1000.00)
on conflict do nothing;

-- the switch's TLF totals: SPAN (5 10 14 17 8 33 34 35), GCC (61-70, 111-120), Discovery (41 42 44 45)
insert into tlf_gl_totals (settle_date, re_code, tot_amount) values
  ('250315', 10, 125000.00), ('250315', 5, 98150.00), ('250315', 14, 55900.00), ('250315', 17, 61000.00),
  ('250315', 8, 4000.00), ('250315', 33, 40.00), ('250315', 34, 25.00), ('250315', 35, 2500.00),
  ('250315', 111, 3000.00), ('250315', 112, 1000.00), ('250315', 61, 2000.00), ('250315', 62, 480.00),
  ('250315', 116, 1500.00), ('250315', 66, 700.00),
  ('250315', 41, 7000.00), ('250315', 44, 4150.00), ('250315', 42, 3000.00), ('250315', 45, 1800.00),
  ('250316', 41, 5000.00), ('250316', 44, 2000.00), ('250316', 42, 2500.00), ('250316', 45, 900.00)
on conflict do nothing;

-- GCC and Discovery: the networks' PDFs and the switch (no Discovery PDF yet for 16-03-2025)
insert into network_settl_amounts (network, settl_date, source, product, acq_amount, iss_amount, file_name) values
  ('GCC', '250315', 'PDF', 'ATM', 4000.00, 2500.00, 'GCC_ATM_250315.pdf'),
  ('GCC', '250315', 'SWITCH', 'ATM', 4000.00, 2480.00, null),
  ('GCC', '250315', 'PDF', 'POS', 1500.00, 700.00, 'GCC_POS_250315.pdf'),
  ('GCC', '250315', 'SWITCH', 'POS', 1500.00, 700.00, null),
  ('DGN', '250315', 'PDF', 'ATM', 7000.00, 4200.00, 'DGN_250315.pdf'),
  ('DGN', '250315', 'SWITCH', 'ATM', 7000.00, 4150.00, null),
  ('DGN', '250315', 'PDF', 'POS', 3000.00, 1800.00, 'DGN_250315.pdf'),
  ('DGN', '250315', 'SWITCH', 'POS', 3000.00, 1800.00, null),
  ('DGN', '250316', 'SWITCH', 'ATM', 5000.00, 2000.00, null),
  ('DGN', '250316', 'SWITCH', 'POS', 2500.00, 900.00, null)
on conflict do nothing;

insert into gcc_net_settl (settl_date, product_id, country, bank, acq_count, acq_amount, iss_count, iss_amount) values
  ('250315', 1, 'UAE', 'Emirates NBD', 5, 1500.00, 3, 1000.00),
  ('250315', 1, 'UAE', 'ADCB', 2, 500.00, 1, 300.00),
  ('250315', 1, 'KUWAIT', 'National Bank of Kuwait', 4, 1200.00, 2, 700.00),
  ('250315', 1, 'BAHRAIN', 'Bank of Bahrain and Kuwait', 3, 800.00, 2, 500.00),
  ('250315', 2, 'UAE', 'Emirates NBD', 6, 1500.00, 2, 700.00)
on conflict do nothing;

-- settlement ticket entries of 15-03-2025: SPAN file 101, GCC ATM file 201, DGN ATM file 301
insert into sama_settl_entries (scheme, prd_id, settl_date, file_number, event_code, event_name, gl_account, dr_amount, cr_amount, narrative, status, manual_flag, created_by) values
  ('SPAN', null, '250315', 101, 'SP01', 'SPAN ATM Settlement', '1901001', 0, 27000.00, 'SPAN ATM net settlement 250315', 'Entered', 'N', 1),
  ('SPAN', null, '250315', 101, 'SP02', 'SPAN POS Settlement', '1901002', 5100.00, 0, 'SPAN POS net settlement 250315', 'Entered', 'N', 1),
  ('SPAN', null, '250315', 101, 'SP03', 'SPAN ECOM Settlement', '1901003', 0, 5000.00, 'SPAN ECOM net settlement 250315', 'Entered', 'N', 1),
  ('SPAN', null, '250315', 101, 'SP09', 'SPAN Manual Adjustment', '1909001', 150.00, 0, 'ATM debit difference 250315', 'Entered', 'Y', 1),
  ('GCC', 13, '250315', 201, 'GC01', 'GCC ATM Acquirer Settlement', '1902001', 0, 4000.00, 'GCC ATM acquirer 250315', 'Entered', 'N', 1),
  ('GCC', 13, '250315', 201, 'GC02', 'GCC ATM Issuer Settlement', '1902002', 2500.00, 0, 'GCC ATM issuer 250315', 'Entered', 'N', 1),
  ('GCC', 13, '250315', 201, 'GC03', 'GCC ATM Fees VAT', '1902003', 6.00, 0, 'GCC ATM fees VAT 250315', 'Entered', 'N', 1),
  ('GCC', 13, '250315', 201, 'GC09', 'GCC Manual Adjustment', '1909002', 20.00, 0, 'GCC ATM issuer difference 250315', 'Entered', 'Y', 1),
  ('DGN', 24, '250315', 301, 'DG01', 'DGN ATM Acquirer Settlement', '1903001', 0, 7000.00, 'DGN ATM acquirer 250315', 'Entered', 'N', 1),
  ('DGN', 24, '250315', 301, 'DG02', 'DGN ATM Issuer Settlement', '1903002', 4200.00, 0, 'DGN ATM issuer 250315', 'Entered', 'N', 1),
  ('DGN', 24, '250315', 301, 'DG03', 'DGN ATM Fees VAT', '1903003', 4.50, 0, 'DGN ATM fees VAT 250315', 'Entered', 'N', 1),
  ('DGN', 24, '250315', 301, 'DG09', 'DGN Manual Adjustment', '1909003', 50.00, 0, 'DGN ATM issuer difference 250315', 'Entered', 'Y', 1);

-- MADA monthly settlement PDF of 28-02-2025 (file 401, loaded), and of 31-01-2025 (file 400, loaded, no lines)
insert into mm_pdf_files (file_date, file_number, status, file_name) values
  ('250228', 401, 0, 'MADA_MONTHLY_250228.pdf'),
  ('250131', 400, 0, 'MADA_MONTHLY_250131.pdf')
on conflict do nothing;
insert into span_settlement_summary (settl_date, file_number, seq, settl_category, description, event_desc, amount, net_summary, vat_amount, vat_summary, event_code, prd_grp_id, gl_account, status) values
  ('250228', 401, 1, 'ATMACQ', 'MADA ATM ACQUIRER', 'ATM Acquirer - ATM', 15000.00, 0, 0, 0, 'MM01', '1', '1904001', 'NOT PROCESSED'),
  ('250228', 401, 2, 'ATMISS', 'MADA ATM ISSUER', 'ATM Issuer - ATM', -9000.00, 0, 0, 0, 'MM02', '1', '1904002', 'NOT PROCESSED'),
  ('250228', 401, 3, 'SPSETSUM', 'MADA ATM NET SETTLEMENT', 'ATM Net Settlement - ATM', 6000.00, 6012.50, 0, 0, 'MM03', '1', '1904003', 'NOT PROCESSED'),
  ('250228', 401, 4, 'POSACQ', 'MADA POS ACQUIRER', 'POS Acquirer - POS', 8000.00, 0, 0, 0, 'MM04', '2', '1904004', 'NOT PROCESSED'),
  ('250228', 401, 5, 'POSISS', 'MADA POS ISSUER', 'POS Issuer - POS', -5000.00, 0, 0, 0, 'MM05', '2', '1904005', 'NOT PROCESSED'),
  ('250228', 401, 6, 'SPSETSUM', 'MADA POS NET SETTLEMENT', 'POS Net Settlement - POS', 3000.00, 3000.00, 0, 0, 'MM06', '2', '1904006', 'NOT PROCESSED'),
  ('250228', 401, 7, 'POSVAT', 'MADA POS FEES VAT', 'POS Fees VAT - POS', 0, 0, 150.00, 0, 'MM07', '2', '1904007', 'NOT PROCESSED'),
  ('250228', 401, 8, 'SPSETSUM', 'MADA POS NET SETTLEMENT VAT', 'POS VAT Settlement - POS', 0, 0, 150.00, 152.25, 'MM08', '2', '1904008', 'NOT PROCESSED'),
  ('250228', 401, 9, 'SPSETSUM', 'SPAN CLEARG NET', 'SPAN Clearing - ALL', 9000.00, 9012.50, 0, 0, 'MM09', '0', '1904009', 'NOT PROCESSED'),
  ('250228', 401, 10, 'SPSETSUM', 'SPAN CLEARG NET VAT', 'SPAN Clearing VAT - ALL', 0, 0, 150.00, 152.25, 'MM10', '0', '1904010', 'NOT PROCESSED');
-- the host (core_banking) knows the accounts of the card-scheme events, these settlement entries and MADA monthly lines:
-- the approved settlement entries book against them on GLPosting
insert into cb_accounts (account_no, account_name, currency, balance, status)
  select distinct a, 'Settlement GL ' || a, 'SAR', 0, 'A'
    from (select unnest(array[from_account, to_account]) from cs_events union select gl_account from sama_settl_entries
          union select gl_account from span_settlement_summary) s(a) where a is not null
  on conflict do nothing;
