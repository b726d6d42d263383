-- Паспорт ИССО (006 aisReportPassport, rptRepairListPasp.cs): страницы выбираются по группе конструкций сооружения
-- (70 - мостовой переход, 80 - водопропускная труба, ...); здесь таблицы и справочники, которые читают страницы этих двух
-- групп и их подотчеты, в простейшем виде (только читаемые столбцы). Строки придуманы для проверки.

-- Справочники: код и наименование
create table s_alk (c_alk smallint primary key, n_alk varchar(255));
create table s_constop (c_constop smallint primary key, n_constop varchar(255));
create table s_constopch (c_constopch smallint primary key, n_constopch varchar(255));
create table s_fence (c_fense smallint primary key, n_fense varchar(255));
create table s_fps (c_fps smallint primary key, n_fps varchar(255));
create table s_gdp (c_gdp smallint primary key, n_gdp varchar(255));
create table s_grdu (c_grdu smallint primary key, n_grdu varchar(255));
create table s_grunt (c_grunt smallint primary key, n_grunt varchar(255));
create table s_gruntv (c_gruntv smallint primary key, n_gruntv varchar(255));
create table s_hrt (c_hrt smallint primary key, n_hrt varchar(255));
create table s_katvs (c_katvs smallint primary key, n_katvs varchar(255));
create table s_kgy (c_kgy smallint primary key, n_kgy varchar(255));
create table s_matizd (c_matizd smallint primary key, n_matizd varchar(255));
create table s_mpgdp (c_mpgdp smallint primary key, n_mpgdp varchar(255));
create table s_napr (c_napr smallint primary key, n_napr varchar(255));
create table s_naprav (c_naprav smallint primary key, n_naprav varchar(255));
create table s_orkopo (c_orkopo smallint primary key, n_orkopo varchar(255));
create table s_os_ysl (c_os_ysl smallint primary key, n_os_ysl varchar(255));
create table s_osnov (c_osnov smallint primary key, n_osnov varchar(255));
create table s_pg (c_pg smallint primary key, n_pg varchar(255));
create table s_podxod (c_podxod smallint primary key, n_podxod varchar(255));
create table s_pokps (c_pokps smallint primary key, n_pokps varchar(255));
create table s_razvmex (c_razvmex smallint primary key, n_razvmex varchar(255));
create table s_razvps (c_razvps smallint primary key, n_razvps varchar(255));
create table s_s_avt (c_s_avt smallint primary key, n_s_avt varchar(255));
create table s_s_fire (c_s_fire smallint primary key, n_s_fire varchar(255));
create table s_s_svet (c_s_svet smallint primary key, n_s_svet varchar(255));
create table s_s_upcon (c_s_upcon smallint primary key, n_s_upcon varchar(255));
create table s_seism (c_seism smallint primary key, n_seism varchar(255));
create table s_sistps (c_sistps smallint primary key, n_sistps varchar(255));
create table s_smotr (c_smotr smallint primary key, n_smotr varchar(255));
create table s_soedmm (c_soedmm smallint primary key, n_soedmm varchar(255));
create table s_sopr (c_sopr smallint primary key, n_sopr varchar(255));
create table s_speed (c_speed smallint primary key, n_speed varchar(255));
create table s_stoek (c_stoek smallint primary key, n_stoek varchar(255));
create table s_sxod (c_sxod smallint primary key, n_sxod varchar(255));
create table s_typ_com (c_typ_com smallint primary key, n_typ_com varchar(255));
create table s_typ_org (c_typ_org smallint primary key, n_typ_org varchar(255));
create table s_typdoc (c_typdoc smallint primary key, n_typdoc varchar(255));
create table s_typdsh (c_typdsh smallint primary key, n_typdsh varchar(255));
create table s_typezd (c_typezd smallint primary key, n_typezd varchar(255));
create table s_typgdp (c_typgdp smallint primary key, n_typgdp varchar(255));
create table s_typizol (c_typizol smallint primary key, n_typizol varchar(255));
create table s_typo (c_typo smallint primary key, n_typo varchar(255));
create table s_typod (c_typod smallint primary key, n_typod varchar(255));
create table s_typog (c_typog smallint primary key, n_typog varchar(255));
create table s_typogop (c_typogop smallint primary key, n_typogop varchar(255));
create table s_typop (c_typop smallint primary key, n_typop varchar(255));
create table s_typopch (c_typopch smallint primary key, n_typopch varchar(255));
create table s_typoz (c_typoz smallint primary key, n_typoz varchar(255));
create table s_typplan (c_typplan smallint primary key, n_typplan varchar(255));
create table s_typprch (c_typprch smallint primary key, n_typprch varchar(255));
create table s_typpro (c_typpro smallint primary key, i_typpro varchar(255));
create table s_typps (c_typps smallint primary key, n_typps varchar(255));
create table s_typregs (c_typregs smallint primary key, n_typregs varchar(255));
create table s_typsh (c_typsh smallint primary key, n_typsh varchar(255));
create table s_typtrot (c_typtrot smallint primary key, n_typtrot varchar(255));
create table s_typukl (c_typukl smallint primary key, n_typukl varchar(255));
create table s_typykl (c_typykl smallint primary key, n_typykl varchar(255));
create table s_s_vent (c_s_vent smallint primary key, n_s_vent varchar(255));
create table s_vodotv (c_vodotv smallint primary key, n_vodotv varchar(255));
create table s_whe_speed (c_whe smallint primary key, n_whe varchar(255));

