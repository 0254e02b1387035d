-- merchant lookups and a few merchants, terminals and settlements to try the pages with
insert into merchant_lookups (lookup_type, code, description, rate, acct) values
  ('CLIENT_LEVEL', '001', 'Stand Alone', null, null),
  ('CLIENT_LEVEL', '002', 'Chain Member', null, null),
  ('LANGUAGE', 'EN', 'English', null, null),
  ('LANGUAGE', 'AR', 'Arabic', null, null),
  ('BUSINESS_CLASS', '5411', 'Grocery Stores, Supermarkets', 1.5, null),
  ('BUSINESS_CLASS', '5912', 'Drug Stores, Pharmacies', 1.75, null),
  ('BUSINESS_CLASS', '5812', 'Restaurants', 2, null),
  ('CITY', '01', 'Riyadh', null, null),
  ('CITY', '02', 'Jeddah', null, null),
  ('CITY', '03', 'Dammam', null, null),
  ('PRODUCT_TYPE', '01', 'POS Terminal', null, null),
  ('PRODUCT_TYPE', '02', 'E-Commerce', null, null),
  ('POSTING_METHOD', '001', 'Net Posting', null, null),
  ('POSTING_METHOD', '002', 'Gross Posting', null, null),
  ('SETTL_METHOD', '001', 'Daily', null, null),
  ('SETTL_METHOD', '002', 'Weekly', null, null),
  ('BUSINESS_UNIT', '10', 'Retail Banking', null, '1000100010001'),
  ('BUSINESS_UNIT', '20', 'Corporate Banking', null, '2000200020002'),
  ('MER_SERVICE', '001', 'mada (SPAN)', 0, null),
  ('MER_SERVICE', '002', 'VISA', 2, null),
  ('MER_SERVICE', '003', 'MasterCard', 2, null),
  ('CURRENCY', '682', 'SAR', null, null),
  ('CURRENCY', '840', 'USD', null, null),
  ('INCOME_RANGE', '1', 'Below 100,000', null, null),
  ('INCOME_RANGE', '2', '100,000 - 1,000,000', null, null),
  ('INCOME_RANGE', '3', 'Above 1,000,000', null, null),
  ('REL_OFFICER', '101', 'Khalid Al-Harbi', null, null),
  ('REL_OFFICER', '102', 'Nora Al-Qahtani', null, null),
  ('ADDRESS_CAT', '01', 'Head Office', null, null),
  ('ADDRESS_CAT', '02', 'Branch', null, null),
  ('ADDRESS_CAT', '03', 'Mailing', null, null),
  ('TERMINAL_STATUS', '001', 'New - waiting for SAMA', null, null),
  ('TERMINAL_STATUS', '002', 'SAMA approved - at vendor', null, null),
  ('TERMINAL_STATUS', '003', 'SAMA declined', null, null),
  ('TERMINAL_STATUS', '004', 'Installed', null, null),
  ('TERMINAL_STATUS', '005', 'Support declined', null, null),
  ('TERMINAL_STATUS', '006', 'Cancelled', null, null),
  ('TERMINAL_STATUS', '007', 'Transfer pending', null, null),
  ('CHARGE_REASON', '1', 'Rental', null, null),
  ('CHARGE_REASON', '2', 'Lost terminal', null, null),
  ('CHARGE_REASON', '3', 'Damaged terminal', null, null),
  ('DYN_FEE_GROUP', 'D1', 'Dynamic - Standard', 1.5, null),
  ('DYN_FEE_GROUP', 'D2', 'Dynamic - Premium', 1.2, null),
  ('FIXED_FEE_GROUP', 'F1', 'Fixed - 1%', 1, null),
  ('FIXED_FEE_GROUP', 'F2', 'Fixed - 0.8%', 0.8, null) on conflict do nothing;

insert into merchants (client_number, retailer_id, client_level, retailer_name, retailer_name_ar, registration_number,
  legal_form, client_language, business_class, city_code, street, product_type, posting_method, settlement_method,
  business_unit, relationship_officer, manual_application_number, merchant_contact, registration_date, income_range,
  acct_number, fixed_group_code, status, created_by) values
  (1001, '900001001', '001', 'Al Noor Supermarket', 'أسواق النور', '1010203040', 'LLC', 'EN', '5411', '01', 'King Fahd Rd',
   '01', '001', '001', '10', '101', 5501, 'Saad Al-Noor', date '2020-03-15', '2', '1111222233334444', 'F1', '002', 1),
  (1002, '900001002', '001', 'Red Sea Pharmacy', 'صيدلية البحر الأحمر', '4030201010', 'Sole', 'AR', '5912', '02', 'Tahlia St',
   '01', '001', '001', '20', '102', 5502, 'Hind Saleh', date '2021-07-01', '1', '5555666677778888', 'F2', '002', 1);
