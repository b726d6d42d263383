-- Результаты расчетных модулей (027 ais7IssoCalculate): параметры расчетов S_CLCPARAM и значения I_ISSO_CLC.
-- При старте сервера задание "Обновление представлений БД" (010 aisIssoCreationServer) подписывает параметры
-- (UpdateNClcParam) и строит по ним представления V_<расчет>_<тип оценки> (UpdateViews) с их группами, родитель -1.

create table s_clc (
  c_clc smallint primary key,
  n_clc varchar(255)
);
comment on table s_clc is 'Расчеты';
comment on column s_clc.c_clc is 'Код расчета';
comment on column s_clc.n_clc is 'Наименование расчета';

create table s_clcparam (
  c_clcparam integer primary key,
  c_clc smallint references s_clc,
  n_clcparam varchar(255),
  prop_name varchar(50) not null
);
comment on table s_clcparam is 'Параметры расчетов';
comment on column s_clcparam.c_clcparam is 'Код параметра';
comment on column s_clcparam.c_clc is 'Расчет';
comment on column s_clcparam.n_clcparam is 'Наименование параметра';
comment on column s_clcparam.prop_name is 'Свойство модуля расчета';

create table i_isso_clc (
  c_isso integer not null references i_isso,
  c_clcparam integer not null references s_clcparam,
  data_otc date not null,
  def_type smallint not null,
  c_gr_constr integer not null,
  n_constr integer not null,
  value_1 double precision,
  value_2 double precision,
  value_3 double precision,
  value_1s varchar(255),
  value_2s varchar(255),
  value_3s varchar(255),
  primary key (c_isso, c_clcparam, data_otc, def_type, c_gr_constr, n_constr)
);
comment on table i_isso_clc is 'Результаты расчетов';
comment on column i_isso_clc.c_isso is 'Код ИССО';
comment on column i_isso_clc.c_clcparam is 'Параметр расчета';
comment on column i_isso_clc.data_otc is 'Дата оценки';
comment on column i_isso_clc.def_type is 'Тип оценки';
comment on column i_isso_clc.c_gr_constr is 'Группа конструкций';
comment on column i_isso_clc.n_constr is 'Номер конструкции';
comment on column i_isso_clc.value_1 is 'Значение расчетное';
comment on column i_isso_clc.value_2 is 'Значение экспертное';
comment on column i_isso_clc.value_3 is 'Значение назначенное';
comment on column i_isso_clc.value_1s is 'Значение расчетное (текст)';
comment on column i_isso_clc.value_2s is 'Значение экспертное (текст)';
comment on column i_isso_clc.value_3s is 'Значение назначенное (текст)';

insert into s_gr_constr (c_gr_constr, n_gr_constr, text) values
  (-1, null, 'Представления расчетов'),
  (2201, 'i_isso_clc', 'Результаты расчетов');

insert into s_clc values
  (10, 'Безопасная скорость'),
  (12, 'Рекомендуемые ограничения режима движения по скорости'),
  (14, 'Рекомендуемые ограничения режима движения по грузоподъемности'),
  (20, 'Оценка состояния по ОДМ');

-- наименования параметров заполняет сервер по описаниям свойств
insert into s_clcparam (c_clcparam, c_clc, prop_name) values
  (1001, 10, 'SpeedClc'), (1002, 10, 'Speed'), (1003, 10, 'SpeedGab'), (1004, 10, 'SpeedOgr'),
  (1005, 10, 'SpeedOgrDef'), (1006, 10, 'SpeedProfile'), (1007, 10, 'SpeedWater'),
  (1201, 12, 'SignRequared'), (1202, 12, 'SignInfo'), (1203, 12, 'DopInfo'),
  (1401, 14, 'Sign311Requared'), (1402, 14, 'Sign311Info'), (1403, 14, 'Sign312Requared'), (1404, 14, 'Sign312Info'),
  (2001, 20, 'IssoKat'), (2002, 20, 'Kpch'), (2003, 20, 'Kpg'), (2004, 20, 'Ktr'), (2005, 20, 'Kr'), (2006, 20, 'Kob'),
  (2007, 20, 'Kg'), (2008, 20, 'Kb'), (2009, 20, 'Kd'), (2010, 20, 'KdAvg'), (2011, 20, 'KdMin'), (2012, 20, 'Bob'),
  (2013, 20, 'Bb'), (2014, 20, 'Bd'), (2015, 20, 'Br'), (2016, 20, 'Kak'), (2017, 20, 'Knk'), (2018, 20, 'Kn30'), (2019, 20, 'K');
