-- Поля списка сооружений, заголовки которых список (009 ais7QgFieldDescription) берет из сведений v_isso: год постройки,
-- надтип, главное препятствие и его тип, содержащая организация, оценка состояния (по тем же таблицам, что и запрос списка).
create or replace view v_isso as
  select i_isso.c_isso, i_isso.c_database, i_isso.c_typisso, i_isso.name_isso, i_isso.c_dor, i_isso.w_isso, i_isso.kra,
    i_isso.upr, s_typisso.n_typisso, s_dor.n_dor, s_ra.nra, s_region.n_obl, s_sorg.snam,
    i_isso.p1_latitude, i_isso.p1_longitude, i_isso.p2_latitude, i_isso.p2_longitude,
    i_isso.god, issosupertype(i_isso.c_isso) as supertype, s_typprep.n_typprep, i_prep.nameprep,
    (select ss2.snam from i_sorg join s_sorg ss2 on ss2.kor = i_sorg.c_org where i_sorg.c_isso = i_isso.c_isso and i_sorg.c_typ_org = 2
      order by i_sorg.n desc limit 1) as c_org_2,
    coalesce(issootc(i_isso.c_isso), 6)::smallint as otc_exp
  from i_isso
    left join s_typisso using (c_typisso)
    left join s_dor using (c_dor)
    left join s_ra using (kra)
    left join s_region on s_region.c_obl = s_ra.c_obl
    left join s_sorg on s_sorg.kor = i_isso.upr
    left join i_prep on i_prep.c_isso = i_isso.c_isso and i_prep.stat_prep
      and i_prep.n_prep = (select min(n_prep) from i_prep p where p.c_isso = i_isso.c_isso and p.stat_prep)
    left join s_typprep on s_typprep.c_typprep = i_prep.c_typprep;

insert into sys_viewinfo values
  (1, 'god', 'i_isso.god', null, false),
  (1, 'supertype', null, 'Надтип', true),
  (1, 'n_typprep', 's_typprep.n_typprep', null, false),
  (1, 'nameprep', null, 'Препятствие', true),
  (1, 'c_org_2', 's_sorg.snam', 'Содержащая организация', false),
  (1, 'otc_exp', 's_otc_exp.n_otc_exp', 'Оценка состояния', false);

-- Список ИССО по маршруту (004 ais7DorInTreeList) берет сооружения, эксплуатация которых не окончена.
alter table i_isso add column if not exists god_end integer;
comment on column i_isso.god_end is 'Год окончания эксплуатации';
