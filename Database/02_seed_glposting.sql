

insert into recon_channels values (1, 'ATM Switch'), (2, 'POS Switch'), (3, 'Base24'), (6, 'BANCS'), (7, 'Maestro'),
  (11, 'MasterCard Acquiring'), (12, 'Amex'), (15, 'Visa'), (16, 'Mada Monthly'), (20, 'Discover') on conflict do nothing;
insert into channel_types values (2, 'Event'), (3, 'Channel'), (5, 'ATM'), (6, 'POS Settlement'), (8, 'Claims'),
  (9, 'Card Scheme Settlement') on conflict do nothing;
insert into recon_events values (101, 'ATM On-Us Withdrawal', 5), (102, 'ATM Off-Us Withdrawal', 5),
  (201, 'POS Purchase', 6), (301, 'Base24 Transfer', 3), (401, 'Visa Settlement', 9) on conflict do nothing;
insert into post_acct_types values (1, 'GL Account'), (2, 'Customer Account') on conflict do nothing;
insert into cs_products (product_id, product_name, rc_code, billing) values
  (1, 'Visa Classic', 15, 'N'), (2, 'Visa Multi-Currency', 15, 'N'), (3, 'Amex Acquiring', 12, 'N'),
  (4, 'MasterCard Acquiring', 11, 'N'), (5, 'Maestro', 7, 'N'), (6, 'Discover', 20, 'N'), (8, 'Mada Monthly', 16, 'N'),
  (20, 'Visa Billing Monthly', 15, 'Y'), (21, 'Visa Billing Quarterly', 15, 'Y'), (22, 'MasterCard Billing', 11, 'Y')
  on conflict do nothing;

-- the core-banking host's accounts (GL and settlement accounts of the entries below)
insert into cb_accounts (account_no, account_name, currency, balance, status) values
  ('0101100200300401', 'ATM Cash 0101', 'SAR', 500000, 'A'),
  ('0101900000000001', 'ATM Settlement', 'SAR', 0, 'A'),
  ('0102100200300402', 'Claims Receivable', 'SAR', 100000, 'A'),
  ('0102900000000002', 'Claims Settlement', 'SAR', 0, 'A'),
  ('0103100200300403', 'POS Merchant Payable', 'SAR', 250000, 'A'),
  ('0103900000000003', 'POS Settlement', 'SAR', 0, 'A'),
  ('0104100200300404', 'Visa Settlement', 'SAR', 750000, 'A'),
  ('0104900000000004', 'Visa Clearing', 'SAR', 0, 'A'),
  ('0109100200300409', 'Closed Suspense', 'SAR', 0, 'C'),
  ('0110900000000020', 'Discover Settlement', 'SAR', 0, 'A'),     -- the Discover and Mada monthly channels' GL setup
  ('0110900000000016', 'Mada Monthly Settlement', 'SAR', 0, 'A')
  on conflict do nothing;
insert into gl_setup (ch_type, rc_code, acct_name, account_number, gl_posting_req, created_by) values
  (3, 20, 'Discover Settlement', '0110900000000020', '1', 1), (3, 16, 'Mada Monthly Settlement', '0110900000000016', '1', 1);

insert into gl_posting_entries (ch_type, rc_code, re_code, branch, atm_no, atm_type, client_num, term_id, claim_id, card_no,
    trace_id, claim_src, gl_date, recon_ref, md, account, settle_acct, gl_type, amount, sar_amount, dr_currency, cr_currency,
    gl_desc, tx_amount, fees, atm_cash, claim_amount, vat, approved, approved_by, approved_on, product, currency) values
  (5, 1, 101, '101', '0101', '009', null, 'RSS00101', null, null, null, null, '2024-03-10', 'R240310-01', 'M', '0101100200300401',
   '0101900000000001', 'ATM Cash', 248000.00, 248000.00, 'SAR', 'SAR', 'ATM 0101 replenishment 10-03-2024', 248000.00, 0, 248000.00, null, null, 0, null, null, null, null),
  (5, 1, 101, '101', '0101', '009', null, 'RSS00101', null, null, null, null, '2024-03-10', 'R240310-02', 'M', '0101100200300401',
   '0101900000000001', 'ATM Fees', 1250.00, 1250.00, 'SAR', 'SAR', 'ATM 0101 fees 10-03-2024', null, 1250.00, null, null, 187.50, 1, 1, '2024-03-11 09:00', null, null),
  (8, 1, null, '102', null, null, null, null, 'CLM-24031', '4000123412341234', '004511', 1, '2024-03-10', 'C240310-01', 'D',
   '0102100200300402', '0102900000000002', 'Claim', 500.00, 500.00, 'SAR', 'SAR', 'Claim CLM-24031 ATM dispute', 500.00, null, null, 500.00, null, 1, 1, '2024-03-10 12:00', null, null),
  (8, 1, null, '102', null, null, null, null, 'CLM-24032', '4000123499998888', '004512', 1, '2024-03-10', 'C240310-02', 'D',
   '0102100200300402', '0102900000000002', 'Claim', 300.00, 300.00, 'SAR', 'SAR', 'Claim CLM-24032 ATM dispute', 300.00, null, null, 300.00, null, 0, null, null, null, null),
  (6, 2, 201, null, null, null, 70001, 'POS70001', null, null, null, null, '2024-03-10', 'P240310-01', 'M', '0103100200300403',
   '0103900000000003', 'Merchant Settlement', 15300.00, 15300.00, 'SAR', 'SAR', 'Merchant 70001 settlement 10-03-2024', 15300.00, 230.00, null, null, 34.50, 0, null, null, null, null),
  (6, 2, 201, null, null, null, 70002, 'POS70002', null, null, null, null, '2024-03-10', 'P240310-02', 'M', '0103100200300403',
   '0103900000000003', 'Merchant Settlement', 8200.00, 8200.00, 'SAR', 'SAR', 'Merchant 70002 settlement 10-03-2024', 8200.00, 120.00, null, null, 18.00, 0, null, null, null, null),
  (9, 15, 401, null, null, null, null, null, null, null, null, null, '2024-03-10', 'V240310-01', null, '0104100200300404',
   '0104900000000004', 'Visa Settlement', 42000.00, 42000.00, 'SAR', 'SAR', 'Visa Classic settlement 10-03-2024', 42000.00, 310.00, null, null, null, 1, 1, '2024-03-11 08:00', 1, 'SAR'),
  (3, 3, 301, null, null, null, null, null, null, null, null, null, '2024-03-10', 'B240310-01', 'M', '0101100200300401',
   '0101900000000001', 'Transfer', 990.00, 990.00, 'SAR', 'SAR', 'Base24 transfers 10-03-2024', 990.00, null, null, null, null, 0, null, null, null, null);

insert into t24_settlement_entries (settle_date, debit_account, credit_account, amount, narrative, file_number, posted_date, re_code) values
  ('20240310', '0104100200300404', '0104900000000004', '42000000', 'VISA SETTLEMENT 10-03-2024', '001', '20240311', '401'),
  ('20240310', '0103100200300403', '0103900000000003', '15300000', 'POS SETTLEMENT 10-03-2024', '001', '20240311', '201'),
  ('20240310', '0101100200300401', '0101900000000001', '248000000', 'ATM CASH 10-03-2024', '002', '20240311', '101'),
  ('20240311', '0104100200300404', '0104900000000004', '39500500', 'VISA SETTLEMENT 11-03-2024', '001', '20240312', '401');
insert into maker_checker_tables values ('branch_info', 'branch_code') on conflict do nothing;
