-- seed of the jobs, loading and monitoring pages. Dates are relative to the day the database is made:
-- D-1: files received, waiting for their load job; D-2: ATM files loaded and reconciled; D-200: old rows to archive.

insert into recon_channel (rc_code, rc_name, revert_flag) values
  (1, 'ATM', 'Y'), (2, 'POS', 'Y'), (3, 'MasterCard', 'N'), (6, 'Finacle', 'Y')
  on conflict (rc_code) do update set rc_name = excluded.rc_name, revert_flag = excluded.revert_flag;
insert into recon_event (re_code, rc_code, re_name, re_type, master_file_type, tran_file_type) values
  (11, 1, 'ATM Switch vs GL', 'ISSUER', 'ATM_GL', 'ATM_SW'),
  (12, 1, 'ATM Switch vs Host', 'ACQUIRER', 'ATM_HOST', 'ATM_SW'),
  (21, 2, 'POS Switch vs Settlement', 'ACQUIRER', 'POS_SET', 'POS_SW'),
  (31, 3, 'MasterCard IPM vs Switch', 'ISSUER', 'MC_IPM', 'MC_SW'),
  (44, 6, 'A12 vs Switch C6E 002', 'ISSUER', 'FIN_A12', 'FIN_C6E');

insert into application_jobs (job_name, job_desc, job_type, load_type, directroy, rc_code) values
  ('ATM_LOAD', 'ATM switch, GL and host files', 'L', 'AA', null, null),
  ('POS_LOAD', 'POS switch and settlement files', 'L', 'AA', null, null),
  ('MASTERCARD_LOAD', 'MasterCard IPM and switch files', 'L', 'AA', null, null),
  ('FINACLE_LOAD', 'Finacle A12 and switch C6E files', 'L', 'AA', null, null),
  ('EJ_LOADER', 'ATM electronic journals (CS loader)', 'L', 'DLL', 'EJ', null),
  ('ATM_RECON', 'ATM reconciliation', 'R', null, null, 1),
  ('POS_RECON', 'POS reconciliation', 'R', null, null, 2),
  ('MASTERCARD_RECON', 'MasterCard reconciliation', 'R', null, null, 3),
  ('FINACLE_RECON', 'Finacle reconciliation', 'R', null, null, 6);
insert into job_file_types (job_name, file_type, file_type_desc, rc_code, master_flag) values
  ('ATM_LOAD', 'ATM_SW', 'ATM switch transactions', 1, 'N'),
  ('ATM_LOAD', 'ATM_GL', 'ATM GL entries', 1, 'N'),
  ('ATM_LOAD', 'ATM_HOST', 'ATM host transactions', 1, 'N'),
  ('POS_LOAD', 'POS_SW', 'POS switch transactions', 2, 'N'),
  ('POS_LOAD', 'POS_SET', 'POS settlement', 2, 'N'),
  ('MASTERCARD_LOAD', 'MC_IPM', 'MasterCard IPM', 3, 'Y'),
  ('MASTERCARD_LOAD', 'MC_SW', 'MasterCard switch transactions', 3, 'Y'),
  ('FINACLE_LOAD', 'FIN_A12', 'Finacle A12', 6, 'N'),
  ('FINACLE_LOAD', 'FIN_C6E', 'Switch C6E 002', 6, 'N');

