create schema if not exists cs_settl_info_editor;

-- issue 10: the settlement products of a card-scheme channel
create or replace function cs_settl_info_editor.get_cs_channel_products(p_channel varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select product_id, product_name from cs_products
    where billing = 'N' and rc_code::varchar = p_channel order by product_id;
end $$;
