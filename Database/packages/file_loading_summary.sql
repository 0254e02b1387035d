create schema if not exists file_loading_summary;

-- CSBilling: the billing files of a type (VISA_BILL_M, VISA_BILL_Q with its breakdown VISA_BILL_QB, MC_BILL) loaded for a day
create or replace function file_loading_summary.get_visabill_files_gv(p_filename varchar, p_date varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for
    select file_name, file_id, file_number, to_char(to_date(file_date, 'YYMMDD'), 'DD-MM-YYYY') as file_date, total_records,
           case when processing_status = '002' then 'Successful' else 'Failed' end as status
      from channels_process_log where file_id like p_filename || '%' and file_date = p_date order by proc_time, file_id;
end $$;

create or replace function file_loading_summary.get_mcbill_files_gv(p_filename varchar, p_date varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for
    select file_name, file_id, file_number, to_char(to_date(file_date, 'YYMMDD'), 'DD-MM-YYYY') as file_date, total_records,
           case when processing_status = '002' then 'Successful' else 'Failed' end as status
      from channels_process_log where file_id like 'MC_BILL%' and file_id like p_filename || '%' and file_date = p_date
     order by proc_time, file_id;
end $$;
