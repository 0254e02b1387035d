create schema if not exists claim_history;

-- every version of the claims found (newest first); amend_date (column 11) names the version for the details
create or replace function claim_history.get_claim_history(c_current_uid numeric, c_claim_id varchar, c_card_number varchar,
  c_claim_date varchar, c_claim_status varchar, c_rrn varchar, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_out_claim_hist refcursor,
  out p_total_pages numeric)
language plpgsql as $$
declare d date; n numeric;
begin
  begin
    d := to_date(c_claim_date, 'YYMMDD');
  exception when others then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Invalid date'; p_total_pages := 0;
    open p_out_claim_hist for select null::varchar as claim_id where false;
    return;
  end;
  select count(*) into n from claims_hist h
   where (c_claim_id is null or h.claim_id = upper(c_claim_id)) and (c_card_number is null or h.card_number = c_card_number)
     and (d is null or h.tran_date = d) and (c_claim_status is null or h.claim_status = c_claim_status)
     and (c_rrn is null or h.rrn = c_rrn);
  p_total_pages := ceil(n / p_page_size);
  open p_out_claim_hist for
    select h.claim_id, h.org_claim_id, h.card_number, to_char(h.tran_date, 'DD-MM-YYYY') as tran_date, h.term_id,
           h.claim_amount, h.rrn, s.status_desc, ss.status_desc as sama_status_desc, u.user_name as modified_by,
           to_char(h.amend_date, 'YYYY-MM-DD HH24:MI:SS.US') as amend_date
      from claims_hist h left join claim_statuses s on s.status_code = h.claim_status
      left join claim_sama_statuses ss on ss.status_code = h.sama_status
      left join sec_users u on u.uid = h.last_modified_by
     where (c_claim_id is null or h.claim_id = upper(c_claim_id)) and (c_card_number is null or h.card_number = c_card_number)
       and (d is null or h.tran_date = d) and (c_claim_status is null or h.claim_status = c_claim_status)
       and (c_rrn is null or h.rrn = c_rrn)
     order by h.claim_id, h.amend_date desc
     limit p_page_size offset (p_page_num - 1) * p_page_size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

-- a claim's version of that amendment date (row 0) and the version before it (row 1, when there is one)
create or replace function claim_history.get_claim_history_details(p_claim_id varchar, p_last_amendment_date timestamp,
  out p_outputclaim refcursor)
language plpgsql as $$
begin
  open p_outputclaim for
    select h.org_claim_id, s.status_desc as claim_status,
           coalesce(u.user_name, '') || ' ' || to_char(h.amend_date, 'DD-MM-YYYY HH24:MI:SS') as last_modified_by,
           h.claim_source, h.claim_type, h.claim_curr, h.claim_amount, h.parent_claim_id, h.client_number,
           case h.product when 1 then 'ATM' when 2 then 'POS' end as product_desc, e.event_name as event,
           h.card_number, to_char(h.tran_date, 'DD-MM-YYYY') as tran_date, h.tran_time, h.term_id, h.tran_curr, h.tran_amount,
           h.pcode, h.trace_id, h.auth_code, h.rrn, h.financial_flag, h.sama_file_id, h.onus_file_id,
           ss.status_desc as sama_status, h.issuer_bank_code, h.acquirer_bank_code, h.message_text, h.note_text,
           h.from_acct_desc, h.to_acct_desc, h.new_rrn, h.credit_issuer, h.credit_acquirer, h.debit_issuer, h.debit_acquirer
      from claims_hist h left join claim_statuses s on s.status_code = h.claim_status
      left join claim_sama_statuses ss on ss.status_code = h.sama_status
      left join claim_events e on e.event_id = h.event_id
      left join sec_users u on u.uid = h.last_modified_by
     where h.claim_id = p_claim_id and h.amend_date <= p_last_amendment_date
     order by h.amend_date desc limit 2;
end $$;