-- Столбцы, которые страницы читают у таблиц, заведенных раньше
alter table i_isso add column if not exists c_orgpro integer references s_sorg, add column if not exists c_orgstr integer references s_sorg,
  add column if not exists god_end smallint, add column if not exists name_nas varchar(255), add column if not exists otc_exp smallint,
  add column if not exists dop_inf varchar(255);
update i_isso set vrem = false where vrem is null;
alter table i_isso alter column vrem set default false;
alter table i_adp add column if not exists c_typplan smallint, add column if not exists c_typukl smallint,
  add column if not exists cxema varchar(255), add column if not exists h_m double precision, add column if not exists uroven double precision,
  add column if not exists n_commun boolean, add column if not exists n_d_sh boolean, add column if not exists n_docum boolean,
  add column if not exists n_gd_p boolean, add column if not exists n_ledorez boolean, add column if not exists n_r_ps boolean,
  add column if not exists n_reg_s boolean, add column if not exists n_seism boolean, add column if not exists n_smotr boolean,
  add column if not exists n_svet boolean, add column if not exists n_sxod boolean, add column if not exists n_ykr boolean,
  add column if not exists prim varchar(255);
create or replace view v_adp as select * from i_adp;
alter table i_ps add column if not exists c_rnnm smallint, add column if not exists c_soedmm smallint, add column if not exists c_typpro smallint,
  add column if not exists god_p smallint, add column if not exists god_y smallint, add column if not exists k_gbal smallint,
  add column if not exists lsxema_ps varchar(255), add column if not exists prim varchar(255);
alter table i_mp add column if not exists b_mp double precision, add column if not exists y_mp_trot double precision,
  add column if not exists y_mp_vodotv double precision, add column if not exists prim varchar(255);
alter table i_mp_proezd add column if not exists prim varchar(255);
alter table i_mp_trot add column if not exists n smallint, add column if not exists c_typtrot smallint, add column if not exists c_typptr smallint, add column if not exists c_tipperil smallint,
  add column if not exists hper double precision, add column if not exists n_zg smallint, add column if not exists prim varchar(255);
alter table i_proezd add column if not exists prim varchar(255);
alter table i_vodotv add column if not exists c_vodotv smallint;
alter table i_opora add column if not exists c_typop smallint, add column if not exists c_typpro smallint, add column if not exists c_constop smallint,
  add column if not exists c_matop smallint, add column if not exists c_matob smallint, add column if not exists h_op double precision,
  add column if not exists l_op double precision, add column if not exists b_op double precision, add column if not exists n_st smallint,
  add column if not exists n_rst smallint, add column if not exists c_stoek smallint, add column if not exists l_stoek double precision,
  add column if not exists b_stoek double precision, add column if not exists c_typogop smallint, add column if not exists c_matrig smallint,
  add column if not exists c_orkopo smallint, add column if not exists c_matfund smallint, add column if not exists h_fund double precision,
  add column if not exists c_osnov smallint, add column if not exists c_grunt smallint, add column if not exists rigel_y double precision,
  add column if not exists rigel_x double precision, add column if not exists prim varchar(255);
