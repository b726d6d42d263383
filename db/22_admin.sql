-- Уровни доступа (001: шаблоны прав доступа и экран "Управление безопасностью"); коды - члены aisAccess (046).

create table if not exists sys_access (
  c_access smallint primary key,
  n_access varchar(50) not null
);
comment on table sys_access is 'Уровни доступа';
comment on column sys_access.c_access is 'Код уровня доступа';
comment on column sys_access.n_access is 'Наименование уровня доступа';

insert into sys_access values
  (1, 'Не заданы'),
  (2, 'Отсутствуют'),
  (3, 'Чтение'),
  (4, 'Запись');

-- Дерево таблиц (027 aisIssoTree.MakeTree) отмечает группы-конструкции по is_constr (столбец s_gr_constr из 11_isso_list).
create or replace view v_gr_constr_main as
  select c_gr_constr, n_gr_constr, is_constr from s_gr_constr where n_gr_constr is not null;
