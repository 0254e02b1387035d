create schema if not exists visa_settl_info_editor;

-- deletes a hand-made settlement entry (file number, event code) while it is Entered or Cancelled
create or replace function visa_settl_info_editor.delete_settlentry(p_current_uid numeric, p_file_no numeric, p_event_code varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare n integer;
begin
  delete from sama_settl_entries
   where file_number = p_file_no and event_code = p_event_code and manual_flag = 'Y' and status in ('Entered', 'Cancelled');
  get diagnostics n = row_count;
  if n = 0 then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Entry ' || coalesce(p_event_code, '') || ' of file ' || coalesce(p_file_no::varchar, '') || ' not found or not deletable';
    return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Entry deleted';
end $$;

create or replace function visa_settl_info_editor.get_currency_lookup(out p_output_cur refcursor)
language plpgsql as $$
begin
  open p_output_cur for select curr_name, curr_code from currency_lkp order by curr_code desc;
end $$;
