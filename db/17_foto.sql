-- Изображения ИССО (002): фотографии I_FOTO, чертежи I_SXEMA, фотографии оценки ситуации i_rating_foto (только чтение),
-- книга ИССО i_kniga с папками i_knigatree - как их читает и пишет модуль изображений.

create table i_foto (
  c_isso integer not null references i_isso,
  n smallint not null,
  foto bytea,
  foto_date timestamp,
  titr varchar(255),
  preview bytea,
  state boolean default false,
  ord smallint,
  primary key (c_isso, n)
);
comment on table i_foto is 'Фотографии';
comment on column i_foto.c_isso is 'Код ИССО';
comment on column i_foto.n is 'Номер фотографии';
comment on column i_foto.foto is 'Фотография';
comment on column i_foto.foto_date is 'Дата съемки';
comment on column i_foto.titr is 'Подпись';
comment on column i_foto.preview is 'Миниатюра';
comment on column i_foto.state is 'Архивная';
comment on column i_foto.ord is 'Порядок';

create table i_sxema (
  c_isso integer not null references i_isso,
  n smallint not null,
  sxema bytea,
  sxema_date timestamp,
  titr varchar(255),
  preview bytea,
  state boolean default false,
  ord smallint,
  primary key (c_isso, n)
);
comment on table i_sxema is 'Чертежи';
comment on column i_sxema.c_isso is 'Код ИССО';
comment on column i_sxema.n is 'Номер чертежа';
comment on column i_sxema.sxema is 'Чертеж';
comment on column i_sxema.sxema_date is 'Дата чертежа';
comment on column i_sxema.titr is 'Подпись';
comment on column i_sxema.preview is 'Миниатюра';
comment on column i_sxema.state is 'Архивный';
comment on column i_sxema.ord is 'Порядок';

create table i_rating_foto (
  c_isso integer not null references i_isso,
  d_rating date not null,
  n smallint not null,
  comment varchar(255),
  photo bytea,
  photodate timestamp,
  primary key (c_isso, d_rating, n)
);
comment on table i_rating_foto is 'Фотографии к оценке ситуации';
comment on column i_rating_foto.c_isso is 'Код ИССО';
comment on column i_rating_foto.d_rating is 'Дата оценки';
comment on column i_rating_foto.n is 'Номер фотографии';
comment on column i_rating_foto.comment is 'Подпись';
comment on column i_rating_foto.photo is 'Фотография';
comment on column i_rating_foto.photodate is 'Дата съемки';

create table if not exists i_knigatree (
  c_isso integer not null references i_isso,
  n integer not null,
  name varchar(255),
  parent integer,
  primary key (c_isso, n)
);
comment on table i_knigatree is 'Папки книги ИССО';
comment on column i_knigatree.c_isso is 'Код ИССО';
comment on column i_knigatree.n is 'Номер папки';
comment on column i_knigatree.name is 'Название папки';
comment on column i_knigatree.parent is 'Родительская папка';

create table if not exists i_kniga (
  c_isso integer not null references i_isso,
  n integer not null,
  c_kniga integer,
  data_kn date,
  descrip varchar(1000),
  docu bytea,
  filetype varchar(10),
  folder integer,
  primary key (c_isso, n)
);
comment on table i_kniga is 'Книга ИССО';
comment on column i_kniga.c_isso is 'Код ИССО';
comment on column i_kniga.n is 'Номер записи';
comment on column i_kniga.c_kniga is 'Вид записи';
comment on column i_kniga.data_kn is 'Дата записи';
comment on column i_kniga.descrip is 'Содержание записи';
comment on column i_kniga.docu is 'Документ (zip)';
comment on column i_kniga.filetype is 'Тип документа';
comment on column i_kniga.folder is 'Папка';

insert into s_gr_constr (c_gr_constr, n_gr_constr, text) values
  (1701, 'i_foto', 'Фотографии'),
  (1702, 'i_sxema', 'Чертежи'),
  (1703, 'i_rating_foto', 'Фотографии к оценке ситуации'),
  (1704, 'i_kniga', 'Книга ИССО'),
  (1705, 'i_knigatree', 'Папки книги ИССО');

insert into sys_roleaccess values
  (2, 1701, '', 3), (2, 1702, '', 3), (2, 1703, '', 3), (2, 1704, '', 3), (2, 1705, '', 3),
  (3, 1701, '', 4), (3, 1702, '', 4), (3, 1703, '', 3), (3, 1704, '', 4), (3, 1705, '', 4);
