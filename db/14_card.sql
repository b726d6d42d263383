-- Структура карточки ИССО (018/028): сооружение для проверок карточки, справочные столбцы дефектов, которые
-- читает дерево дефектов (aisIssoDefectsTree), группы качественных параметров (aisDefectParamValue.CategoryItem).
alter table s_defect add column if not exists w_def varchar(500);
alter table s_defect add column if not exists lock_expert boolean;
comment on column s_defect.w_def is 'Дополняющие параметры';
comment on column s_defect.lock_expert is 'Категории назначает эксперт';

create table if not exists s_defparamcat (
  c_cat smallint primary key,
  n_cat varchar(255) not null,
  c_parent smallint references s_defparamcat
);
comment on table s_defparamcat is 'Группы качественных параметров дефектов';
comment on column s_defparamcat.c_cat is 'Код группы';
comment on column s_defparamcat.n_cat is 'Группа';
comment on column s_defparamcat.c_parent is 'Верхняя группа';

-- Сооружение своего типа (группа 1400): его состав - сооружение (корень дерева карточки, группа 10) и препятствия (группа 13
-- из 11_isso_list), а основного препятствия у него нет (предупреждение I_PREP)
insert into s_gr_constr (c_gr_constr, n_gr_constr, text, parent_group, item_type, life, is_constr) values
  (1400, null, 'Мост (карточка)', null, 0, false, false);
insert into s_cnct (c_nmd1, c_nmd2, cnct) values (1400, 10, 1), (1400, 13, 0);
insert into s_typisso (c_typisso, n_typisso, c_gr_constr) values (1400, 'Мост (карточка)', 1400);
insert into i_isso (c_isso, c_database, c_typisso, name_isso, c_dor, w_isso, kra, upr) values
  (1400, 2, 1400, 'карточка: мост через р. Проверочную', 2, 14 * 65536 + 100, 3, 2);

-- Ремонтные работы сооружения и их связь с дефектами: их читает проверка данных I_REMONT (список предупреждений карточки)
create table if not exists i_remont (
  c_isso integer not null references i_isso,
  n_rem smallint not null,
  c_rem integer references s_rem,
  vol numeric(12,3),
  datef date,
  primary key (c_isso, n_rem)
);
comment on table i_remont is 'Ремонтные работы';
comment on column i_remont.c_isso is 'Код ИССО';
comment on column i_remont.n_rem is 'Номер работы';
comment on column i_remont.c_rem is 'Работа';
comment on column i_remont.vol is 'Объем';
comment on column i_remont.datef is 'Дата выполнения';

create table if not exists i_def_rem (
  c_isso integer not null references i_isso,
  n_rem smallint not null,
  n_def smallint not null,
  primary key (c_isso, n_rem, n_def)
);
comment on table i_def_rem is 'Связь работ с дефектами';
comment on column i_def_rem.c_isso is 'Код ИССО';
comment on column i_def_rem.n_rem is 'Номер работы';
comment on column i_def_rem.n_def is 'Номер дефекта';

insert into s_gr_constr (c_gr_constr, n_gr_constr, text, parent_group, item_type, life, is_constr) values
  (1401, 'i_remont', 'Ремонтные работы', null, 0, false, false),
  (1402, 'i_def_rem', 'Связь работ с дефектами', null, 0, false, false);

-- Дерево разделов карточки (aisIssoTree.MakeTree): раздел, показываемый вкладкой другого раздела (parent_view; в
-- v_gr_constr_main его добавляет 24_card_tree.sql)
alter table s_gr_constr add column if not exists parent_view integer references s_gr_constr;
comment on column s_gr_constr.parent_view is 'Раздел, на вкладке которого показывается группа';

-- Точки сооружения на карте (раздел "Искусственное сооружение": aisGeo.GeoFields)
alter table i_isso add column if not exists p1_latitude double precision, add column if not exists p1_longitude double precision,
  add column if not exists p2_latitude double precision, add column if not exists p2_longitude double precision;
comment on column i_isso.p1_latitude is 'Начало сооружения, широта';
comment on column i_isso.p1_longitude is 'Начало сооружения, долгота';
comment on column i_isso.p2_latitude is 'Конец сооружения, широта';
comment on column i_isso.p2_longitude is 'Конец сооружения, долгота';
create or replace view v_isso as
  select i_isso.c_isso, i_isso.c_database, i_isso.c_typisso, i_isso.name_isso, i_isso.c_dor, i_isso.w_isso, i_isso.kra,
    i_isso.upr, s_typisso.n_typisso, s_dor.n_dor, s_ra.nra, s_region.n_obl, s_sorg.snam,
    i_isso.p1_latitude, i_isso.p1_longitude, i_isso.p2_latitude, i_isso.p2_longitude
  from i_isso
    left join s_typisso using (c_typisso)
    left join s_dor using (c_dor)
    left join s_ra using (kra)
    left join s_region on s_region.c_obl = s_ra.c_obl
    left join s_sorg on s_sorg.kor = i_isso.upr;
