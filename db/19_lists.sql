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
