-- Раздел "Мостовой переход" карточки (018 aisIssoPartObject_I_ADP): ограничения - экспертные и рассчитанные значения
-- (кнопки "Скорость" и "Грузоподъемность") и габарит по высоте. Поля ограничений - в категории "Ограничения", которую
-- раздел показывает отдельной таблицей под редактором.
alter table i_adp add column if not exists speed_clc smallint, add column if not exists k_nk_clc double precision,
  add column if not exists k_clc double precision, add column if not exists ygabh boolean,
  add column if not exists gabh double precision;
comment on column i_adp.speed_clc is 'Безопасная скорость (расчетная), км/ч';
comment on column i_adp.k_nk_clc is 'Класс нагрузки НК (расчетный)';
comment on column i_adp.k_clc is 'Коэффициент воздействия в потоке (расчетный)';
comment on column i_adp.ygabh is 'Ограничение габарита по высоте';
comment on column i_adp.gabh is 'Габарит по высоте, м';

create or replace view v_adp as select * from i_adp;

insert into sys_tablesdescr (c_gr_constr, column_name, category)
  select 70, c, 'Ограничения' from unnest(array['speed', 'speed_clc', 'k_ak', 'k_ak_clc', 'k_nk', 'k_nk_clc', 'k_n3', 'k_n3_clc',
    'k', 'k_clc', 'k_n3_mn', 'k_n3_axels_cnt', 'k_n3_kg']) c;
