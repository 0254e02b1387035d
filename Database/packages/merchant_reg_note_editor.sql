create schema if not exists merchant_reg_note_editor;

create or replace function merchant_reg_note_editor.display_reg_notes(p_current_uid numeric, p_client_no numeric,
  p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select to_char(n.created_date, 'DD-MM-YYYY HH24:MI') as "Date", u.user_name as "User",
      n.act_name as "Action", n.note as "Note"
    from merchant_reg_notes n left join sec_users u on u.uid = n.created_by
    where n.client_number = p_client_no order by n.created_date desc, n.note_id desc;
  p_res_code := 0; p_res_type := 'I'; p_res_msg := '';
end $$;

create or replace function merchant_reg_note_editor.add_reg_note(p_current_uid numeric, p_client_no numeric,
  p_act_name varchar, p_note varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if not exists (select 1 from merchants where client_number = p_client_no) then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Merchant ' || coalesce(p_client_no::text, '') || ' not found';
    return;
  end if;
  insert into merchant_reg_notes (note_id, client_number, act_name, note, created_by)
  values (nextval('merchant_reg_notes_seq'), p_client_no, p_act_name, p_note, p_current_uid);
  p_res_code := 0; p_res_type := 'I'; p_res_msg := 'Note added';
end $$;
