create schema if not exists device_repository_editor;

create or replace function device_repository_editor.get_available_device_list(out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select terminal_id, terminal_id || ' - ' || coalesce(model, '') as device
    from devices where status = 'A' order by terminal_id;
end $$;