-- received yesterday, not loaded yet (H|file number, then D|rrn|card|terminal|amount|D or C)
insert into incoming_files (file_name, file_type, file_date, content) values
  ('ATM_SW_' || to_char(current_date - 1, 'YYMMDD') || '.txt', 'ATM_SW', current_date - 1,
   E'H|0412\nD|2001|4000123412341234|ATM00101|500.00|D\nD|2002|4000123499998888|ATM00102|1000.00|D\nD|2003|5200567856785678|ATM00101|200.00|D\nD|2004|4000123412341234|ATM00102|300.00|D\nD|2004|4000123412341234|ATM00102|300.00|D\nD|BAD LINE\n'),
  ('ATM_GL_' || to_char(current_date - 1, 'YYMMDD') || '.txt', 'ATM_GL', current_date - 1,
   E'H|0413\nD|2001|4000123412341234|ATM00101|500.00|D\nD|2002|4000123499998888|ATM00102|1000.00|D\nD|2003|5200567856785678|ATM00101|250.00|D\nD|2006|5200567856785678|ATM00101|150.00|C\n'),
  ('ATM_HOST_' || to_char(current_date - 1, 'YYMMDD') || '.txt', 'ATM_HOST', current_date - 1,
   E'H|0414\nD|2001|4000123412341234|ATM00101|500.00|D\nD|2002|4000123499998888|ATM00102|1000.00|D\n'),
  ('POS_SW_' || to_char(current_date - 1, 'YYMMDD') || '.txt', 'POS_SW', current_date - 1,
   E'H|0021\nD|7001|4000123412341234|POS00011|75.50|D\nD|7002|5200567856785678|POS00012|120.00|D\n'),
  ('POS_SET_' || to_char(current_date - 1, 'YYMMDD') || '.txt', 'POS_SET', current_date - 1,
   E'H|0022\nD|7001|4000123412341234|POS00011|75.50|D\n'),
  ('MC_IPM_' || to_char(current_date - 1, 'YYMMDD') || '.ipm', 'MC_IPM', current_date - 1,
   E'H|T112\nD|9001|5200567856785678|ATM00101|80.00|D\n'),
  ('MC_SW_' || to_char(current_date - 1, 'YYMMDD') || '.txt', 'MC_SW', current_date - 1,
   E'H|T113\nD|9001|5200567856785678|ATM00101|80.00|D\nD|9002|5200567856785678|ATM00102|60.00|D\n'),
  ('FIN_A12_' || to_char(current_date - 1, 'YYMMDD') || '.txt', 'FIN_A12', current_date - 1,
   E'H|A12-77\nD|3001|4000123412341234|ATM00101|400.00|D\nD|3002|4000123499998888|ATM00102|90.00|C\n'),
  ('FIN_C6E_' || to_char(current_date - 1, 'YYMMDD') || '.txt', 'FIN_C6E', current_date - 1,
   E'H|C6E-78\nD|3001|4000123412341234|ATM00101|400.00|D\n');

-- loaded and reconciled the day before (event 11, ATM Switch vs GL)
insert into job_runs (run_id, job_name, job_type, run_date, status, start_time, running_time, end_time, records, message, started_by) values
  (1, 'ATM_LOAD', 'L', current_date - 2, 'COMPLETED', current_date - 1 + time '06:00', current_date - 1 + time '06:00:02', current_date - 1 + time '06:00:05', 9, '2 files loaded: 9 records, 0 rejected', 1),
  (2, 'ATM_RECON', 'R', current_date - 2, 'COMPLETED', current_date - 1 + time '07:00', current_date - 1 + time '07:00:02', current_date - 1 + time '07:00:04', 1, '1 event reconciled', 1),
  (3, 'ATM_LOAD', 'L', current_date - 200, 'COMPLETED', current_date - 199 + time '06:00', current_date - 199 + time '06:00:02', current_date - 199 + time '06:00:04', 2, '1 file loaded: 2 records, 0 rejected', 1);
select setval('job_runs_run_id_seq', 3);
insert into loaded_files (file_id, file_name, file_type, rc_code, master_flag, record_date, file_number, proc_start_time, proc_end_time, processing_status, records_loaded, records_rejected, total_records, run_id) values
  (1, 'ATM_SW_' || to_char(current_date - 2, 'YYMMDD') || '.txt', 'ATM_SW', 1, 'N', current_date - 2, '0410', current_date - 1 + time '06:00:02', current_date - 1 + time '06:00:03', '002', 5, 0, 5, 1),
  (2, 'ATM_GL_' || to_char(current_date - 2, 'YYMMDD') || '.txt', 'ATM_GL', 1, 'N', current_date - 2, '0411', current_date - 1 + time '06:00:03', current_date - 1 + time '06:00:05', '002', 4, 0, 4, 1),
  (3, 'ATM_SW_' || to_char(current_date - 200, 'YYMMDD') || '.txt', 'ATM_SW', 1, 'N', current_date - 200, '0001', current_date - 199 + time '06:00:02', current_date - 199 + time '06:00:04', '002', 2, 0, 2, 3);
select setval('loaded_files_file_id_seq', 3);
insert into channel_transactions (tran_id, file_id, rc_code, file_type, tran_date, rrn, card_no, terminal_id, amount, dr_cr) values
  (1, 1, 1, 'ATM_SW', current_date - 2, '1001', '4000123412341234', 'ATM00101', 100, 'D'),
  (2, 1, 1, 'ATM_SW', current_date - 2, '1002', '4000123499998888', 'ATM00102', 200, 'D'),
  (3, 1, 1, 'ATM_SW', current_date - 2, '1003', '5200567856785678', 'ATM00101', 55, 'D'),
  (4, 1, 1, 'ATM_SW', current_date - 2, '1005', '4000123412341234', 'ATM00102', 300, 'D'),
  (5, 1, 1, 'ATM_SW', current_date - 2, '1005', '4000123412341234', 'ATM00102', 300, 'D'),
  (6, 2, 1, 'ATM_GL', current_date - 2, '1001', '4000123412341234', 'ATM00101', 100, 'D'),
  (7, 2, 1, 'ATM_GL', current_date - 2, '1002', '4000123499998888', 'ATM00102', 200, 'D'),
  (8, 2, 1, 'ATM_GL', current_date - 2, '1003', '5200567856785678', 'ATM00101', 50, 'D'),
  (9, 2, 1, 'ATM_GL', current_date - 2, '1004', '5200567856785678', 'ATM00101', 75, 'C'),
  (10, 3, 1, 'ATM_SW', current_date - 200, '0001', '4000123412341234', 'ATM00101', 40, 'D'),
  (11, 3, 1, 'ATM_SW', current_date - 200, '0002', '4000123499998888', 'ATM00102', 60, 'D');
