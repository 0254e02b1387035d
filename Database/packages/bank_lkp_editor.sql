create schema if not exists bank_lkp_editor;

-- a card BIN of a bank
create or replace function bank_lkp_editor.add_bank_bin(p_current_uid numeric, p_bank_code varchar, p_bin varchar, p_lang varchar,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
begin
  p_res_code := 1; p_res_type := 'E';
  if trim(p_bin) !~ '^[0-9]{6,11}$' then p_res_msg := 'The BIN must be 6 to 11 digits'; return; end if;
  if exists (select 1 from bank_bins where bin = trim(p_bin)) then
    p_res_msg := 'BIN ' || trim(p_bin) || ' is already defined for bank ' || (select bank_code from bank_bins where bin = trim(p_bin));
    return;
  end if;
  insert into bank_bins (bank_code, bin, created_by) values (trim(p_bank_code), trim(p_bin), p_current_uid);
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;
