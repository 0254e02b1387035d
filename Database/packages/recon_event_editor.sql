create schema if not exists recon_event_editor;

-- the recon events (all, or p_re_code's)
create or replace function recon_event_editor.get_recon_event(p_current_uid numeric, p_re_code numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select e.re_code, e.re_name, coalesce(t.ch_type_name, '') as ch_type_name,
      (select count(*) from recon_event_channels x where x.re_code = e.re_code) as channels
    from recon_events e left join channel_types t on t.ch_type = e.ch_type
    where p_re_code is null or e.re_code = p_re_code order by e.re_code;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

-- the channels an event reconciles
create or replace function recon_event_editor.get_event_channels(p_current_uid numeric, p_re_code numeric, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select x.rc_code, c.rc_name, x.ref_num, coalesce(u.user_name, '') as created_by,
      to_char(x.create_date, 'DD-MM-YYYY') as create_date
    from recon_event_channels x join recon_channels c on c.rc_code = x.rc_code left join sec_users u on u.uid = x.created_by
    where x.re_code = p_re_code order by x.ref_num, x.rc_code;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;

-- attaches (p_action 'A', with the side's reference number) or removes ('D') a channel of an event
create or replace function recon_event_editor.edit_event_channels(p_current_uid numeric, p_re_code numeric, p_rc_code numeric,
  p_ref_num numeric, p_action varchar, p_lang varchar, out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  p_res_code := 1; p_res_type := 'E';
  if not exists (select 1 from recon_events where re_code = p_re_code) then p_res_msg := 'Event not found'; return; end if;
  if p_action = 'A' then
    if not exists (select 1 from recon_channels where rc_code = p_rc_code) then p_res_msg := 'Channel not found'; return; end if;
    if exists (select 1 from recon_event_channels where re_code = p_re_code and rc_code = p_rc_code) then
      p_res_msg := 'The Channel is already attached to the Event'; return;
    end if;
    if exists (select 1 from recon_event_channels where re_code = p_re_code and ref_num = p_ref_num) then
      p_res_msg := 'Another Channel of the Event has this Match Reference'; return;
    end if;
    insert into recon_event_channels (re_code, rc_code, ref_num, created_by) values (p_re_code, p_rc_code, p_ref_num, p_current_uid);
  elsif p_action = 'D' then
    delete from recon_event_channels where re_code = p_re_code and rc_code = p_rc_code;
    if not found then p_res_msg := 'The Channel is not attached to the Event'; return; end if;
  else
    p_res_msg := 'Unknown action'; return;
  end if;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;
