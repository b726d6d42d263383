-- Таблицы частей ИССО, которые выгружает и загружает обмен данными (008 ais7ExportBin, ais7ImportBin).
-- Список таблиц обмена - v_gr_constr_main (s_gr_constr с заполненным n_gr_constr), по порядку c_gr_constr.

create table i_opora (
  c_isso integer not null references i_isso,
  n integer not null,
  nazv varchar(100),
  h_opora numeric(8,2),
  dat_osm date,
  primary key (c_isso, n)
);
comment on table i_opora is 'Опоры';
comment on column i_opora.c_isso is 'Код ИССО';
comment on column i_opora.n is 'Номер опоры';
comment on column i_opora.nazv is 'Обозначение опоры';
comment on column i_opora.h_opora is 'Высота опоры, м';
comment on column i_opora.dat_osm is 'Дата осмотра';

create table i_proezd (
  c_isso integer not null references i_isso,
  w_proezd integer not null,
  k_polos smallint,
  w_speed integer,
  c_naprav smallint,
  primary key (c_isso, w_proezd)
);
comment on table i_proezd is 'Проезжая часть';
comment on column i_proezd.c_isso is 'Код ИССО';
comment on column i_proezd.w_proezd is 'Вид проезда';
comment on column i_proezd.k_polos is 'Число полос';
comment on column i_proezd.w_speed is 'Разрешенная скорость, км/ч';
comment on column i_proezd.c_naprav is 'Направление движения';
