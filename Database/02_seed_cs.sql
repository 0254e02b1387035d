-- Seed of the card-scheme settlement and billing pages.
set client_min_messages = warning;
alter table sama_settl_entries add column if not exists cs_rc_code numeric;      -- the card scheme (15 Visa, 12 Amex, 11 MasterCard, 7 Maestro)
alter table sama_settl_entries add column if not exists currency varchar(3);     -- the transactions' currency (amounts are in SAR)
alter table sama_settl_entries add column if not exists vat_flag varchar(1) default 'E';  -- E entry, V VAT entry
alter table sama_settl_entries add column if not exists swift_ref varchar(50);   -- SWIFT fees: the SWIFT reference
alter table cs_products add column if not exists filename_type varchar(50);      -- billing products: the file type
alter table cs_products add column if not exists job_name varchar(50);           -- billing products: the load job

-- products 2 and 17 are kept per currency
update system_parameters set param_value = '(2)(17)' where param_id = 315 and coalesce(param_value, '') = '';

insert into currency_lkp values (682, 'SAR'), (840, 'USD'), (978, 'EUR'), (826, 'GBP') on conflict do nothing;
insert into cs_products (product_id, product_name, rc_code, billing) values
  (1, 'Visa Classic', 15, 'N'), (2, 'Visa Multi-Currency', 15, 'N'), (3, 'Amex Acquiring', 12, 'N'),
  (4, 'MasterCard Acquiring', 11, 'N'), (5, 'Maestro', 7, 'N'), (17, 'SWIFT Fees', 15, 'N'),
  (20, 'VISA BILL MONTHLY', 15, 'Y'), (21, 'VISA BILL QUARD', 15, 'Y'), (22, 'MC BILL', 11, 'Y')
  on conflict do nothing;
update cs_products set filename_type = 'VISA_BILL_M', job_name = 'LOAD_VISA_BILL_M' where product_id = 20;
update cs_products set filename_type = 'VISA_BILL_Q', job_name = 'LOAD_VISA_BILL_Q' where product_id = 21;
update cs_products set filename_type = 'MC_BILL', job_name = 'LOAD_MC_BILL' where product_id = 22;

-- the billing load jobs (EvlevexCSLoader: folders <CSLoader_Files>/<directroy>, functions cs_loader.load_<directroy>)
insert into application_jobs (job_name, job_desc, job_type, load_type, directroy, rc_code) values
  ('LOAD_VISA_BILL_M', 'Visa monthly billing file', 'L', 'DLL', 'VISA_BILL_M', 15),
  ('LOAD_VISA_BILL_Q', 'Visa quarterly billing file', 'L', 'DLL', 'VISA_BILL_Q', 15),
  ('LOAD_MC_BILL', 'MasterCard billing file', 'L', 'DLL', 'MC_BILL', 11)
  on conflict do nothing;
insert into lkp_file_process_types values
  ('VBM', 'VISA_BILL_M', 'VISA_BILL_M'), ('VBQ', 'VISA_BILL_Q', 'VISA_BILL_Q'), ('MCB', 'MC_BILL', 'MC_BILL')
  on conflict do nothing;

-- rates: the host's, and the ones the card-scheme settlement last took (EUR not yet)
insert into cb_exchange_rates (currency, sell_rate, buy_rate, mid_rate) values
  ('USD', 3.755, 3.745, 3.75), ('EUR', 4.10, 4.05, 4.075), ('GBP', 4.80, 4.74, 4.77)
  on conflict do nothing;
insert into cs_currencies (cardscheme_curr_name, curr_code, exchg_account_number, sell_rate, buy_rate, rate_date, fees_flag) values
  ('USD', 840, '0104100200300404', 3.75, 3.74, '2025-03-01', 'Y'),
  ('EUR', 978, '0104100200300405', null, null, null, 'Y'),
  ('GBP', 826, '0104100200300406', 4.78, 4.72, '2025-03-01', 'Y')
  on conflict do nothing;

