-- Пропускная способность (032 TorvoTra): точки проверки сооружения, кэш результатов проверки пропуска, поля схемы
-- мостового полотна (027 ais7PsShema) и пролетного строения (динамический коэффициент), которые читает расчет.

create table if not exists i_checkpoint (c_isso integer not null references i_isso, n integer not null, primary key (c_isso, n));
alter table i_checkpoint add column if not exists n_ps smallint, add column if not exists c_cptype smallint,
  add column if not exists c_typnk smallint, add column if not exists n_constr smallint,
  add column if not exists lob_pos double precision, add column if not exists lambda double precision,
  add column if not exists relem varchar(255), add column if not exists crnnm smallint,
  add column if not exists mirror boolean, add column if not exists date_add timestamp, add column if not exists data bytea,
  add column if not exists h1 bytea;
comment on table i_checkpoint is 'Точки проверки';
comment on column i_checkpoint.c_isso is 'Код ИССО';
comment on column i_checkpoint.n is 'Номер точки проверки';
comment on column i_checkpoint.n_ps is 'Номер пролетного строения';
comment on column i_checkpoint.c_cptype is 'Тип точки проверки';
comment on column i_checkpoint.c_typnk is 'Тип конструкции';
comment on column i_checkpoint.n_constr is 'Номер конструкции';
comment on column i_checkpoint.lob_pos is 'Положение левой границы проезда относительно левой границы ПВ, м';
comment on column i_checkpoint.lambda is 'Лямбда, м';
comment on column i_checkpoint.relem is 'Элемент';
comment on column i_checkpoint.crnnm is 'Проектные нагрузки';
comment on column i_checkpoint.mirror is 'Симметрия';
comment on column i_checkpoint.date_add is 'Дата добавления';
comment on column i_checkpoint.data is 'Расширенные сведения';
comment on column i_checkpoint.h1 is 'Контрольная сумма поверхности';

create table if not exists sys_pccache (c_isso integer not null, n integer not null, c_nagruzka integer not null,
  direction smallint not null, snip smallint not null, primary key (c_isso, n, c_nagruzka, direction, snip));
alter table sys_pccache add column if not exists pass_type smallint, add column if not exists allowed double precision,
  add column if not exists data bytea;
comment on table sys_pccache is 'Результаты проверки пропуска нагрузок';
comment on column sys_pccache.c_isso is 'Код ИССО';
comment on column sys_pccache.n is 'Номер точки проверки';
comment on column sys_pccache.c_nagruzka is 'Нагрузка';
comment on column sys_pccache.direction is 'Направление';
comment on column sys_pccache.snip is 'Нормы';
comment on column sys_pccache.pass_type is 'Ограничение проезда';
comment on column sys_pccache.allowed is 'Значение ограничения';
comment on column sys_pccache.data is 'Колонны нагрузки';

alter table i_adp add column if not exists ygol double precision;
comment on column i_adp.ygol is 'Угол косины, град';
alter table i_ps add column if not exists c_mpsbm smallint, add column if not exists c_sistps smallint,
  add column if not exists c_typps smallint;
comment on column i_ps.c_mpsbm is 'Материал пролетного строения';
comment on column i_ps.c_sistps is 'Статическая система';
comment on column i_ps.c_typps is 'Тип пролетного строения';
alter table i_mp_proezd add column if not exists b_ogr_l double precision, add column if not exists b_ogr_r double precision,
  add column if not exists b_rp double precision;
comment on column i_mp_proezd.b_ogr_l is 'Ширина левого ограждения, м';
comment on column i_mp_proezd.b_ogr_r is 'Ширина правого ограждения, м';
comment on column i_mp_proezd.b_rp is 'Ширина разделительной полосы, м';
create table if not exists i_mp (c_isso integer not null references i_isso, n_ps smallint not null, primary key (c_isso, n_ps));
alter table i_mp add column if not exists c_typizol smallint, add column if not exists c_typod smallint,
  add column if not exists c_typpmp smallint, add column if not exists h_od double precision, add column if not exists h_dop double precision;
comment on table i_mp is 'Мостовое полотно';
comment on column i_mp.c_isso is 'Код ИССО';
comment on column i_mp.n_ps is 'Номер пролетного строения';
comment on column i_mp.c_typizol is 'Тип покрытия';
comment on column i_mp.c_typod is 'Тип одежды';
comment on column i_mp.c_typpmp is 'Тип мостового полотна';
comment on column i_mp.h_od is 'Толщина одежды, м';
comment on column i_mp.h_dop is 'Дополнительная толщина, м';

