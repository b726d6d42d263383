/*
 * Declares the enum codes shared by the database layer: trigger events, referential actions, and
 * keys for system parameters. Each member carries a Description attribute, which lets code that
 * reads descriptions through reflection get readable text instead of the member name. The numeric
 * values are set explicitly, so renaming a member keeps its stored code.
 */
using Ais7Database;
using ais7.datastorage;
using AisDatabaseCore;

namespace Ais7Database
{
    #region enums

    /// <summary>типы триггера БД</summary>
    public enum ais7DbTriggerType
    {
        [System.ComponentModel.Description("Добавление записи")]
        insert = 0x01,
        [System.ComponentModel.Description("Изменение записи")]
        update = 0x02,
        [System.ComponentModel.Description("Удаление записи")]
        delete = 0x03,
    }

    /// <summary>Типы действия ссылочной целостности</summary>
    public enum ais7DbReferenceCType
    {
        /// <summary>
        /// These descriptions are written in lowercase to match the SQL referential-action
        /// keywords.
        /// </summary>
        [System.ComponentModel.Description("no action")]
        NoAction = 0x00,
        [System.ComponentModel.Description("cascade")]
        Cascade = 0x01
    }

    /// <summary>Системные параметры</summary>
    public enum ais7SysParam
    {
        [System.ComponentModel.Description("Версия базы данных")]
        DBVersion = 0x01,
        [System.ComponentModel.Description("Дата последней синхронизации")]
        SyncDate = 0x02,
        /// <summary>
        /// This member alone has an empty description, so any reader of descriptions gets no
        /// display text for it.
        /// </summary>
        [System.ComponentModel.Description("")]
        SyncRecievedData = 0x03,
        [System.ComponentModel.Description("Дата последней синхронизированной записи по каталогам")]
        CatSyncDate = 0x04,
        [System.ComponentModel.Description("Расширенные параметры безопасности")]
        ExtendedParameters = 0x05,
        [System.ComponentModel.Description("Список сооружений в синхронизации")]
        IssoList = 0x06,
        /// <summary>
        /// The value jumps from 0x06 to 0x0A; per its description the stored setting is 0, 1 or 2.
        /// </summary>
        [System.ComponentModel.Description("Это заказчик. Значение 0-нет, 1-да, 2-заблокирован")]
        IsCustomer = 0x0A
    }

    #endregion
}
