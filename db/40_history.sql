-- История изменений: за ключом сервера 022 aisDbTrigger.CreateTriggers (ресурсы triggers_v1 и otc_trigger) создает в схеме
-- history таблицу sys_history, представление v_history и триггерную функцию changes_trigger(), заполняет sys_keys
-- (столбцы первичных ключей таблиц i_*), после каждого изменения i_otc вызывает system.updateotclast;
-- откат истории (aisDatabaseInit.Restore) читает прежние значения записи через history.old_val(id).
create schema if not exists history;
create schema if not exists system;

create table history.sys_keys (
  tname text not null,
  ord integer not null,
  cname text not null
);
comment on table history.sys_keys is 'Столбцы первичных ключей таблиц истории';
comment on column history.sys_keys.tname is 'Таблица';
comment on column history.sys_keys.ord is 'Порядковый номер столбца';
comment on column history.sys_keys.cname is 'Столбец';

-- Прежние значения записи истории: столбец (key) и его значение (value)
create function history.old_val(hid integer) returns table (key text, value text) language plpgsql stable as $$
begin
  return query select j.key, j.value from json_each_text((select h.old_val from history.sys_history h where h.id = hid)) j;
end $$;

-- Последняя оценка состояния сооружения (issootc: по дате оценки) в i_isso.otc_exp
create function system.updateotclast(cisso integer) returns void language sql as $$
  update i_isso set otc_exp = issootc(cisso) where c_isso = cisso
$$;
