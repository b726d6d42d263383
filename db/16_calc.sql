-- Расчеты сооружения (027 ais7IssoCalculate): оценка состояния по ОДМ (ais7IssoOtcMIIT), безопасная скорость (ais7IssoSpeed),
-- рекомендации по знакам (aisIssoRSpeed, aisIssoRWeight). Таблицы и поля, которые читают расчеты, и придуманный мост с дефектами.

-- Категории дорог и расчетная скорость категории.
create table if not exists s_kat (c_kat smallint primary key);
alter table s_kat add column if not exists n_kat varchar(50), add column if not exists c_speed smallint;
comment on table s_kat is 'Категории дорог';
comment on column s_kat.c_kat is 'Код категории';
comment on column s_kat.n_kat is 'Категория';
comment on column s_kat.c_speed is 'Расчетная скорость, км/ч';

alter table i_isso add column if not exists c_kat smallint references s_kat,
  add column if not exists rast double precision;
comment on column i_isso.c_kat is 'Категория дороги';
comment on column i_isso.rast is 'Расстояние до населенного пункта, км';

-- Мостовой переход: данные, которые читают расчеты скорости, грузоподъемности и знаков.
create table if not exists i_adp (c_isso integer primary key references i_isso);
alter table i_adp add column if not exists c_speed smallint, add column if not exists speed smallint,
  add column if not exists l_most double precision, add column if not exists k_polos smallint,
  add column if not exists highway boolean, add column if not exists c_rnnm smallint,
  add column if not exists k_ak double precision, add column if not exists k_nk double precision,
  add column if not exists k_n3 double precision, add column if not exists k double precision,
  add column if not exists k_ak_clc double precision, add column if not exists k_n3_clc double precision,
  add column if not exists k_n3_axels_cnt smallint, add column if not exists k_n3_kg double precision,
  add column if not exists k_n3_mn boolean, add column if not exists c_grdu smallint;
comment on table i_adp is 'Мостовой переход';
comment on column i_adp.c_isso is 'Код ИССО';
comment on column i_adp.c_speed is 'Расчетная скорость, км/ч';
comment on column i_adp.speed is 'Безопасная скорость (экспертная), км/ч';
comment on column i_adp.l_most is 'Полная длина моста, м';
comment on column i_adp.k_polos is 'Количество полос движения';
comment on column i_adp.highway is 'Автомагистраль';
comment on column i_adp.c_rnnm is 'Нормативная нагрузка';
comment on column i_adp.k_ak is 'Допустимый класс нагрузки АК';
comment on column i_adp.k_nk is 'Допустимый класс нагрузки НК';
comment on column i_adp.k_n3 is 'Допустимая масса эталонной трехосной нагрузки, т';
comment on column i_adp.k is 'Коэффициент воздействия в потоке';
comment on column i_adp.k_ak_clc is 'Класс нагрузки АК (расчетный)';
comment on column i_adp.k_n3_clc is 'Масса эталонной трехосной нагрузки (расчетная), т';
comment on column i_adp.k_n3_axels_cnt is 'Число осей эталонной нагрузки';
comment on column i_adp.k_n3_kg is 'Коэффициент к массе эталонной нагрузки';
comment on column i_adp.k_n3_mn is 'Одиночное транспортное средство';
comment on column i_adp.c_grdu is 'Группа дорог';

create or replace view v_adp as select * from i_adp;
comment on view v_adp is 'Мостовой переход';

-- Проезды: коды вида проезда - smallint, как их читает расчет по габариту.
alter table i_proezd alter column w_proezd type smallint;
alter table i_proezd add column if not exists int_syt double precision, add column if not exists int_ch double precision;
comment on column i_proezd.int_syt is 'Интенсивность суточная, авт/сут';
comment on column i_proezd.int_ch is 'Интенсивность часовая, авт/ч';

create table if not exists s_whe (c_whe smallint primary key);
alter table s_whe add column if not exists n_whe varchar(100);
comment on table s_whe is 'Виды проездов';
comment on column s_whe.c_whe is 'Код вида проезда';
comment on column s_whe.n_whe is 'Вид проезда';

create table if not exists s_whe_ob (c_whe_ob smallint primary key);
alter table s_whe_ob add column if not exists n_whe_ob varchar(100);
comment on table s_whe_ob is 'Типы ограждений';
comment on column s_whe_ob.c_whe_ob is 'Код типа ограждения';
comment on column s_whe_ob.n_whe_ob is 'Тип ограждения';

