-- Паспорт ИССО (006 aisReportPassport, rptRepairListPasp.cs): страницы выбираются по группе конструкций сооружения
-- (70 - мостовой переход, 80 - водопропускная труба, ...); здесь таблицы и справочники, которые читают страницы этих двух
-- групп и их подотчеты, в простейшем виде (только читаемые столбцы). Строки придуманы для проверки.

-- Типы тестовых сооружений (09_testdata.sql) - в группах, для которых у паспорта есть страницы: мост и водопропускная труба
insert into s_gr_constr (c_gr_constr, n_gr_constr, text) values (80, 'i_truba', 'Водопропускная труба');
update s_typisso set c_gr_constr = 70 where c_typisso = 1;
update s_typisso set c_gr_constr = 80 where c_typisso = 3;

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
alter table i_isso alter column vrem set default false, alter column vrem set not null;
alter table i_adp add column if not exists c_grdu smallint, add column if not exists c_typplan smallint, add column if not exists c_typukl smallint,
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
comment on view v_truba is 'Водопропускная труба';
create table i_ych_tr (c_isso integer not null references i_isso, n smallint, c_typpro smallint, god_p smallint, l_ychtr double precision,
  c_fps smallint, k_otvtr smallint, b_otvtr double precision, h_otvtr double precision, c_mattr smallint, c_typconf smallint, c_matftr smallint,
  c_osnov smallint, c_grunt smallint, prim varchar(255));
comment on table i_ych_tr is 'Участки трубы';

-- Длина ИССО: полная длина моста или трубы
create function issolength(cisso integer) returns double precision language sql stable as $$
  select coalesce((select l_most from i_adp where c_isso = cisso), (select l_tr from i_truba where c_isso = cisso))
$$;

-- Тестовые данные: ключ организации у оценок сооружения 1 (раздел I_OTC ставит его каждой новой оценке; без ключа - 0)
update i_otc set kor = 0 where kor is null;

-- Тестовые данные: труба (сооружение 2) и ее участок, материал звеньев
insert into s_matizd (c_matizd, n_matizd) values (1, 'Железобетон');
insert into i_truba (c_isso, ygol_t, l_tr, h_nas, h_zas) values (2, 90, 24.5, 4.1, 2.6);
insert into i_ych_tr (c_isso, n, god_p, l_ychtr, k_otvtr, b_otvtr, h_otvtr, c_mattr) values (2, 1, 1977, 24.5, 1, 1.5, 1.5, 1);