alter table i_prep add column if not exists b_rek double precision, add column if not exists h_rek double precision,
  add column if not exists v_rek double precision, add column if not exists pv_napr smallint, add column if not exists ship boolean,
  add column if not exists ledoxod boolean, add column if not exists pv_naled boolean, add column if not exists pv_gruntv smallint,
  add column if not exists pv_katvs smallint, add column if not exists vv_napr smallint, add column if not exists vv_naled boolean,
  add column if not exists vv_gruntv smallint, add column if not exists vv_katvs smallint, add column if not exists c_kat smallint,
  add column if not exists b_gab double precision, add column if not exists ad_opor double precision, add column if not exists c_typog smallint,
  add column if not exists c_kgy smallint, add column if not exists ad_hotv double precision, add column if not exists k_put smallint,
  add column if not exists gd_opor double precision, add column if not exists electr boolean, add column if not exists gd_hotv double precision,
  add column if not exists prim varchar(255);

-- Части сооружения, которые показывают страницы паспорта (код ИССО, номер и поля из справочников выше)
create table i_os_ysl (c_isso integer not null references i_isso, c_os_ysl smallint, prim varchar(255));
comment on table i_os_ysl is 'Особые условия';
create table i_proezd_restriction (c_isso integer not null references i_isso, w_proezd smallint, date_start date, date_end date, prim varchar(255));
comment on table i_proezd_restriction is 'Ограничения движения по проездам';
create table i_r_ps (c_isso integer not null references i_isso, n_ps smallint, n_pr smallint, c_razvps smallint, c_razvmex smallint, prim varchar(255));
comment on table i_r_ps is 'Разводные пролетные строения';
create table i_mp_vodotv (c_isso integer not null references i_isso, n_ps smallint, c_vodotv smallint, vodootv boolean);
comment on table i_mp_vodotv is 'Водоотвод с мостового полотна';
create table i_mp_ykl (c_isso integer not null references i_isso, n_ps smallint, n smallint, prykl double precision, c_prtypykl smallint,
  popykl double precision, c_poptypykl smallint, prim varchar(255));
comment on table i_mp_ykl is 'Уклоны мостового полотна';
create table i_op_ch (c_isso integer not null references i_isso, n_ps smallint, n smallint, c_typopch smallint, w_opch smallint, k_opch smallint,
  c_constopch smallint, c_typpro smallint, marka varchar(100), prim varchar(255));
comment on table i_op_ch is 'Опорные части';
create table i_d_sh (c_isso integer not null references i_isso, n smallint, c_typsh smallint, w_sh double precision, prim varchar(255));
comment on table i_d_sh is 'Деформационные швы';
create table i_sxod (c_isso integer not null references i_isso, n_sxod smallint, l_sxod double precision, b_sxod double precision, c_sxod smallint,
  c_msxod smallint, c_mst smallint, n_zg smallint, n_lift smallint, n_pandus smallint, prim varchar(255));
comment on table i_sxod is 'Лестничные сходы';
create table i_sxod_opora (like i_opora, n_sxod smallint);
comment on table i_sxod_opora is 'Опоры лестничных сходов';
create table i_dsh_ton (c_isso integer not null references i_isso, n smallint, c_typdsh smallint, k_dsh smallint, w_sh double precision, prim varchar(255));
comment on table i_dsh_ton is 'Деформационные швы тоннеля';
create table i_seism (c_isso integer not null references i_isso, c_seism smallint, w_seism smallint);
comment on table i_seism is 'Антисейсмические устройства';
create table i_smotr (c_isso integer not null references i_isso, n smallint, c_smotr smallint, w_smotr smallint);
comment on table i_smotr is 'Эксплуатационные обустройства';
create table i_commun (c_isso integer not null references i_isso, n smallint, c_typ_com smallint, w_com smallint);
comment on table i_commun is 'Коммуникации';
create table i_gd_p (c_isso integer not null references i_isso, n smallint, n_pl smallint, name_gd varchar(255), c_typgdp smallint, c_gdp smallint,
  c_mpgdp smallint, k_pt smallint, electr boolean, negab boolean, prim varchar(255));
