-- Создание сооружения "как" (010 aisIssoCreationServer.NewIssoAs) выбирает таблицы групп через dbo.VtoI:
-- схема dbo с той же функцией, что и vtoi (03_functions.sql).
create schema if not exists dbo;

create function dbo.vtoi(objname text) returns text language sql immutable as $$
  select public.vtoi(objname)
$$;

-- Пустое сооружение (NewIsso) записывается с признаком временности; карточка прячет его у сооружений группы 130.
alter table i_isso add column if not exists vrem boolean;
comment on column i_isso.vrem is 'Признак временности';
