-- Report launchers: the reports of groups 2 (Business/ReconResult) and 3 (POS/ReconResult), the lookups the
-- launchers offer, and a few rows the prepared reports (SPAN extract, rpt 9000, rpt 950) are computed from.
-- Reports groups 1 and 2 and reports 3, 223, 49-52 are seeded by the security area (02_seed_security.sql).
insert into reports_groups values (3, 'POS Reports') on conflict do nothing;
insert into reports (report_id, report_name, rg_id) values
  (1, 'Reconciliation Results', 2), (2, 'ATM Activity', 2), (4, 'Claim Disputes', 2),
  (5, 'Settlement Production', 2), (6, 'High Capacity ATM', 2), (7, 'ATM IPB Transactions', 2), (8, 'Socket Messages', 2),
  (9, 'Transactions per Month', 2), (10, 'Maximum Transactions per Month', 2), (11, 'Job and System Manager', 2),
  (12, 'Active ATMs', 2), (13, 'Replenishment Transactions', 2), (14, 'Maximum Transactions per Minute', 2),
  (15, 'Member Messages', 2), (16, 'Settlement Amount', 2), (17, 'Claims by Channel', 2), (18, 'CPS Claims', 2),
  (19, 'Claim Files', 2), (20, 'Claim Files Detail', 2),
  (41, 'Contra Matched Transactions', 2), (43, 'Reconciliation Summary', 2), (44, 'SAMA Core Amount', 2),
  (45, 'Claims Matched - No Action', 2), (47, 'Debited Claims', 2), (53, 'SAMA Finacle Settlement', 2),
  (54, 'Deposit Transactions', 2), (55, 'Retracted Deposits', 2), (56, 'Claims by Status', 2), (57, 'Proof Account', 2),
  (59, 'GCC Proof Account', 2), (60, 'Claims Proof Period', 2), (62, 'Daily Settlement', 2), (63, 'Missing EJ', 2),
  (64, 'SAMA Bank Load', 2), (65, 'GL Posting Rejected', 2), (66, 'Daily Claim Advance Payment', 2),
  (67, 'Claims with Status', 2), (68, 'Daily ATM Scheme-wise', 2), (69, 'ATM Replenishment', 2),
  (70, 'SPAN Settlement', 2), (72, 'MDS Reconciliation', 2), (73, 'MDS Reconciliation Net', 2), (74, 'AMEX', 2),
  (75, 'GCC', 2), (76, 'ATM Reconciliation', 2), (77, 'False Reversals', 2), (78, 'BTL/TLF Summary', 2),
  (79, 'BTL/TLF Detail', 2), (80, 'Replenishments', 2), (81, 'Transaction Detail', 2), (95, 'Coin Deposit Exceptions', 2),
  (21, 'POS Transactions by Terminal', 3), (22, 'POS Terminal Transactions at a Time', 3),
  (23, 'POS Unmatched by Terminal', 3), (24, 'POS Terminal Balance at a Time', 3), (25, 'POS Claims by Channel', 3),
  (26, 'Processed Claims by Channel Type', 3), (27, 'POS Settlement by Event', 3), (28, 'Merchant Settlement', 3),
  (29, 'Account Statement', 3), (30, 'Merchant Daily Statement', 3), (31, 'Claims by User', 3),
  (32, 'Claims by User (no date)', 3), (33, 'Unmatched Claims by User', 3), (34, 'Disputed Claims', 3),
  (42, 'POS Contra Matched Transactions', 3), (46, 'POS Claims Matched - No Action', 3), (48, 'POS Debited Claims', 3),
  (58, 'POS Proof Account', 3), (61, 'POS Claims Proof Period', 3), (63, 'Unmatched Terminal Recon', 3),
  (100, 'Card Scheme Settlement GL Posting', 3), (101, 'MasterCard Billing', 3), (112, 'Visa CTF', 3)
  on conflict do nothing;
-- (a report is known by its reports group and number: 63 is Business' Missing EJ and POS' unmatched terminal recon)
insert into group_reports (gid, report_id, rg_id, status)
  select 1, report_id, rg_id, 1 from reports where rg_id in (2, 3) and report_id not in (223) on conflict do nothing;
