-- Цены ресурсов по иерархии (012 Ais7Price: aisResourcePrice, aisPriceTreeItem) и план работ по уходу, по которому
-- считают смету (006 RegulWorks) и перерасчет стоимости работ (018 ais7ClientModuleRemont).
-- Иерархия: уровень 1 - Россия (цены уровня - ID_HIERARCHY=1, ID=0), 2 - субъект, 3 - регион, 4 - район, 5 - ИССО;
-- строки S_HIERARCHY называют таблицу уровня, ее код, наименование и поле связи с уровнем выше (поля key_f - из выборки ИССО).

create table if not exists s_subject (
  c_subject integer primary key,
  n_subject varchar(255) not null
);
comment on table s_subject is 'Субъекты';
comment on column s_subject.c_subject is 'Код субъекта';
comment on column s_subject.n_subject is 'Наименование субъекта';

alter table s_region add column if not exists c_subject integer references s_subject;
comment on column s_region.c_subject is 'Субъект';


create table if not exists s_hierarchy (
  id integer primary key,
  t_name varchar(50),
  key_f varchar(50),
  name_f varchar(50),
  my_f varchar(50)
);
comment on table s_hierarchy is 'Уровни иерархии цен';
comment on column s_hierarchy.id is 'Уровень';
comment on column s_hierarchy.t_name is 'Таблица уровня';
comment on column s_hierarchy.key_f is 'Поле кода';
comment on column s_hierarchy.name_f is 'Поле наименования';
comment on column s_hierarchy.my_f is 'Поле связи с уровнем выше';

create table if not exists s_res (
  c_res integer primary key,
  n_res varchar(255) not null,
  kod varchar(50),
  param numeric(10,3)
);
comment on table s_res is 'Ресурсы';
comment on column s_res.c_res is 'Код ресурса';
comment on column s_res.n_res is 'Наименование ресурса';
comment on column s_res.kod is 'Шифр ресурса';
comment on column s_res.param is 'Параметр (доля работы машиниста / единица материала)';

alter table s_rem add column if not exists c_typrem smallint;
alter table s_rem add column if not exists ind_value numeric(12,3) default 1;
alter table s_rem add column if not exists shifr varchar(50);
comment on column s_rem.c_typrem is 'Вид работ';
comment on column s_rem.ind_value is 'Объем, на который даны ресурсы';
comment on column s_rem.shifr is 'Обоснование';

create table if not exists s_rem_volume (
  c_rem integer not null references s_rem,
  c_res integer not null references s_res,
  vol numeric(12,3) not null,
  primary key (c_rem, c_res)
);
comment on table s_rem_volume is 'Ресурсы работ';
comment on column s_rem_volume.c_rem is 'Работа';
comment on column s_rem_volume.c_res is 'Ресурс';
comment on column s_rem_volume.vol is 'Расход ресурса';

create table if not exists s_res_price (
  c_database integer not null references sys_database,
  id_hierarchy integer not null,
  id integer not null,
  c_res integer not null references s_res,
  date_nd timestamp not null,
  date_kd timestamp,
  price1 numeric(14,2),
  price2 numeric(14,2),
  primary key (c_database, id_hierarchy, id, c_res, date_nd)
);
comment on table s_res_price is 'Цены ресурсов';
comment on column s_res_price.c_database is 'База данных';
comment on column s_res_price.id_hierarchy is 'Уровень иерархии';
comment on column s_res_price.id is 'Код узла уровня';
comment on column s_res_price.c_res is 'Ресурс';
comment on column s_res_price.date_nd is 'Действует с';
comment on column s_res_price.date_kd is 'Действует по';
comment on column s_res_price.price1 is 'Цена';
comment on column s_res_price.price2 is 'Оплата машиниста';

create table if not exists s_res_k (
  c_database integer not null references sys_database,
  id_hierarchy integer not null,
  id integer not null,
  date_nd date not null,
  date_kd date,
  k numeric(10,4) not null,
  primary key (c_database, id_hierarchy, id, date_nd)
);
comment on table s_res_k is 'Коэффициенты цен';
comment on column s_res_k.c_database is 'База данных';
comment on column s_res_k.id_hierarchy is 'Уровень иерархии';
comment on column s_res_k.id is 'Код узла уровня';
comment on column s_res_k.date_nd is 'Действует с';
comment on column s_res_k.date_kd is 'Действует по';
comment on column s_res_k.k is 'Коэффициент';

