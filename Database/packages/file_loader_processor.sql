create schema if not exists file_loader_processor;

-- the number of a billing file loaded for a day (P_FileName VISA_BILL_, P_FileType M, Q or QB)
create or replace function file_loader_processor.get_cs_bill_fileinfo(p_filename varchar, p_filetype varchar, p_file_date varchar,
  out p_file_number numeric)
language plpgsql as $$
begin
  select file_number into p_file_number from channels_process_log
   where file_id = p_filename || p_filetype || '_' || p_file_date and processing_status = '002'
   order by proc_time desc limit 1;
end $$;

-- the Visa quarterly breakdown (file P_File_Number) into the quarterly file's billing lines, per card type and channel,
-- when its channel totals match the quarterly file's
create or replace function file_loader_processor.fill_visabilling_qb_recs(p_file_number numeric,
  out p_res_code numeric, out p_res_type varchar, out p_res_msg varchar)
language plpgsql as $$
declare qb record; q record; t record;
begin
  p_res_code := 1; p_res_type := 'E';
  select * into qb from channels_process_log where file_number = p_file_number and file_id like 'VISA_BILL_QB_%';
  if not found then p_res_msg := 'Breakdown file not loaded'; return; end if;
  select l.*, f.status into q from channels_process_log l join cs_settl_files f on f.file_number = l.file_number
   where l.file_id = 'VISA_BILL_Q_' || qb.file_date and l.processing_status = '002';
  if not found then p_res_msg := 'Quarterly file of ' || qb.file_date || ' not loaded'; return; end if;
  if q.status = '1' then p_res_msg := 'Quarterly file ' || q.file_number || ' already settled'; return; end if;
  create temp table if not exists cs_qb_lines (card_type varchar(100), channel varchar(20), amount numeric) on commit drop;
  truncate cs_qb_lines;
  insert into cs_qb_lines
    select upper(trim(b.card_type_1)), x.channel,
           coalesce(nullif(nullif(regexp_replace(x.val, '[ ",]', '', 'g'), '-'), '')::numeric, 0)
      from cardschemes_tran_visaqbrk b
      cross join lateral (values ('ATM', b.atm_amount), ('POS', b.pos_amount), ('GENERAL', b.general_amount), ('GENERAL', b.other_amount)) x(channel, val)
     where b.file_number = p_file_number and upper(b.card_type_1) not like '%CARD%';
  for t in select c.channel, coalesce(l.amount, 0) as brk, coalesce(v.usd_amount, 0) as qtr
             from (values ('ATM'), ('POS'), ('GENERAL')) c(channel)
             left join (select channel, sum(amount) as amount from cs_qb_lines group by channel) l on l.channel = c.channel
             left join cs_visa_bill_totals v on v.file_number = q.file_number and v.channel = c.channel loop
    if t.brk <> t.qtr then
      p_res_msg := 'Breakdown ' || t.channel || ' total ' || to_char(t.brk, 'FM999,999,990.00') || ' does not match the quarterly file '
                   || to_char(t.qtr, 'FM999,999,990.00');
      return;
    end if;
  end loop;
  delete from cs_bill_records where file_number = q.file_number;
  insert into cs_bill_records (file_number, file_date, bill_type, card_type, description, channel, usd_amount)
    select q.file_number, q.file_date, 'Q', card_type, 'QUARTERLY BREAKDOWN ' || channel, channel, sum(amount)
      from cs_qb_lines group by card_type, channel having sum(amount) <> 0;
  p_res_code := 0; p_res_type := 'S'; p_res_msg := 'Successful';
end $$;
