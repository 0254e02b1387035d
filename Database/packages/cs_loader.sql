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