create table if not exists s_nakrutka (
  c_nakrutka smallint primary key,
  c_database integer not null references sys_database,
  n_nakrutka varchar(255) not null,
  nakl_l varchar(500), nakl_z varchar(500),
  prib_l varchar(500), prib_z varchar(500),
  main varchar(500),
  k_l numeric(10,4), k_z numeric(10,4),
  nds smallint,
  transport numeric(10,4)
);
comment on table s_nakrutka is 'Схемы накладных расходов';
comment on column s_nakrutka.c_nakrutka is 'Код схемы';
comment on column s_nakrutka.c_database is 'База данных';
comment on column s_nakrutka.n_nakrutka is 'Наименование схемы';
comment on column s_nakrutka.nakl_l is 'Накладные расходы (лето)';
comment on column s_nakrutka.nakl_z is 'Накладные расходы (зима)';
comment on column s_nakrutka.prib_l is 'Сметная прибыль (лето)';
comment on column s_nakrutka.prib_z is 'Сметная прибыль (зима)';
comment on column s_nakrutka.main is 'Стоимость работы';
comment on column s_nakrutka.k_l is 'Коэффициент (лето)';
comment on column s_nakrutka.k_z is 'Коэффициент (зима)';
comment on column s_nakrutka.nds is 'НДС, %';
comment on column s_nakrutka.transport is 'Транспортные расходы, %';

create table if not exists s_nakrutka_data (
  c_database integer not null references sys_database,
  id_hierarchy integer not null,
  id integer not null,
  date_nd date not null,
  date_kd date,
  c_nakrutka smallint not null references s_nakrutka,
  primary key (c_database, id_hierarchy, id, date_nd)
);
comment on table s_nakrutka_data is 'Схемы накладных расходов узлов иерархии';
comment on column s_nakrutka_data.c_database is 'База данных';
comment on column s_nakrutka_data.id_hierarchy is 'Уровень иерархии';
comment on column s_nakrutka_data.id is 'Код узла уровня';
comment on column s_nakrutka_data.date_nd is 'Действует с';
comment on column s_nakrutka_data.date_kd is 'Действует по';
comment on column s_nakrutka_data.c_nakrutka is 'Схема';

-- циклы работ: узел - по уровню узла (aisPriceTreeItem.cycleRows: id_hierarchy = NodeLevel, корень - 0), isso_cat - aisCycleCategory
create table if not exists s_rem_cycle_ex (
  c_database integer not null references sys_database,
  id_hierarchy integer not null,
  id integer not null,
  c_gr_constr integer not null references s_gr_constr,
  c_rem integer not null references s_rem,
  isso_cat integer not null,
  date_nd date not null,
  date_kd date,
  n1 smallint, n2 smallint, n3 smallint, n4 smallint, n5 smallint, n6 smallint,
  n7 smallint, n8 smallint, n9 smallint, n10 smallint, n11 smallint, n12 smallint,
  primary key (c_database, id_hierarchy, id, c_gr_constr, c_rem, isso_cat, date_nd)
);
comment on table s_rem_cycle_ex is 'Циклы работ по уходу';
comment on column s_rem_cycle_ex.c_database is 'База данных';
comment on column s_rem_cycle_ex.id_hierarchy is 'Уровень иерархии';
comment on column s_rem_cycle_ex.id is 'Код узла уровня';
comment on column s_rem_cycle_ex.c_gr_constr is 'Группа конструкций';
comment on column s_rem_cycle_ex.c_rem is 'Работа';
comment on column s_rem_cycle_ex.isso_cat is 'Категория';
comment on column s_rem_cycle_ex.date_nd is 'Действует с';
comment on column s_rem_cycle_ex.date_kd is 'Действует по';
comment on column s_rem_cycle_ex.n1 is 'Январь';
comment on column s_rem_cycle_ex.n2 is 'Февраль';
comment on column s_rem_cycle_ex.n3 is 'Март';
comment on column s_rem_cycle_ex.n4 is 'Апрель';
comment on column s_rem_cycle_ex.n5 is 'Май';
comment on column s_rem_cycle_ex.n6 is 'Июнь';
comment on column s_rem_cycle_ex.n7 is 'Июль';
comment on column s_rem_cycle_ex.n8 is 'Август';
comment on column s_rem_cycle_ex.n9 is 'Сентябрь';
comment on column s_rem_cycle_ex.n10 is 'Октябрь';
comment on column s_rem_cycle_ex.n11 is 'Ноябрь';
comment on column s_rem_cycle_ex.n12 is 'Декабрь';

create table if not exists s_zona_map (
  c_database integer not null references sys_database,
  id_hierarchy integer not null,
  id integer not null,
  date_nd date not null,
  c_zona uuid not null,
  primary key (c_database, id_hierarchy, id, date_nd)
);
comment on table s_zona_map is 'Зоны индексов цен узлов иерархии';
comment on column s_zona_map.c_database is 'База данных';
comment on column s_zona_map.id_hierarchy is 'Уровень иерархии';
comment on column s_zona_map.id is 'Код узла уровня';
comment on column s_zona_map.date_nd is 'Действует с';
comment on column s_zona_map.c_zona is 'Зона';

