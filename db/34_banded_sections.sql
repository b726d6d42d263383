-- Разделы карточки с ленточной сеткой "главная-подчиненная" (018 aisIssoPartObject_CONCRETE_SFCURVE и наследники,
-- ais7MasterDetialGridControl): основная таблица раздела (записи N со схемой SXEMA) и ровно одна подчиненная, в ключе
-- которой кроме ключа основной записи одно поле - набор значений (лента сетки). Подчиненная таблица показывается на
-- вкладке основной (parent_view).
create table if not exists i_concrete (
  c_isso integer not null references i_isso,
  n smallint not null,
  place varchar(100),
  sxema bytea,
  filetype varchar(10),
  primary key (c_isso, n)
);
comment on table i_concrete is 'Прочность бетона';
comment on column i_concrete.c_isso is 'Код ИССО';
comment on column i_concrete.n is 'Номер участка';
comment on column i_concrete.place is 'Место испытаний';
comment on column i_concrete.sxema is 'Схема';
comment on column i_concrete.filetype is 'Тип файла схемы';

create table if not exists i_concrete_val (
  c_isso integer not null,
  n smallint not null,
  year_t integer not null,
  strength numeric(8,2),
  method varchar(50),
  primary key (c_isso, n, year_t),
  foreign key (c_isso, n) references i_concrete
);
comment on table i_concrete_val is 'Прочность бетона по годам испытаний';
comment on column i_concrete_val.c_isso is 'Код ИССО';
comment on column i_concrete_val.n is 'Номер участка';
comment on column i_concrete_val.year_t is 'Год испытаний';
comment on column i_concrete_val.strength is 'Прочность, МПа';
comment on column i_concrete_val.method is 'Метод испытаний';

create table if not exists i_sfcurve (
  c_isso integer not null references i_isso,
  n smallint not null,
  place varchar(100),
  sxema bytea,
  filetype varchar(10),
  primary key (c_isso, n)
);
comment on table i_sfcurve is 'Кривые свободной поверхности';
comment on column i_sfcurve.c_isso is 'Код ИССО';
comment on column i_sfcurve.n is 'Номер створа';
comment on column i_sfcurve.place is 'Положение створа';
comment on column i_sfcurve.sxema is 'Схема';
comment on column i_sfcurve.filetype is 'Тип файла схемы';

create table if not exists i_sfcurve_val (
  c_isso integer not null,
  n smallint not null,
  prob integer not null,
  level numeric(8,2),
  speed numeric(6,2),
  primary key (c_isso, n, prob),
  foreign key (c_isso, n) references i_sfcurve
);
comment on table i_sfcurve_val is 'Уровни воды по вероятности паводка';
comment on column i_sfcurve_val.c_isso is 'Код ИССО';
comment on column i_sfcurve_val.n is 'Номер створа';
comment on column i_sfcurve_val.prob is 'Вероятность паводка, %';
comment on column i_sfcurve_val.level is 'Отметка уровня воды, м';
comment on column i_sfcurve_val.speed is 'Скорость течения, м/с';

insert into s_gr_constr (c_gr_constr, n_gr_constr, text, parent_group, item_type, life, is_constr) values
  (3401, 'i_concrete', 'Прочность бетона', null, 0, false, false),
  (3402, 'i_concrete_val', 'Прочность бетона по годам испытаний', null, 0, false, false),
  (3403, 'i_sfcurve', 'Кривые свободной поверхности', null, 0, false, false),
  (3404, 'i_sfcurve_val', 'Уровни воды по вероятности паводка', null, 0, false, false);
update s_gr_constr set parent_view = 3401 where c_gr_constr = 3402;
update s_gr_constr set parent_view = 3403 where c_gr_constr = 3404;
insert into sys_roleaccess values
  (2, 3401, '', 3), (2, 3402, '', 3), (2, 3403, '', 3), (2, 3404, '', 3),
  (3, 3401, '', 4), (3, 3402, '', 4), (3, 3403, '', 4), (3, 3404, '', 4);

-- Тестовые данные (придуманы для проверки): мост 1400 (14_card) - два участка с испытаниями бетона 2019 и 2024 годов,
-- створ с уровнями паводков 1 % и 10 %
insert into s_cnct (c_nmd1, c_nmd2, cnct) values (1400, 3401, 0), (1400, 3403, 0);
insert into i_concrete (c_isso, n, place) values (1400, 1, 'Опора 1'), (1400, 2, 'Пролетное строение 1');
insert into i_concrete_val values
  (1400, 1, 2019, 32.5, 'ударный импульс'), (1400, 1, 2024, 30.1, 'ударный импульс'), (1400, 2, 2019, 41.0, 'отрыв со скалыванием');
insert into i_sfcurve (c_isso, n, place) values (1400, 1, 'Ось моста');
insert into i_sfcurve_val values (1400, 1, 1, 102.40, 1.80), (1400, 1, 10, 101.15, 1.20);
