-- Придуманное сооружение карточки (код 1400, db/14_card) имеет проезжую часть (I_PROEZD): ее проверка (010
-- ais7WarningCheckerI_PROEZD) действует для сооружения.
insert into s_cnct (c_nmd1, c_nmd2, cnct) values (1400, 12, 0) on conflict do nothing;
