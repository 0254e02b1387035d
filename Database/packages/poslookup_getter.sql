create schema if not exists poslookup_getter;

create or replace function poslookup_getter.get_banc_repl_status(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select status_code, status_desc from banc_repl_status order by status_code;
end $$;