-- settlement events per scheme
insert into cs_events (event_code, event_name, cs_rc_code, product_id, tran_type, vat_flag, vat_event_code, narrative, from_account, to_account, settl_currency) values
  ('V_PUR', 'Visa Purchases', 15, null, 'PURCHASE', 'E', null, 'VISA PURCHASES', '0104900000000004', '0103900000000003', 'SAR'),
  ('V_REF', 'Visa Refunds', 15, null, 'REFUND', 'E', null, 'VISA REFUNDS', '0103900000000003', '0104900000000004', 'SAR'),
  ('V_ATM', 'Visa ATM Withdrawals', 15, null, 'ATM', 'E', null, 'VISA ATM WITHDRAWALS', '0104900000000004', '0101900000000001', 'SAR'),
  ('V_FEE', 'Visa Interchange Fees', 15, null, 'FEE', 'E', 'V_VAT', 'VISA INTERCHANGE FEES', '0104800000000001', '0104900000000004', 'SAR'),
  ('V_VAT', 'VAT on Visa Fees', 15, null, null, 'V', null, 'VAT ON VISA FEES', '0104700000000001', '0104900000000004', 'SAR'),
  ('V_NET', 'Visa Net Settlement', 15, null, 'NET', 'E', null, 'VISA NET SETTLEMENT', '0104100200300404', '0104900000000004', 'SAR'),
  ('V_DIF', 'Visa Settlement Difference', 15, null, null, 'E', null, 'VISA SETTLEMENT DIFFERENCE', '0104600000000001', '0104900000000004', 'SAR'),
  ('V_DIF_USD', 'Visa Multi-Currency Difference USD', 15, 2, null, 'E', null, 'VISA MCY SETTLEMENT DIFFERENCE USD', '0104600000000001', '0104900000000004', 'USD'),
  ('V_DIF_EUR', 'Visa Multi-Currency Difference EUR', 15, 2, null, 'E', null, 'VISA MCY SETTLEMENT DIFFERENCE EUR', '0104600000000001', '0104900000000004', 'EUR'),
  ('V_DIF_GBP', 'Visa Multi-Currency Difference GBP', 15, 2, null, 'E', null, 'VISA MCY SETTLEMENT DIFFERENCE GBP', '0104600000000001', '0104900000000004', 'GBP'),
  ('SF_USD', 'SWIFT Fees USD', 15, 17, null, 'E', null, 'SWIFT FEES USD', '0104500000000001', '0104100200300404', 'USD'),
  ('SF_EUR', 'SWIFT Fees EUR', 15, 17, null, 'E', null, 'SWIFT FEES EUR', '0104500000000001', '0104100200300405', 'EUR'),
  ('SF_GBP', 'SWIFT Fees GBP', 15, 17, null, 'E', null, 'SWIFT FEES GBP', '0104500000000001', '0104100200300406', 'GBP'),
  ('VBM_ATM', 'Visa Monthly Billing ATM', 15, 20, 'BILL_ATM', 'E', null, 'VISA MONTHLY BILLING ATM', '0104400000000001', '0104100200300404', 'SAR'),
  ('VBM_POS', 'Visa Monthly Billing POS', 15, 20, 'BILL_POS', 'E', null, 'VISA MONTHLY BILLING POS', '0104400000000002', '0104100200300404', 'SAR'),
  ('VBM_GEN', 'Visa Monthly Billing General', 15, 20, 'BILL_GENERAL', 'E', null, 'VISA MONTHLY BILLING GENERAL', '0104400000000003', '0104100200300404', 'SAR'),
  ('VBM_NET', 'Visa Monthly Billing Payable', 15, 20, 'NET', 'E', null, 'VISA MONTHLY BILLING PAYABLE', '0104100200300404', '0104900000000004', 'SAR'),
  ('VBQ_ATM', 'Visa Quarterly Billing ATM', 15, 21, 'BILL_ATM', 'E', null, 'VISA QUARTERLY BILLING ATM', '0104400000000001', '0104100200300404', 'SAR'),
  ('VBQ_POS', 'Visa Quarterly Billing POS', 15, 21, 'BILL_POS', 'E', null, 'VISA QUARTERLY BILLING POS', '0104400000000002', '0104100200300404', 'SAR'),
  ('VBQ_GEN', 'Visa Quarterly Billing General', 15, 21, 'BILL_GENERAL', 'E', null, 'VISA QUARTERLY BILLING GENERAL', '0104400000000003', '0104100200300404', 'SAR'),
  ('VBQ_NET', 'Visa Quarterly Billing Payable', 15, 21, 'NET', 'E', null, 'VISA QUARTERLY BILLING PAYABLE', '0104100200300404', '0104900000000004', 'SAR'),
  ('A_PUR', 'Amex Purchases', 12, null, 'PURCHASE', 'E', null, 'AMEX PURCHASES', '0105900000000001', '0103900000000003', 'SAR'),
  ('A_REF', 'Amex Refunds', 12, null, 'REFUND', 'E', null, 'AMEX REFUNDS', '0103900000000003', '0105900000000001', 'SAR'),
  ('A_FEE', 'Amex Discount Fees', 12, null, 'FEE', 'E', 'A_VAT', 'AMEX DISCOUNT FEES', '0105800000000001', '0105900000000001', 'SAR'),
  ('A_VAT', 'VAT on Amex Fees', 12, null, null, 'V', null, 'VAT ON AMEX FEES', '0104700000000001', '0105900000000001', 'SAR'),
  ('A_NET', 'Amex Net Settlement', 12, null, 'NET', 'E', null, 'AMEX NET SETTLEMENT', '0105100000000001', '0105900000000001', 'SAR'),
  ('A_DIF', 'Amex Settlement Difference', 12, null, null, 'E', null, 'AMEX SETTLEMENT DIFFERENCE', '0105600000000001', '0105900000000001', 'SAR'),
  ('M_PUR', 'MasterCard Purchases', 11, null, 'PURCHASE', 'E', null, 'MASTERCARD PURCHASES', '0106900000000001', '0103900000000003', 'SAR'),
  ('M_REF', 'MasterCard Refunds', 11, null, 'REFUND', 'E', null, 'MASTERCARD REFUNDS', '0103900000000003', '0106900000000001', 'SAR'),
  ('M_FEE', 'MasterCard Interchange Fees', 11, null, 'FEE', 'E', 'M_VAT', 'MASTERCARD INTERCHANGE FEES', '0106800000000001', '0106900000000001', 'SAR'),
  ('M_VAT', 'VAT on MasterCard Fees', 11, null, null, 'V', null, 'VAT ON MASTERCARD FEES', '0104700000000001', '0106900000000001', 'SAR'),
  ('M_NET', 'MasterCard Net Settlement', 11, null, 'NET', 'E', null, 'MASTERCARD NET SETTLEMENT', '0106100000000001', '0106900000000001', 'SAR'),
  ('M_DIF', 'MasterCard Settlement Difference', 11, null, null, 'E', null, 'MASTERCARD SETTLEMENT DIFFERENCE', '0106600000000001', '0106900000000001', 'SAR'),
  ('MCB_ATM', 'MasterCard Billing ATM', 11, 22, 'BILL_ATM', 'E', null, 'MASTERCARD BILLING ATM', '0106400000000001', '0106100000000001', 'SAR'),
  ('MCB_POS', 'MasterCard Billing POS', 11, 22, 'BILL_POS', 'E', null, 'MASTERCARD BILLING POS', '0106400000000002', '0106100000000001', 'SAR'),
  ('MCB_GEN', 'MasterCard Billing General', 11, 22, 'BILL_GENERAL', 'E', null, 'MASTERCARD BILLING GENERAL', '0106400000000003', '0106100000000001', 'SAR'),
  ('MCB_NET', 'MasterCard Billing Payable', 11, 22, 'NET', 'E', null, 'MASTERCARD BILLING PAYABLE', '0106100000000001', '0106900000000001', 'SAR'),
  ('MS_PUR', 'Maestro Purchases', 7, null, 'PURCHASE', 'E', null, 'MAESTRO PURCHASES', '0107900000000001', '0103900000000003', 'SAR'),
  ('MS_NET', 'Maestro Net Settlement', 7, null, 'NET', 'E', null, 'MAESTRO NET SETTLEMENT', '0107100000000001', '0107900000000001', 'SAR'),
  ('MS_DIF', 'Maestro Settlement Difference', 7, null, null, 'E', null, 'MAESTRO SETTLEMENT DIFFERENCE', '0107600000000001', '0107900000000001', 'SAR')
  on conflict do nothing;

