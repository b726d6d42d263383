-- Ремонты и содержание сооружения в карточке (018): план работ по уходу (I_REM_PLAN из 21_price_tree) и его
-- выполнение, ремонтные работы (I_REMONT из 14_card), сведения о ремонтах (V_REM), справочники работ; цены работ
-- по индексам (012 aisIPRem) для базы, где стоимость считается по индексам (aisRemWorkPriceCalculate: база 30).

create table if not exists s_typrem (
  c_typrem smallint primary key,
  n_typrem varchar(255) not null
);
comment on table s_typrem is 'Виды работ';
comment on column s_typrem.c_typrem is 'Код вида работ';
comment on column s_typrem.n_typrem is 'Вид работ';

alter table s_rem add column if not exists ind_comment varchar(500);
comment on column s_rem.ind_comment is 'Примечание к объему';

-- состав работы (панель "Данные о составе ресурсов и работы" плана)
create table if not exists s_rem_part (
  c_rem integer not null references s_rem,
  n smallint not null,
  n_part varchar(500) not null,
  primary key (c_rem, n)
);
comment on table s_rem_part is 'Состав работ';
comment on column s_rem_part.c_rem is 'Работа';
comment on column s_rem_part.n is 'Номер';
comment on column s_rem_part.n_part is 'Операция';

-- работы по конструкциям: main_f - работа для сооружения этого типа (рекомендуемые работы, проверка плана)
create table if not exists s_rem_constr (
  c_rem integer not null references s_rem,
  c_gr_constr integer not null references s_gr_constr,
  main_f boolean not null default false,
  primary key (c_rem, c_gr_constr)
);
comment on table s_rem_constr is 'Работы по конструкциям';
comment on column s_rem_constr.c_rem is 'Работа';
comment on column s_rem_constr.c_gr_constr is 'Группа конструкций';
comment on column s_rem_constr.main_f is 'Работа для сооружения';

-- порядок работы в перечнях (план работ по уходу); справочник работ, доступный базе данных: отдельного перечня работ по
-- базам в схеме нет - базе доступны все работы S_REM (то же определение, что у мастера дефекта)
alter table s_rem add column if not exists ord integer;
comment on column s_rem.ord is 'Порядок в перечне';
update s_rem set ord = c_rem where ord is null;
create or replace function fn_s_rem(c_database integer) returns setof s_rem language sql stable as $$
  select * from s_rem
$$;

-- цикличность работы на сооружении: строка циклов базы сооружения для его группы конструкций (самого нижнего уровня иерархии)
create or replace function fn_GetRemCycle(p_isso integer, p_rem integer)
  returns table (n1 smallint, n2 smallint, n3 smallint, n4 smallint, n5 smallint, n6 smallint,
                 n7 smallint, n8 smallint, n9 smallint, n10 smallint, n11 smallint, n12 smallint)
  language sql stable as $$
  select c.n1, c.n2, c.n3, c.n4, c.n5, c.n6, c.n7, c.n8, c.n9, c.n10, c.n11, c.n12
  from s_rem_cycle_ex c join i_isso on i_isso.c_isso = p_isso
  where c.c_database = i_isso.c_database and c.c_gr_constr = issoGrConstr(p_isso) and c.c_rem = p_rem and c.date_kd is null
  order by c.id_hierarchy desc, c.date_nd desc
  limit 1
$$;

-- выполнение плана содержания (записи обходов: период, исполнитель, оценки работ)
create table if not exists i_rem_plan_exec (
  c_isso integer not null references i_isso,
  period date not null,
  performer integer,
  latitude double precision,
  longitude double precision,
  primary key (c_isso, period)
);
comment on table i_rem_plan_exec is 'Выполнение плана содержания';
comment on column i_rem_plan_exec.c_isso is 'Код ИССО';
comment on column i_rem_plan_exec.period is 'Период';
comment on column i_rem_plan_exec.performer is 'Исполнитель';
comment on column i_rem_plan_exec.latitude is 'Широта';
comment on column i_rem_plan_exec.longitude is 'Долгота';

