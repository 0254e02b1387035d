create schema if not exists atm_info_editor;

-- the ATMs of a branch / number (the 4-digit ATM number or the terminal id) / type (nulls: all), one page of them
create or replace function atm_info_editor.get_atm_info(p_current_uid numeric, p_branch_code varchar, p_atm_number varchar,
  p_atm_type varchar, p_page_size numeric, p_page_num numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor, out p_total_pages numeric)
language plpgsql as $$
declare
  v_size numeric := greatest(coalesce(p_page_size, 10), 1);
  v_count numeric;
begin
  select count(*) into v_count from atm_data_table a
    where (p_branch_code is null or a.branch_code = p_branch_code)
      and (p_atm_number is null or a.atm_number = p_atm_number or a.term_id = p_atm_number)
      and (p_atm_type is null or a.type_code = p_atm_type);
  p_total_pages := ceil(v_count / v_size);
  open p_output for
    select a.atm_number, a.term_id, a.branch_code, b.en_branch, a.type_code, t.type_name, a.atm_group, g.group_name,
      a.overage_acct_number, a.shortage_acct_number, a.cash_acct_number,
      a.overage_dep_acct_number, a.shortage_dep_acct_number, a.cash_dep_acct_number,
      a.status, a.modified_by, to_char(a.modify_date, 'DD-MM-YYYY HH24:MI') as modify_date
    from atm_data_table a
      left join branch_info b on b.branch_code = a.branch_code
      left join atm_types t on t.type_code = a.type_code
      left join atm_group_tbl g on g.gid = a.atm_group
    where (p_branch_code is null or a.branch_code = p_branch_code)
      and (p_atm_number is null or a.atm_number = p_atm_number or a.term_id = p_atm_number)
      and (p_atm_type is null or a.type_code = p_atm_type)
    order by a.atm_number
    limit v_size offset (greatest(coalesce(p_page_num, 1), 1) - 1) * v_size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;
