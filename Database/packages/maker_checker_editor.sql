create schema if not exists maker_checker_editor;

-- a new change id: the rows of one request share it
create or replace function maker_checker_editor.get_chg_id(out p_chg_id numeric)
language plpgsql as $$
begin
  p_chg_id := nextval('maker_checker_seq');
end $$;

-- the latest change id of a changed row: the pending request if there is one, else the last one
create or replace function maker_checker_editor.get_max_chg_id(p_changed_rec_id varchar, out p_chg_id numeric)
language plpgsql as $$
begin
  select coalesce(max(chg_id) filter (where chg_status = 0), max(chg_id)) into p_chg_id
    from maker_checker where changed_rec_id = p_changed_rec_id;
  p_chg_id := coalesce(p_chg_id, 0);
end $$;

-- one changed column of a request; an update or delete marks the changed row pending (app_status 0)
create or replace function maker_checker_editor.add_maker_checker(
  p_current_uid numeric, p_chg_id numeric, p_chg_type numeric, p_page_id numeric, p_table_name varchar,
  p_column_name varchar, p_old_value varchar, p_new_value varchar, p_maker_id numeric, p_made_on_date timestamp,
  p_checker_id numeric, p_checked_on_date timestamp, p_changed_rec_id varchar, p_chg_status numeric,
  p_checker_notes varchar, p_old_number numeric, p_new_number numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare
  v_key varchar;
begin
  if p_chg_id is null or p_chg_type is null or p_table_name is null or p_column_name is null then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'The change request is incomplete'; return;
  end if;
  if p_chg_type in (1, 2) and exists (select 1 from maker_checker where table_name = p_table_name
       and changed_rec_id = p_changed_rec_id and chg_status = 0 and chg_id <> p_chg_id) then
    p_res_code := 2; p_res_type := 'E'; p_res_msg := 'This record already has a change pending approval'; return;
  end if;
  insert into maker_checker (chg_id, chg_type, page_id, table_name, column_name, old_value, new_value, maker_id,
      made_on_date, checker_id, checked_on_date, changed_rec_id, chg_status, checker_notes, old_number, new_number)
    values (p_chg_id, p_chg_type, p_page_id, p_table_name, p_column_name, p_old_value, p_new_value,
      coalesce(p_maker_id, p_current_uid), coalesce(p_made_on_date, now()), p_checker_id, p_checked_on_date,
      p_changed_rec_id, coalesce(p_chg_status, 0), p_checker_notes, p_old_number, p_new_number);
  if p_chg_type in (1, 2) then
    select key_column into v_key from maker_checker_tables where table_name = lower(p_table_name);
    if v_key is not null then
      execute format('update %I set app_status = 0 where %I::varchar = $1', lower(p_table_name), v_key)
        using p_changed_rec_id;
    end if;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Request saved';
end $$;
