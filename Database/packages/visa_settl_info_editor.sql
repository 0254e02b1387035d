create schema if not exists visa_settl_info_editor;

create or replace function visa_settl_info_editor.get_currency_lookup(out p_output_cur refcursor)
language plpgsql as $$
begin
  open p_output_cur for select curr_name, curr_code from currency_lkp order by curr_code desc;
end $$;
