-- Придуманное сооружение карточки (код 1400, db/14_card) имеет проезжую часть (I_PROEZD): ее проверка (010
-- ais7WarningCheckerI_PROEZD) действует для сооружения.
insert into s_cnct (c_nmd1, c_nmd2, cnct) values (1400, 12, 0) on conflict do nothing;

-- Категории 1 и 2 оценки по ОДМ (027 ais7IssoOtcMIIT.IssoKat показывает категорию ее названием из S_OTC_EXP).
insert into s_otc_exp values (1, 'Исправное'), (2, 'Хорошее') on conflict do nothing;