create table if not exists i_ps (c_isso integer not null references i_isso, n_ps smallint not null, primary key (c_isso, n_ps));
alter table i_ps add column if not exists n_pl smallint;
comment on table i_ps is 'Пролетные строения';
comment on column i_ps.c_isso is 'Код ИССО';
comment on column i_ps.n_ps is 'Номер пролетного строения';
comment on column i_ps.n_pl is 'Номер мостового полотна';

create table if not exists i_mp_proezd (c_isso integer not null references i_isso, n_ps smallint not null, w_proezd smallint not null,
  primary key (c_isso, n_ps, w_proezd));
alter table i_mp_proezd add column if not exists n smallint, add column if not exists b_gab double precision, add column if not exists b_lp double precision,
  add column if not exists b_pb double precision, add column if not exists c_whe_l smallint, add column if not exists c_whe_r smallint,
  add column if not exists m_ogr_l double precision, add column if not exists m_ogr_r double precision,
  add column if not exists h_ogr_l double precision, add column if not exists h_ogr_r double precision,
  add column if not exists c_typog_l smallint, add column if not exists c_typog_r smallint;
comment on table i_mp_proezd is 'Мостовое полотно на проездах';
comment on column i_mp_proezd.c_isso is 'Код ИССО';
comment on column i_mp_proezd.n_ps is 'Номер пролетного строения';
comment on column i_mp_proezd.w_proezd is 'Вид проезда';
comment on column i_mp_proezd.n is 'Номер';
comment on column i_mp_proezd.b_gab is 'Ширина проезда (габарит), м';
comment on column i_mp_proezd.b_lp is 'Ширина левой полосы безопасности, м';
comment on column i_mp_proezd.b_pb is 'Ширина правой полосы безопасности, м';
comment on column i_mp_proezd.c_whe_l is 'Тип левого ограждения';
comment on column i_mp_proezd.c_whe_r is 'Тип правого ограждения';
comment on column i_mp_proezd.m_ogr_l is 'Удерживающая способность левого ограждения, кДж';
comment on column i_mp_proezd.m_ogr_r is 'Удерживающая способность правого ограждения, кДж';
comment on column i_mp_proezd.h_ogr_l is 'Высота левого ограждения, м';
comment on column i_mp_proezd.h_ogr_r is 'Высота правого ограждения, м';
comment on column i_mp_proezd.c_typog_l is 'Класс опасности слева';
comment on column i_mp_proezd.c_typog_r is 'Класс опасности справа';

create table if not exists i_mp_trot (c_isso integer not null references i_isso, n_ps smallint not null, w_trot smallint not null,
  primary key (c_isso, n_ps, w_trot));
alter table i_mp_trot add column if not exists b_ltr double precision;
comment on table i_mp_trot is 'Тротуары на мостовом полотне';
comment on column i_mp_trot.c_isso is 'Код ИССО';
comment on column i_mp_trot.n_ps is 'Номер пролетного строения';
comment on column i_mp_trot.w_trot is 'Расположение тротуара (20 - слева, 30 - справа)';
comment on column i_mp_trot.b_ltr is 'Ширина тротуара, м';

create table if not exists i_vodotv (c_isso integer not null references i_isso, n smallint not null, primary key (c_isso, n));
alter table i_vodotv add column if not exists vodootv varchar(255);
comment on table i_vodotv is 'Системы водоотвода';
comment on column i_vodotv.c_isso is 'Код ИССО';
comment on column i_vodotv.n is 'Номер';
comment on column i_vodotv.vodootv is 'Описание водоотвода';

-- Группы дефектов (defFilter: 1 - не конструктивные, 2 - нормативное содержание) и главная конструкция группы.
alter table s_defect add column if not exists def_grp smallint;
comment on column s_defect.def_grp is 'Группа дефекта';
create table if not exists s_def4constr (c_defect integer not null references s_defect, c_gr_constr integer not null references s_gr_constr,
  primary key (c_defect, c_gr_constr));
alter table s_def4constr add column if not exists def_grp smallint;
comment on table s_def4constr is 'Дефекты групп конструкций';
comment on column s_def4constr.c_defect is 'Дефект';
comment on column s_def4constr.c_gr_constr is 'Группа конструкций';
comment on column s_def4constr.def_grp is 'Группа дефекта';