create table if not exists i_rem_plan_items (
  c_isso integer not null references i_isso,
  period date not null,
  c_rem integer not null references s_rem,
  rating smallint,
  comments varchar(2000),
  photo bytea,
  primary key (c_isso, period, c_rem)
);
comment on table i_rem_plan_items is 'Оценки выполнения работ по уходу';
comment on column i_rem_plan_items.c_isso is 'Код ИССО';
comment on column i_rem_plan_items.period is 'Период';
comment on column i_rem_plan_items.c_rem is 'Работа';
comment on column i_rem_plan_items.rating is 'Оценка невыполнения, %';
comment on column i_rem_plan_items.comments is 'Комментарий';
comment on column i_rem_plan_items.photo is 'Фотография';

-- кто и когда изменил дефект, фотографии дефектов (I_DEFECT.muser/mdate, I_FOTO_DEF): db/25_card_jobs.sql

-- дата назначения ремонтной работы (раздел "Ремонтные работы")
alter table i_remont add column if not exists date date;
comment on column i_remont.date is 'Дата назначения';

-- сведения о проведенных ремонтах: введенные в карточке (I_REM) и полученные заявками (I_REM2 с этапами I_REM2_ITEMS)
create table if not exists i_rem (
  c_isso integer not null references i_isso,
  n smallint not null,
  datar smallint,
  c_typrem smallint references s_typrem,
  remont varchar(2000),
  c_orgpror integer references s_sorg,
  c_orgrem integer references s_sorg,
  primary key (c_isso, n)
);
comment on table i_rem is 'Сведения о ремонтах';
comment on column i_rem.c_isso is 'Код ИССО';
comment on column i_rem.n is 'Номер';
comment on column i_rem.datar is 'Год ремонта';
comment on column i_rem.c_typrem is 'Вид работ';
comment on column i_rem.remont is 'Описание работ';
comment on column i_rem.c_orgpror is 'Проектная организация';
comment on column i_rem.c_orgrem is 'Организация, выполнившая ремонт';

create table if not exists i_rem2 (
  c_isso integer not null references i_isso,
  id integer not null,
  n smallint not null,
  datar smallint,
  c_typrem smallint references s_typrem,
  remont varchar(2000),
  c_orgpror integer references s_sorg,
  c_orgrem integer references s_sorg,
  primary key (c_isso, id)
);
comment on table i_rem2 is 'Сведения о ремонтах по заявкам';
comment on column i_rem2.c_isso is 'Код ИССО';
comment on column i_rem2.id is 'Код заявки';
comment on column i_rem2.n is 'Номер';
comment on column i_rem2.datar is 'Год ремонта';
comment on column i_rem2.c_typrem is 'Вид работ';
comment on column i_rem2.remont is 'Описание работ';
comment on column i_rem2.c_orgpror is 'Проектная организация';
comment on column i_rem2.c_orgrem is 'Организация, выполнившая ремонт';

create table if not exists i_rem2_items (
  c_isso integer not null, -- сооружение - через заявку (ниже): в дереве карточки этапы стоят только под ней
  id integer not null,
  n smallint not null,
  date_begin date,
  date_end date,
  description varchar(2000),
  primary key (c_isso, id, n),
  foreign key (c_isso, id) references i_rem2
);
comment on table i_rem2_items is 'Этапы ремонтов по заявкам';
comment on column i_rem2_items.c_isso is 'Код ИССО';
comment on column i_rem2_items.id is 'Код заявки';
comment on column i_rem2_items.n is 'Номер этапа';
comment on column i_rem2_items.date_begin is 'Начало';
comment on column i_rem2_items.date_end is 'Окончание';
comment on column i_rem2_items.description is 'Описание';

create or replace view v_rem as
  select c_isso, n, datar, c_typrem, remont, c_orgpror, c_orgrem, 'I_REM'::varchar(10) as source from i_rem
  union all
  select c_isso, n, datar, c_typrem, remont, c_orgpror, c_orgrem, 'I_REM2'::varchar(10) from i_rem2;
comment on view v_rem is 'Сведения о ремонтах';
comment on column v_rem.c_isso is 'Код ИССО';
comment on column v_rem.n is 'Номер';
comment on column v_rem.datar is 'Год ремонта';
comment on column v_rem.c_typrem is 'Вид работ';
comment on column v_rem.remont is 'Описание работ';
comment on column v_rem.c_orgpror is 'Проектная организация';
comment on column v_rem.c_orgrem is 'Организация, выполнившая ремонт';
comment on column v_rem.source is 'Источник';

