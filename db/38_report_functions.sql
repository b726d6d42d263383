-- Функции, которые читают отчеты 006: "Фотографии дефектов ИССО" (ConstrMainId, DefImage, порядок конструкций ord) и
-- расширенный паспорт (IssoNPrep).

-- Главная конструкция группы: то же, что ismainconstr (16_calc.sql)
create or replace function constrmainid(cgrconstr integer) returns integer language sql stable as $$
  select ismainconstr(cgrconstr)
$$;

-- Фотография состояния дефекта на дату описания (i_foto_def, 25_card_jobs.sql)
create or replace function defimage(cisso integer, ndef integer, ddate date) returns bytea language sql stable as $$
  select foto from i_foto_def where c_isso = cisso and n_def = ndef and date = ddate
$$;

-- Номер препятствия ИССО: основное, иначе первое
create or replace function issonprep(cisso integer) returns smallint language sql stable as $$
  select n_prep from i_prep where c_isso = cisso order by coalesce(stat_prep, false) desc, n_prep limit 1
$$;

alter table s_gr_constr add column if not exists ord integer;
comment on column s_gr_constr.ord is 'Порядок конструкции в отчетах (пусто - по коду)';

-- Тестовые данные (придуманы для проверки): фотография последнего описания дефекта 1 сооружения 1 (1x1 пиксель, PNG)
insert into i_foto_def (c_isso, n_def, date, foto) values
  (1, 1, '2024-06-01', decode('iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==', 'base64'));
