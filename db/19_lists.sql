-- Рабочие списки пользователя (004 ais7ClientModuleTable): списки (s_table) и их сооружения (i_table).

create table if not exists s_table (
  c_table smallint primary key,
  n_table varchar(255),
  user_id varchar(255),
  n integer,
  c_database integer references sys_database
);
comment on table s_table is 'Рабочие списки';
comment on column s_table.c_table is 'Код списка';
comment on column s_table.n_table is 'Наименование списка';
comment on column s_table.user_id is 'Пользователь';
comment on column s_table.n is 'Порядковый номер';
comment on column s_table.c_database is 'База данных';

create table if not exists i_table (
  c_table smallint not null references s_table on delete cascade,
  c_isso integer not null references i_isso,
  primary key (c_table, c_isso)
);
comment on table i_table is 'Сооружения рабочих списков';
comment on column i_table.c_table is 'Код списка';
comment on column i_table.c_isso is 'Код ИССО';

insert into s_gr_constr (c_gr_constr, n_gr_constr, text) values (190, 'i_table', 'Рабочие списки');

-- Координаты начала и конца сооружения: по их середине рабочий список выгружается в GPX (004 ais7ClientModuleTable)
alter table i_isso add column if not exists p1_latitude double precision, add column if not exists p1_longitude double precision,
  add column if not exists p2_latitude double precision, add column if not exists p2_longitude double precision;
comment on column i_isso.p1_latitude is 'Широта начала';
comment on column i_isso.p1_longitude is 'Долгота начала';
comment on column i_isso.p2_latitude is 'Широта конца';
comment on column i_isso.p2_longitude is 'Долгота конца';

-- Местоположение км+м по значению w_isso (км в старших 16 битах)
create or replace function getwisso(wisso integer) returns text language sql immutable as $$
  select (wisso >> 16) || '+' || lpad((wisso & 65535)::text, 3, '0')
$$;

-- Сооружение базы 2 на дороге 1 (в базе 2 остальные - на дороге 2): фильтр списка по дороге
insert into i_isso (c_isso, c_database, c_typisso, name_isso, c_dor, w_isso, kra, upr, c_issostate) values
  (1900, 2, 1, 'через р. Списочную', 1, 8 * 65536 + 400, 3, 2, 1);
update i_isso set p1_latitude = 55.75, p1_longitude = 37.61, p2_latitude = 55.76, p2_longitude = 37.62 where c_isso in (3, 4);
