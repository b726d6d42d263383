-- ИССО (i_isso) и его основные справочники.

create table s_region (
  c_obl integer primary key,
  n_obl varchar(255) not null
);
comment on table s_region is 'Регионы';
comment on column s_region.c_obl is 'Код региона';
comment on column s_region.n_obl is 'Наименование региона';

create table s_ra (
  kra integer primary key,
  nra varchar(255) not null,
  c_obl integer references s_region
);
comment on table s_ra is 'Районы';
comment on column s_ra.kra is 'Код района';
comment on column s_ra.nra is 'Наименование района';
comment on column s_ra.c_obl is 'Регион';

-- Порядок полей читают по номеру: 2 - шифр, 3 - наименование (ais7DataColumnDriver_I_ISSO_C_DOR),
-- тот же набор полей строит aisDataTableDriver_S_DOR.
create table s_dor (
  c_dor integer primary key,
  c_typ smallint,
  sh_dor varchar(50),
  n_dor varchar(255) not null,
  begin1 double precision,
  end1 double precision,
  archive boolean
);
comment on table s_dor is 'Дороги';
comment on column s_dor.c_dor is 'Код дороги';
comment on column s_dor.c_typ is 'Тип дороги';
comment on column s_dor.sh_dor is 'Шифр дороги';
comment on column s_dor.n_dor is 'Наименование дороги';
comment on column s_dor.begin1 is 'Начало (км)';
comment on column s_dor.end1 is 'Конец (км)';
comment on column s_dor.archive is 'Архивная';

create table s_sorg (
  kor integer primary key,
  snam varchar(255) not null,
  c_obl integer references s_region,
  name varchar(500),
  prim varchar(500),
  ord integer,
  parent integer,
  inn varchar(12),
  ogrn varchar(15),
  address varchar(500)
);
comment on table s_sorg is 'Организации';
comment on column s_sorg.kor is 'Код организации';
comment on column s_sorg.snam is 'Краткое наименование';
comment on column s_sorg.c_obl is 'Регион';
comment on column s_sorg.name is 'Полное наименование';
comment on column s_sorg.prim is 'Примечание';
comment on column s_sorg.ord is 'Порядок';
comment on column s_sorg.parent is 'Вышестоящая организация';
comment on column s_sorg.inn is 'ИНН';
comment on column s_sorg.ogrn is 'ОГРН';
comment on column s_sorg.address is 'Адрес';

create table s_typisso (
  c_typisso integer primary key,
  n_typisso varchar(255) not null,
  c_gr_constr integer references s_gr_constr
);
comment on table s_typisso is 'Типы ИССО';
comment on column s_typisso.c_typisso is 'Код типа ИССО';
comment on column s_typisso.n_typisso is 'Наименование типа ИССО';
comment on column s_typisso.c_gr_constr is 'Группа конструкций';

-- w_isso: местоположение, км в старших 16 битах, м в младших (ais7DataColumnDriver_V_ISSO_W_ISSO).
create table i_isso (
  c_isso integer primary key,
  c_database integer not null references sys_database,
  c_typisso integer references s_typisso,
  name_isso varchar(255),
  c_dor integer references s_dor,
  w_isso integer,
  kra integer references s_ra,
  upr integer references s_sorg
);
comment on table i_isso is 'Искусственное сооружение';
comment on column i_isso.c_isso is 'Код ИССО';
comment on column i_isso.c_database is 'База данных';
comment on column i_isso.c_typisso is 'Тип ИССО';
comment on column i_isso.name_isso is 'Наименование';
comment on column i_isso.c_dor is 'Дорога';
comment on column i_isso.w_isso is 'Местоположение (км+м)';
comment on column i_isso.kra is 'Район';
comment on column i_isso.upr is 'Балансодержатель';

create view v_isso as
  select i_isso.*, s_typisso.n_typisso, s_dor.n_dor, s_ra.nra, s_region.n_obl, s_sorg.snam
  from i_isso
    left join s_typisso using (c_typisso)
    left join s_dor using (c_dor)
    left join s_ra using (kra)
    left join s_region on s_region.c_obl = s_ra.c_obl
    left join s_sorg on s_sorg.kor = i_isso.upr;
comment on view v_isso is 'Искусственное сооружение (с наименованиями)';

create table sys_importexport (
  operation_key uuid not null,
  c_isso integer not null references i_isso,
  primary key (operation_key, c_isso)
);
comment on table sys_importexport is 'ИССО операций импорта и экспорта';
comment on column sys_importexport.operation_key is 'Ключ операции';
comment on column sys_importexport.c_isso is 'Код ИССО';
