-- Список ИССО (009 ais7IssoList) и краткая форма ИССО с ведомостью дефектов (037, 027 aisIssoDefect).

create table s_typcross (
  c_typcross integer primary key,
  n_typcross varchar(255) not null
);
comment on table s_typcross is 'Типы расположения ИССО';
comment on column s_typcross.c_typcross is 'Код типа расположения';
comment on column s_typcross.n_typcross is 'Тип расположения';

create table s_issostate (
  c_issostate integer primary key,
  n_issostate varchar(255) not null,
  in_use boolean
);
comment on table s_issostate is 'Статусы ИССО';
comment on column s_issostate.c_issostate is 'Код статуса';
comment on column s_issostate.n_issostate is 'Статус';
comment on column s_issostate.in_use is 'В эксплуатации';

create table s_otc_exp (
  c_otc_exp smallint primary key,
  n_otc_exp varchar(255) not null
);
comment on table s_otc_exp is 'Оценки технического состояния';
comment on column s_otc_exp.c_otc_exp is 'Код оценки';
comment on column s_otc_exp.n_otc_exp is 'Оценка';

alter table i_isso add column god integer, add column c_typcross integer references s_typcross,
  add column c_issostate integer references s_issostate;
comment on column i_isso.god is 'Год постройки';
comment on column i_isso.c_typcross is 'Тип расположения';
comment on column i_isso.c_issostate is 'Статус';

create table s_typprep (
  c_typprep integer primary key,
  n_typprep varchar(255) not null
);
comment on table s_typprep is 'Типы препятствий';
comment on column s_typprep.c_typprep is 'Код типа препятствия';
comment on column s_typprep.n_typprep is 'Тип препятствия';

create table i_prep (
  c_isso integer not null references i_isso,
  n_prep smallint not null,
  c_typprep integer references s_typprep,
  nameprep varchar(255),
  stat_prep boolean,
  primary key (c_isso, n_prep)
);
comment on table i_prep is 'Препятствия';
comment on column i_prep.c_isso is 'Код ИССО';
comment on column i_prep.n_prep is 'Номер препятствия';
comment on column i_prep.c_typprep is 'Тип препятствия';
comment on column i_prep.nameprep is 'Наименование препятствия';
comment on column i_prep.stat_prep is 'Основное';

create table i_otc (
  c_isso integer not null references i_isso,
  n_otc smallint not null,
  data_otc date not null,
  c_otc_exp smallint references s_otc_exp,
  primary key (c_isso, n_otc)
);
comment on table i_otc is 'Оценки состояния';
comment on column i_otc.c_isso is 'Код ИССО';
comment on column i_otc.n_otc is 'Номер оценки';
comment on column i_otc.data_otc is 'Дата оценки';
comment on column i_otc.c_otc_exp is 'Оценка';

-- Оценка состояния ИССО: последняя по дате.
create function issootc(cisso integer) returns smallint language sql stable as $$
  select c_otc_exp from i_otc where c_isso = cisso order by data_otc desc limit 1
$$;

-- Надтип ИССО: группа конструкций его типа.
create function issosupertype(cisso integer) returns integer language sql stable as $$
  select issogrconstr(cisso)
$$;

-- Дерево групп конструкций (027 aisIssoDefectsTree) и состав ИССО по типам (s_cnct).
alter table s_gr_constr add column parent_group integer references s_gr_constr, add column item_type smallint,
  add column life boolean, add column is_constr boolean;
comment on column s_gr_constr.parent_group is 'Родительская группа';
comment on column s_gr_constr.item_type is 'Тип элемента дерева';
comment on column s_gr_constr.life is 'Для дефектов по сроку службы';
comment on column s_gr_constr.is_constr is 'Конструкция (есть экземпляры)';

create table s_cnct (
  c_nmd1 integer not null references s_gr_constr,
  c_nmd2 integer not null references s_gr_constr,
  cnct smallint not null,
  primary key (c_nmd1, c_nmd2)
);
comment on table s_cnct is 'Состав ИССО по группам';
comment on column s_cnct.c_nmd1 is 'Группа ИССО';
comment on column s_cnct.c_nmd2 is 'Входящая группа';
comment on column s_cnct.cnct is 'Количество (1 - одна запись)';

create table s_defect (
  c_defect integer primary key,
  n_defect varchar(500) not null
);
comment on table s_defect is 'Дефекты';
comment on column s_defect.c_defect is 'Код дефекта';
comment on column s_defect.n_defect is 'Дефект';

create table s_defparam (
  c_defparam integer primary key,
  n_defparam varchar(255) not null
);
comment on table s_defparam is 'Параметры дефектов';
comment on column s_defparam.c_defparam is 'Код параметра';
comment on column s_defparam.n_defparam is 'Параметр';

create table s_unit_dimension (
  c_unit_dimen integer primary key,
  sn_unit_dime varchar(20) not null
);
comment on table s_unit_dimension is 'Единицы измерения';
comment on column s_unit_dimension.c_unit_dimen is 'Код единицы';
comment on column s_unit_dimension.sn_unit_dime is 'Единица';

create table s_rem (
  c_rem integer primary key,
  n_rem varchar(500) not null,
  ind_unit integer references s_unit_dimension
);
comment on table s_rem is 'Ремонтные работы';
comment on column s_rem.c_rem is 'Код работы';
comment on column s_rem.n_rem is 'Работа';
comment on column s_rem.ind_unit is 'Единица объема';

