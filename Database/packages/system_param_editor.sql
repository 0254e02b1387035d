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

-- Every parameter, by id: value in the third column (SetParam reads Rows[n][2]), then its value type and list.
create or replace function system_param_editor.get_parametes(p_current_uid numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select param_id, param_name, param_value, param_desc, param_value_type, param_value_lkp
    from system_parameters order by param_id;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- p_param_value_type: 0 text, 1 Y/N, 2 one of the list p_param_value_lkp (';' between values).
create or replace function system_param_editor.add_parameter(p_current_uid numeric, p_param_name varchar, p_param_value_type varchar,
  p_param_value_lkp varchar, p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if p_param_name is null then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Please enter the parameter name'; return;
  end if;
  if p_param_value_type = '2' and p_param_value_lkp is null then
    p_res_code := 2; p_res_type := 'E'; p_res_msg := 'A list parameter needs its values (separated by ;)'; return;
  end if;
  if exists (select 1 from system_parameters where upper(param_name) = upper(p_param_name)) then
    p_res_code := 3; p_res_type := 'E'; p_res_msg := 'A parameter named ' || p_param_name || ' already exists'; return;
  end if;
  insert into system_parameters (param_id, param_name, param_value, param_value_type, param_value_lkp)
    values (nextval('sys_params_seq'), p_param_name,
      case p_param_value_type when '1' then 'N' when '2' then split_part(p_param_value_lkp, ';', 1) end,
      coalesce(p_param_value_type, '0'), p_param_value_lkp);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Parameter Saved';
end $$;

create or replace function system_param_editor.update_parameter_def(p_current_uid numeric, p_param_id numeric, p_param_name varchar,
  p_param_value_type varchar, p_param_value_lkp varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if p_param_name is null then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Please enter the parameter name'; return;
  end if;
  if p_param_value_type = '2' and p_param_value_lkp is null then
    p_res_code := 2; p_res_type := 'E'; p_res_msg := 'A list parameter needs its values (separated by ;)'; return;
  end if;
  update system_parameters set param_name = p_param_name, param_value_type = coalesce(p_param_value_type, '0'),
    param_value_lkp = p_param_value_lkp where param_id = p_param_id;
  if not found then
    p_res_code := 4; p_res_type := 'E'; p_res_msg := 'Parameter ' || p_param_id || ' not found'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Parameter Saved';
end $$;

-- The parameters the code reads by id (below 1000) stay.
create or replace function system_param_editor.delete_parameter(p_current_uid numeric, p_param_id numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if p_param_id < 1000 then
    p_res_code := 5; p_res_type := 'E'; p_res_msg := 'Parameter ' || p_param_id || ' is used by the system and can not be deleted'; return;
  end if;
  delete from system_parameters where param_id = p_param_id;
  if not found then
    p_res_code := 4; p_res_type := 'E'; p_res_msg := 'Parameter ' || p_param_id || ' not found'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Parameter Deleted';
end $$;
