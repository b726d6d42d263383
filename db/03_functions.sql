-- Функции, которые вызывает код сервера и слоя БД.

-- Имя таблицы группы: v_xxx -> i_xxx (s_gr_constr хранит имена представлений).
create function vtoi(objname text) returns text language sql immutable as $$
  select lower(regexp_replace(objname, '^v_', 'i_', 'i'))
$$;

-- Код объекта (таблицы, представления или функции) по имени или null, если его нет.
create function object_id(objname text) returns oid language sql stable as $$
  select coalesce(to_regclass(objname)::oid,
                  (select min(oid) from pg_proc where proname = lower(objname)))
$$;

-- Группа конструкций ИССО (по его типу).
create function issogrconstr(cisso integer) returns integer language sql stable as $$
  select s_typisso.c_gr_constr from i_isso join s_typisso using (c_typisso) where c_isso = cisso
$$;

-- Описание ИССО: тип, наименование, местоположение км+м.
create function issodescr(cisso integer) returns text language sql stable as $$
  select concat_ws(' ', s_typisso.n_typisso, i_isso.name_isso,
                   'км ' || (i_isso.w_isso >> 16) || '+' || lpad((i_isso.w_isso & 65535)::text, 3, '0'))
  from i_isso left join s_typisso using (c_typisso) where c_isso = cisso
$$;

-- Описание ИССО для пользователя: описание и дорога.
create function issodescruser(cisso integer) returns text language sql stable as $$
  select concat_ws(', ', issodescr(c_isso), s_dor.n_dor)
  from i_isso left join s_dor using (c_dor) where c_isso = cisso
$$;

-- Строки v_isso для ИССО, отобранных условием на i_isso (null - все).
create function fn_isso(filterstring text) returns setof v_isso language plpgsql stable as $$
begin
  return query execute 'select * from v_isso where c_isso in (select c_isso from i_isso where '
    || coalesce(filterstring, '1=1') || ')';
end
$$;

-- То же в пределах одной базы данных.
create function fn_isso_ex(cdatabase integer, filterstring text) returns setof v_isso language sql stable as $$
  select * from fn_isso(filterstring) where c_database = cdatabase
$$;

-- Сложение строк, как в MS SQL (null дает null): наименование параметра расчета (022 aisDataTableDriver_S_CLCPARAM).
create operator + (leftarg = text, rightarg = text, function = textcat);