update merchants set acct_number_old = acct_number, retailer_name_old = retailer_name, retailer_name_ar_old = retailer_name_ar,
  legal_form_old = legal_form, client_language_old = client_language, business_class_old = business_class,
  city_code_old = city_code, street_old = street, product_type_old = product_type,
  dynamic_group_code_old = dynamic_group_code, fixed_group_code_old = fixed_group_code, business_unit_old = business_unit,
  income_range_old = income_range, relationship_officer_old = relationship_officer,
  manual_application_number_old = manual_application_number, merchant_contact_old = merchant_contact,
  registration_date_old = registration_date, registration_number_old = registration_number;
select setval('merchants_seq', 1002);

insert into merchant_addresses (ma_code, client_number, record_type, effective_date, address_category, contact_name, po_box,
  english_address1, city, country, tel_work, mobile, email_address, rec_flag, contact_name_old, po_box_old,
  english_address1_old, city_old, tel_work_old, mobile_old, email_address_old, address_category_old) values
  (1, 1001, '111', '090909', '01', 'Saad Al-Noor', '11564', 'King Fahd Rd, Olaya', '01', '682', '0112345678', '0501234567',
   'saad@alnoor.sa', 0, 'Saad Al-Noor', '11564', 'King Fahd Rd, Olaya', '01', '0112345678', '0501234567', 'saad@alnoor.sa', '01');
select setval('merchant_addresses_seq', 1);

insert into merchant_services (as_code, client_number, service_id, fee_percent, fee_base, fee_curr, fee_rule, bank_fee_percent,
  acct_number, key_entry_service, rec_flag, fee_curr_old, fee_percent_old, bank_fee_percent_old, acct_number_old,
  key_entry_service_old) values
  (1, 1001, '001', 0, 1, '682', 1, 0, '1111222233334444', 0, 0, '682', 0, 0, '1111222233334444', 0),
  (2, 1001, '002', 1.5, 1, '682', 1, 0.25, '1111222233334444', 1, 0, '682', 1.5, 0.25, '1111222233334444', 1);
select setval('merchant_services_seq', 2);

insert into devices (terminal_id, serial_no, model, vendor, status) values
  ('60010001', 'SN-VX-0001', 'Verifone VX520', 'Verifone', 'L'),
  ('60010002', 'SN-VX-0002', 'Verifone VX520', 'Verifone', 'A'),
  ('60010003', 'SN-IN-0003', 'Ingenico iCT250', 'Ingenico', 'A'),
  ('60010004', 'SN-IN-0004', 'Ingenico iCT250', 'Ingenico', 'A');

insert into device_links (dvl_code, client_number, terminal_id, region, language, terminal_location, primary_host_access,
  alternative_host_access, primary_phone_number, status, installed_date, sama_confirm_date, terminal_identity_data,
  vndr_notif_dt, vndr_resp_dt, rec_flag, terminal_location_old, primary_host_access_old, alternative_host_access_old,
  primary_phone_number_old, language_old, created_by) values
  (1, 1001, '60010001', 'C', 'EN', 'Cashier 1', 'GPRS', 'DIAL', '0112345600', '004', date '2020-04-01', date '2020-03-20',
   'TID60010001', timestamp '2020-03-20 10:00', timestamp '2020-04-01 12:00', 0, 'Cashier 1', 'GPRS', 'DIAL', '0112345600', 'EN', 1);
select setval('device_links_seq', 1);

insert into merchant_reg_notes (note_id, client_number, act_name, note, created_by, created_date) values
  (1, 1001, 'Submit Merchant', 'Documents checked', 1, timestamp '2020-03-16 09:30');
select setval('merchant_reg_notes_seq', 1);

-- settlements of terminal 60010001 (this month, so the page's default dates find them)
insert into pos_term_settl (term_id, client_number, settl_date, settl_time, batch_no, txn_count, gross_amount, fee_amount, net_amount) values
  ('60010001', 1001, current_date, '235900', '000101', 3, 650.00, 6.00, 644.00);
insert into pos_term_services (pts_code, term_id, settl_date, settl_time, service_id, txn_count, gross_amount, merchant_fee,
  bank_fee, net_amount, acct_number, status) values
  (1, '60010001', current_date, '235900', '001', 2, 250.00, 0.00, 0.00, 250.00, '1111222233334444', 'settled'),
  (2, '60010001', current_date, '235900', '002', 1, 400.00, 6.00, 1.00, 394.00, '1111222233334444', 'loaded');
select setval('pos_term_services_seq', 2);
insert into pos_term_service_trx (pts_code, card_no, trx_date, amount, auth_code, rrn) values
  (1, '588845******1234', current_date + time '10:15', 100.00, '123456', '000000000001'),
  (1, '588845******5678', current_date + time '18:40', 150.00, '654321', '000000000002');
