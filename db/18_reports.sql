-- Отчеты (006): фотографии сооружений, которые читают отчеты "Фотографии ИССО" и паспорт; строки придуманы для проверки.

create table if not exists i_foto (
  c_isso integer not null references i_isso,
  n integer not null,
  titr varchar(200),
  foto_date date,
  foto bytea,
  ord integer,
  state boolean not null default false,
  primary key (c_isso, n)
);
comment on table i_foto is 'Фотографии ИССО';
comment on column i_foto.c_isso is 'Код ИССО';
comment on column i_foto.n is 'Номер фотографии';
comment on column i_foto.titr is 'Подпись';
comment on column i_foto.foto_date is 'Дата съемки';
comment on column i_foto.foto is 'Изображение';
comment on column i_foto.ord is 'Порядок в альбоме';
comment on column i_foto.state is 'Скрыта';

insert into s_gr_constr (c_gr_constr, n_gr_constr, text) select 1801, 'i_foto', 'Фотографии ИССО'
  where not exists (select from s_gr_constr where n_gr_constr = 'i_foto');

-- изображение 1x1 пиксель (PNG)
insert into i_foto values
  (1, 1, 'Общий вид с верхового фасада', '2024-05-14',
   decode('iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==', 'base64'), 1, false),
  (1, 2, 'Снятый кадр', '2024-05-14', null, 2, true);
