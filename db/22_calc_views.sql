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

-- наименования параметров заполняет сервер по описаниям свойств; коды - те, под которыми 027 (ais7IssoCalculate.GetSQL) пишет значения
insert into s_clcparam (c_clcparam, c_clc, prop_name) values
  (10, 10, 'SpeedClc'), (20, 10, 'Speed'), (30, 10, 'SpeedGab'), (40, 10, 'SpeedOgr'),
  (35, 10, 'SpeedOgrDef'), (50, 10, 'SpeedProfile'), (60, 10, 'SpeedWater'),
  (610, 12, 'SignRequared'), (620, 12, 'SignInfo'),
  (710, 14, 'Sign311Requared'), (720, 14, 'Sign311Info'), (730, 14, 'Sign312Requared'), (740, 14, 'Sign312Info'),
  (470, 20, 'IssoKat'), (420, 20, 'Kpch'), (425, 20, 'Kpg'), (430, 20, 'Ktr'), (440, 20, 'Kr'), (435, 20, 'Kob'),
  (460, 20, 'Kg'), (465, 20, 'Kb'), (445, 20, 'Kd'), (455, 20, 'KdAvg'), (450, 20, 'KdMin'), (400, 20, 'Bob'),
  (405, 20, 'Bb'), (410, 20, 'Bd'), (415, 20, 'Br'), (505, 20, 'Kak'), (510, 20, 'Knk'), (515, 20, 'Kn30'), (520, 20, 'K');