-- план работ по уходу за сооружением: n1..n12 - число циклов по месяцам, p1..p10 - стоимость (ais7PriceFormulaValue)
create table if not exists i_rem_plan (
  c_isso integer not null references i_isso,
  c_rem integer not null references s_rem,
  vol numeric(12,3),
  enabled boolean default true,
  n1 smallint, n2 smallint, n3 smallint, n4 smallint, n5 smallint, n6 smallint,
  n7 smallint, n8 smallint, n9 smallint, n10 smallint, n11 smallint, n12 smallint,
  p1 numeric(14,3), p2 numeric(14,3), p3 numeric(14,3), p4 numeric(14,3), p5 numeric(14,3),
  p6 numeric(14,3), p7 numeric(14,3), p8 numeric(14,3), p9 numeric(14,3), p10 numeric(14,3),
  primary key (c_isso, c_rem)
);
comment on table i_rem_plan is 'План работ по уходу';
comment on column i_rem_plan.c_isso is 'Код ИССО';
comment on column i_rem_plan.c_rem is 'Работа';
comment on column i_rem_plan.vol is 'Объем';
comment on column i_rem_plan.enabled is 'Выполняется';
comment on column i_rem_plan.n1 is 'Январь';
comment on column i_rem_plan.n2 is 'Февраль';
comment on column i_rem_plan.n3 is 'Март';
comment on column i_rem_plan.n4 is 'Апрель';
comment on column i_rem_plan.n5 is 'Май';
comment on column i_rem_plan.n6 is 'Июнь';
comment on column i_rem_plan.n7 is 'Июль';
comment on column i_rem_plan.n8 is 'Август';
comment on column i_rem_plan.n9 is 'Сентябрь';
comment on column i_rem_plan.n10 is 'Октябрь';
comment on column i_rem_plan.n11 is 'Ноябрь';
comment on column i_rem_plan.n12 is 'Декабрь';
comment on column i_rem_plan.p1 is 'Зарплата рабочих';
comment on column i_rem_plan.p2 is 'Зарплата машинистов';
comment on column i_rem_plan.p3 is 'Стоимость материалов';
comment on column i_rem_plan.p4 is 'Стоимость механизмов';
comment on column i_rem_plan.p5 is 'Резерв';
comment on column i_rem_plan.p6 is 'Накладные расходы';
comment on column i_rem_plan.p7 is 'Сметная прибыль';
comment on column i_rem_plan.p8 is 'НДС';
comment on column i_rem_plan.p9 is 'Транспортные расходы';
comment on column i_rem_plan.p10 is 'Стоимость';

insert into s_gr_constr (c_gr_constr, n_gr_constr, text, parent_group, item_type, life, is_constr) values
  (2101, 'i_rem_plan', 'План работ по уходу', null, 0, false, false);

-- Тестовые данные (придуманы для проверки)
insert into s_subject values (1, 'Тестовый федеральный округ');
update s_region set c_subject = 1;

insert into s_hierarchy values
  (1, null, null, null, null),
  (2, 's_subject', 'c_subject', 'n_subject', null),
  (3, 's_region', 'c_obl', 'n_obl', 'c_subject'),
  (4, 's_ra', 'kra', 'nra', 'c_obl'),
  (5, 'i_isso', 'c_isso', 'name_isso', 'kra');

insert into s_res values
  (1001, 'Рабочий 3 разряда', '1-3', null),
  (2001, 'Автогидроподъемник', '2-1', 0.5),
  (4001, 'Мастика герметизирующая', '4-1', 1);

insert into s_rem (c_rem, n_rem, ind_unit, c_typrem, ind_value, shifr) values
  (501, 'Очистка деформационных швов', 1, 5, 10, 'НС-1');

insert into s_rem_volume values
  (501, 1001, 2), (501, 2001, 0.5), (501, 4001, 3);

-- цены России, коэффициент 1,2 у региона 1, своя цена мастики у района 1
insert into s_res_price values
  (1, 1, 0, 1001, '2024-01-01', null, 100, null),
  (1, 1, 0, 2001, '2024-01-01', null, 1000, 300),
  (1, 1, 0, 4001, '2024-01-01', '2024-06-01', 40, null),
  (1, 1, 0, 4001, '2024-06-01', null, 50, null),
  (1, 4, 1, 4001, '2024-01-01', null, 60, null);
insert into s_res_k values (1, 3, 1, '2024-01-01', null, 1.2);

insert into s_nakrutka values
  (1, 1, 'Схема по умолчанию', '(ЗпРаб+ЗпМаш)*0.9', '(ЗпРаб+ЗпМаш)*0.95', '(ЗпРаб+ЗпМаш)*0.5', '(ЗпРаб+ЗпМаш)*0.55',
   '(ЗпРаб+ЗпМаш+СтМат+СтМех+Накл+Приб)*Ксл', 1, 1.1, 20, 0);
insert into s_nakrutka_data values (1, 1, 0, '2024-01-01', null, 1);

insert into s_rem_cycle_ex (c_database, id_hierarchy, id, c_gr_constr, c_rem, isso_cat, date_nd, n5, n9) values
  (1, 0, 0, 1, 501, 1, '2024-01-01', 1, 1);

insert into i_rem_plan (c_isso, c_rem, vol, enabled, n5, n9, p1, p2, p3, p4, p6, p7, p8, p9, p10) values
  (1, 501, 20, true, 1, 1, 960, 360, 720, 1680, 1188, 660, 1113.6, 0, 6681.6);
-- перерасчет стоимости (ais7ClientModuleRemont.UpdatePrice) читает признак "в населенном пункте" (rast = 0)
update i_isso set rast = 0 where c_isso = 1;