comment on table i_gd_p is 'Железнодорожный путь на мосту';
create table i_ledorez (c_isso integer not null references i_isso, n smallint, n_op smallint, c_alk smallint, c_matled smallint, rpim varchar(255));
comment on table i_ledorez is 'Ледорезы';
create table i_reg_s (c_isso integer not null references i_isso, n smallint, c_typregs smallint, c_mregs smallint, prim varchar(255));
comment on table i_reg_s is 'Регуляционные сооружения';
create table i_ykr (c_isso integer not null references i_isso, n smallint, c_typuo smallint, w_ykr smallint);
comment on table i_ykr is 'Укрепления';
create table i_s_upcon (c_isso integer not null references i_isso, n smallint, c_s_upcon smallint, prim varchar(255));
comment on table i_s_upcon is 'Наземные сооружения';
create table i_s_svet (c_isso integer not null references i_isso, n smallint, c_s_svet smallint, prim varchar(255));
comment on table i_s_svet is 'Освещение и энергоснабжение';
create table i_s_fire (c_isso integer not null references i_isso, n smallint, c_s_fire smallint, prim varchar(255));
comment on table i_s_fire is 'Противопожарные устройства';
create table i_s_vent (c_isso integer not null references i_isso, n smallint, c_s_vent smallint, prim varchar(255));
comment on table i_s_vent is 'Вентиляция';
create table i_s_avt (c_isso integer not null references i_isso, n smallint, c_s_avt smallint, prim varchar(255));
comment on table i_s_avt is 'Автоматика';
create table i_podxod (c_isso integer not null references i_isso, n_podxod smallint, c_podxod smallint, h_podxod double precision, c_sopr smallint,
  c_kgy smallint, n_vodotv boolean, n_znak boolean, prim varchar(255));
comment on table i_podxod is 'Подходы';
create table i_podxod_proezd (c_isso integer not null references i_isso, n_podxod smallint, w_proezd smallint, n_polos smallint,
  b_podxod double precision, y_podxod double precision, c_dopok smallint, c_typog_l smallint, c_whe_l smallint, c_typog_r smallint,
  c_whe_r smallint, prim varchar(255));
comment on table i_podxod_proezd is 'Проезжая часть подходов';
create table i_podxod_vodotv (c_isso integer not null references i_isso, n_podxod smallint, c_vodotv smallint, vodootv boolean);
comment on table i_podxod_vodotv is 'Водоотвод на подходах';
create table i_podxod_znak (c_isso integer not null references i_isso, n_podxod smallint, c_znak smallint, info_z varchar(255));
comment on table i_podxod_znak is 'Дорожные знаки на подходах';
create table i_docum (c_isso integer not null references i_isso, n smallint, c_typdoc smallint, name_doc varchar(255), god_doc smallint,
  avtor integer references s_sorg, arhiv varchar(255), status boolean);
comment on table i_docum is 'Техническая документация';

-- Водопропускная труба: основные сведения (V_TRUBA) и участки (I_YCH_TR)
create table i_truba (c_isso integer primary key references i_isso, ygol_t double precision, l_tr double precision, h_nas double precision,
  h_zas double precision, y_tr double precision, c_hrt smallint, c_rnnm smallint, c_pg smallint, c_typogn smallint, c_matogn smallint,
  c_typconfon smallint, c_matfon smallint, c_typozn smallint, c_typogk smallint, c_matogk smallint, c_typconfok smallint, c_matfok smallint,
  c_typozk smallint, n_seism boolean, n_smotr boolean, n_commun boolean, n_reg_s boolean, n_ykr boolean, n_docum boolean, prim varchar(255));
