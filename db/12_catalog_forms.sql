-- Каталог дорожных знаков (форма каталога 023 для драйвера S_ZNAK): раздел (c_group 1..8), порядок в разделе, номер по ГОСТ, рисунок.
create table s_znak (
  c_znak smallint primary key,
  c_group smallint not null,
  ord integer,
  n_gost varchar(20) not null,
  name varchar(255),
  pict bytea
);
comment on table s_znak is 'Дорожные знаки';
comment on column s_znak.c_znak is 'Код знака';
comment on column s_znak.c_group is 'Раздел';
comment on column s_znak.ord is 'Порядок';
comment on column s_znak.n_gost is 'Номер по ГОСТ';
comment on column s_znak.name is 'Наименование';
comment on column s_znak.pict is 'Рисунок';

-- Тестовые данные (придуманы для проверки); рисунок - красный квадрат 4x4 (PNG).
insert into s_znak values
  (1, 1, 1, '1.1', 'Железнодорожный переезд со шлагбаумом', decode('iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAEElEQVR4nGP4z8AARwzEcQCukw/x0F8jngAAAABJRU5ErkJggg==', 'base64')),
  (2, 2, 1, '2.1', 'Главная дорога', decode('iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAEElEQVR4nGP4z8AARwzEcQCukw/x0F8jngAAAABJRU5ErkJggg==', 'base64')),
  (3, 1, 2, '1.2', 'Железнодорожный переезд без шлагбаума', decode('iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAEElEQVR4nGP4z8AARwzEcQCukw/x0F8jngAAAABJRU5ErkJggg==', 'base64'));
