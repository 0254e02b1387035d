create schema if not exists cs_settl_info_editor;

-- the products of a card scheme (its channel code); 0: every settlement product
create or replace function cs_settl_info_editor.get_product_lookup(p_cs_rc_code numeric, out p_output_cur refcursor)
language plpgsql as $$
begin
  open p_output_cur for select product_id, product_name from cs_products
    where billing = 'N' and (coalesce(p_cs_rc_code, 0) = 0 or rc_code = p_cs_rc_code) order by product_id;
end $$;

create or replace function cs_settl_info_editor.get_csbill_product_lookup(out p_output_prd refcursor)
language plpgsql as $$
begin
  open p_output_prd for select product_id, product_name from cs_products where billing = 'Y' order by product_id;
end $$;

-- issue 10: the settlement products of a card-scheme channel
create or replace function cs_settl_info_editor.get_cs_channel_products(p_channel varchar, out p_output refcursor)
language plpgsql as $$
begin
  open p_output for select product_id, product_name from cs_products
    where billing = 'N' and rc_code::varchar = p_channel order by product_id;
end $$;
