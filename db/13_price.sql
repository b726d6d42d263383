-- Цены ремонтных работ (012 Ais7Price): категории циклов ремонта, которые читают модуль цен сервера и клиента.

create table if not exists s_rem_cycle_cats (
  id integer primary key,
  name varchar(100) not null
);
comment on table s_rem_cycle_cats is 'Категории циклов ремонта';
comment on column s_rem_cycle_cats.id is 'Код категории';
comment on column s_rem_cycle_cats.name is 'Наименование категории';

-- Тестовые данные (придуманы для проверки): коды - члены aisCycleCategory
insert into s_rem_cycle_cats values
  (2, 'В нас. пункте'),
  (4, 'За пределами нас. пункта'),
  (8, 'На дорогах регионального значения');