insert into s_gr_constr (c_gr_constr, n_gr_constr, text, parent_group, item_type, life, is_constr, id4d) values
  (920, 'i_checkpoint', 'Точки проверки', null, 1, false, false, null),
  (921, 'i_mp', 'Мостовое полотно пролетов', null, 1, false, false, null);

-- Тестовые данные (придуманы): на мосту №5 (db/16_calc.sql) пролетное строение 1 длиной 21 м из железобетона;
-- точка проверки 1 - по сопоставлению воздействий: линия влияния момента в середине пролета (0 -> 5.25 в 10.5 м -> 0),
-- условная несущая способность 250 тс·м, сверхпроектная постоянная нагрузка 60 тс·м.
update i_ps set c_mpsbm = 40, c_sistps = 10, c_typps = 20 where c_isso = 5 and n_ps = 1;
update i_mp_proezd set b_ogr_l = 0.5, b_ogr_r = 0.5 where c_isso = 5 and n_ps = 1;
insert into i_mp (c_isso, n_ps, h_od) values (5, 1, 0.1);
insert into i_checkpoint (c_isso, n, n_ps, c_cptype, c_typnk, lob_pos, lambda, relem, crnnm, mirror, data) values
  (5, 1, 1, 70, 10, 0, 21, 'Главная балка, середина пролета', 1, false,
   decode('f9ff0100010003001c000000546f72766f5472612e5366446174612e61697337506c6f7444617461030000000000000000000000000000000000000000000000000025400000000000001540000000000000354000000000000000000000000000406f400000000000004e40000000000000f03f', 'hex'));

-- Поля пролетного строения, по которым конструктор пролетов (018 ais7FormEditBeam через 032 ais7GbBeamSxema) строит
-- поперечную схему, и сохраненная схема (ps_data).
alter table i_ps add column if not exists l_ps double precision, add column if not exists b_ps double precision,
  add column if not exists l_rps double precision, add column if not exists c_typprch smallint,
  add column if not exists c_typezd smallint, add column if not exists k_pop smallint,
  add column if not exists psxema_ps varchar(255), add column if not exists h_gb1 double precision,
  add column if not exists b_reb double precision, add column if not exists h_plit double precision,
  add column if not exists c_pokps smallint, add column if not exists h_pop double precision,
  add column if not exists b_pop double precision, add column if not exists n_over_plate boolean,
  add column if not exists over_plate_width double precision, add column if not exists over_plate_work boolean,
  add column if not exists ps_data bytea;
comment on column i_ps.l_ps is 'Длина пролетного строения, м';
comment on column i_ps.b_ps is 'Ширина пролетного строения, м';
comment on column i_ps.l_rps is 'Расчетный пролет, м';
comment on column i_ps.c_typprch is 'Антисептирование';
comment on column i_ps.c_typezd is 'Ездовая часть';
comment on column i_ps.k_pop is 'Количество диафрагм';
comment on column i_ps.psxema_ps is 'Поперечная схема';
comment on column i_ps.h_gb1 is 'Высота балки, м';
comment on column i_ps.b_reb is 'Толщина ребра, м';
comment on column i_ps.h_plit is 'Толщина плиты, м';
comment on column i_ps.c_pokps is 'Поперечное объединение';
comment on column i_ps.h_pop is 'Высота диафрагмы, м';
comment on column i_ps.b_pop is 'Толщина диафрагмы, м';
comment on column i_ps.n_over_plate is 'Накладная плита';
comment on column i_ps.over_plate_width is 'Толщина накладной плиты, м';
comment on column i_ps.over_plate_work is 'Накладная плита включена в работу';
comment on column i_ps.ps_data is 'Схема пролетного строения';

-- Пролетное строение 1 моста №5 - железобетонное балочное: шесть балок через 1.8 м, консоли по 0.8 м.
update i_ps set c_typprch = 20, c_typezd = 10, l_ps = 21, b_ps = 10.6, l_rps = 20.4, k_pop = 5,
  psxema_ps = 'к0.8+5х1.8+к0.8', h_gb1 = 1.2, b_reb = 0.2, h_plit = 0.18, c_pokps = 10, h_pop = 1.0, b_pop = 0.15,
  n_over_plate = false, over_plate_width = 0, over_plate_work = false
  where c_isso = 5 and n_ps = 1;
