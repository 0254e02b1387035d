create schema if not exists cs_loader;

-- The Discovery (DGN) settlement PDF (job LOAD_MADADGN_WIN, folder MADADGN): reads the settlement date and the ATM / POS
-- acquirer and issuer amounts from the PDF's text ("SETTLEMENT DATE: dd/mm/yyyy", "ATM ACQUIRER ... 7,000.00", ...)
-- into the DGN PDF amounts of that date.
create or replace function cs_loader.load_madadgn(p_date varchar, p_file_name varchar, p_content text,
  out p_res_code numeric, out p_res_msg varchar)
language plpgsql as $$
declare m text[]; pdf_date varchar; n integer := 0;
begin
  p_res_code := 1;
  if p_content is null or left(p_content, 5) <> '%PDF-' then
    p_res_msg := p_file_name || ' is not a PDF file'; return;
  end if;
  m := regexp_match(p_content, 'SETTLEMENT DATE:?\s*([0-9]{2})/([0-9]{2})/[0-9]{2}([0-9]{2})');
  if m is not null then
    pdf_date := m[3] || m[2] || m[1];
    if pdf_date <> p_date then
      p_res_msg := p_file_name || ' is the settlement of ' || pdf_date || ', not of ' || p_date; return;
    end if;
  end if;
  if p_content !~ '(ATM|POS)\s+(ACQUIRER|ISSUER)[^0-9()-]*(-?[0-9][0-9,]*\.[0-9]{2})' then
    p_res_msg := 'No settlement amounts found in ' || p_file_name; return;
  end if;
  delete from network_settl_amounts where network = 'DGN' and settl_date = p_date and source = 'PDF';
  for m in select regexp_matches(p_content, '(ATM|POS)\s+(ACQUIRER|ISSUER)[^0-9()-]*(-?[0-9][0-9,]*\.[0-9]{2})', 'g') loop
    insert into network_settl_amounts (network, settl_date, source, product, acq_amount, iss_amount, file_name)
    values ('DGN', p_date, 'PDF', m[1],
            case when m[2] = 'ACQUIRER' then replace(m[3], ',', '')::numeric else 0 end,
            case when m[2] = 'ISSUER' then replace(m[3], ',', '')::numeric else 0 end, p_file_name)
    on conflict (network, settl_date, source, product) do update
      set acq_amount = network_settl_amounts.acq_amount + excluded.acq_amount,
          iss_amount = network_settl_amounts.iss_amount + excluded.iss_amount, file_name = excluded.file_name, loaded_on = now();
    n := n + 1;
  end loop;
  p_res_code := 0; p_res_msg := n || ' amounts loaded from ' || p_file_name;
end $$;

-- The card-scheme billing files CSBilling uploads (EvlevexCSLoader: folders VISA_BILL_M, VISA_BILL_Q, VISA_BILL_QB, MC_BILL).
-- CSV lines; a first line that is not data (a header) is skipped. A file is loaded whole or not at all.

-- the lines of a CSV file, blank lines left out
create or replace function cs_loader.csv_lines(p_content text) returns table(line_no int, f text[])
language sql immutable as $$
  select n::int, string_to_array(l, ',') from regexp_split_to_table(coalesce(p_content, ''), E'\r?\n') with ordinality as x(l, n)
   where trim(l) <> '';
$$;

-- the channel of a billing line: the first channel of the bill type whose keys hold a word of the description
create or replace function cs_loader.bill_channel(p_type varchar, p_description varchar) returns varchar
language sql stable as $$
  select coalesce((select k.channel_name from vb_chnl_keys k
                    where k.channel_type = p_type and exists (select 1 from unnest(string_to_array(k.channel_keys, ',')) w
                                                               where trim(w) <> '' and upper(p_description) like '%' || upper(trim(w)) || '%')
                    order by k.vb_chnl_code limit 1), 'GENERAL');
$$;

-- the billing lines (card type, description, USD amount) of a Visa monthly (M) or MasterCard (MC) billing file
create or replace function cs_loader.load_bill_lines(p_type varchar, p_date varchar, p_file_name varchar, p_content text,
  out p_res_code numeric, out p_res_msg varchar)
