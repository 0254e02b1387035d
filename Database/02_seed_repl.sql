-- Replenishment and GL entries: this area's columns on the replenishment table, lookups, a little data.
alter table atm_repl_details
  add column if not exists branch_code varchar(10),
  add column if not exists status_code varchar(3),            -- atm_repl_status
  add column if not exists modify_reason varchar(3),          -- atm_repl_mod_reasons
  add column if not exists error_description varchar(500),
  add column if not exists acct_number varchar(30),           -- the ATM's cash GL account
  add column if not exists amount_frm_vault numeric,
  add column if not exists amount_to_vault numeric,
  add column if not exists sw_amount_dispensed numeric,       -- per the switch
  add column if not exists gl_amount_dispensed numeric,       -- per the GL
  add column if not exists from_b24 varchar(1) default 'N',
  add column if not exists b24_p_repl_date date,
  add column if not exists b24_p_repl_time varchar(6),        -- HHMMSS
  add column if not exists b24_repl_date date,
  add column if not exists b24_repl_time varchar(6),
  add column if not exists b24_amount_dispensed numeric,
  add column if not exists b24_amount_frm_vault numeric,
  add column if not exists b24_amount_to_vault numeric,
  add column if not exists b24_ret_amount numeric,
  add column if not exists gl_ret_amt numeric,
  add column if not exists disp_a numeric, add column if not exists disp_b numeric, add column if not exists disp_c numeric,
  add column if not exists disp_d numeric, add column if not exists disp_e numeric,                  -- notes per cassette
  add column if not exists tot_disp_a numeric, add column if not exists tot_disp_b numeric, add column if not exists tot_disp_c numeric,
  add column if not exists tot_disp_d numeric, add column if not exists tot_disp_e numeric,          -- amount per cassette
  add column if not exists verified_date date,
  add column if not exists verified_time varchar(6),
  add column if not exists parent_rid numeric,                -- re-entered from
  add column if not exists modified_by numeric,
  add column if not exists modify_date timestamp;
alter table gl_posting_entries
  add column if not exists created_by numeric,
  add column if not exists created_on timestamp default now();

insert into atm_repl_status values ('001', 'Loaded'), ('004', 'EJ Missing'), ('010', 'Entered'), ('020', 'Re-Entered'),
  ('030', 'Verified'), ('090', 'Superseded') on conflict do nothing;
insert into atm_repl_mod_reasons values ('1', 'Wrong dispensed amount'), ('2', 'Wrong date or time'), ('3', 'Balances corrected'),
  ('4', 'Re-entered as a new record') on conflict do nothing;
insert into banc_repl_status values ('001', 'Auto-Entered'), ('007', 'Pre-Approved'), ('002', 'Approved'), ('003', 'Rejected'),
  ('004', 'Ignored') on conflict do nothing;

-- this area's ATMs and their replenishments
insert into atm_data_table (atm_number, term_id, branch_code, type_code, atm_group, overage_acct_number, shortage_acct_number,
    cash_acct_number, overage_dep_acct_number, shortage_dep_acct_number, cash_dep_acct_number, modified_by, modify_date) values
  ('0401', 'RSS00401', '101', '009', 1, '1010000401', '1020000401', '1030000401', '1040000401', '1050000401', '1060000401', 'ADMIN', '2024-04-01 09:00'),
  ('0402', 'RSS00402', '102', '030', 1, '1010000402', '1020000402', '1030000402', '1040000402', '1050000402', '1060000402', 'ADMIN', '2024-04-01 09:00')
  on conflict do nothing;

insert into atm_repl_details (terminal_id, branch_code, record_type, prev_repl_date, prev_repl_time, repl_date, repl_time, repl_curr,
    opening_balance, closing_balance, amount_dispensed, gl_amount_dispensed, sw_amount_dispensed, amount_frm_vault, amount_to_vault,
    record_status, recon_status, ej_flag, gl_flag, status_code, acct_number, from_b24, b24_p_repl_date, b24_p_repl_time,
    b24_repl_date, b24_repl_time, b24_amount_dispensed, b24_amount_frm_vault, b24_amount_to_vault, b24_ret_amount, gl_ret_amt,
    disp_a, disp_b, disp_c, disp_d, tot_disp_a, tot_disp_b, tot_disp_c, tot_disp_d, created_by) values
  ('RSS00401', '101', '009', '2024-04-01', '0900', '2024-04-08', '1000', 'SAR', 500000, 210000, 290000, 289500, 290000, 300000, 10000,
    '2', '2', 'Y', 'Y', '010', '1030000401', 'N', '2024-04-01', '090000', '2024-04-08', '100000', 290000, 300000, 10000, null, 500,
    1000, 1200, 300, 200, 50000, 120000, 150000, 2000, 1),
  ('RSS00401', '101', '009', '2024-04-08', '1000', '2024-04-15', '1100', 'SAR', 450000, 150000, 300000, 300800, 300000, 300000, 0,
    '2', '3', 'Y', 'Y', '010', '1030000401', 'N', '2024-04-08', '100000', '2024-04-15', '110000', 300000, 300000, 0, null, 0,
    1100, 1300, 320, 150, 55000, 130000, 160000, 1500, 1),
  ('RSS00402', '102', '030', '2024-04-01', '0800', '2024-04-08', '0900', 'SAR', 0, 120000, 120000, 119000, 120000, null, 120000,
    '2', '2', 'Y', 'Y', '010', '1060000402', 'N', '2024-04-01', '080000', '2024-04-08', '090000', 120000, null, 120000, 650, null,
    null, null, null, null, null, null, null, null, 1);
