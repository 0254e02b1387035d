create schema if not exists sec_module_core;

-- The functions (controls) of a page.
create or replace function sec_module_core.get_page_functions(p_pid numeric, out p_page_fns refcursor)
language plpgsql as $$
begin
  open p_page_fns for
    select fid, fn_name || ' (' || control_name || ')' as fn_name, control_name from sec_page_functions where pid = p_pid order by fid;
end $$;