comment on table i_truba is 'Водопропускная труба';
create view v_truba as select * from i_truba;
insert into s_gr_constr (c_gr_constr, n_gr_constr, text) values (80, 'i_truba', 'Водопропускная труба');
comment on view v_truba is 'Водопропускная труба';
create table i_ych_tr (c_isso integer not null references i_isso, n smallint, c_typpro smallint, god_p smallint, l_ychtr double precision,
  c_fps smallint, k_otvtr smallint, b_otvtr double precision, h_otvtr double precision, c_mattr smallint, c_typconf smallint, c_matftr smallint,
  c_osnov smallint, c_grunt smallint, prim varchar(255));
comment on table i_ych_tr is 'Участки трубы';

-- Группы конструкций частей (каждая таблица частей ИССО - в своей группе: по ним идет обмен данными)
insert into s_gr_constr (c_gr_constr, n_gr_constr, text) values
  (3901, 'i_os_ysl', 'Особые условия'),
  (3902, 'i_proezd_restriction', 'Ограничения движения по проездам'),
  (3903, 'i_r_ps', 'Разводные пролетные строения'),
  (3904, 'i_mp_vodotv', 'Водоотвод с мостового полотна'),
  (3905, 'i_mp_ykl', 'Уклоны мостового полотна'),
  (3906, 'i_op_ch', 'Опорные части'),
  (3907, 'i_d_sh', 'Деформационные швы'),
  (3908, 'i_sxod', 'Лестничные сходы'),
  (3909, 'i_sxod_opora', 'Опоры лестничных сходов'),
  (3910, 'i_dsh_ton', 'Деформационные швы тоннеля'),
  (3911, 'i_seism', 'Антисейсмические устройства'),
  (3912, 'i_smotr', 'Эксплуатационные обустройства'),
  (3913, 'i_commun', 'Коммуникации'),
  (3914, 'i_gd_p', 'Железнодорожный путь на мосту'),
  (3915, 'i_ledorez', 'Ледорезы'),
  (3916, 'i_reg_s', 'Регуляционные сооружения'),
  (3917, 'i_ykr', 'Укрепления'),
  (3918, 'i_s_upcon', 'Наземные сооружения'),
  (3919, 'i_s_svet', 'Освещение и энергоснабжение'),
  (3920, 'i_s_fire', 'Противопожарные устройства'),
  (3921, 'i_s_vent', 'Вентиляция'),
  (3922, 'i_s_avt', 'Автоматика'),
  (3923, 'i_podxod', 'Подходы'),
  (3924, 'i_podxod_proezd', 'Проезжая часть подходов'),
  (3925, 'i_podxod_vodotv', 'Водоотвод на подходах'),
  (3926, 'i_podxod_znak', 'Дорожные знаки на подходах'),
  (3927, 'i_docum', 'Техническая документация'),
  (3928, 'i_ych_tr', 'Участки трубы');

-- Длина ИССО: полная длина моста или трубы
create function issolength(cisso integer) returns double precision language sql stable as $$
  select coalesce((select l_most from i_adp where c_isso = cisso), (select l_tr from i_truba where c_isso = cisso))
$$;
-- Длина ИССО в плане (проверка размеров трубы, 010 ais7WarningCheckerI_DEFECT): длина моста или трубы
create function issolengthinplan(cisso integer) returns double precision language sql stable as $$
  select issolength(cisso)
$$;

-- Типы тестовых сооружений (09_testdata.sql) - в группах, для которых у паспорта есть страницы: мост, путепровод (группа
-- мостового перехода) и водопропускная труба
update s_typisso set c_gr_constr = 70 where c_typisso in (1, 2);
update s_typisso set c_gr_constr = 80 where c_typisso = 3;
-- их состав (v_isso, дефекты) и циклы работ по уходу - у новых групп
insert into s_cnct (c_nmd1, c_nmd2, cnct) values (70, 500, 0), (70, 13, 0), (80, 10, 1), (80, 500, 0) on conflict do nothing;
-- состав мостового перехода (группа 70) - разделы карточки (группы верхнего уровня, кроме трубы и тоннеля): мостовой
-- переход и учетные сведения - по одной записи, остальные - любое число записей
insert into s_cnct (c_nmd1, c_nmd2, cnct) select 70, c_gr_constr, case when c_gr_constr in (70, 3211) then 1 else 0 end
  from v_gr_constr_main where c_gr_constr > 10 and parent_view is null
    and c_gr_constr not in (80, 3928, 3910, 3918, 3919, 3920, 3921, 3922) on conflict do nothing;
