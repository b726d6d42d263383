/*
 * Maps the application's own column-type enum onto Npgsql parameter types, so that parameters
 * added by the database class carry an explicit PostgreSQL type instead of one inferred from the
 * .NET value. Several source values collapse onto a single target, and anything not listed is sent
 * as text.
 */
using NpgsqlTypes;
using AisDatabaseCore;

namespace Ais7Database
{
    class NpgsqlDataTypeEnumerator
    {
        #region Преобразование типов AisDatabaseCore.aisDbDataType в типы Npgsql.NpgsqlDbType
        public static NpgsqlTypes.NpgsqlDbType ToPgSqlDbType(aisDbDataType value)
        {
            switch (value)
            {
                case aisDbDataType.db_integer: return NpgsqlDbType.Integer;
                case aisDbDataType.db_bigint: return NpgsqlDbType.Bigint;
                case aisDbDataType.db_smallint: return NpgsqlDbType.Smallint;
                case aisDbDataType.db_text: return NpgsqlDbType.Text;
                // The fixed-length character type shares the varchar mapping with character
                // varying, so no char-typed parameter is ever produced.
                case aisDbDataType.db_character:
                case aisDbDataType.db_character_varying: return NpgsqlDbType.Varchar;
                case aisDbDataType.db_double_precision: return NpgsqlDbType.Double;
                case aisDbDataType.db_numeric:
                case aisDbDataType.db_decimal: return NpgsqlDbType.Numeric;
                // All three date-time variants, including the one with time zone, map to
                // Timestamp, so this map never yields a timestamptz parameter.
                case aisDbDataType.db_datetime:
                case aisDbDataType.db_timestamp_without_time_zone:
                case aisDbDataType.db_timestamp_with_time_zone: return NpgsqlDbType.Timestamp;
                case aisDbDataType.db_time_without_time_zone: return NpgsqlDbType.Time;
                case aisDbDataType.db_date: return NpgsqlDbType.Date;
                case aisDbDataType.db_bytea: return NpgsqlDbType.Bytea;
                case aisDbDataType.db_uuid: return NpgsqlDbType.Uuid;
                case aisDbDataType.db_boolean: return NpgsqlDbType.Boolean;
                case aisDbDataType.db_json: return NpgsqlDbType.Json;
                // Any enum value without its own case falls back to text rather than throwing.
                default: return NpgsqlTypes.NpgsqlDbType.Text;
            }
        }
        #endregion
    }
}
