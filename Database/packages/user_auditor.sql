create schema if not exists user_auditor;

create or replace function user_auditor.log_login_violation(p_user_id varchar, p_ip_address varchar) returns void
language plpgsql as $$
begin
  insert into login_violations (user_id, ip_address) values (p_user_id, p_ip_address);
end $$;