alter table s_gr_constr add column if not exists id4d integer;
comment on column s_gr_constr.id4d is 'Группа, по которой учитываются дефекты';

-- Главная конструкция группы (поле mainConstr запроса дефектов): группа-конструкция или группа верхнего уровня над группой.
create or replace function ismainconstr(cgrconstr integer) returns integer language sql stable as $$
  select case when coalesce(g.is_constr, false) or g.parent_group is null then g.c_gr_constr else ismainconstr(g.parent_group) end
  from s_gr_constr g where g.c_gr_constr = cgrconstr
$$;

-- Тестовые данные (придуманы для проверки): мост №5 на дороге III категории, два пролетных строения, дефекты балок,
-- перелом профиля, засорение водоотвода (не конструктивный дефект), снижение удерживающей способности ограждения.
insert into s_kat (c_kat, n_kat, c_speed) values (1, 'I', 120), (2, 'II', 120), (3, 'III', 100), (4, 'IV', 80), (5, 'V', 60) on conflict do nothing;
insert into s_whe (c_whe, n_whe) values (1, 'Основной'), (2, 'Дублирующий') on conflict do nothing;
insert into s_gr_constr (c_gr_constr, n_gr_constr, text, parent_group, item_type, life, is_constr, id4d) values
  (70, 'i_adp', 'Мостовой переход', null, 0, false, false, null),
  (71, 'i_ps', 'Пролетные строения', null, 1, true, true, null),
  (72, null, 'Главные балки', 71, 2, true, false, 71),
  (73, 'i_mp_proezd', 'Мостовое полотно', null, 1, false, false, null),
  (74, null, 'Ограждения', 73, 2, false, false, 73),
  (76, 'i_vodotv', 'Системы водоотвода', null, 1, false, false, null),
  (79, 'i_mp_trot', 'Тротуары', null, 1, false, false, null) on conflict do nothing;
insert into s_cnct (c_nmd1, c_nmd2, cnct) values (70, 10, 1), (70, 71, 0), (70, 73, 0), (70, 76, 0) on conflict do nothing;
insert into s_typisso (c_typisso, n_typisso, c_gr_constr) values (16, 'Мостовой переход', 70) on conflict do nothing;
insert into s_defect (c_defect, n_defect) values (3, 'Засорение водоотводных трубок'),
  (1000, 'Перелом очертания продольного профиля'), (1210, 'Недостаточная удерживающая способность ограждения') on conflict do nothing;
insert into s_def4constr (c_defect, c_gr_constr, def_grp) values (3, 76, 1) on conflict do nothing;

insert into i_isso (c_isso, c_database, c_typisso, name_isso, c_dor, w_isso, kra, upr, c_kat, rast) values
  (5, 2, 16, 'через р. Расчетную', 2, 40 * 65536 + 120, 3, 2, 3, 12);
insert into i_adp (c_isso, l_most, k_polos, highway, k_ak, k_nk, k_n3, k) values (5, 42, 2, false, 11.5, 14, 25, 1.1);
insert into i_ps (c_isso, n_ps, n_pl) values (5, 1, 1), (5, 2, 1);
insert into i_proezd (c_isso, w_proezd, k_polos, w_speed, c_naprav, int_ch) values (5, 1, 2, 60, 20, 700);
insert into i_mp_proezd (c_isso, n_ps, w_proezd, b_gab, b_lp, b_pb, n) values (5, 1, 1, 7, 0.5, 0.5, 1), (5, 2, 1, 7, 0.5, 0.5, 2);
insert into i_defect (c_isso, n_def, c_gr_constr, n_constr, c_defect, b, b1, d, d1, r, r1, date, datef) values
  (5, 1, 72, 1, 1, 1, 1, 3, 2, 2, 2, '2024-05-01', null),
  (5, 2, 72, 1, 2, null, null, 2, 2, 2, 2, '2024-05-01', null),
  (5, 3, 73, null, 1000, 3, 3, 1, 1, 1, 1, '2024-05-01', null),
  (5, 4, 76, null, 3, 1, 1, 1, 1, 1, 1, '2024-05-01', null),
  (5, 5, 74, null, 1210, 1, 1, 2, 2, 2, 2, '2024-05-01', null),
  (5, 6, 72, 2, 2, 4, 4, 4, 4, 4, 4, '2020-05-01', '2021-06-01');