insert into group_reports (gid, report_id, rg_id, status) values (1, 3, 2, 1) on conflict do nothing;

-- channels and events (the jobs area's rows, then the channels only the reports use)
insert into recon_channel (rc_code, rc_name, revert_flag) values
  (1, 'ATM', 'Y'), (2, 'POS', 'Y'), (3, 'MasterCard', 'N'), (6, 'Finacle', 'Y'),
  (5, 'SPAN', 'N'), (7, 'Commerce', 'N'), (12, 'AMEX', 'N') on conflict do nothing;
insert into recon_event (re_code, rc_code, re_name, re_type, master_file_type, tran_file_type) values
  (11, 1, 'ATM Switch vs GL', 'ISSUER', 'ATM_GL', 'ATM_SW'),
  (12, 1, 'ATM Switch vs Host', 'ACQUIRER', 'ATM_HOST', 'ATM_SW'),
  (21, 2, 'POS Switch vs Settlement', 'ACQUIRER', 'POS_SET', 'POS_SW'),
  (31, 3, 'MasterCard IPM vs Switch', 'ISSUER', 'MC_IPM', 'MC_SW'),
  (44, 6, 'A12 vs Switch C6E 002', 'ISSUER', 'FIN_A12', 'FIN_C6E'),
  (45, 6, 'A12 vs Virgin Txn 003', 'ISSUER', 'FIN_A12', 'FIN_VTX'),
  (51, 5, 'SPAN Acquirer', 'ACQUIRER', 'SPAN_ACQ', 'POS_SW'),
  (52, 5, 'SPAN Issuer', 'ISSUER', 'SPAN_ISS', 'ATM_SW'),
  (121, 12, 'AMEX Acquiring vs Switch', 'ACQUIRER', 'AMEX_ST', 'POS_SW') on conflict do nothing;
insert into application_jobs (job_name, job_desc, job_type, load_type, directroy, rc_code) values
  ('ATM_LOAD', 'ATM switch, GL and host files', 'L', 'AA', null, null),
  ('POS_LOAD', 'POS switch and settlement files', 'L', 'AA', null, null),
  ('ATM_RECON', 'ATM reconciliation', 'R', null, null, 1),
  ('FINACLE_RECON', 'Finacle reconciliation', 'R', null, null, 6) on conflict do nothing;
insert into merchant_lookups (lookup_type, code, description, rate, acct) values
  ('MER_SERVICE', '001', 'mada (SPAN)', 0, null),
  ('MER_SERVICE', '002', 'VISA', 2, null),
  ('MER_SERVICE', '003', 'MasterCard', 2, null),
  ('TERMINAL_STATUS', '001', 'New - waiting for SAMA', null, null),
  ('TERMINAL_STATUS', '004', 'Installed', null, null),
  ('MERCHANT_STATUS', '001', 'Active', null, null),
  ('MERCHANT_STATUS', '002', 'Suspended', null, null),
  ('MERCHANT_STATUS', '003', 'Closed', null, null) on conflict do nothing;
insert into claim_lookups (lookup_type, code, description, product) values
  ('CLAIM_CHANNEL', '001', 'Credit Cards', null), ('CLAIM_CHANNEL', '002', 'Merchants (POS)', null),
  ('CLAIM_CHANNEL', '003', 'ATM', null), ('CLAIM_CHANNEL', '004', 'E-Commerce', null), ('CLAIM_CHANNEL', '005', 'SADAD', null),
  ('CLAIM_CHANNEL_TYPE', '001', 'ATM', null), ('CLAIM_CHANNEL_TYPE', '002', 'POS', null),
  ('CLAIM_CHANNEL_TYPE', '003', 'SPAN', null),
  ('RPT_CLAIM_STATUS', '1', 'Open', null), ('RPT_CLAIM_STATUS', '2', 'Closed', null),
  ('RPT_CLAIM_STATUS', '3', 'Rejected', null),
  ('CLAIM_TYPE', 'A01', 'Cash not dispensed', 1), ('CLAIM_TYPE', 'A02', 'Partial dispense', 1),
  ('CLAIM_TYPE', 'A03', 'Deposit not credited', 1),
  ('CLAIM_TYPE', 'P01', 'Double charge', 2), ('CLAIM_TYPE', 'P02', 'Goods not received', 2),
  ('CLAIM_TYPE', 'P03', 'Refund not received', 2),
  ('RPT_CHANNEL_TYPE', '1', 'ATM', null), ('RPT_CHANNEL_TYPE', '2', 'POS', null),
  ('RPT_CHANNEL_TYPE', '3', 'E-Commerce', null),
  ('VENDOR', '01', 'NCR', null), ('VENDOR', '02', 'Diebold Nixdorf', null), ('VENDOR', '03', 'GRG Banking', null)
  on conflict do nothing;

-- card-scheme settlement products and posted AMEX settlement entries (rpt 9000)
insert into cs_products (product_id, product_name, rc_code, billing) values
  (1, 'Visa Classic', 15, 'N'), (2, 'Visa Multi-Currency', 15, 'N'), (3, 'Amex Acquiring', 12, 'N'),
  (4, 'MasterCard Acquiring', 11, 'N'), (5, 'Maestro', 7, 'N') on conflict do nothing;
insert into gl_posting_entries (ch_type, rc_code, product, currency, gl_date, account, gl_type, amount, approved, posted,
    post_status, gl_desc) values
  (9, 12, 3, 'SAR', '2024-02-05', '1100200300', 'AMEX SETTLEMENT', 18250.40, 1, 1, 'P', 'AMEX settlement 05-02-2024'),
  (9, 12, 3, 'SAR', '2024-02-06', '1100200300', 'AMEX SETTLEMENT', 9120.00, 1, 0, 'F', 'AMEX settlement 06-02-2024');

-- an ATM's deposits five days ago: the switch's credits and what the host has (rpt 950)
insert into channel_transactions (file_id, rc_code, file_type, tran_date, rrn, card_no, terminal_id, amount, dr_cr) values
  (9100, 1, 'ATM_SW', current_date - 5, 'D91001', '4000123412341234', 'ATM00901', 500.00, 'C'),
  (9100, 1, 'ATM_SW', current_date - 5, 'D91002', '4000123499998888', 'ATM00901', 1000.00, 'C'),
  (9100, 1, 'ATM_SW', current_date - 5, 'D91003', '5200567856785678', 'ATM00901', 700.00, 'C'),
  (9101, 1, 'ATM_HOST', current_date - 5, 'D91001', '4000123412341234', 'ATM00901', 500.00, 'C'),
  (9101, 1, 'ATM_HOST', current_date - 5, 'D91002', '4000123499998888', 'ATM00901', 900.00, 'C');

-- SPAN transactions of 10-03-2024 (SPAN extractor)
insert into span_transactions (file_type, settl_date, tran_date, tran_time, card_number, term_id, tran_amount, b24_amount,
    retailer_id, tran_source, tran_dest, msg_type, match_result, financial_flag, re_code, b24_financial, claim_id) values
  ('ACQ', '2024-03-10', '2024-03-09', '101502', '4847830011112222', 'POS00123', 1250.00, 1250.00, '800100200', 'SPAN', 'B24', '0210', 'MATCHED', 'Y', 51, 'Y', null),
  ('ACQ', '2024-03-10', '2024-03-09', '174411', '4847830033334444', 'POS00123', 89.50, 95.50, '800100200', 'SPAN', 'B24', '0210', 'AMOUNT DIFF', 'Y', 51, 'Y', 'CL24030011'),
  ('ACQ', '2024-03-10', '2024-03-09', '190001', '4847830055556666', 'POS00777', 0.00, 0.00, '800100300', 'SPAN', 'B24', '0430', 'NOT IN B24', 'N', 51, 'N', null),
  ('ISS', '2024-03-10', '2024-03-09', '083015', '5890120011119999', 'ATM77001', 2000.00, 2000.00, null, 'B24', 'SPAN', '0210', 'MATCHED', 'Y', 52, 'Y', null);