language plpgsql as $$
declare id varchar := case p_type when 'M' then 'VISA_BILL_M_' else 'MC_BILL_' end || p_date; bad record; fn numeric; n int; total numeric;
begin
  p_res_code := 1;
  if p_date !~ '^[0-9]{6}$' then p_res_msg := 'Invalid file date ' || coalesce(p_date, ''); return; end if;
  if exists (select 1 from channels_process_log where file_id = id and processing_status = '002') then
    p_res_msg := id || ' already loaded'; return;
  end if;
  select * into bad from cs_loader.csv_lines(p_content) l
   where (coalesce(array_length(l.f, 1), 0) < 3 or trim(l.f[3]) !~ '^-?[0-9]+(\.[0-9]+)?$')
     and l.line_no > (select min(line_no) from cs_loader.csv_lines(p_content))
   order by l.line_no limit 1;
  if found then
    p_res_msg := p_file_name || ' line ' || bad.line_no || ': card type, description and USD amount expected'; return;
  end if;
  create temp table if not exists cs_bill_lines (card_type varchar(50), description varchar(200), amount numeric) on commit drop;
  truncate cs_bill_lines;
  insert into cs_bill_lines select upper(trim(l.f[1])), upper(trim(l.f[2])), trim(l.f[3])::numeric from cs_loader.csv_lines(p_content) l
   where coalesce(array_length(l.f, 1), 0) >= 3 and trim(l.f[3]) ~ '^-?[0-9]+(\.[0-9]+)?$';
  select count(*), sum(amount) into n, total from cs_bill_lines;
  if n = 0 then p_res_msg := p_file_name || ': no billing lines'; return; end if;
  fn := nextval('cs_file_seq');
  insert into cs_bill_records (file_number, file_date, bill_type, card_type, description, channel, usd_amount)
    select fn, p_date, p_type, card_type, description, cs_loader.bill_channel('M', description), amount from cs_bill_lines;
  insert into channels_process_log (file_id, file_name, file_date, file_number, processing_status, total_records)
    values (id, p_file_name, p_date, fn, '002', n);
  insert into cs_settl_files (file_number, cs_rc_code, product_id, file_date, file_name, currency, status)
    values (fn, case p_type when 'M' then 15 else 11 end, case p_type when 'M' then 20 else 22 end, p_date, p_file_name, 'USD',
            case p_type when 'M' then '5' else '0' end);
  insert into cs_settl_trans (file_number, tran_type, arn, tran_date, currency, amount, dr_cr)
    values (fn, 'NET', id, p_date, 'USD', total, 'C');
  p_res_code := 0; p_res_msg := p_file_name || ': ' || n || ' billing lines loaded (file ' || fn || ')';
end $$;

create or replace function cs_loader.load_visa_bill_m(p_date varchar, p_file_name varchar, p_content text,
  out p_res_code numeric, out p_res_msg varchar)
language plpgsql as $$
begin
  select l.p_res_code, l.p_res_msg into p_res_code, p_res_msg from cs_loader.load_bill_lines('M', p_date, p_file_name, p_content) l;
end $$;

create or replace function cs_loader.load_mc_bill(p_date varchar, p_file_name varchar, p_content text,
  out p_res_code numeric, out p_res_msg varchar)
language plpgsql as $$
begin
  select l.p_res_code, l.p_res_msg into p_res_code, p_res_msg from cs_loader.load_bill_lines('MC', p_date, p_file_name, p_content) l;
end $$;

-- the Visa quarterly billing file: description and USD amount per line, kept as totals per channel (the breakdown file
-- gives the card types)
create or replace function cs_loader.load_visa_bill_q(p_date varchar, p_file_name varchar, p_content text,
  out p_res_code numeric, out p_res_msg varchar)
language plpgsql as $$
declare id varchar := 'VISA_BILL_Q_' || p_date; bad record; fn numeric; n int; total numeric;
begin
  p_res_code := 1;
  if p_date !~ '^[0-9]{6}$' then p_res_msg := 'Invalid file date ' || coalesce(p_date, ''); return; end if;
  if exists (select 1 from channels_process_log where file_id = id and processing_status = '002') then
    p_res_msg := id || ' already loaded'; return;
  end if;
  select * into bad from cs_loader.csv_lines(p_content) l
   where (coalesce(array_length(l.f, 1), 0) < 2 or trim(l.f[2]) !~ '^-?[0-9]+(\.[0-9]+)?$')
     and l.line_no > (select min(line_no) from cs_loader.csv_lines(p_content))
   order by l.line_no limit 1;
  if found then p_res_msg := p_file_name || ' line ' || bad.line_no || ': description and USD amount expected'; return; end if;
  select count(*), sum(trim(l.f[2])::numeric) into n, total from cs_loader.csv_lines(p_content) l
   where coalesce(array_length(l.f, 1), 0) >= 2 and trim(l.f[2]) ~ '^-?[0-9]+(\.[0-9]+)?$';
  if n = 0 then p_res_msg := p_file_name || ': no billing lines'; return; end if;
  fn := nextval('cs_file_seq');
  insert into cs_visa_bill_totals (file_number, channel, usd_amount)
    select fn, cs_loader.bill_channel('Q', l.f[1]), sum(trim(l.f[2])::numeric) from cs_loader.csv_lines(p_content) l
     where coalesce(array_length(l.f, 1), 0) >= 2 and trim(l.f[2]) ~ '^-?[0-9]+(\.[0-9]+)?$'
     group by 2;
  insert into channels_process_log (file_id, file_name, file_date, file_number, processing_status, total_records)
    values (id, p_file_name, p_date, fn, '002', n);
  insert into cs_settl_files (file_number, cs_rc_code, product_id, file_date, file_name, currency, status)
    values (fn, 15, 21, p_date, p_file_name, 'USD', '5');
  insert into cs_settl_trans (file_number, tran_type, arn, tran_date, currency, amount, dr_cr)
    values (fn, 'NET', id, p_date, 'USD', total, 'C');
  p_res_code := 0; p_res_msg := p_file_name || ': ' || n || ' billing lines loaded (file ' || fn || ')';