select setval('channel_transactions_tran_id_seq', 11);
insert into recon_summary (recon_id, run_id, rc_code, re_code, settle_date, recon_type, file_no, recon_time,
  number_of_match, matched_amount, non_match_recon, non_match_recon_amount, non_match_recon_cr, non_match_recon_amount_cr,
  non_match_recon_dr, non_match_recon_amount_dr, non_match_transaction, non_match_tran_amount, non_match_transaction_cr,
  non_match_tran_amount_cr, non_match_transaction_dr, non_match_tran_amount_dr, duplicate_number, duplicate_amount,
  duplicate_number_cr, duplicate_amount_cr, duplicate_number_dr, duplicate_amount_dr) values
  (1, 2, 1, 11, current_date - 2, 'AUTOMATIC', '0410', current_date - 1 + time '07:00:03',
   2, 300, 2, 125, 1, 75, 1, 50, 2, 355, 0, 0, 2, 355, 1, 300, 0, 0, 1, 300);
select setval('recon_summary_recon_id_seq', 1);
insert into recon_results (recon_id, tran_id, side, result) values
  (1, 6, 'R', 'M'), (1, 7, 'R', 'M'), (1, 8, 'R', 'U'), (1, 9, 'R', 'U'),
  (1, 1, 'T', 'M'), (1, 2, 'T', 'M'), (1, 3, 'T', 'U'), (1, 4, 'T', 'U'), (1, 5, 'T', 'D');

-- EJ runs of two ATMs
insert into ej_runs (term_id, ej_date, lastrun_cutoff, lastrun_replenishment, txn_count, file_name) values
  ('ATM00101', current_date - 3, current_date - 2 + time '00:00', current_date - 4 + time '09:30', 214, 'EJ_ATM00101_1.txt'),
  ('ATM00101', current_date - 2, current_date - 1 + time '00:00', current_date - 2 + time '10:15', 187, 'EJ_ATM00101_2.txt'),
  ('ATM00102', current_date - 2, current_date - 1 + time '00:00', current_date - 3 + time '11:00', 96, 'EJ_ATM00102_1.txt'),
  ('ATM00101', current_date - 200, current_date - 199 + time '00:00', current_date - 201 + time '09:00', 150, 'EJ_ATM00101_0.txt');

-- PTLF files of the POS switch: one settled, two pending
insert into ptlf_files (ptlf_date, file_name, status, settled_on) values
  (current_date - 3, 'PTLF_' || to_char(current_date - 3, 'YYMMDD'), 'S', current_date - 2 + time '08:00'),
  (current_date - 2, 'PTLF_' || to_char(current_date - 2, 'YYMMDD'), 'P', null),
  (current_date - 1, 'PTLF_' || to_char(current_date - 1, 'YYMMDD'), 'P', null);
insert into ptlf_transactions (ptlf_date, merchant_id, terminal_id, card_no, amount, settled) values
  (current_date - 3, 'M0001', 'POS00011', '4000123412341234', 45.00, 'Y'),
  (current_date - 3, 'M0002', 'POS00012', '5200567856785678', 80.00, 'Y'),
  (current_date - 2, 'M0001', 'POS00011', '4000123412341234', 75.50, 'N'),
  (current_date - 2, 'M0001', 'POS00011', '4000123499998888', 24.50, 'N'),
  (current_date - 2, 'M0002', 'POS00012', '5200567856785678', 120.00, 'N'),
  (current_date - 2, 'M0003', 'POS00013', '4000123412341234', 60.00, 'N'),
  (current_date - 1, 'M0002', 'POS00012', '4000123499998888', 33.00, 'N'),
  (current_date - 1, 'M0003', 'POS00013', '5200567856785678', 12.00, 'N');
insert into pos_settlement_batches (ptlf_date, merchant_id, tran_count, total_amount, settled_on) values
  (current_date - 3, 'M0001', 1, 45.00, current_date - 2 + time '08:00'),
  (current_date - 3, 'M0002', 1, 80.00, current_date - 2 + time '08:00');

insert into archive_par (id, days_kept, min_days, est_records, schedule_enabled) values (1, 90, 30, null, 'N');