update s_rem_cycle_ex set c_gr_constr = 70 where c_gr_constr = 1;

-- Тестовые данные: ключ организации у оценок сооружения 1 (раздел I_OTC ставит его каждой новой оценке; без ключа - 0)
update i_otc set kor = 0 where kor is null;

-- Тестовые данные: труба (сооружение 2) и ее участок, материал звеньев
insert into s_matizd (c_matizd, n_matizd) values (1, 'Железобетон');
insert into i_truba (c_isso, ygol_t, l_tr, h_nas, h_zas) values (2, 90, 24.5, 4.1, 2.6);
insert into i_ych_tr (c_isso, n, god_p, l_ychtr, k_otvtr, b_otvtr, h_otvtr, c_mattr) values (2, 1, 1977, 24.5, 1, 1.5, 1.5, 1);
-- мосты и путепроводы (группа 70): их строки мостового перехода - длина, полосы, безопасная скорость и классы нагрузки АК и НК
insert into i_adp (c_isso, l_most, k_polos, speed, k_ak, k_nk) values (1, 63.5, 2, 60, 11, 14),
  (3, 42, 2, 60, 11, 14), (4, 24, 2, 60, 11, 14), (1900, 30, 2, 60, 11, 14);

-- Описания полей: сервер берет в схему только таблицы, у которых описано каждое поле (aisDbTable.Init); у справочников -
-- код и наименование, у остальных - по имени поля
do $$
declare r record;
begin
  for r in
    select c.table_name, c.column_name, case when c.table_name like 's\_%' then (array['Код', 'Наименование'])[c.ordinal_position] else d.text end as text
    from information_schema.columns c join information_schema.tables t using (table_schema, table_name)
      left join (values
        ('c_isso', 'Код ИССО'), ('n', 'Номер'), ('n_ps', 'Номер пролетного строения'), ('prim', 'Примечание'), ('rpim', 'Примечание'),
        ('n_podxod', 'Номер подхода'), ('n_sxod', 'Номер схода'), ('n_op', 'Номер опоры'), ('n_pl', 'Номер пролета'), ('n_pr', 'Номер пролета'),
        ('ad_hotv', 'Отверстие по автодороге, м'), ('ad_opor', 'Расстояние между опорами по автодороге, м'), ('arhiv', 'Место хранения'),
        ('avtor', 'Организация-автор'), ('b_gab', 'Габарит, м'), ('b_mp', 'Ширина мостового полотна, м'), ('b_op', 'Ширина опоры, м'),
        ('b_otvtr', 'Ширина отверстия, м'), ('b_podxod', 'Ширина подхода, м'), ('b_rek', 'Ширина реки, м'), ('b_stoek', 'Ширина стоек, м'),
        ('b_sxod', 'Ширина схода, м'), ('c_alk', 'Тип ледореза'), ('c_constop', 'Конструкция опоры'), ('c_constopch', 'Конструкция опорной части'),
        ('c_dopok', 'Тип покрытия'), ('c_fps', 'Форма сечения'), ('c_gdp', 'Тип пути'), ('c_grunt', 'Грунт основания'), ('c_hrt', 'Характер работы'),
        ('c_kat', 'Категория дороги'), ('c_kgy', 'Класс грузоподъемности'), ('c_matfok', 'Материал фундамента оголовка (выход)'),
        ('c_matfon', 'Материал фундамента оголовка (вход)'), ('c_matftr', 'Материал фундамента'), ('c_matfund', 'Материал фундамента'),
        ('c_matled', 'Материал ледореза'), ('c_matob', 'Материал облицовки'), ('c_matogk', 'Материал оголовка (выход)'),
        ('c_matogn', 'Материал оголовка (вход)'), ('c_matop', 'Материал опоры'), ('c_matrig', 'Материал ригеля'), ('c_mattr', 'Материал звеньев'),
        ('c_mpgdp', 'Мостовое полотно пути'), ('c_mregs', 'Материал'), ('c_mst', 'Материал ступеней'), ('c_msxod', 'Материал схода'),
        ('c_orgpro', 'Проектная организация'), ('c_orgstr', 'Строительная организация'), ('c_orkopo', 'Конструкция фундамента'),
        ('c_os_ysl', 'Особое условие'), ('c_osnov', 'Тип основания'), ('c_pg', 'Техническое состояние'), ('c_podxod', 'Вид подхода'),
        ('c_poptypykl', 'Тип поперечного уклона'), ('c_prtypykl', 'Тип продольного уклона'), ('c_razvmex', 'Механизм разводки'),
        ('c_razvps', 'Тип разводного пролета'), ('c_rnnm', 'Нормативная нагрузка'), ('c_s_avt', 'Вид автоматики'), ('c_s_fire', 'Вид устройства'),
        ('c_s_svet', 'Вид освещения'), ('c_s_upcon', 'Вид сооружения'), ('c_s_vent', 'Вид вентиляции'), ('c_seism', 'Вид устройства'),
        ('c_smotr', 'Вид обустройства'), ('c_soedmm', 'Соединение элементов'), ('c_sopr', 'Сопряжение с насыпью'), ('c_stoek', 'Тип стоек'),
        ('c_sxod', 'Тип схода'), ('c_tipperil', 'Тип перил'), ('c_typ_com', 'Вид коммуникации'), ('c_typconf', 'Конструкция фундамента'),
        ('c_typconfok', 'Конструкция фундамента (выход)'), ('c_typconfon', 'Конструкция фундамента (вход)'), ('c_typdoc', 'Вид документа'),
        ('c_typdsh', 'Тип шва'), ('c_typgdp', 'Вид пути'), ('c_typog', 'Тип ограждения'), ('c_typog_l', 'Ограждение слева'),
        ('c_typog_r', 'Ограждение справа'), ('c_typogk', 'Тип оголовка (выход)'), ('c_typogn', 'Тип оголовка (вход)'), ('c_typogop', 'Тип ригеля'),
        ('c_typop', 'Тип опоры'), ('c_typopch', 'Тип опорной части'), ('c_typozk', 'Тип оголовка по защите (выход)'),
        ('c_typozn', 'Тип оголовка по защите (вход)'), ('c_typplan', 'Расположение в плане'), ('c_typpro', 'Типовой проект'),
        ('c_typptr', 'Материал покрытия тротуара'), ('c_typregs', 'Вид регуляционного сооружения'), ('c_typsh', 'Тип деформационного шва'),
        ('c_typtrot', 'Тип тротуара'), ('c_typukl', 'Продольный профиль'), ('c_typuo', 'Вид укрепления'), ('c_vodotv', 'Тип водоотвода'),
        ('c_whe_l', 'Сторона ограждения слева'), ('c_whe_r', 'Сторона ограждения справа'), ('c_znak', 'Знак'), ('cxema', 'Схема моста'),
        ('dat_osm', 'Дата осмотра'), ('date_end', 'Окончание'), ('date_start', 'Начало'), ('dop_inf', 'Дополнительная информация'),
        ('electr', 'Электрификация'), ('gd_hotv', 'Отверстие по железной дороге, м'), ('gd_opor', 'Расстояние между опорами по железной дороге, м'),
        ('god_doc', 'Год'), ('god_end', 'Год окончания строительства'), ('god_p', 'Год проекта'), ('god_y', 'Год установки'),
        ('h_fund', 'Глубина заложения фундамента, м'), ('h_m', 'Высота моста, м'), ('h_nas', 'Высота насыпи, м'), ('h_op', 'Высота опоры, м'),
        ('h_opora', 'Высота опоры, м'), ('h_otvtr', 'Высота отверстия, м'), ('h_podxod', 'Высота насыпи подхода, м'), ('h_rek', 'Глубина реки, м'),
        ('h_zas', 'Высота засыпки, м'), ('hper', 'Высота перил, м'), ('info_z', 'Информация на знаке'), ('k_dsh', 'Количество швов'),
        ('k_gbal', 'Количество главных балок'), ('k_opch', 'Количество опорных частей'), ('k_otvtr', 'Количество очков'), ('k_pt', 'Количество путей'),
        ('k_put', 'Число путей'), ('l_op', 'Длина опоры, м'), ('l_stoek', 'Длина стоек, м'), ('l_sxod', 'Длина схода, м'), ('l_tr', 'Длина трубы, м'),
        ('l_ychtr', 'Длина участка, м'), ('ledoxod', 'Ледоход'), ('lsxema_ps', 'Схема пролетного строения'), ('marka', 'Марка'),
        ('n_commun', 'Коммуникации'), ('n_d_sh', 'Деформационные швы'), ('n_docum', 'Техническая документация'), ('n_gd_p', 'Железнодорожный путь'),
        ('n_ledorez', 'Ледорезы'), ('n_lift', 'Количество лифтов'), ('n_pandus', 'Количество пандусов'), ('n_polos', 'Количество полос'),
        ('n_r_ps', 'Разводные пролеты'), ('n_reg_s', 'Регуляционные сооружения'), ('n_rst', 'Количество рядов стоек'), ('n_seism', 'Антисейсмические устройства'),
        ('n_smotr', 'Эксплуатационные обустройства'), ('n_st', 'Количество стоек'), ('n_svet', 'Освещение'), ('n_vodotv', 'Водоотвод'),
        ('n_ykr', 'Укрепления'), ('n_zg', 'Количество заграждений'), ('n_znak', 'Дорожные знаки'), ('name_doc', 'Название'), ('name_gd', 'Железная дорога'),
        ('name_nas', 'Ближайший населенный пункт'), ('nazv', 'Название'), ('negab', 'Негабаритность'), ('otc_exp', 'Оценка состояния'),
        ('popykl', 'Поперечный уклон, ‰'), ('prykl', 'Продольный уклон, ‰'), ('pv_gruntv', 'Грунтовые воды (паводок)'), ('pv_katvs', 'Категория водотока (паводок)'),
        ('pv_naled', 'Наледь (паводок)'), ('pv_napr', 'Направление течения (паводок)'), ('rigel_x', 'Размер ригеля вдоль, м'),
        ('rigel_y', 'Размер ригеля поперек, м'), ('ship', 'Судоходство'), ('status', 'Утрачен'), ('uroven', 'Уровень ответственности'),
        ('v_rek', 'Скорость течения, м/с'), ('vodootv', 'Водоотвод'), ('vv_gruntv', 'Грунтовые воды (межень)'), ('vv_katvs', 'Категория водотока (межень)'),
        ('vv_naled', 'Наледь (межень)'), ('vv_napr', 'Направление течения (межень)'), ('w_com', 'Расположение'), ('w_opch', 'Вид опорной части'),
        ('w_proezd', 'Проезд'), ('w_seism', 'Расположение'), ('w_sh', 'Перемещение шва, мм'), ('w_smotr', 'Расположение'), ('w_ykr', 'Расположение'),
        ('y_mp_trot', 'Уклон тротуаров, ‰'), ('y_mp_vodotv', 'Уклон водоотвода, ‰'), ('y_podxod', 'Уклон подхода, ‰'), ('y_tr', 'Уклон трубы, ‰'),
        ('ygol_t', 'Угол пересечения, град')) d(column_name, text) using (column_name)
    where t.table_schema = 'public' and t.table_type = 'BASE TABLE'
      and col_description(format('%I.%I', c.table_schema, c.table_name)::regclass, c.ordinal_position) is null
  loop
    execute format('comment on column %I.%I is %L', r.table_name, r.column_name, r.text);
  end loop;
end
$$;