end $$;

-- the Visa quarterly breakdown file (card type, description, ATM, POS, GENERAL, OTHER, TOTAL), kept as the file gives it
create or replace function cs_loader.load_visa_bill_qb(p_date varchar, p_file_name varchar, p_content text,
  out p_res_code numeric, out p_res_msg varchar)
language plpgsql as $$
declare id varchar := 'VISA_BILL_QB_' || p_date; bad record; fn numeric; n int;
begin
  p_res_code := 1;
  if not exists (select 1 from channels_process_log where file_id = 'VISA_BILL_Q_' || p_date and processing_status = '002') then
    p_res_msg := 'Quarterly billing file of ' || coalesce(p_date, '') || ' not loaded'; return;
  end if;
  if exists (select 1 from channels_process_log where file_id = id and processing_status = '002') then
    p_res_msg := id || ' already loaded'; return;
  end if;
  select * into bad from cs_loader.csv_lines(p_content) l where coalesce(array_length(l.f, 1), 0) < 7 order by l.line_no limit 1;
  if found then
    p_res_msg := p_file_name || ' line ' || bad.line_no || ': card type, description, ATM, POS, GENERAL, OTHER and TOTAL expected'; return;
  end if;
  fn := nextval('cs_file_seq');
  insert into cardschemes_tran_visaqbrk (card_type_1, file_number, description, atm_amount, pos_amount, general_amount, other_amount, total_amount)
    select l.f[1], fn, l.f[2], l.f[3], l.f[4], l.f[5], l.f[6], l.f[7] from cs_loader.csv_lines(p_content) l order by l.line_no;
  get diagnostics n = row_count;
  if n = 0 then p_res_msg := p_file_name || ': no lines'; return; end if;
  insert into channels_process_log (file_id, file_name, file_date, file_number, processing_status, total_records)
    values (id, p_file_name, p_date, fn, '002', n);
  p_res_code := 0; p_res_msg := p_file_name || ': ' || n || ' lines loaded (file ' || fn || ')';
end $$;

-- The ATMs' electronic journals (job EJ_LOADER, folder EJ): one line per EJ run of an ATM,
-- "terminal|cut-off yyyy-mm-dd hh:mi:ss|replenishment yyyy-mm-dd hh:mi:ss|transactions", loaded into the EJ runs of the
-- business date p_date (yyMMdd), and the load is recorded as a run of the job. A run already loaded (same ATM and cut-off) is left as it is; bad lines are skipped.
create or replace function cs_loader.load_ej(p_date varchar, p_file_name varchar, p_content text,
  out p_res_code numeric, out p_res_msg varchar)
language plpgsql as $$
declare v_date date := to_date(p_date, 'YYMMDD'); line text; parts text[]; v_loaded int := 0; v_bad int := 0;
  v_cutoff timestamp; v_repl timestamp;
begin
  if p_date !~ '^\d{6}$' then raise exception 'EJ loader: invalid date %', p_date; end if;
  foreach line in array regexp_split_to_array(p_content, E'\r?\n') loop
    continue when trim(line) = '';
    parts := string_to_array(trim(line), '|');
    begin
      v_cutoff := parts[2]::timestamp; v_repl := nullif(parts[3], '')::timestamp;
      if array_length(parts, 1) <> 4 or parts[1] !~ '^ATM\d+$' or parts[4] !~ '^\d+$' then raise exception 'bad line'; end if;
    exception when others then
      v_bad := v_bad + 1; continue;
    end;
    if not exists (select 1 from ej_runs where term_id = parts[1] and lastrun_cutoff = v_cutoff) then
      insert into ej_runs (term_id, ej_date, lastrun_cutoff, lastrun_replenishment, txn_count, file_name)
        values (parts[1], v_date, v_cutoff, v_repl, parts[4]::numeric, p_file_name);
      v_loaded := v_loaded + 1;
    end if;
  end loop;
  if v_loaded = 0 and v_bad > 0 then
    p_res_code := 1; p_res_msg := p_file_name || ': no EJ run could be read (' || v_bad || ' bad lines)'; return;
  end if;
  p_res_code := 0; p_res_msg := p_file_name || ': ' || v_loaded || ' EJ runs loaded, ' || v_bad || ' rejected';
  insert into job_runs (job_name, job_type, run_date, file_type, status, running_time, end_time, records, message)
    values ('EJ_LOADER', 'L', v_date, 'EJ', 'COMPLETED', clock_timestamp(), clock_timestamp(), v_loaded, p_res_msg);
end $$;
