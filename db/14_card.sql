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

insert into i_isso (c_isso, c_database, c_typisso, name_isso, c_dor, w_isso, kra, upr) values
  (1400, 2, 1, 'карточка: мост через р. Проверочную', 2, 14 * 65536 + 100, 3, 2);