-- settlement files and their transactions:
--   7001 Visa Classic 09-03-2025, entries generated (and a hand-made difference entry);
--   7002 Visa Classic 10-03-2025 and 7003 Visa Multi-Currency 10-03-2025, entries to generate (7002 is 3.00 USD short);
--   7004 Amex 10-03-2025, entries submitted; 7005 MasterCard acquirer 10-03-2025, two cycles to set;
--   7006 SWIFT fees 10-03-2025; 7010 Visa monthly billing 01-02-2025 (loaded by CSBilling), entries to generate.
insert into cs_settl_files (file_number, cs_rc_code, product_id, file_date, file_name, currency, status) values
  (7001, 15, 1, '250309', 'VISA_SETTL_250309.ctf', 'USD', '1'),
  (7002, 15, 1, '250310', 'VISA_SETTL_250310.ctf', 'USD', '5'),
  (7003, 15, 2, '250310', 'VISA_MCY_250310.ctf', 'USD', '5'),
  (7004, 12, 3, '250310', 'AMEX_SETTL_250310.txt', 'SAR', '1'),
  (7005, 11, 4, '250310', 'MC_T464_250310.ipm', 'USD', '0'),
  (7006, 15, 17, '250310', 'SWIFT_FEES_250310.csv', null, '1'),
  (7010, 15, 20, '250201', 'VISA_BILL_M_250201.csv', 'USD', '5')
  on conflict do nothing;
