create schema if not exists samaclaims;

-- a path quoted for the shell of COPY ... PROGRAM
create or replace function samaclaims.sh(p text) returns text
language sql immutable as $f$ select $q$'$q$ || replace(p, $q$'$q$, $q$'\''$q$) || $q$'$q$ $f$;

-- loads a SAMA claim file of the folder named filepath (claim_dirs) as SAMA claims (status 301, SAMA status pending),
-- records it in claim_files and moves it into the folder's Processed/. Lines (| separated):
--   H|<file date YYYYMMDD>   D|<SAMA claim id>|<SAMA claim type>|<event>|<card>|<tran date YYYYMMDD>|<tran time HHMMSS>|
--   <terminal>|<amount>|<RRN>|<issuer bank>|<acquirer bank>|<message>   T|<number of D lines>
-- A file that is not there (any more) loads nothing. A D line that does not parse, or whose SAMA claim id is already
-- loaded, is counted as rejected.
create or replace function samaclaims.loadsamaclaims(filepath varchar, filename varchar) returns void
language plpgsql as $$
declare d varchar; r record; f text[]; v_ok int := 0; v_bad int := 0; fdate date;
begin
  select dir_path into d from claim_dirs where dir_name = filepath;
  if d is null then raise exception 'Unknown claim folder %', filepath; end if;
  if coalesce(filename, '') = '' or filename like '%/%' then raise exception 'Invalid claim file name %', filename; end if;
  create temp table if not exists claim_file_lines (n serial, line text) on commit drop;
  delete from claim_file_lines;
  execute format('copy claim_file_lines (line) from program %L with (format csv, delimiter %L, quote %L)',
    'if [ -f ' || samaclaims.sh(d || filename) || ' ]; then cat ' || samaclaims.sh(d || filename) || '; fi', E'\x01', E'\x02');
  if not exists (select 1 from claim_file_lines) then return; end if;     -- no such file (already loaded): nothing to load
  for r in select line from claim_file_lines where line is not null order by n loop
    f := string_to_array(rtrim(r.line, E'\r'), '|');
    if f[1] = 'H' then
      begin fdate := to_date(f[2], 'YYYYMMDD'); exception when others then fdate := null; end;
    elsif f[1] = 'D' then
      begin
        if array_length(f, 1) <> 13 or exists (select 1 from claims where org_claim_id = f[2]) then
          raise exception 'rejected';
        end if;
        insert into claims (claim_id, org_claim_id, product, on_off_us, claim_status, org_claim_status, sama_status,
            sama_claim_type, event_id, claim_source, claim_type, claim_curr, claim_amount, card_number, tran_date, tran_time,
            term_id, tran_curr, tran_amount, rrn, financial_flag, sama_file_id, sama_date, issuer_bank_code,
            acquirer_bank_code, message_text)
          select 'CL' || to_char(nextval('claims_seq'), 'FM000000'), f[2], coalesce(e.product, 1), 'off', '301', '301', '1',
            f[3], f[4]::numeric, 'SAMA', t.type_desc, 'SAR', f[9]::numeric, f[5], to_date(f[6], 'YYYYMMDD'), f[7], f[8],
            'SAR', f[9]::numeric, f[10], 'Y', filename, coalesce(fdate, current_date), f[11], f[12], f[13]
          from (select 1) x left join claim_events e on e.event_id = f[4]::numeric
          left join sama_claim_types t on t.type_code = f[3];
        -- SAMA's claims come approved by SAMA: their GL entry (claim account against the claims settlement account of
        -- gl_setup, channel type 8) waits for GLPosting, which posts the day's SAMA-approved claims after a load
        insert into gl_posting_entries (ch_type, claim_id, card_no, trace_id, claim_src, gl_date, recon_ref, md, account,
            settle_acct, gl_type, amount, sar_amount, dr_currency, cr_currency, gl_desc, claim_amount, approved, approved_on)
          select 8, c.claim_id, c.card_number, c.rrn, c.product, current_date, 'SAMA ' || c.org_claim_id, 'D',
                 a.account_number, s.account_number, 'Claim', c.claim_amount, c.claim_amount, 'SAR', 'SAR',
                 'SAMA claim ' || c.org_claim_id || ' ' || coalesce(c.claim_type, ''), c.claim_amount, 9, now()
            from claims c, gl_setup a, gl_setup s
           where c.org_claim_id = f[2] and a.ch_type = 8 and a.match_res = 1 and s.ch_type = 8 and s.match_res = 2;
        v_ok := v_ok + 1;
      exception when others then
        v_bad := v_bad + 1;
      end;
    end if;
  end loop;
  insert into claim_files (file_name, direction, claims_count, rejected_count) values (filename, 'IN', v_ok, v_bad)
    on conflict (file_name) do update set file_date = now(), claims_count = excluded.claims_count,
      rejected_count = excluded.rejected_count;
  execute format('copy claim_file_lines (line) from program %L',
    'mkdir -p -m 777 ' || samaclaims.sh(d || 'Processed') || ' && mv -f ' || samaclaims.sh(d || filename) || ' '
    || samaclaims.sh(d || 'Processed/'));