insert into atm_repl_details (terminal_id, branch_code, record_type, prev_repl_date, prev_repl_time, repl_date, repl_time, repl_curr,
    opening_balance, closing_balance, gl_amount_dispensed, record_status, recon_status, ej_flag, gl_flag, status_code, acct_number, created_by) values
  ('RSS00401', '101', '009', '2024-04-15', '1100', '2024-04-22', '0930', 'SAR', 420000, 180000, 240000, '2', '1', 'N', 'Y', '004', '1030000401', 1);

insert into atm_repl_txns (terminal_id, txn_date, txn_time, kind, amount, currency, txn_ref, description) values
  ('RSS00401', '2024-04-03', '101500', 'DIVERTED', 1500, 'SAR', 'DV0001', 'Dispensed, counted on ATM 0101'),
  ('RSS00401', '2024-04-05', '143000', 'DIVERTED', 100, 'USD', 'DV0002', 'Dispensed, counted on ATM 0101'),
  ('RSS00401', '2024-04-04', '090000', 'FIN_CR', 2000, 'SAR', 'FN0001', 'Reversal credit dropped'),
  ('RSS00401', '2024-04-06', '113000', 'FIN_CR', 500, 'SAR', 'FN0002', 'Reversal credit dropped'),
  ('RSS00401', '2024-04-06', '120000', 'FIN_DR', 700, 'SAR', 'FN0003', 'Debit dropped'),
  ('RSS00401', '2024-04-07', '080000', 'FIN_ND', 300, 'SAR', 'FN0004', 'Debit kept in the recon'),
  ('RSS00402', '2024-04-02', '100000', 'REJECTED', 400, 'SAR', 'RJ0001', 'Notes rejected'),
  ('RSS00402', '2024-04-03', '110000', 'RETRACTED', 250, 'SAR', 'RT0001', 'Notes retracted');

insert into atm_channel_repl (terminal_id, re_code, repl_date, repl_time, amount, currency, channel_ref) values
  ('RSS00401', 1, '2024-04-08', '100500', 300000, 'SAR', 'FIN-77001'),
  ('RSS00401', 2, '2024-04-08', '100000', 300000, 'SAR', 'B24-55001'),
  ('RSS00401', 1, '2024-04-15', '110500', 300000, 'SAR', 'FIN-77002');

insert into banc_atm_repl_data (atm_no, atm_type, repl_date, repl_time, spot_time, repl_cur, gl_account, opening_balance,
    closing_balance, retract_amt, rec_status, created_by, create_date) values
  ('0401', '009', '2024-04-08', '100000', '101500', 682, '1030000401', 500000, 210000, 0, '007', 1, '2024-04-08 12:00'),
  ('0402', '030', '2024-04-08', '090000', '091000', 682, '1060000402', 0, 120000, null, '001', 1, '2024-04-08 12:00'),
  ('0301', '009', '2024-03-10', '084500', '090000', 682, '1030000301', 250000, 60000, 0, '002', 1, '2024-03-10 12:00'),
  ('0102', '009', '2024-03-10', '113000', '114500', 682, '1030000102', 300000, 101500, 0, '003', 1, '2024-03-10 12:00');

-- GL setup: match results per channel type, GL accounts, the channels of the events, bank BINs
insert into match_results values (2, 1, 'Matched'), (2, 2, 'Unmatched Switch'), (2, 3, 'Unmatched Host'),
  (5, 1, 'Overage'), (5, 2, 'Shortage'), (8, 1, 'Accepted'), (8, 2, 'Rejected'), (9, 1, 'Settled'), (9, 2, 'Unsettled')
  on conflict do nothing;
insert into gl_setup (ch_type, re_code, rc_code, match_res, acct_name, account_number, gl_posting_req, created_by) values
  (5, 101, null, 1, 'ATM On-Us Overage', '2010000101', '1', 1),
  (5, 101, null, 2, 'ATM On-Us Shortage', '2010000102', '1', 1),
  (2, 102, null, 2, 'Off-Us Unmatched Switch Suspense', '2020000102', '0', 1),
  (3, null, 1, null, 'ATM Switch Settlement', '2030000001', '1', 1),
  (6, null, 2, null, 'POS Settlement', '2060000002', '1', 1);
insert into recon_event_channels (re_code, rc_code, ref_num, created_by) values
  (101, 1, 1, 1), (101, 6, 2, 1), (102, 1, 1, 1), (201, 2, 1, 1) on conflict do nothing;
insert into bank_bins (bank_code, bin, created_by) values ('10', '400012', 1), ('10', '520056', 1), ('45', '588845', 1)
  on conflict do nothing;
