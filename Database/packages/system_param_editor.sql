create schema if not exists system_param_editor;

create or replace function system_param_editor.get_parameter_by_id(p_current_uid numeric, p_param_id numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select param_id, param_name, param_value, param_desc from system_parameters where param_id = p_param_id;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

create or replace function system_param_editor.edit_parameter(p_current_uid numeric, p_param_id numeric, p_new_value varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  update system_parameters set param_value = p_new_value where param_id = p_param_id;
  if not found then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Parameter ' || p_param_id || ' not found'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Parameter updated';
end $$;