end $$;

-- writes the CPS files for SAMA into the folder named filepath: ON (PONC<time>.CPS) our customers' claims pending at
-- CPS, which become "sent to CPS" (301); OFF (POFFC<time>.CPS) our answers to SAMA's claims (accepted / rejected).
-- Each line ends in a newline. A file is written only when it has claims; none at all: both names empty.
create or replace function samaclaims.gensamaclaims(filepath varchar, out p_onfile_name varchar, out p_offfile_name varchar,
  out p_res_code numeric)
language plpgsql as $$
declare d varchar; ts varchar := to_char(clock_timestamp(), 'YYYYMMDDHH24MISS'); k int;
begin
  p_onfile_name := ''; p_offfile_name := '';
  select dir_path into d from claim_dirs where dir_name = filepath;
  if d is null then p_res_code := 1; return; end if;
  create temp table if not exists cps_lines (n serial, line text) on commit drop;

  delete from cps_lines;
  select count(*) into k from claims where active = 'Y' and on_off_us = 'on' and sama_status = '1' and onus_file_id is null;
  if k > 0 then
    p_onfile_name := 'PONC' || ts || '.CPS';
    insert into cps_lines (line) values ('H|ON|' || ts);
    insert into cps_lines (line)
      select concat_ws('|', 'D', claim_id, sama_claim_type, event_id, card_number, to_char(tran_date, 'YYYYMMDD'), tran_time,
                       term_id, tran_amount, claim_amount, rrn, issuer_bank_code, acquirer_bank_code)
        from claims where active = 'Y' and on_off_us = 'on' and sama_status = '1' and onus_file_id is null order by claim_id;
    insert into cps_lines (line) values ('T|' || k);
    execute format('copy (select line from cps_lines order by n) to program %L',
      'umask 022; cat > ' || samaclaims.sh(d || p_onfile_name));
    update claims set claim_status = '301', onus_file_id = p_onfile_name, last_modified_date = clock_timestamp()
     where active = 'Y' and on_off_us = 'on' and sama_status = '1' and onus_file_id is null;
    insert into claim_files (file_name, direction, claims_count) values (p_onfile_name, 'ON', k);
  end if;

  delete from cps_lines;
  select count(*) into k from claims where active = 'Y' and on_off_us = 'off' and sama_status in ('2', '3') and onus_file_id is null;
  if k > 0 then
    p_offfile_name := 'POFFC' || ts || '.CPS';
    insert into cps_lines (line) values ('H|OFF|' || ts);
    insert into cps_lines (line)
      select concat_ws('|', 'D', org_claim_id, claim_id, case sama_status when '2' then 'A' else 'R' end, claim_amount, rrn)
        from claims where active = 'Y' and on_off_us = 'off' and sama_status in ('2', '3') and onus_file_id is null
       order by claim_id;
    insert into cps_lines (line) values ('T|' || k);
    execute format('copy (select line from cps_lines order by n) to program %L',
      'umask 022; cat > ' || samaclaims.sh(d || p_offfile_name));
    update claims set onus_file_id = p_offfile_name, last_modified_date = clock_timestamp()
     where active = 'Y' and on_off_us = 'off' and sama_status in ('2', '3') and onus_file_id is null;
    insert into claim_files (file_name, direction, claims_count) values (p_offfile_name, 'OFF', k);
  end if;
  p_res_code := 0;
end $$;