-- цены работ по индексам (012 aisIPRem): цена работы зоны на год и индексы дефляции по годам (общие и зоны)
create table if not exists s_rem_index_price (
  c_rem integer not null references s_rem,
  c_zona uuid not null,
  price_year integer not null,
  price_value numeric(14,2),
  primary key (c_rem, c_zona, price_year)
);
comment on table s_rem_index_price is 'Цены работ по зонам';
comment on column s_rem_index_price.c_rem is 'Работа';
comment on column s_rem_index_price.c_zona is 'Зона';
comment on column s_rem_index_price.price_year is 'Год цены';
comment on column s_rem_index_price.price_value is 'Цена единицы объема';

create table if not exists s_index_global (
  index_year integer primary key,
  index_value numeric(10,4) not null
);
comment on table s_index_global is 'Индексы дефляции';
comment on column s_index_global.index_year is 'Год';
comment on column s_index_global.index_value is 'Индекс';

create table if not exists s_index_zona (
  index_year integer not null references s_index_global,
  c_zona uuid not null,
  index_value numeric(10,4) not null,
  primary key (index_year, c_zona)
);
comment on table s_index_zona is 'Индексы дефляции зон';
comment on column s_index_zona.index_year is 'Год';
comment on column s_index_zona.c_zona is 'Зона';
comment on column s_index_zona.index_value is 'Индекс';

insert into s_gr_constr (c_gr_constr, n_gr_constr, text, parent_group, item_type, life, is_constr) values
  (2701, 'i_rem_plan_exec', 'Выполнение плана содержания', null, 0, false, false),
  (2702, 'i_rem_plan_items', 'Оценки выполнения работ по уходу', null, 0, false, false),
  (2703, 'i_rem', 'Сведения о ремонтах', null, 0, false, false),
  (2704, 'i_rem2', 'Сведения о ремонтах по заявкам', null, 0, false, false),
  (2705, 'i_rem2_items', 'Этапы ремонтов по заявкам', null, 0, false, false);

-- Тестовые данные (придуманы для проверки): база 30 считает стоимость работ по индексам; ее мост 2700 с планом
-- содержания и ремонтными работами (работа 502 - без цикла в плане, ее стоимость считает перерасчет)
insert into s_typrem values (5, 'работы по уходу'), (7, 'работы по содержанию АДП'), (25, 'ремонт');
update s_rem set c_typrem = 25 where c_rem = 1; -- работа дефекта моста 1 (db/11) - ремонт, из которого берет работу раздел дефектов (018)
insert into s_rem_part values (501, 1, 'Очистка швов от грязи'), (501, 2, 'Вывоз мусора');
insert into s_rem_constr values (501, 1, true);

insert into sys_database (c_database, n_database) values (30, 'Тестовая база 30 (цены по индексам)');
insert into s_gr_constr (c_gr_constr, n_gr_constr, text, parent_group, item_type, life, is_constr) values
  (2700, null, 'Мост (содержание)', null, 0, false, false);
insert into s_cnct (c_nmd1, c_nmd2, cnct) values (2700, 10, 1), (2700, 2101, 0), (2700, 1401, 0), (2700, 2701, 0);
insert into s_typisso (c_typisso, n_typisso, c_gr_constr) values (2700, 'Мост (содержание)', 2700);
insert into i_isso (c_isso, c_database, c_typisso, name_isso, c_dor, w_isso, kra, upr, rast) values
  (2700, 30, 2700, 'содержание: мост через р. Сметную', 1, 3 * 65536 + 500, 2, 1, 5);

insert into s_rem (c_rem, n_rem, ind_unit, c_typrem, ind_value, shifr, ord) values
  (502, 'Очистка водоотводных трубок', 1, 5, 1, 'НС-2', 502);
insert into s_rem_cycle_ex (c_database, id_hierarchy, id, c_gr_constr, c_rem, isso_cat, date_nd, n4, n7, n10) values
  (30, 0, 0, 2700, 502, 1, '2024-01-01', 1, 1, 1);
insert into s_zona_map values (30, 1, 0, '2024-01-01', 'b1a2c3d4-0000-4000-8000-000000000030');
insert into s_rem_index_price values (502, 'b1a2c3d4-0000-4000-8000-000000000030', 2024, 150);
insert into s_index_global select y, 1.05 from generate_series(2025, 2040) y;
insert into s_index_zona values (2025, 'b1a2c3d4-0000-4000-8000-000000000030', 1.1);

insert into i_rem_plan_exec (c_isso, period, performer) values (2700, '2025-04-15', 1);
