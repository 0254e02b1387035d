-- Claims: claim lookups, the claim file folders and a few claims.
insert into claim_statuses values ('000', 'Entered'), ('001', 'Auto Entered'), ('002', 'Rejected'), ('003', 'Approved'),
  ('004', 'Posted'), ('005', 'Declined'), ('007', 'Pre-Approved'), ('301', 'SAMA Claim (CPS)');
insert into claim_sama_statuses values ('0', 'No CPS Action'), ('1', 'Pending'), ('2', 'Closed Accepted'), ('3', 'Closed Rejected');
insert into sama_claim_types values ('CND', 'Cash Not Dispensed'), ('PRT', 'Partial Dispense'), ('DUP', 'Duplicate Debit'),
  ('RVS', 'Reversal Not Received');
insert into claim_events values (4, 'ATM On-Us Withdrawal', 1), (10, 'ATM Off-Us Withdrawal (SPAN)', 1), (12, 'ATM GCC Withdrawal', 1),
  (13, 'ATM Cash Deposit', 1), (20, 'ATM Balance Inquiry', 1), (111, 'ATM Visa Withdrawal', 1),
  (50, 'POS Purchase', 2), (51, 'POS Refund', 2);
insert into claim_dirs values ('CLAIM_FILES_DIR', '/home/reconss/claims/in/'), ('RECONSS_CPS_OUT', '/home/reconss/claims/out/');

insert into claims (claim_id, org_claim_id, product, on_off_us, claim_status, org_claim_status, sama_status, sama_claim_type, event_id,
    atm_type, claim_source, claim_type, claim_curr, claim_amount, client_number, card_number, tran_date, tran_time, term_id, tran_curr,
    tran_amount, pcode, trace_id, auth_code, rrn, financial_flag, sama_date, issuer_bank_code, acquirer_bank_code, message_text,
    claim_date, last_modified_by) values
  ('CL000101', null, 1, 'on-us', '000', '000', '0', null, 4, '009', 'Branch', 'Cash Not Dispensed', 'SAR', 500, '100234',
   '4847830012345678', '2024-03-10', '101522', '00010123', 'SAR', 500, '010000', '000451', '123456', '407012345678', 'Y', null,
   '80', '80', 'Customer reports no cash dispensed', now() - interval '3 days', 1),
  ('CL000102', null, 1, 'on-us', '000', '000', '0', null, 4, '009', 'Call Center', 'Partial Dispense', 'SAR', 200, '100871',
   '4847830099887766', '2024-03-11', '083010', '00010124', 'SAR', 1000, '010000', '000452', '654321', '407112345679', 'Y', null,
   '80', '80', 'Customer received 800 of 1000', now() - interval '10 days', 1),
  ('CL000103', null, 1, 'on', '000', '000', '1', 'CND', 10, '009', 'Branch', 'Cash Not Dispensed', 'SAR', 300, '100552',
   '4847830055554444', '2024-03-12', '194501', '10200077', 'SAR', 300, '010000', '000453', '777001', '407212345680', 'Y', null,
   '80', '10', 'Withdrawal at another bank, no cash', now() - interval '20 days', 1),
  ('CL000104', 'SC24031001', 1, 'off', '301', '301', '1', 'CND', 10, '009', 'SAMA', 'Cash Not Dispensed', 'SAR', 400, null,
   '5297410011112222', '2024-03-05', '120000', '00010125', 'SAR', 400, '010000', '000454', '880011', '406512345681', 'Y', '2024-03-06',
   '45', '80', 'SAMA claim received', now() - interval '40 days', 1),
  ('CL000105', 'SC24031002', 1, 'off', '301', '301', '2', 'DUP', 12, '009', 'SAMA', 'Duplicate Debit', 'SAR', 150, null,
   '5297410033334444', '2024-02-01', '090000', '00010126', 'SAR', 150, '010000', '000455', '880012', '403212345682', 'Y', '2024-02-02',
   '65', '80', 'SAMA claim accepted', now() - interval '70 days', 1),
  ('CL000106', null, 2, 'on-us', '002', '000', '0', null, 50, null, 'Branch', 'Duplicate Debit', 'SAR', 75, '100999',
   '4847830066667777', '2024-03-14', '141000', '70001234', 'SAR', 75, '000000', '000456', '991122', '407412345683', 'Y', null,
   '80', '80', 'Purchase debited twice', now() - interval '5 days', 1),
  ('CL000107', null, 1, 'on-us', '000', '000', '0', null, 4, '009', 'Branch', 'Cash Not Dispensed', 'SAR', 400, '100301',
   '4000123412341234', '2024-04-03', '161000', 'RSS00401', 'SAR', 400, '010000', '000457', '123457', '409412345684', 'Y', null,
   '80', '80', 'Customer reports no cash dispensed', now() - interval '12 days', 1),
  ('CL000108', null, 1, 'on-us', '000', '000', '0', null, 4, '009', 'Call Center', 'Partial Dispense', 'SAR', 200, '100302',
   '5200567856785678', '2024-04-10', '091500', 'RSS00401', 'SAR', 400, '010000', '000458', '123458', '410112345685', 'Y', null,
   '80', '80', 'Customer received 200 of 400', now() - interval '12 days', 1),
  ('CL000109', 'SC24040301', 1, 'off', '301', '301', '1', 'RVS', 13, null, 'SAMA', 'Reversal Not Received', 'SAR', 1000, null,
   '4000123499998888', '2024-04-02', '100500', 'RSS00402', 'SAR', 1000, null, null, null, '409312345686', 'Y', '2024-04-03',
   '45', '80', 'SAMA claim received', now() - interval '12 days', 1);
-- amendments: CL000102 approved (after the customer's statement was checked), CL000106 rejected
update claims set claim_status = '003', note_text = 'Checked against the ATM journal', from_acct_desc = 'ATM 0124 cash GL',
  to_acct_desc = 'Customer account', last_modified_date = clock_timestamp() where claim_id = 'CL000102';
update claims set note_text = 'Second debit was reversed by the merchant', last_modified_date = clock_timestamp() where claim_id = 'CL000106';

-- the GL accounts of SAMA's claims (GLPosting posts them): 1 the claims account, 2 the claims settlement account
insert into gl_setup (ch_type, match_res, acct_name, account_number, gl_posting_req, created_by) values
  (8, 1, 'SAMA Claims', '0102100200300402', '1', 1), (8, 2, 'SAMA Claims Settlement', '0102900000000002', '1', 1);
