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

-- the requests, one row per change id: type, page, maker, checker, status (pending while a row of it is pending)
create or replace function maker_checker_editor.get_maker_checker_master(p_current_uid numeric, p_chg_id numeric,
  p_page_id numeric, p_chg_type numeric, p_chg_status numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for
    with r as (
      select m.chg_id, min(m.chg_type) as chg_type, min(m.page_id) as page_id, min(m.table_name) as table_name,
             min(m.maker_id) as maker_id, min(m.made_on_date) as made_on_date, max(m.checker_id) as checker_id,
             max(m.checked_on_date) as checked_on_date, min(m.changed_rec_id) as changed_rec_id,
             case when bool_or(m.chg_status = 0) then 0 when bool_or(m.chg_status = 1) then 1 else 2 end as chg_status
        from maker_checker m group by m.chg_id)
    select r.chg_id, t.chg_type_desc, p.name_en as page_name, r.page_id, mk.user_name as maker_name,
           to_char(r.made_on_date, 'DD-MM-YYYY HH24:MI') as made_on, ck.user_name as checker_name,
           to_char(r.checked_on_date, 'DD-MM-YYYY HH24:MI') as checked_on, r.chg_type, s.chg_status_desc, r.chg_status,
           r.table_name, r.changed_rec_id
      from r
      left join maker_checker_chg_types t on t.chg_type = r.chg_type
      left join maker_checker_chg_status s on s.chg_status = r.chg_status
      left join pages p on p.pid = r.page_id
      left join sec_users mk on mk.uid = r.maker_id
      left join sec_users ck on ck.uid = r.checker_id
     where (p_chg_id is null or r.chg_id = p_chg_id)
       and (p_page_id is null or r.page_id = p_page_id)
       and (p_chg_type is null or r.chg_type = p_chg_type)
       and (p_chg_status is null or r.chg_status = p_chg_status)
     order by r.chg_id desc;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- the changed columns of a request: old and new value as text and as number, the changed row, status, the page
create or replace function maker_checker_editor.get_maker_checker_detail(p_current_uid numeric, p_chg_id numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for
    select m.id, m.chg_id, m.chg_type, p.url as page_url, m.table_name, m.column_name, m.old_value, m.new_value,
           m.old_number, m.new_number, m.changed_rec_id, m.chg_status, s.chg_status_desc,
           0 as third_party_access, m.checker_notes, p.name_en as page_name
      from maker_checker m
      left join maker_checker_chg_status s on s.chg_status = m.chg_status
      left join pages p on p.pid = m.page_id
     where m.chg_id = p_chg_id
     order by m.id;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Success';
end $$;

-- the key column of a table a request changes (maker_checker_tables, else the table's primary key)
create or replace function maker_checker_editor.key_column(p_table_name varchar) returns varchar
language sql stable as $$
  select coalesce((select key_column from maker_checker_tables where table_name = lower(p_table_name)),
    (select a.attname::varchar from pg_index i join pg_attribute a on a.attrelid = i.indrelid and a.attnum = i.indkey[0]
      where i.indrelid = to_regclass(lower(p_table_name)) and i.indisprimary limit 1));
$$;

-- applies a request and marks it approved. With a table: an add inserts p_column_name (a list) = p_new_value (a list of
-- SQL values), an update sets them on the row p_changed_rec_id, a delete deletes that row (the request's own type
-- decides). Without a table: each pending changed column of the request is set on its row.
create or replace function maker_checker_editor.approve_maker_checker(p_current_uid numeric, p_chg_id numeric,
  p_table_name varchar, p_column_name varchar, p_new_value varchar, p_changed_rec_id varchar, p_chg_type numeric,
  p_checker_notes varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare
  v_type numeric; v_key varchar; v_constraint text; r record;
begin
  select chg_type into v_type from maker_checker where chg_id = p_chg_id order by id limit 1;
  if not found then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Request ' || coalesce(p_chg_id::text, '') || ' not found'; return;
  end if;
  if p_table_name is null then
    if not exists (select 1 from maker_checker where chg_id = p_chg_id and chg_status = 0) then
      if exists (select 1 from maker_checker where chg_id = p_chg_id and chg_status = 1) then
        p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Request already applied'; return;
      end if;
      p_res_code := 2; p_res_type := 'E'; p_res_msg := 'Request ' || p_chg_id || ' is no longer pending'; return;
    end if;
    for r in select * from maker_checker where chg_id = p_chg_id and chg_status = 0 order by id loop
      v_key := maker_checker_editor.key_column(r.table_name);
      if r.chg_type = 2 then
        execute format('delete from %I where %I::varchar = %L', lower(r.table_name), v_key, r.changed_rec_id);
      else
        execute format('update %I set %I = %L where %I::varchar = %L', lower(r.table_name), lower(r.column_name),
          coalesce(r.new_number::varchar, nullif(r.new_value, '')), v_key, r.changed_rec_id);
      end if;
    end loop;
  else
    if not exists (select 1 from maker_checker where chg_id = p_chg_id and chg_status = 0 and lower(table_name) = lower(p_table_name)) then
      p_res_code := 2; p_res_type := 'E'; p_res_msg := 'Request ' || p_chg_id || ' is no longer pending'; return;
    end if;
    v_key := maker_checker_editor.key_column(p_table_name);
    if v_type = 0 then
      execute format('insert into %I (%s) values (%s)', lower(p_table_name), p_column_name, p_new_value);
    elsif v_type = 2 then
      execute format('delete from %I where %I::varchar = %L', lower(p_table_name), v_key, p_changed_rec_id);
    else
      execute format('update %I set (%s) = row(%s) where %I::varchar = %L', lower(p_table_name), p_column_name, p_new_value,
        v_key, p_changed_rec_id);
    end if;
  end if;
  -- the changed rows are no longer pending with the checker
  for r in select distinct lower(table_name) as t, changed_rec_id from maker_checker
            where chg_id = p_chg_id and chg_status = 0 and chg_type = 1 and coalesce(changed_rec_id, '') <> '' loop
    if exists (select 1 from information_schema.columns where table_name = r.t and column_name = 'app_status') then
      execute format('update %I set app_status = 1 where %I::varchar = %L', r.t, maker_checker_editor.key_column(r.t), r.changed_rec_id);
    end if;
  end loop;
  update maker_checker set chg_status = 1, checker_id = p_current_uid, checked_on_date = now(), checker_notes = p_checker_notes
   where chg_id = p_chg_id and chg_status = 0 and (p_table_name is null or lower(table_name) = lower(p_table_name));
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Request approved';
exception
  when unique_violation then
    get stacked diagnostics v_constraint = constraint_name;
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Exception - ORA-00001: unique constraint (' || upper(v_constraint) || ') violated';
  when others then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Exception - ' || sqlerrm;
end $$;

-- rejects a request: all its pending changed columns are declined (a request is approved or declined whole) and the
-- changed row is released; a declined one declines again quietly, an approved one can't be declined
create or replace function maker_checker_editor.decline_maker_checker(p_current_uid numeric, p_chg_id numeric,
  p_table_name varchar, p_column_name varchar, p_old_value varchar, p_changed_rec_id varchar, p_chg_type numeric,
  p_checker_notes varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare r record;
begin
  if not exists (select 1 from maker_checker where chg_id = p_chg_id) then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Request ' || coalesce(p_chg_id::text, '') || ' not found'; return;
  end if;
  if exists (select 1 from maker_checker where chg_id = p_chg_id and chg_status = 1
              and (p_column_name is null or column_name = p_column_name)) then
    p_res_code := 2; p_res_type := 'E'; p_res_msg := 'Request ' || p_chg_id || ' is already approved'; return;
  end if;
  for r in select distinct lower(table_name) as t, changed_rec_id from maker_checker
            where chg_id = p_chg_id and chg_status = 0 and chg_type in (1, 2) and coalesce(changed_rec_id, '') <> '' loop
    if exists (select 1 from information_schema.columns where table_name = r.t and column_name = 'app_status') then
      execute format('update %I set app_status = 1 where %I::varchar = %L', r.t, maker_checker_editor.key_column(r.t), r.changed_rec_id);
    end if;
  end loop;
  update maker_checker set chg_status = 2, checker_id = p_current_uid, checked_on_date = now(), checker_notes = p_checker_notes
   where chg_id = p_chg_id and chg_status = 0;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Request rejected';
end $$;
