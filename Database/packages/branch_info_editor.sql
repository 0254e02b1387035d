create schema if not exists branch_info_editor;

-- the branches whose code starts with p_branch_code (null: all), one page of them
create or replace function branch_info_editor.get_branch_info(p_branch_code varchar, p_lang varchar, p_page_size numeric,
  p_page_num numeric, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_total_pages numeric,
  out p_output refcursor)
language plpgsql as $$
declare
  v_size numeric := greatest(coalesce(p_page_size, 10), 1);
  v_count numeric;
begin
  select count(*) into v_count from branch_info where p_branch_code is null or branch_code like p_branch_code || '%';
  p_total_pages := ceil(v_count / v_size);
  open p_output for
    select branch_code, en_branch, ar_branch from branch_info
    where p_branch_code is null or branch_code like p_branch_code || '%'
    order by branch_code
    limit v_size offset (greatest(coalesce(p_page_num, 1), 1) - 1) * v_size;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := '';
end $$;

create or replace function branch_info_editor.add_branch_info(p_current_uid numeric, p_branch_code varchar, p_en_branch varchar,
  p_ar_branch varchar, p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if coalesce(trim(p_branch_code), '') = '' or coalesce(trim(p_en_branch), '') = '' then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Please enter the branch code and its English name'; return;
  end if;
  if exists (select 1 from branch_info where branch_code = trim(p_branch_code)) then
    p_res_code := 2; p_res_type := 'E'; p_res_msg := 'This Branch already exists'; return;
  end if;
  insert into branch_info (branch_code, en_branch, ar_branch, created_by)
    values (trim(p_branch_code), trim(p_en_branch), p_ar_branch, p_current_uid);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Branch Saved';
end $$;

create or replace function branch_info_editor.update_branch_info(p_current_uid numeric, p_branch_code varchar, p_en_branch varchar,
  p_ar_branch varchar, p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if coalesce(trim(p_en_branch), '') = '' then
    p_res_code := 1; p_res_type := 'E'; p_res_msg := 'Please enter the branch English name'; return;
  end if;
  update branch_info set en_branch = trim(p_en_branch), ar_branch = p_ar_branch, modified_by = p_current_uid, modify_date = now()
    where branch_code = p_branch_code;
  if not found then
    p_res_code := 3; p_res_type := 'E'; p_res_msg := 'Branch not found'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Branch Saved';
end $$;

create or replace function branch_info_editor.delete_branch_info(p_current_uid numeric, p_branch_code varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  if exists (select 1 from atm_data_table where branch_code = p_branch_code) then
    p_res_code := 4; p_res_type := 'E'; p_res_msg := 'This Branch has ATMs and cannot be deleted'; return;
  end if;
  delete from branch_info where branch_code = p_branch_code;
  if not found then
    p_res_code := 3; p_res_type := 'E'; p_res_msg := 'Branch not found'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Branch Deleted';
end $$;
