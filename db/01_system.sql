-- Системные таблицы: базы данных, параметры, пользователи и роли, права, реестр таблиц и представлений.
-- Сервер читает их при запуске (022 aisDatabaseStart, 036 aisServerSysDatabases, 054 aisSequrityServerModule).

create table sys_database (
  c_database integer primary key,
  n_database varchar(255) not null,
  apptype varchar(50)
);
comment on table sys_database is 'Базы данных';
comment on column sys_database.c_database is 'Код базы данных';
comment on column sys_database.n_database is 'Наименование базы данных';
comment on column sys_database.apptype is 'Тип приложения';

create table sys_param (
  id integer primary key,
  value text
);
comment on table sys_param is 'Параметры системы';
comment on column sys_param.id is 'Код параметра (1 - версия БД, 5 - расширенные параметры безопасности)';
comment on column sys_param.value is 'Значение параметра';

create table sys_item (
  c_item integer primary key,
  guid varchar(100),
  name varchar(255) not null,
  c_itemtype smallint not null,
  isso_filter text
);
comment on table sys_item is 'Пользователи, группы и роли';
comment on column sys_item.c_item is 'Код элемента';
comment on column sys_item.guid is 'SID пользователя или группы';
comment on column sys_item.name is 'Наименование';
comment on column sys_item.c_itemtype is 'Тип элемента (1 - пользователь, 2 - группа, 3 - роль)';
comment on column sys_item.isso_filter is 'Запрос, отбирающий коды ИССО роли';

create table sys_itemrights (
  c_item integer references sys_item,
  c_role integer references sys_item,
  c_database integer references sys_database,
  primary key (c_item, c_role, c_database)
);
comment on table sys_itemrights is 'Роли пользователей в базах данных';
comment on column sys_itemrights.c_item is 'Пользователь или группа';
comment on column sys_itemrights.c_role is 'Роль';
comment on column sys_itemrights.c_database is 'База данных';

create table sys_module (
  id integer primary key,
  name varchar(255) not null
);
comment on table sys_module is 'Модули клиента';
comment on column sys_module.id is 'Код модуля';
comment on column sys_module.name is 'Класс модуля';

create table sys_rolemodule (
  c_role integer references sys_item,
  id_module integer references sys_module,
  c_access smallint not null,
  primary key (c_role, id_module)
);
comment on table sys_rolemodule is 'Доступ ролей к модулям';
comment on column sys_rolemodule.c_role is 'Роль';
comment on column sys_rolemodule.id_module is 'Модуль';
comment on column sys_rolemodule.c_access is 'Уровень доступа';

create table s_gr_constr (
  c_gr_constr integer primary key,
  n_gr_constr varchar(50),
  text varchar(255)
);
comment on table s_gr_constr is 'Группы конструкций';
comment on column s_gr_constr.c_gr_constr is 'Код группы';
comment on column s_gr_constr.n_gr_constr is 'Таблица группы';
comment on column s_gr_constr.text is 'Наименование группы';

create view v_gr_constr_main as
  select c_gr_constr, n_gr_constr from s_gr_constr where n_gr_constr is not null;
comment on view v_gr_constr_main is 'Группы конструкций, хранимые в таблицах';

create table sys_roleaccess (
  c_role integer references sys_item,
  c_gr_constr integer references s_gr_constr,
  n_field varchar(50) not null default '',
  c_access smallint not null,
  primary key (c_role, c_gr_constr, n_field)
);
comment on table sys_roleaccess is 'Доступ ролей к таблицам и полям';
comment on column sys_roleaccess.c_role is 'Роль';
comment on column sys_roleaccess.c_gr_constr is 'Группа конструкций (таблица)';
comment on column sys_roleaccess.n_field is 'Поле (пусто - вся таблица)';
comment on column sys_roleaccess.c_access is 'Уровень доступа';

create table sys_tablesdescr (
  c_gr_constr integer references s_gr_constr,
  column_name varchar(50),
  visible boolean,
  visibleingrid boolean,
  readonly boolean,
  descr varchar(255),
  category varchar(100),
  format varchar(50),
  hidden boolean,
  min_v double precision,
  max_v double precision,
  primary key (c_gr_constr, column_name)
);
comment on table sys_tablesdescr is 'Свойства полей таблиц';
comment on column sys_tablesdescr.c_gr_constr is 'Группа конструкций (таблица)';
comment on column sys_tablesdescr.column_name is 'Поле';
comment on column sys_tablesdescr.visible is 'Видимое';
comment on column sys_tablesdescr.visibleingrid is 'Видимое в таблице';
comment on column sys_tablesdescr.readonly is 'Только чтение';
comment on column sys_tablesdescr.descr is 'Описание';
comment on column sys_tablesdescr.category is 'Категория';
comment on column sys_tablesdescr.format is 'Формат';
comment on column sys_tablesdescr.hidden is 'Скрытое';
comment on column sys_tablesdescr.min_v is 'Минимальное значение';
comment on column sys_tablesdescr.max_v is 'Максимальное значение';

create table sys_views (
  viewid smallint primary key,
  viewname varchar(50) not null,
  viewinfo varchar(255) not null,
  maintable varchar(50) not null
);
comment on table sys_views is 'Представления';
comment on column sys_views.viewid is 'Код представления';
comment on column sys_views.viewinfo is 'Наименование представления';
comment on column sys_views.maintable is 'Основная таблица';
comment on column sys_views.viewname is 'Имя представления';

create table sys_viewinfo (
  viewid smallint references sys_views,
  colname varchar(50),
  sourcecolumn varchar(255),
  caption varchar(255),
  calculated boolean,
  primary key (viewid, colname)
);
comment on table sys_viewinfo is 'Поля представлений';
comment on column sys_viewinfo.viewid is 'Код представления';
comment on column sys_viewinfo.colname is 'Поле представления';
comment on column sys_viewinfo.sourcecolumn is 'Поле-источник (таблица.поле)';
comment on column sys_viewinfo.caption is 'Заголовок';
comment on column sys_viewinfo.calculated is 'Вычисляемое';

create table sys_filter (
  ref_table varchar(50) not null,
  table_id integer,
  column_name varchar(50),
  c_gr_constr integer,
  filter text
);
comment on table sys_filter is 'Фильтры справочников';
comment on column sys_filter.ref_table is 'Справочник';
comment on column sys_filter.table_id is 'Группа конструкций таблицы';
comment on column sys_filter.column_name is 'Поле таблицы';
comment on column sys_filter.c_gr_constr is 'Группа конструкций ИССО';
comment on column sys_filter.filter is 'Условие отбора';
