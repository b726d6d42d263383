-- Задачи карточки ИССО (018): мастер нового дефекта (ais7FormNewDefect) читает значения определяющих параметров дефекта
-- для группы конструкций (S_DEFPARAMVALUE, 028 aisDefectParamValues) и пишет категории параметров (I_DEF_DESCR),
-- автора и дату изменения дефекта (I_DEFECT).
create table if not exists s_defparamvalue (
  c_defparamvalue integer primary key,
  c_defect integer not null references s_defect,
  c_gr_constr integer not null references s_gr_constr,
  c_defparam integer not null references s_defparam,
  c_unit_dimen integer references s_unit_dimension,
  n varchar(500),
  c_cat smallint references s_defparamcat,
  min_v double precision,
  max_v double precision,
  b smallint,
  d smallint,
  r smallint,
  g boolean
);
comment on table s_defparamvalue is 'Значения определяющих параметров дефектов';
comment on column s_defparamvalue.c_defparamvalue is 'Код значения';
comment on column s_defparamvalue.c_defect is 'Дефект';
comment on column s_defparamvalue.c_gr_constr is 'Группа конструкций';
comment on column s_defparamvalue.c_defparam is 'Параметр';
comment on column s_defparamvalue.c_unit_dimen is 'Единица измерения';
comment on column s_defparamvalue.n is 'Описание значения';
comment on column s_defparamvalue.c_cat is 'Группа качественных параметров';
comment on column s_defparamvalue.min_v is 'Наименьшее значение';
comment on column s_defparamvalue.max_v is 'Наибольшее значение';
comment on column s_defparamvalue.b is 'Категория Б';
comment on column s_defparamvalue.d is 'Категория Д';
comment on column s_defparamvalue.r is 'Категория Р';
comment on column s_defparamvalue.g is 'Влияет на грузоподъемность';

alter table i_def_descr add column if not exists b smallint, add column if not exists b1 smallint,
  add column if not exists d smallint, add column if not exists d1 smallint,
  add column if not exists r smallint, add column if not exists r1 smallint,
  add column if not exists g boolean, add column if not exists g1 boolean;
comment on column i_def_descr.b is 'Категория Б';
comment on column i_def_descr.b1 is 'Категория Б (экспертная)';
comment on column i_def_descr.d is 'Категория Д';
comment on column i_def_descr.d1 is 'Категория Д (экспертная)';
comment on column i_def_descr.r is 'Категория Р';
comment on column i_def_descr.r1 is 'Категория Р (экспертная)';
comment on column i_def_descr.g is 'Влияет на грузоподъемность';
comment on column i_def_descr.g1 is 'Влияет на грузоподъемность (экспертная)';

alter table i_defect add column if not exists muser integer, add column if not exists mdate date;
comment on column i_defect.muser is 'Изменил (пользователь портала)';
comment on column i_defect.mdate is 'Дата изменения';

-- Фотография состояния дефекта (раздел дефектов карточки: одна на запись I_DEF_MOD)
create table if not exists i_foto_def (
  c_isso integer not null,
  n_def smallint not null,
  date date not null,
  foto bytea,
  primary key (c_isso, n_def, date),
  foreign key (c_isso, n_def, date) references i_def_mod
);
comment on table i_foto_def is 'Фотографии дефектов';
comment on column i_foto_def.c_isso is 'Код ИССО';
comment on column i_foto_def.n_def is 'Номер дефекта';
comment on column i_foto_def.date is 'Дата описания';
comment on column i_foto_def.foto is 'Фотография';
insert into s_gr_constr (c_gr_constr, n_gr_constr, text) values (2503, 'i_foto_def', 'Фотографии дефектов');
insert into sys_roleaccess values (2, 2503, '', 3), (3, 2503, '', 4);

-- Тестовые данные (придуманы для проверки): засорение водоотводных трубок (дефект 3 группы 76 из 16_calc) - качественный
-- параметр и доля засоренных трубок с категориями по диапазонам.
insert into s_unit_dimension (c_unit_dimen, sn_unit_dime) values (2500, '%');
insert into s_defparam (c_defparam, n_defparam) values (2500, 'Характер засорения'), (2501, 'Доля засоренных трубок');
insert into s_defparamvalue (c_defparamvalue, c_defect, c_gr_constr, c_defparam, c_unit_dimen, n, c_cat, min_v, max_v, b, d, r, g) values
  (2500, 3, 76, 2500, null, 'Мусор и грунт в воронках', null, null, null, 1, 1, 1, false),
  (2501, 3, 76, 2501, 2500, 'Засорена меньшая часть трубок', null, 0, 50, 1, 2, 1, false),
  (2502, 3, 76, 2501, 2500, 'Засорено большинство трубок', null, 50, 100, 2, 3, 2, false);

-- Справочник работ, доступный базе данных (fn_s_rem(код базы)): db/27_repairs.sql
