-- Раздел оценок состояния карточки (018 aisIssoPartObject_I_OTC, форма новой записи ais7FormNewOtc): запись оценки
-- определяют сооружение и дата оценки (по ним же пишутся результаты расчетов I_ISSO_CLC, документы к оценке и ее удаление);
-- оценка эксперта OTC_EXP, виды обследования (S_TYPOBSL), эксперт, ключ и примечание, пояснительная записка и титульный лист.
create table if not exists s_typobsl (c_typobsl smallint primary key, n_typobsl varchar(255));
comment on table s_typobsl is 'Виды обследований';
comment on column s_typobsl.c_typobsl is 'Код вида обследования';
comment on column s_typobsl.n_typobsl is 'Вид обследования';

alter table i_otc drop column n_otc;
alter table i_otc add primary key (c_isso, data_otc);
alter table i_otc rename column c_otc_exp to otc_exp;
alter table i_otc add column c_typobsl smallint references s_typobsl, add column c_dobsl smallint references s_typobsl,
  add column name_exp varchar(255), add column kor bigint, add column prim_exp varchar(1000), add column if not exists pz bytea,
  add column if not exists filetype varchar(10), add column title_page bytea, add column tpage_ftype varchar(10);
comment on column i_otc.c_typobsl is 'Вид обследования';
comment on column i_otc.c_dobsl is 'Дополнительное обследование';
comment on column i_otc.name_exp is 'Эксперт';
comment on column i_otc.kor is 'Ключ организации';
comment on column i_otc.prim_exp is 'Примечание';
comment on column i_otc.pz is 'Пояснительная записка';
comment on column i_otc.filetype is 'Тип файла пояснительной записки';
comment on column i_otc.title_page is 'Титульный лист';
comment on column i_otc.tpage_ftype is 'Тип файла титульного листа';

create or replace function issootc(cisso integer) returns smallint language sql stable as $$
  select otc_exp from i_otc where c_isso = cisso order by data_otc desc limit 1
$$;

-- Тестовые данные (придуманы для проверки): виды обследований; у моста №5 (db/16_calc) в карточке есть раздел оценок.
insert into s_typobsl values (1, 'Периодический осмотр'), (2, 'Обследование'), (3, 'Специальное обследование');
insert into s_cnct (c_nmd1, c_nmd2, cnct) values (70, 14, 0) on conflict do nothing;