create table i_defect (
  c_isso integer not null references i_isso,
  n_def smallint not null,
  c_gr_constr integer references s_gr_constr,
  n_constr smallint,
  c_defect integer references s_defect,
  b smallint, b1 smallint, d smallint, d1 smallint, r smallint, r1 smallint,
  g boolean, g1 boolean,
  date date not null,
  datef date,
  primary key (c_isso, n_def)
);
comment on table i_defect is 'Дефекты ИССО';
comment on column i_defect.c_isso is 'Код ИССО';
comment on column i_defect.n_def is 'Номер дефекта';
comment on column i_defect.c_gr_constr is 'Элемент конструкции';
comment on column i_defect.n_constr is 'Номер конструкции';
comment on column i_defect.c_defect is 'Дефект';
comment on column i_defect.b is 'Категория Б';
comment on column i_defect.b1 is 'Категория Б (экспертная)';
comment on column i_defect.d is 'Категория Д';
comment on column i_defect.d1 is 'Категория Д (экспертная)';
comment on column i_defect.r is 'Категория Р';
comment on column i_defect.r1 is 'Категория Р (экспертная)';
comment on column i_defect.g is 'Влияет на грузоподъемность';
comment on column i_defect.g1 is 'Влияет на грузоподъемность (экспертная)';
comment on column i_defect.date is 'Дата обнаружения';
comment on column i_defect.datef is 'Дата устранения';

create table i_def_mod (
  c_isso integer not null,
  n_def smallint not null,
  date date not null,
  l_def varchar(500),
  w_def varchar(500),
  c_rem integer references s_rem,
  v_rem double precision,
  primary key (c_isso, n_def, date),
  foreign key (c_isso, n_def) references i_defect
);
comment on table i_def_mod is 'Развитие дефектов';
comment on column i_def_mod.c_isso is 'Код ИССО';
comment on column i_def_mod.n_def is 'Номер дефекта';
comment on column i_def_mod.date is 'Дата описания';
comment on column i_def_mod.l_def is 'Локализация';
comment on column i_def_mod.w_def is 'Дополнительная информация';
comment on column i_def_mod.c_rem is 'Ремонтная работа';
comment on column i_def_mod.v_rem is 'Объем работы';

create table i_def_descr (
  c_isso integer not null,
  n_def smallint not null,
  date date not null,
  c_defparam integer not null references s_defparam,
  value varchar(255),
  primary key (c_isso, n_def, date, c_defparam),
  foreign key (c_isso, n_def, date) references i_def_mod
);
comment on table i_def_descr is 'Параметры развития дефектов';
comment on column i_def_descr.c_isso is 'Код ИССО';
comment on column i_def_descr.n_def is 'Номер дефекта';
comment on column i_def_descr.date is 'Дата описания';
comment on column i_def_descr.c_defparam is 'Параметр';
comment on column i_def_descr.value is 'Значение';

-- Тестовые данные (придуманы для проверки).
insert into s_typcross values (1, 'Над водотоком'), (2, 'Над дорогой');
insert into s_issostate values (1, 'Эксплуатируется', true), (2, 'Выведено из эксплуатации', false);
insert into s_otc_exp values (3, 'Удовлетворительное'), (4, 'Предаварийное'), (5, 'Аварийное'), (6, 'Оценка не проводилась');
update i_isso set god = 1975 + c_isso, c_issostate = 1, c_typcross = case when c_isso = 3 then 2 else 1 end;
insert into s_typprep values (10, 'Водоток'), (60, 'Железная дорога');
insert into i_prep values (1, 1, 10, 'р. Тестовая', true), (3, 1, 60, 'Тестовая железная дорога', true);
insert into i_otc values (1, 1, '2020-05-10', 3), (1, 2, '2024-06-01', 4);

insert into s_gr_constr values
  (100, null, 'Пролетные строения', null, 1, false, true),
  (110, null, 'Балки', 100, 2, false, false),
  (500, 'i_defect', 'Дефекты ИССО', null, 0, false, false),
  (13, 'i_prep', 'Препятствия', null, 0, false, false),
  (14, 'i_otc', 'Оценки состояния', null, 0, false, false),
  (501, 'i_def_mod', 'Развитие дефектов', null, 0, false, false),
  (502, 'i_def_descr', 'Параметры дефектов', null, 0, false, false);
insert into s_cnct values (1, 10, 1), (1, 500, 0), (2, 10, 1), (2, 500, 0), (3, 10, 1), (3, 500, 0);
insert into s_defect values (1, 'Трещины в бетоне'), (2, 'Разрушение защитного слоя');
insert into s_defparam values (1, 'Ширина раскрытия трещин');
insert into s_unit_dimension values (1, 'м');
insert into s_rem values (1, 'Инъецирование трещин', 1);
insert into i_defect values
  (1, 1, 110, 2, 1, 2, 3, 2, 2, 1, 1, false, false, '2023-04-01', null),
  (1, 2, 100, 1, 2, 1, 1, 1, 1, 1, 1, false, false, '2022-04-01', '2023-09-01');
insert into i_def_mod values
  (1, 1, '2023-04-01', 'у опоры 1', null, 1, 1),
  (1, 1, '2024-06-01', 'у опоры 2', null, 1, 1.5),
  (1, 2, '2022-04-01', 'по низу', null, null, null);
insert into i_def_descr values (1, 1, '2023-04-01', 1, '0.2'), (1, 1, '2024-06-01', 1, '0.3');
