-- ATM and branches: lookups and a little data to try the pages with.
insert into maker_checker_chg_types values (0, 'Add'), (1, 'Update'), (2, 'Delete') on conflict do nothing;
insert into maker_checker_chg_status values (0, 'Pending'), (1, 'Approved'), (2, 'Declined') on conflict do nothing;
insert into maker_checker_tables values ('atm_group_tbl', 'gid') on conflict do nothing;

insert into currency_lkp values (682, 'SAR'), (840, 'USD') on conflict do nothing;

insert into atm_group_tbl (gid, group_name, cass1_curr, cass1_value, cass2_curr, cass2_value, cass3_curr, cass3_value,
    cass4_curr, cass4_value) values
  (1, 'SAR Standard', 682, 50, 682, 100, 682, 500, 682, 10),
  (2, 'SAR and USD', 682, 100, 682, 500, 840, 100, null, null)
  on conflict do nothing;
insert into atm_group_tbl (gid, group_name, cass1_curr, cass1_value, cass2_curr, cass2_value, cass3_curr, cass3_value,
    cass4_curr, cass4_value, cass5_curr, cass5_value) values
  (3, 'SAR Full', 682, 10, 682, 20, 682, 50, 682, 100, 682, 500)
  on conflict do nothing;
select setval('atm_group_seq', greatest((select max(gid) from atm_group_tbl), 1)::bigint);

insert into branch_info (branch_code, en_branch, ar_branch, created_by) values
  ('101', 'Riyadh Main', 'الرياض الرئيسي', 1),
  ('102', 'Jeddah Corniche', 'جدة الكورنيش', 1),
  ('103', 'Dammam King Fahad', 'الدمام الملك فهد', 1)
  on conflict do nothing;

insert into atm_types values ('009', 'Dispense'), ('030', 'Deposit') on conflict do nothing;

insert into atm_data_table (atm_number, term_id, branch_code, type_code, atm_group, overage_acct_number, shortage_acct_number,
    cash_acct_number, overage_dep_acct_number, shortage_dep_acct_number, cash_dep_acct_number, modified_by, modify_date) values
  ('0101', 'RSS00101', '101', '009', 1, '1010000101', '1020000101', '1030000101', '1040000101', '1050000101', '1060000101', 'ADMIN', '2024-03-01 09:00'),
  ('0102', 'RSS00102', '101', '009', 2, '1010000102', '1020000102', '1030000102', '1040000102', '1050000102', '1060000102', 'ADMIN', '2024-03-01 09:05'),
  ('0201', 'RSS00201', '102', '030', 1, '1010000201', '1020000201', '1030000201', '1040000201', '1050000201', '1060000201', 'ADMIN', '2024-03-02 10:00'),
  ('0301', 'RSS00301', '103', '009', 3, '1010000301', '1020000301', '1030000301', '1040000301', '1050000301', '1060000301', 'ADMIN', '2024-03-02 10:30')
  on conflict do nothing;

insert into atm_repl_match_status values ('1', 'Matched'), ('2', 'Unmatched'), ('3', 'Partially Matched') on conflict do nothing;
insert into atm_repl_recon_status values ('1', 'Balanced'), ('2', 'Overage'), ('3', 'Shortage') on conflict do nothing;

insert into atm_repl_details (terminal_id, record_type, prev_repl_date, prev_repl_time, repl_date, repl_time, repl_curr,
    opening_balance, closing_balance, amount_dispensed, record_status, recon_status, ej_flag, gl_flag, gl_manual_status, created_by) values
  ('RSS00101', '009', '2024-03-07', '0930', '2024-03-10', '1015', 'SAR', 400000, 152000, 248000, '1', '1', 'Y', 'Y', null, 1),
  ('RSS00102', '009', '2024-03-08', '1100', '2024-03-10', '1130', 'SAR', 300000, 101500, 198000, '2', '2', 'Y', 'N', null, 1),
  ('RSS00301', '009', '2024-03-06', '0800', '2024-03-10', '0845', 'SAR', 250000, 60000, 190500, '2', '3', 'N', 'Y', 'A', 1),
  ('RSS00201', '030', '2024-03-09', '1300', '2024-03-10', '1400', 'SAR', 0, 85000, 0, '1', '1', 'Y', 'Y', null, 1);

insert into card_services values (1, 'MADA'), (2, 'VISA'), (3, 'MASTERCARD'), (4, 'GCC NET') on conflict do nothing;

insert into atm_jard (atm_no, last_repl_date, curr_repl_date, repl_time, repl_curr, open_cash_50, open_cash_100, open_cash_500, open_cash_10,
    sequence_frst_txn, sequence_last_txn, no_of_captured_crd, retract_amount, jard_status, created_by) values
  ('0101', '240307', '2024-03-10', '1015', 'SAR', 2000, 1500, 400, 1000, 5001, 5320, 0, 0, 1, 1);
