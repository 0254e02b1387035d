create schema if not exists atm_group_editor;

-- the ATM groups (p_gid null: all), each cassette's currency letters (cassN_curr), number (cassN_curr_value)
-- and denomination (cassN_value)
create or replace function atm_group_editor.get_atm_groups(p_current_uid numeric, p_gid numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for
    select g.gid, g.group_name,
      c1.curr_name as cass1_curr, g.cass1_curr as cass1_curr_value, g.cass1_value,
      c2.curr_name as cass2_curr, g.cass2_curr as cass2_curr_value, g.cass2_value,
      c3.curr_name as cass3_curr, g.cass3_curr as cass3_curr_value, g.cass3_value,
      c4.curr_name as cass4_curr, g.cass4_curr as cass4_curr_value, g.cass4_value,
      c5.curr_name as cass5_curr, g.cass5_curr as cass5_curr_value, g.cass5_value,
      c6.curr_name as cass6_curr, g.cass6_curr as cass6_curr_value, g.cass6_value,
      g.status, g.app_status,
      case g.app_status when 0 then 'Pending Approval' else 'Approved' end as app_status_desc
    from atm_group_tbl g
      left join currency_lkp c1 on c1.curr_code = g.cass1_curr
      left join currency_lkp c2 on c2.curr_code = g.cass2_curr
      left join currency_lkp c3 on c3.curr_code = g.cass3_curr
      left join currency_lkp c4 on c4.curr_code = g.cass4_curr
      left join currency_lkp c5 on c5.curr_code = g.cass5_curr
      left join currency_lkp c6 on c6.curr_code = g.cass6_curr
    where p_gid is null or g.gid = p_gid
    order by g.gid;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;
