create schema if not exists recon_summary_inquirer;

-- The reconciliation summaries, by channel, event, event type and date (yyMMdd), newest first, one page.
create or replace function recon_summary_inquirer.search_recon_summary(p_current_uid numeric, p_channel numeric, p_re_code numeric,
  p_re_type varchar, p_settle_date varchar, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
declare v_date date := application_monitor.to_job_date(p_settle_date);
begin
  select ceil(count(*) / greatest(p_page_size, 1)) into p_total_pages
    from recon_summary s join recon_event e on e.re_code = s.re_code
   where (p_channel is null or s.rc_code = p_channel) and (p_re_code is null or s.re_code = p_re_code)
     and (p_re_type is null or e.re_type = p_re_type) and (p_settle_date is null or s.settle_date = v_date);
  open p_output for
    select s.recon_id as file_id, to_char(s.settle_date, 'DD-MM-YYYY') as settle_date, s.recon_type, s.file_no,
           c.rc_name as channel, e.re_name as event, s.number_of_match, s.matched_amount, s.non_match_recon,
           s.non_match_transaction, s.duplicate_number, to_char(s.recon_time, 'DD-MM-YYYY HH24:MI:SS') as recon_time
      from recon_summary s join recon_event e on e.re_code = s.re_code join recon_channel c on c.rc_code = s.rc_code
     where (p_channel is null or s.rc_code = p_channel) and (p_re_code is null or s.re_code = p_re_code)
       and (p_re_type is null or e.re_type = p_re_type) and (p_settle_date is null or s.settle_date = v_date)
     order by s.settle_date desc, s.rc_code, s.re_code
     limit p_page_size offset (p_page_num - 1) * p_page_size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

create or replace function recon_summary_inquirer.get_finacle_file_details(p_current_uid numeric, p_lang varchar, p_file_id varchar,
  p_event_id numeric,
  out p_file_no varchar, out p_recon_type varchar, out p_rc_code varchar, out p_channel varchar, out p_re_code varchar,
  out p_event varchar, out p_number_of_match varchar, out p_non_match_recon varchar, out p_non_match_transaction varchar,
  out p_matched_amount varchar, out p_non_matched_recon_amount varchar, out p_non_match_tran_amount varchar,
  out p_duplicate_number varchar, out p_duplicate_amount varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  select s.file_no, s.recon_type, s.rc_code, c.rc_name, s.re_code, e.re_name, s.number_of_match, s.non_match_recon,
         s.non_match_transaction, to_char(s.matched_amount, 'FM999,999,990.00'), to_char(s.non_match_recon_amount, 'FM999,999,990.00'),
         to_char(s.non_match_tran_amount, 'FM999,999,990.00'), s.duplicate_number, to_char(s.duplicate_amount, 'FM999,999,990.00')
    into p_file_no, p_recon_type, p_rc_code, p_channel, p_re_code, p_event, p_number_of_match, p_non_match_recon,
         p_non_match_transaction, p_matched_amount, p_non_matched_recon_amount, p_non_match_tran_amount, p_duplicate_number,
         p_duplicate_amount
    from recon_summary s join recon_event e on e.re_code = s.re_code join recon_channel c on c.rc_code = s.rc_code
   where s.recon_id::varchar = p_file_id and s.re_code = p_event_id;
  if not found then p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Recon summary not found'; return; end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

create or replace function recon_summary_inquirer.get_general_files_details(p_current_uid numeric, p_lang varchar, p_file_id varchar,
  p_event_id numeric,
  out p_file_no varchar, out p_recon_type varchar, out p_rc_code varchar, out p_channel varchar, out p_re_code varchar,
  out p_event varchar, out p_number_of_match varchar, out p_non_match_recon varchar, out p_non_match_transaction varchar,
  out p_matched_amount varchar, out p_non_matched_recon_amount varchar, out p_non_match_tran_amount varchar,
  out p_duplicate_number varchar, out p_duplicate_amount varchar,
  out p_non_match_recon_cr varchar, out p_non_match_transaction_cr varchar, out p_duplicate_number_cr varchar,
  out p_non_matched_recon_amount_cr varchar, out p_non_match_tran_amount_cr varchar, out p_duplicate_amount_cr varchar,
  out p_non_match_recon_dr varchar, out p_non_match_transaction_dr varchar, out p_duplicate_number_dr varchar,
  out p_non_matched_recon_amount_dr varchar, out p_non_match_tran_amount_dr varchar, out p_duplicate_amount_dr varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare s recon_summary%rowtype;
begin
  select * into s from recon_summary x where x.recon_id::varchar = p_file_id and x.re_code = p_event_id;
  if not found then p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Recon summary not found'; return; end if;
  p_file_no := s.file_no; p_recon_type := s.recon_type; p_rc_code := s.rc_code; p_re_code := s.re_code;
  p_channel := (select rc_name from recon_channel where rc_code = s.rc_code);
  p_event := (select re_name from recon_event where re_code = s.re_code);
  p_number_of_match := s.number_of_match; p_matched_amount := to_char(s.matched_amount, 'FM999,999,990.00');
  p_non_match_recon := s.non_match_recon; p_non_matched_recon_amount := to_char(s.non_match_recon_amount, 'FM999,999,990.00');
  p_non_match_transaction := s.non_match_transaction; p_non_match_tran_amount := to_char(s.non_match_tran_amount, 'FM999,999,990.00');
  p_duplicate_number := s.duplicate_number; p_duplicate_amount := to_char(s.duplicate_amount, 'FM999,999,990.00');
  p_non_match_recon_cr := s.non_match_recon_cr; p_non_matched_recon_amount_cr := to_char(s.non_match_recon_amount_cr, 'FM999,999,990.00');
  p_non_match_recon_dr := s.non_match_recon_dr; p_non_matched_recon_amount_dr := to_char(s.non_match_recon_amount_dr, 'FM999,999,990.00');
  p_non_match_transaction_cr := s.non_match_transaction_cr; p_non_match_tran_amount_cr := to_char(s.non_match_tran_amount_cr, 'FM999,999,990.00');
  p_non_match_transaction_dr := s.non_match_transaction_dr; p_non_match_tran_amount_dr := to_char(s.non_match_tran_amount_dr, 'FM999,999,990.00');
  p_duplicate_number_cr := s.duplicate_number_cr; p_duplicate_amount_cr := to_char(s.duplicate_amount_cr, 'FM999,999,990.00');
  p_duplicate_number_dr := s.duplicate_number_dr; p_duplicate_amount_dr := to_char(s.duplicate_amount_dr, 'FM999,999,990.00');
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;
