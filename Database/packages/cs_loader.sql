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
