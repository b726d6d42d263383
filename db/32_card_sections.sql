-- Разделы карточки ИССО (018) со своими редакторами: материалы и изделия (aisIssoPartObject_I_MATIZD), учетные сведения
-- (aisIssoPartObject_V_META над I_META), препятствия (aisIssoPartObject_I_PREP: поля по типам препятствий и уровни высоких
-- вод водотока), пролетные строения (aisIssoPartObject_I_PS над I_PS из 16_calc/20_pc). Строки придуманы для проверки.

-- Материалы и изделия: конструкция (группа и номер экземпляра) и поля, которые раздел берет из ее записи
create table if not exists i_matizd (
  c_isso integer not null references i_isso,
  n smallint not null,
  c_gr_constr integer,
  n_constr smallint,
  n_ps smallint,
  c_whe smallint,
  kor integer references s_sorg,
  god smallint,
  dop_inf varchar(255),
  c_typopch smallint, w_opch smallint, k_opch smallint, c_constopch smallint, c_typpro smallint, marka_op_ch varchar(100),
  marka varchar(100), c_typsh smallint, w_sh double precision,
  wp_material varchar(255), wp_square double precision, c_typizol smallint,
  c_typog smallint, c_whe_ob smallint, b_ogr double precision, h_ogr double precision, m_ogr double precision,
  c_tipperil smallint,
  primary key (c_isso, n)
);
comment on table i_matizd is 'Материалы и изделия';
comment on column i_matizd.c_isso is 'Код ИССО';
comment on column i_matizd.n is 'Номер записи';
comment on column i_matizd.c_gr_constr is 'Конструкция';
comment on column i_matizd.n_constr is 'Номер конструкции';
comment on column i_matizd.n_ps is 'Номер пролетного строения';
comment on column i_matizd.c_whe is 'Сторона проезда';
comment on column i_matizd.kor is 'Изготовитель';
comment on column i_matizd.god is 'Год изготовления';
comment on column i_matizd.dop_inf is 'Дополнительная информация';
comment on column i_matizd.c_typopch is 'Тип опорной части';
comment on column i_matizd.w_opch is 'Вид опорной части';
comment on column i_matizd.k_opch is 'Количество опорных частей';
comment on column i_matizd.c_constopch is 'Конструкция опорной части';
comment on column i_matizd.c_typpro is 'Тип пролетного строения';
comment on column i_matizd.marka_op_ch is 'Марка опорной части';
comment on column i_matizd.marka is 'Марка шва';
comment on column i_matizd.c_typsh is 'Тип деформационного шва';
comment on column i_matizd.w_sh is 'Перемещение шва, мм';
comment on column i_matizd.wp_material is 'Материал гидроизоляции';
comment on column i_matizd.wp_square is 'Площадь гидроизоляции, м2';
comment on column i_matizd.c_typizol is 'Тип гидроизоляции';
comment on column i_matizd.c_typog is 'Тип ограждения';
comment on column i_matizd.c_whe_ob is 'Ограждение на проезде';
comment on column i_matizd.b_ogr is 'Ширина ограждения, м';
comment on column i_matizd.h_ogr is 'Высота ограждения, м';
comment on column i_matizd.m_ogr is 'Масса ограждения, т';
comment on column i_matizd.c_tipperil is 'Тип перил';

-- материал гидроизоляции мостового полотна (раздел материалов берет его в новую запись гидроизоляции)
alter table i_mp add column if not exists matizol varchar(255);
comment on column i_mp.matizol is 'Материал гидроизоляции';

-- Учетные сведения: учетные значения (I_META) рядом со значениями из данных сооружения (V_META)
create table if not exists s_rnnm (
  c_rnnm smallint primary key,
  n_rnnm varchar(255) not null,
  ord smallint
);
comment on table s_rnnm is 'Проектные нагрузки';
comment on column s_rnnm.c_rnnm is 'Код нагрузки';
comment on column s_rnnm.n_rnnm is 'Проектные нагрузки';
comment on column s_rnnm.ord is 'Порядок';

create table if not exists i_meta (
  c_isso integer primary key references i_isso,
  nn varchar(50),
  source_w_isso integer,
  descr varchar(500),
  year smallint,
  lengthinplan double precision,
  length double precision,
  width double precision,
  square double precision,
  gab varchar(100),
  hole_size double precision,
  c_rnnm smallint references s_rnnm,
  unique_isso boolean
);
comment on table i_meta is 'Учетные сведения';
comment on column i_meta.c_isso is 'Код ИССО';
comment on column i_meta.nn is 'Учетный номер';
comment on column i_meta.source_w_isso is 'Местоположение';
comment on column i_meta.descr is 'Наименование';
comment on column i_meta.year is 'Год постройки';
comment on column i_meta.lengthinplan is 'Длина в плане, м';
comment on column i_meta.length is 'Полная длина, м';
comment on column i_meta.width is 'Ширина, м';
comment on column i_meta.square is 'Площадь, м2';
comment on column i_meta.gab is 'Габарит';
comment on column i_meta.hole_size is 'Отверстие, м';
comment on column i_meta.c_rnnm is 'Проектные нагрузки';
comment on column i_meta.unique_isso is 'Уникальное сооружение';

