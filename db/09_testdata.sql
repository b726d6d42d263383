-- Тестовые данные (придуманы для проверки).

insert into sys_database values
  (1, 'Тестовая база 1', null),
  (2, 'Тестовая база 2', null);

insert into sys_param values
  (1, '1.0.0.0'),
  (5, '');

insert into sys_item values
  (1, 'S-1-5-21-1000000000-1000000000-1000000000-1001', 'Тестовый пользователь', 1, null),
  (2, null, 'Инженер первого района', 3, 'select c_isso from i_isso where kra = 1'),
  (3, null, 'Администратор базы', 3, null);

insert into sys_itemrights values
  (1, 2, 1),
  (1, 3, 2);

insert into sys_module values
  (1, 'Ais7ClientModuleIssoList.ais7ClientModuleIssoList'),
  (2, 'AisClientModuleIssoView.aisClientModuleIssoView'),
  (3, 'Ais7ClientModuleQuery.ais7ClientModuleQuery');

insert into sys_rolemodule values
  (2, 1, 3), (2, 2, 3),
  (3, 1, 4), (3, 2, 4), (3, 3, 4);

insert into s_gr_constr values
  (1, null, 'Мост'),
  (2, null, 'Путепровод'),
  (3, null, 'Водопропускная труба'),
  (10, 'v_isso', 'Искусственное сооружение');

insert into sys_roleaccess values
  (2, 10, '', 3),
  (3, 10, '', 4);

insert into sys_tablesdescr values
  (10, 'w_isso', true, true, false, 'Местоположение ИССО на дороге', 'Основные', null, false, 0, null);

insert into sys_views values
  (1, 'v_isso', 'Искусственное сооружение', 'i_isso');

insert into sys_viewinfo values
  (1, 'c_isso', 'i_isso.c_isso', null, false),
  (1, 'c_database', 'i_isso.c_database', null, false),
  (1, 'c_typisso', 'i_isso.c_typisso', null, false),
  (1, 'name_isso', 'i_isso.name_isso', null, false),
  (1, 'c_dor', 'i_isso.c_dor', null, false),
  (1, 'w_isso', 'i_isso.w_isso', null, false),
  (1, 'kra', 'i_isso.kra', null, false),
  (1, 'upr', 'i_isso.upr', null, false),
  (1, 'n_typisso', 's_typisso.n_typisso', 'Наименование типа', false),
  (1, 'n_dor', 's_dor.n_dor', 'Наименование дороги', false),
  (1, 'nra', 's_ra.nra', 'Наименование района', false),
  (1, 'n_obl', 's_region.n_obl', 'Наименование региона', false),
  (1, 'snam', 's_sorg.snam', 'Балансодержатель (наименование)', false);

insert into s_region values
  (1, 'Тестовая область'),
  (2, 'Тестовый край');

insert into s_ra values
  (1, 'Первый район', 1),
  (2, 'Второй район', 1),
  (3, 'Третий район', 2);

insert into s_dor values
  (1, 1, 'Т-1', 'Тестовая дорога первая', 0, 100, false),
  (2, 2, 'Т-2', 'Тестовая дорога вторая', 0, 50, false);

insert into s_sorg (kor, snam, c_obl, name, ord) values
  (1, 'ДЭП-1', 1, 'Дорожное эксплуатационное предприятие № 1', 1),
  (2, 'ДЭП-2', 2, 'Дорожное эксплуатационное предприятие № 2', 2);

insert into s_typisso values
  (1, 'Мост', 1),
  (2, 'Путепровод', 2),
  (3, 'Труба', 3);

insert into i_isso values
  (1, 1, 1, 'через р. Тестовую', 1, 12 * 65536 + 345, 1, 1),
  (2, 1, 3, null, 1, 20 * 65536 + 50, 2, 1),
  (3, 2, 2, 'над железной дорогой', 2, 5 * 65536, 3, 2),
  (4, 2, 1, 'через ручей', 2, 31 * 65536 + 700, 3, 2);
