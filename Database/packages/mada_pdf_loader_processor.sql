create schema if not exists mada_pdf_loader_processor;

-- the MADA monthly PDF's state for a date: 0 loaded, 1 processed (entries generated), 9 not loaded
create or replace function mada_pdf_loader_processor.chkfileprocessstatus(p_file_date varchar, out p_prcstatus numeric)
language plpgsql as $$
begin
  select status into p_prcstatus from mm_pdf_files where file_date = p_file_date;
  p_prcstatus := coalesce(p_prcstatus, 9);
end $$;

create or replace function mada_pdf_loader_processor.get_mm_fileinfo(p_file_date varchar, out p_file_number numeric, out p_rsp varchar)
language plpgsql as $$
begin
  select file_number into p_file_number from mm_pdf_files where file_date = p_file_date;
  p_rsp := case when p_file_number is null then 'PDF File not Loaded' else 'Successful' end;
end $$;

-- re-processes a loaded PDF: the generated entries not yet submitted go, its lines are unprocessed again
create or replace function mada_pdf_loader_processor.reprocess_mmpdf(p_file_date varchar, p_file_number varchar, out p_rsp varchar)
language plpgsql as $$
declare f mm_pdf_files;
begin
  select * into f from mm_pdf_files where file_date = p_file_date and (p_file_number is null or file_number = p_file_number::numeric);
  if f.file_date is null then p_rsp := 'PDF File not Loaded for ' || coalesce(p_file_date, ''); return; end if;
  if exists (select 1 from sama_settl_entries where scheme = 'MADA' and file_number = f.file_number and status in ('Submitted', 'Approved')) then
    p_rsp := 'Entries of file ' || f.file_number || ' are submitted or approved: the file cannot be re-processed'; return;
  end if;
  delete from sama_settl_entries where scheme = 'MADA' and file_number = f.file_number and manual_flag = 'N';
  update span_settlement_summary set status = 'NOT PROCESSED'
   where settl_date = f.file_date and file_number = f.file_number and status <> 'Entered'
     and coalesce(narrative, '') not like '%ADJ Diff Entry%';
  update mm_pdf_files set status = 0 where file_date = f.file_date;
  p_rsp := 'Successful';
end $$;