-- у каждого сооружения строка (раздел показывает первую; группа раздела v_meta стоит и за таблицей i_meta, как v_isso
-- за i_isso); значения из данных: наименование и год из I_ISSO, длина, ширина и площадь по пролетным строениям, габарит
-- по проездам
create or replace view v_meta as
  select i.c_isso, m.nn, m.source_w_isso, m.descr, i.name_isso as descr_data, m.year, i.god::smallint as year_data,
    m.lengthinplan, ps.l as lengthinplan_data, m.length, ps.l as length_data, m.width, ps.b as min_width,
    m.square, ps.s as square_data, m.gab, (select 'Г-' || max(b_gab) from i_mp_proezd p where p.c_isso = i.c_isso) as gab_data,
    m.hole_size, m.c_rnnm, null::smallint as c_rnnm_data, m.unique_isso
  from i_isso i
    left join i_meta m on m.c_isso = i.c_isso
    left join (select c_isso, sum(l_ps) as l, min(b_ps) as b, sum(l_ps * b_ps) as s from i_ps group by c_isso) ps on ps.c_isso = i.c_isso;

insert into sys_views values (3211, 'v_meta', 'Учетные сведения', 'i_meta');
insert into sys_viewinfo (viewid, colname, sourcecolumn, caption, calculated)
  select 3211, c, 'i_meta.' || c, null, false
  from unnest(array['c_isso', 'nn', 'source_w_isso', 'descr', 'year', 'lengthinplan', 'length', 'width', 'square', 'gab',
    'hole_size', 'c_rnnm', 'unique_isso']) c;
insert into sys_viewinfo (viewid, colname, sourcecolumn, caption, calculated) values
  (3211, 'descr_data', 'i_isso.name_isso', 'Наименование (из данных)', true),
  (3211, 'year_data', 'i_isso.god', 'Год постройки (из данных)', true),
  (3211, 'lengthinplan_data', null, 'Длина в плане по пролетам, м', true),
  (3211, 'length_data', null, 'Полная длина по пролетам, м', true),
  (3211, 'min_width', null, 'Наименьшая ширина пролетов, м', true),
  (3211, 'square_data', null, 'Площадь по пролетам, м2', true),
  (3211, 'gab_data', null, 'Габарит по проездам', true),
  (3211, 'c_rnnm_data', null, 'Проектные нагрузки (из данных)', true);

-- Препятствия: поля по типам препятствий (027 aisColumnsRule_I_PREP, столбцы из 39_passport: 10 - водоток, 30 - периодический
-- водоток, 50 - автомобильная дорога, 60 - железная дорога; категории редактора раздела раскрыты, когда есть препятствие
-- этого типа, по порядку) и уровни высоких вод водотока (вкладка раздела)
insert into s_typprep values (30, 'Периодический водоток'), (50, 'Автомобильная дорога');
insert into sys_tablesdescr (c_gr_constr, column_name, category) select 13, unnest(c), n from (values
  ('Водоток', array['b_rek', 'h_rek', 'v_rek', 'pv_napr', 'ship', 'ledoxod', 'pv_naled', 'pv_gruntv', 'pv_katvs']),
  ('Периодический водоток', array['vv_napr', 'vv_naled', 'vv_gruntv', 'vv_katvs']),
  ('Автомобильная дорога', array['c_kat', 'b_gab', 'ad_opor', 'c_typog', 'c_kgy', 'ad_hotv']),
  ('Железная дорога', array['k_put', 'gd_opor', 'electr', 'gd_hotv'])) t(n, c);

create table if not exists i_prep_vv (
  c_isso integer not null,
  n_prep smallint not null,
  n_vv smallint not null,
  god smallint,
  uvv double precision,
  primary key (c_isso, n_prep, n_vv),
  foreign key (c_isso, n_prep) references i_prep on delete cascade
);
comment on table i_prep_vv is 'Уровни высоких вод';
comment on column i_prep_vv.c_isso is 'Код ИССО';
comment on column i_prep_vv.n_prep is 'Номер препятствия';
comment on column i_prep_vv.n_vv is 'Номер записи';
comment on column i_prep_vv.god is 'Год';
comment on column i_prep_vv.uvv is 'Уровень высоких вод, м';

insert into s_gr_constr (c_gr_constr, n_gr_constr, text, parent_group, item_type, life, is_constr, parent_view) values
  (3210, 'i_matizd', 'Материалы и изделия', null, 0, false, false, null),
  (3211, 'v_meta', 'Учетные сведения', null, 0, false, false, null),
  (3213, 'i_prep_vv', 'Уровни высоких вод', null, 0, false, false, 13);
-- мост карточки (1400 из 14_card): материалы, учетные сведения; мостовое полотно его пролета с гидроизоляцией
insert into s_cnct (c_nmd1, c_nmd2, cnct) values (1400, 3210, 0), (1400, 3211, 1), (1400, 921, 0);
insert into s_rnnm values (1, 'Н-30, НК-80', 1), (2, 'А11, НК-80', 2), (3, 'А14, Н14', 3);
insert into i_mp (c_isso, n_ps, c_typizol, matizol) values (1400, 1, null, 'Техноэластмост');
