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
                case aisDbDataType.aisInteger: return NpgsqlDbType.Integer;
                case aisDbDataType.aisLong: return NpgsqlDbType.Bigint;
                case aisDbDataType.aisShort: return NpgsqlDbType.Smallint;
                case aisDbDataType.aisString: return NpgsqlDbType.Text;
                case aisDbDataType.aisStreet: return NpgsqlDbType.Varchar;
                case aisDbDataType.aisDouble: return NpgsqlDbType.Double;
                case aisDbDataType.aisFloat: return NpgsqlDbType.Double;
                case aisDbDataType.aisDateTime: return NpgsqlDbType.Timestamp;
                case aisDbDataType.aisTimestamp: return NpgsqlDbType.Timestamp;
                case aisDbDataType.aisDate: return NpgsqlDbType.Date;
                case aisDbDataType.aisBinary: return NpgsqlDbType.Bytea;
                case aisDbDataType.aisGuid: return NpgsqlDbType.Uuid;
                case aisDbDataType.aisBoolean: return NpgsqlDbType.Boolean;
                default: return NpgsqlTypes.NpgsqlDbType.Text;
            }
        }
        #endregion
    }
}
