/*
 * Declares the contracts for database access and the enums that go with them. IaisDatabase is the
 * main surface: it reads rows into a DataTable, fetches scalars, runs statements singly or as a
 * transaction, writes a changed DataTable back, and looks up tables and reference values.
 * IaisDatabaseAtServer offers a parallel set in which each call takes an aisDbSettings argument.
 * Smaller interfaces expose start info, a way to hand settings to a client, and a database
 * object's name and DDL text. The enums carry Description attributes with display text, and many
 * of their members are aliases that share another member's number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using MimeBex;
using AisConfig;
using AisDatabaseCore.dbObjects;
using AisDatabaseCore.Properties;
using AisLog;
using AisModuleCore;
using AisSysUtils;

namespace AisDatabaseCore
{
    public interface IaisDatabase
    {
        DataTable ExecSQLReader(string sqlText);
        DataTable ExecSQLReader(string sqlText, IEnumerable<aisDbParam> pList);
        object ExecSQLScalar(string sqlText);
        /// <summary>
        /// Generic form of ExecSQLScalar, giving the single result typed as T instead of object.
        /// </summary>
        T ExecSQLScalar<T>(string sqlText);
        int ExecSQL(string sqlText);
        /// <summary>
        /// Settings-taking overloads sit next to the settings-less ones, so an implementation must
        /// answer both forms; UpdateData has the same pairing.
        /// </summary>
        int ExecSQL(aisDbSettings settings, string sqlText);
        int ExecSQLTransaction(IEnumerable<string> queries);
        int ExecSQLTransaction(string query);
        int UpdateData(DataTable data);
        int UpdateData(aisDbSettings settings, DataTable data);
        DataTable GetTable(string tableName);
        DataTable GetTable(string tableName, string filter);
        /// <summary>
        /// The type of the second argument picks the overload: a literal such as 5 binds to cIsso,
        /// while "5" binds to the filter overload.
        /// </summary>
        DataTable GetTable(string tableName, int cIsso);
        string GetReferenceTableValue(string tableName, int id, int columnN);
        string GetReferenceTableValue(string tableName, int id);
        aisDbObjectList GetTablesList(aisDbObjectType objectsType);
        /// <summary>
        /// The log file default is a compile-time constant copied into each call site, so changing
        /// it here only reaches callers once they are rebuilt.
        /// </summary>
        void Restore(IEnumerable<int> history, string logFile = @"ais7SyncLog.log");
    }

    public interface IaisDatabaseStart
    {
        aisDatabaseStart GetStartInfo();
    }

    public interface IaisDbClientWDbSettings
    {
        void UseDbSettings(aisDbSettings settings);
    }

    public interface IaisDatabaseAtServer
    {
        /// <summary>
        /// Every operation below takes its aisDbSettings on each call, unlike most members of
        /// IaisDatabase.
        /// </summary>
        bool InitComplete { get; }
        DataTable ExecSQLReader(aisDbSettings settings, string sqlText);
        object ExecSQLScalar(aisDbSettings settings, string sqlText);
        int ExecSQL(aisDbSettings settings, string sqlText);
        int ExecSQLTransaction(aisDbSettings settings, IEnumerable<string> queries);
        int UpdateData(aisDbSettings settings, DataTable data);
        aisDbTable GetTableInfo(string tableName);
        string connectStr();
    }

    public interface IaisDbObject
    {
        string Name { get; }
        string DDL();
    }

    /// <summary>
    /// Values are set explicitly and leave gaps (1 to 6, then 10, 20, 30), so a new member needs
    /// its own number and cannot rely on its position.
    /// </summary>
    public enum aisSysParam
    {
        [System.ComponentModel.Description("Версия базы данных")]
        DBVersion = 1,

        [System.ComponentModel.Description("Дата последней синхронизации")]
        SyncDate = 2,

        [System.ComponentModel.Description("")]
        SyncRecievedData = 3,

        [System.ComponentModel.Description("Дата последней синхронизированной записи по каталогам")]
        CatSyncDate = 4,

        [System.ComponentModel.Description("Расширенные параметры безопасности")]
        ExtendedParameters = 5,

        [System.ComponentModel.Description("Список сооружений в синхронизации")]
        IssoList = 6,

        /// <summary>
        /// The description records three states for this parameter: 0 means no, 1 means yes and 2
        /// means blocked.
        /// </summary>
        [System.ComponentModel.Description("Это заказчик. Значение 0-нет, 1-да, 2-заблокирован")]
        IsCustomer = 10,

        [System.ComponentModel.Description("Дата последней синхронизации модуля CloneData")]
        CloneData = 20,

        [System.ComponentModel.Description("Дата последней синхронизации модуля BackSync")]
        BackSync = 30,

    }

    /// <summary>
    /// Aliases such as Table and Child take InformationTable's number, and implicit numbering
    /// continues from the member just before. That makes ReferenceTable 2 and SystemTable 3, on
    /// through Function at 6. Because several names share one value, ToString on that value may
    /// return any of them, so compare values, not names.
    /// </summary>
    public enum aisDbObjectType
    {
        [System.ComponentModel.Description("Тип не определен")]
        None,
        [System.ComponentModel.Description("Информационные таблицы")]
        InformationTable,
        Table = InformationTable,
        Child = InformationTable,
        [System.ComponentModel.Description("Справочные таблицы")]
        ReferenceTable,
        [System.ComponentModel.Description("Системные таблицы")]
        SystemTable,
        [System.ComponentModel.Description("Таблицы обеспечения безопасности")]
        SecurityTable,
        [System.ComponentModel.Description("Представление")]
        View,
        [System.ComponentModel.Description("Функция в БД")]
        Function,
        enTable = InformationTable, enInformationTable = InformationTable, aisView = View
    }

    /// <summary>
    /// Only two distinct values exist, SQLquery at 0 and ProgramFilter at 1, and every other member
    /// is an alias of one of them.
    /// </summary>
    public enum aisDbValueString
    {
        [System.ComponentModel.Description("Для запросов SQL")]
        SQLquery,
        [System.ComponentModel.Description("Для фильтров в .NET")]
        ProgramFilter,
        DataTable = ProgramFilter,
        vInSQL = SQLquery,
        vParam = SQLquery,
        enNoAsName = SQLquery, ForString = SQLquery,
        WithQuotationMarks = ProgramFilter
    }

    public enum aisDbDataType
    {
        [System.ComponentModel.Description("Целое")]
        db_integer,
        [System.ComponentModel.Description("Большое целое")]
        db_bigint,
        [System.ComponentModel.Description("Короткое целое")]
        db_smallint,
        [System.ComponentModel.Description("Строка")]
        db_text,
        [System.ComponentModel.Description("Строка")]
        db_character,
        [System.ComponentModel.Description("Строка")]
        db_character_varying,
        [System.ComponentModel.Description("Вещественное (decimal)")]
        db_decimal,
        [System.ComponentModel.Description("Вещественное (numeric)")]
        db_numeric,
        [System.ComponentModel.Description("Вещественное (float)")]
        db_double_precision,
        [System.ComponentModel.Description("Дата и время (timestamp)")]
        db_timestamp_without_time_zone,
        [System.ComponentModel.Description("Дата и время (datetime)")]
        db_datetime,
        [System.ComponentModel.Description("Время (time)")]
        db_time_without_time_zone,
        [System.ComponentModel.Description("Дата (date)")]
        db_date,
        [System.ComponentModel.Description("Бинарные данные (varbinary)")]
        db_bytea,
        [System.ComponentModel.Description("Идентификатор (Guid)")]
        db_uuid,
        [System.ComponentModel.Description("Да/Нет")]
        db_boolean,
        /// <summary>
        /// Boolean is an alias, so numbering continues from db_boolean: db_boolean is 15,
        /// db_tinyint 16, and db_json 17 through db_ARRAY 20. Inserting or reordering real members
        /// renumbers everything after them, aliases included.
        /// </summary>
        Boolean = db_boolean,
        [System.ComponentModel.Description("Очень короткое целое")]
        db_tinyint,

        /// <summary>
        /// These four members have no Description attribute, unlike the members above.
        /// </summary>
        db_json,
        db_interval,
        db_timestamp_with_time_zone,
        db_ARRAY,
        /// <summary>
        /// The short and en-prefixed names map onto the db_ members. Float maps to db_decimal, and
        /// enSmallDateTime maps to db_datetime rather than to the timestamp member that DateTime
        /// and enDateTime use.
        /// </summary>
        Short = db_smallint,
        Int = db_integer,
        Float = db_decimal,
        Currency = db_numeric,
        Double = db_double_precision,
        DateTime = db_timestamp_without_time_zone,
        Date = db_date,
        VarChar = db_character_varying,
        Bool = db_boolean,
        BLOB = db_bytea,
        Text = db_text,
        enVarChar = db_character_varying, enText = db_text, enTinyShort = db_tinyint, enShort = db_smallint, enInt = db_integer, enBigInt = db_bigint,
        enBit = db_boolean, enDate = db_date, enDateTime = db_timestamp_without_time_zone, enSmallDateTime = db_datetime
    };
}