-- the PDF's lines in order: [0] date, [1] file, [2] category, [3] description, [4] "event - category", [5] amount,
-- [6] net summary, [7] difference, [8] VAT, [9] VAT summary, [10] VAT difference, [11] event code, [12] product group,
-- then the GL account and [14] status (the grid puts its buttons at 13)
create or replace function mada_pdf_loader_processor.get_mm_settl_summary(p_current_uid numeric, p_date varchar, p_page_size numeric, p_page_num numeric,
  p_lang varchar, p_evnt_code varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
begin
  open p_output for
    select settl_date, file_number, settl_category, description, event_desc, amount as settl_amount, net_summary,
           case when settl_category = 'SPSETSUM' then abs(net_summary) - abs(amount) else 0.00 end::numeric(15,2) as settl_diff,
           vat_amount, vat_summary,
           case when settl_category = 'SPSETSUM' then abs(vat_summary) - abs(vat_amount) else 0.00 end::numeric(15,2) as vat_diff,
           event_code, prd_grp_id, gl_account, status
      from span_settlement_summary
     where settl_date = p_date and coalesce(narrative, '') not like '%ADJ Diff Entry%'
       and (p_evnt_code is null or event_code = p_evnt_code)
     order by seq
     limit coalesce(p_page_size, 500) offset (coalesce(p_page_num, 1) - 1) * coalesce(p_page_size, 500);
  select ceil(count(*) / greatest(coalesce(p_page_size, 500), 1)::numeric) into p_total_pages
    from span_settlement_summary where settl_date = p_date and coalesce(narrative, '') not like '%ADJ Diff Entry%';
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- the ticket entries of the month's file; P_FLAG 0 (loaded, not processed) first generates them from the PDF's lines
create or replace function mada_pdf_loader_processor.get_mm_settl_entry(p_current_uid numeric, p_date varchar, p_flag numeric, p_page_size numeric,
  p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
declare f mm_pdf_files;
begin
  select * into f from mm_pdf_files where file_date = p_date;
  if p_flag = 0 and f.status = 0 then
    insert into sama_settl_entries (scheme, settl_date, file_number, event_code, event_name, gl_account, dr_amount, cr_amount,
                                    narrative, status, manual_flag, created_by)
    select 'MADA', s.settl_date, s.file_number, s.event_code, s.description, s.gl_account,
           abs(least(s.amount + s.vat_amount, 0)), greatest(s.amount + s.vat_amount, 0),
           'MADA monthly settlement ' || s.settl_date || ' - ' || s.event_desc, 'Entered', 'N', p_current_uid
      from span_settlement_summary s
     where s.settl_date = p_date and s.file_number = f.file_number and s.settl_category <> 'SPSETSUM'
       and coalesce(s.narrative, '') not like '%ADJ Diff Entry%' and (s.amount <> 0 or s.vat_amount <> 0)
     order by s.seq;
    update span_settlement_summary set status = 'PROCESSED'
     where settl_date = p_date and file_number = f.file_number and status <> 'Entered'
       and coalesce(narrative, '') not like '%ADJ Diff Entry%';
    update mm_pdf_files set status = 1 where file_date = p_date;
  end if;
  open p_output for select * from sama_settl_operations.entries('MADA', p_date, null, p_page_size, p_page_num);
  p_total_pages := sama_settl_operations.total_pages('MADA', p_date, null, p_page_size);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- the net of a file's entries, settlement (S) or VAT (V): one row per sign, DB and CR
create or replace function mada_pdf_loader_processor.get_net_settl_amt(p_file_number varchar, p_settl_date varchar, p_settl_type varchar,
  out p_output refcursor)
language plpgsql as $$
begin
  open p_output for
    select 'DB'::varchar as amt_sign, coalesce(sum(dr_amount), 0) as amt from sama_settl_entries
     where scheme = 'MADA' and settl_date = p_settl_date and file_number::varchar = p_file_number
       and (case when p_settl_type = 'V' then event_name like '%VAT%' else event_name not like '%VAT%' end)
    union all
    select 'CR', coalesce(sum(cr_amount), 0) from sama_settl_entries
     where scheme = 'MADA' and settl_date = p_settl_date and file_number::varchar = p_file_number
       and (case when p_settl_type = 'V' then event_name like '%VAT%' else event_name not like '%VAT%' end);
end $$;

-- posts the exchange difference of a summary line: an ADJ Diff Entry in the summary and a manual ticket entry
create or replace function mada_pdf_loader_processor.add_exchangediff_entry(p_current_uid numeric, p_settl_date varchar, p_file_number varchar,
  p_evnt_code varchar, p_prd_grp_id varchar, p_amt varchar, p_amt_sign varchar, p_settle_category varchar, p_vat_flag varchar,
  out p_res_code varchar, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare a numeric := abs(p_amt::numeric); s span_settlement_summary;
begin
  p_res_code := '1'; p_res_type := 'E';
  select * into s from span_settlement_summary
   where settl_date = p_settl_date and file_number::varchar = p_file_number and event_code = p_evnt_code and settl_category = 'SPSETSUM';
  if s.id is null then p_res_msg := 'Summary line ' || coalesce(p_evnt_code, '') || ' not found'; return; end if;
  if a = 0 then p_res_msg := 'There is no difference to post'; return; end if;
  if a >= coalesce(lookup_getter.get_sys_param(320)::numeric, 0) then
    p_res_msg := 'The difference exceeds the exchange difference limit'; return;
  end if;
  if exists (select 1 from span_settlement_summary where settl_date = p_settl_date and event_code = p_evnt_code
                and narrative like '%ADJ Diff Entry%') then
    p_res_msg := 'An exchange difference is already entered for ' || p_settle_category; return;
  end if;
  insert into span_settlement_summary (settl_date, file_number, seq, settl_category, description, event_desc, amount, event_code,
                                       prd_grp_id, gl_account, status, narrative)
  values (p_settl_date, s.file_number, s.seq, 'ADJ', 'Exchange difference', s.event_desc, a, p_evnt_code, p_prd_grp_id,
          s.gl_account, 'Entered', 'ADJ Diff Entry - ' || p_settle_category || case when p_vat_flag = 'Y' then ' VAT' else '' end);
  insert into sama_settl_entries (scheme, settl_date, file_number, event_code, event_name, gl_account, dr_amount, cr_amount,
                                  narrative, status, manual_flag, created_by)
  values ('MADA', p_settl_date, s.file_number, p_evnt_code || 'X',
          'Exchange Difference ' || p_settle_category || case when p_vat_flag = 'Y' then ' VAT' else '' end, s.gl_account,
          case when p_amt_sign = 'DR' then a else 0 end, case when p_amt_sign = 'DR' then 0 else a end,
          'ADJ Diff Entry - ' || p_settle_category, 'Entered', 'Y', p_current_uid);
  update span_settlement_summary set status = 'Entered' where id = s.id;
  p_res_code := '0'; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;
