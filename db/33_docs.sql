-- Книга ИССО в карточке (018 aisIssoPartObject_I_KNIGA над 029 aisKnigaItems.LoadEx): кроме документов книги (i_kniga,
-- 17_foto) в ней - пояснительные записки к оценкам состояния (i_otc.pz) и к точкам проверки (i_checkpoint.pz) с
-- названиями типов конструкций и точек проверки.
alter table i_otc add column if not exists pz bytea, add column if not exists filetype varchar(10);
comment on column i_otc.pz is 'Пояснительная записка (zip)';
comment on column i_otc.filetype is 'Тип пояснительной записки';

alter table i_checkpoint add column if not exists pz bytea, add column if not exists filetype varchar(10);
comment on column i_checkpoint.pz is 'Пояснительная записка (zip)';
comment on column i_checkpoint.filetype is 'Тип пояснительной записки';

create table if not exists s_typnk (
  c_typnk smallint primary key,
  n_typnk varchar(255)
);
comment on table s_typnk is 'Типы несущих конструкций';
comment on column s_typnk.c_typnk is 'Код типа несущей конструкции';
comment on column s_typnk.n_typnk is 'Тип несущей конструкции';

create table if not exists s_cptype (
  c_cptype smallint primary key,
  n_cptype varchar(255)
);
comment on table s_cptype is 'Типы точек проверки';
comment on column s_cptype.c_cptype is 'Код типа точки проверки';
comment on column s_cptype.n_cptype is 'Тип элемента и проверки';