insert into cs_settl_trans (file_number, tran_type, card_no, arn, tran_date, currency, amount, dr_cr) values
  (7001, 'PURCHASE', '4000123412341234', '74000125068000000001', '250308', 'USD', 1000.00, 'C'),
  (7001, 'PURCHASE', '4000123499998888', '74000125068000000002', '250308', 'USD', 500.00, 'C'),
  (7001, 'REFUND', '4000123412341234', '74000125068000000003', '250308', 'USD', 100.00, 'D'),
  (7001, 'FEE', null, 'IF250309', '250309', 'USD', 20.00, 'D'),
  (7001, 'NET', null, 'VSS250309', '250309', 'USD', 1380.00, 'D'),
  (7002, 'PURCHASE', '4000123412341234', '74000125069000000001', '250309', 'USD', 2000.00, 'C'),
  (7002, 'PURCHASE', '4000123499998888', '74000125069000000002', '250309', 'USD', 1200.00, 'C'),
  (7002, 'ATM', '4000123499998888', '74000125069000000003', '250309', 'USD', 300.00, 'C'),
  (7002, 'REFUND', '4000123412341234', '74000125069000000004', '250309', 'USD', 200.00, 'D'),
  (7002, 'FEE', null, 'IF250310', '250310', 'USD', 50.00, 'D'),
  (7002, 'NET', null, 'VSS250310', '250310', 'USD', 3247.00, 'D'),
  (7003, 'PURCHASE', '4000123412341234', '74000125069000000011', '250309', 'USD', 100.00, 'C'),
  (7003, 'NET', null, 'VSS250310U', '250310', 'USD', 100.00, 'D'),
  (7003, 'PURCHASE', '4000123499998888', '74000125069000000012', '250309', 'EUR', 200.00, 'C'),
  (7003, 'NET', null, 'VSS250310E', '250310', 'EUR', 200.00, 'D'),
  (7004, 'PURCHASE', '371234567890123', 'AX250310001', '250309', 'SAR', 2000.00, 'C'),
  (7004, 'FEE', null, 'AXF250310', '250310', 'SAR', 40.00, 'D'),
  (7004, 'NET', null, 'AXN250310', '250310', 'SAR', 1960.00, 'D'),
  (7005, 'PURCHASE', '5200567856785678', 'MC250310001', '250309', 'USD', 800.00, 'C'),
  (7005, 'FEE', null, 'MCF250310', '250310', 'USD', 16.00, 'D'),
  (7010, 'NET', null, 'VISA_BILL_M_250201', '250201', 'USD', 1450.00, 'C');
insert into cs_mcacq_cycles (file_number, cycle_no, settl_date, currency, amount) values
  (7005, '01', '250310', 'USD', 500.00), (7005, '02', '250310', 'USD', 284.00) on conflict do nothing;

