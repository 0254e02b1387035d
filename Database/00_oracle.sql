-- What plain Oracle SQL in the code needs on PostgreSQL: the DUAL table and same-named functions.
create or replace view dual as select 'X'::varchar as dummy;
create or replace function nvl(anyelement, anyelement) returns anyelement language sql immutable as 'select coalesce($1, $2)';
