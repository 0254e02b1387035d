create schema if not exists non_match_tran_reports;

-- the active events of every channel
create or replace function non_match_tran_reports.get_recon_events_active(out p_recon_events refcursor)
language plpgsql as $$
begin
  open p_recon_events for select re_code, re_name from recon_event where status = '1' order by re_code;
end $$;