-- the entries of 7001 (USD at 3.75) and 7004, and the SWIFT fees of 10-03-2025
insert into sama_settl_entries (scheme, prd_id, settl_date, file_number, event_code, event_name, gl_account, dr_amount, cr_amount, narrative, status, manual_flag, created_by, submitted_by, cs_rc_code, currency, vat_flag, swift_ref) values
  ('VISA', 1, '250309', 7001, 'V_PUR', 'Visa Purchases', '0104900000000004', 0, 5625.00, 'VISA PURCHASES 250309', 'Entered', 'N', 1, null, 15, 'USD', 'E', null),
  ('VISA', 1, '250309', 7001, 'V_REF', 'Visa Refunds', '0103900000000003', 375.00, 0, 'VISA REFUNDS 250309', 'Entered', 'N', 1, null, 15, 'USD', 'E', null),
  ('VISA', 1, '250309', 7001, 'V_FEE', 'Visa Interchange Fees', '0104800000000001', 75.00, 0, 'VISA INTERCHANGE FEES 250309', 'Entered', 'N', 1, null, 15, 'USD', 'E', null),
  ('VISA', 1, '250309', 7001, 'V_NET', 'Visa Net Settlement', '0104100200300404', 5175.00, 0, 'VISA NET SETTLEMENT 250309', 'Entered', 'N', 1, null, 15, 'USD', 'E', null),
  ('VISA', 1, '250309', 7001, 'V_VAT', 'VAT on Visa Fees', '0104700000000001', 10.50, 10.50, 'VAT ON VISA FEES 250309', 'Entered', 'N', 1, null, 15, 'USD', 'V', null),
  ('VISA', 1, '250309', 7001, 'V_DIF', 'Visa Settlement Difference', '0104600000000001', 25.00, 0, 'VISA SETTLEMENT DIFFERENCE 250309', 'Entered', 'Y', 1, null, 15, null, 'E', null),
  ('AMEX', 3, '250310', 7004, 'A_PUR', 'Amex Purchases', '0105900000000001', 0, 2000.00, 'AMEX PURCHASES 250310', 'Submitted', 'N', 1, 1, 12, 'SAR', 'E', null),
  ('AMEX', 3, '250310', 7004, 'A_FEE', 'Amex Discount Fees', '0105800000000001', 40.00, 0, 'AMEX DISCOUNT FEES 250310', 'Submitted', 'N', 1, 1, 12, 'SAR', 'E', null),
  ('AMEX', 3, '250310', 7004, 'A_NET', 'Amex Net Settlement', '0105100000000001', 1960.00, 0, 'AMEX NET SETTLEMENT 250310', 'Submitted', 'N', 1, 1, 12, 'SAR', 'E', null),
  ('AMEX', 3, '250310', 7004, 'A_VAT', 'VAT on Amex Fees', '0104700000000001', 5.60, 5.60, 'VAT ON AMEX FEES 250310', 'Submitted', 'N', 1, 1, 12, 'SAR', 'V', null),
  ('VISA', 17, '250310', 7006, 'SF_USD', 'SWIFT Fees USD', '0104500000000001', 35.00, 0, 'SWIFT FEES USD FT25069AB123', 'Entered', 'N', 1, null, 15, 'USD', 'E', 'FT25069AB123'),
  ('VISA', 17, '250310', 7006, 'SF_USD', 'SWIFT Fees USD', '0104500000000001', 12.50, 0, 'SWIFT FEES USD FT25069AB124', 'Entered', 'N', 1, null, 15, 'USD', 'E', 'FT25069AB124');
insert into cs_swift_fee_files (file_number, file_date, status, rec_cnt, created_by) values (7006, '250310', 'COMPLETED', 2, 1) on conflict do nothing;

-- Visa billing: channel keys, and the monthly file of 01-02-2025 as CSBilling loaded it
insert into vb_chnl_keys (id, vb_chnl_code, channel_type, channel_name, channel_keys) values
  (1, 1, 'M', 'ATM', 'ATM,CASH'), (2, 2, 'M', 'POS', 'POS,PURCHASE,MERCHANT'), (3, 3, 'M', 'GENERAL', 'SERVICE,MEMBERSHIP'),
  (4, 4, 'Q', 'ATM', 'ATM,CASH'), (5, 5, 'Q', 'POS', 'POS,MERCHANT'), (6, 6, 'Q', 'GENERAL', 'ASSESSMENT,SERVICE')
  on conflict do nothing;
insert into cs_bill_records (file_number, file_date, bill_type, card_type, description, channel, usd_amount) values
  (7010, '250201', 'M', 'CLASSIC', 'ATM CASH DISBURSEMENT FEE', 'ATM', 250.00),
  (7010, '250201', 'M', 'CLASSIC', 'POS PURCHASE ASSESSMENT', 'POS', 400.00),
  (7010, '250201', 'M', 'GOLD', 'POS PURCHASE ASSESSMENT', 'POS', 300.00),
  (7010, '250201', 'M', 'GOLD', 'ANNUAL MEMBERSHIP SERVICE', 'GENERAL', 500.00);
insert into channels_process_log (file_id, file_name, file_date, file_number, processing_status, total_records) values
  ('VISA_BILL_M_250201', 'VISA_BILL_M_250201.csv', '250201', 7010, '002', 4);
