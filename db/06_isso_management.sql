-- Организации ИССО по контрактам (010 ais7IssoContractsServerModule, задание IssoContract).

create table i_sorg (
  c_isso integer not null references i_isso,
  n smallint not null,
  c_typ_org smallint not null,
  c_org integer references s_sorg,
  god date,
  god_end date,
  prim varchar(500),
  cid integer,
  primary key (c_isso, n)
);
comment on table i_sorg is 'Организации ИССО';
comment on column i_sorg.c_isso is 'Код ИССО';
comment on column i_sorg.n is 'Номер';
comment on column i_sorg.c_typ_org is 'Вид работ организации';
comment on column i_sorg.c_org is 'Организация';
comment on column i_sorg.god is 'Начало контракта';
comment on column i_sorg.god_end is 'Окончание контракта';
comment on column i_sorg.prim is 'Примечание';
comment on column i_sorg.cid is 'Код контракта';

insert into s_gr_constr (c_gr_constr, n_gr_constr, text) values (15, 'i_sorg', 'Организации ИССО');
