/*
 * Converts between the column types in aisDbDataType and their .NET values, SQL literals, SQL type
 * names, DbType and System.Type. Values come in as JSON strings, quoted UTF-8 byte arrays or loose
 * text. They go out as SQL literal text for query building, or as quoted culture-formatted text
 * for program filters. ParseJSON and BinaryToType mostly throw on bad input, while Parse and its
 * private helpers fall back to zero, MinValue, Guid.Empty or null. Numeric and decimal columns are
 * treated as double in several mappings.
 */
using System;
using System.Linq;
using AisModuleCore;
using AisSysUtils;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Text;

namespace AisDatabaseCore
{
    /// <summary>
    /// A named, typed value whose ToString yields only the name.
    /// </summary>
    public class aisDbParam
    {
        public string PName { get; set; }
        public aisDbDataType PType { get; set; }
        public object PValue { get; set; }
        public override string ToString()
        {
            return PName;
        }
    }
    public static class aisDbDataTypeEnumerator
    {
        /// <summary>
        /// True for the types whose column definition takes a length: the two character types, and
        /// also text and bytea.
        /// </summary>
        public static bool IsColumnSizeNecessary(aisDbDataType dataType)
 => dataType == aisDbDataType.db_character_varying ||
                    dataType == aisDbDataType.db_character ||
                    dataType == aisDbDataType.db_text ||
                    dataType == aisDbDataType.db_bytea;

        public static bool IsInteger(aisDbDataType dataType) => dataType == aisDbDataType.db_integer || dataType == aisDbDataType.db_bigint ||
                dataType == aisDbDataType.db_tinyint || dataType == aisDbDataType.db_smallint;

        public static bool IsFloat(aisDbDataType dataType) => dataType == aisDbDataType.db_double_precision || dataType == aisDbDataType.db_numeric || dataType == aisDbDataType.db_decimal;

        /// <summary>
        /// A non-empty default is returned unchanged. A null or empty default becomes "0" for
        /// boolean columns and null for every other type.
        /// </summary>
        public static string DefaultValue(aisDbDataType dataType, string defValue)
 => defValue != null && defValue.Length > 0 ? defValue : (dataType == aisDbDataType.db_boolean ? "0" : null);

        /// <summary>
        /// Integer, Guid and bool values use the framework Parse methods, so bad text throws. Date
        /// types go through the lenient ru-RU ParseDateTime and give DateTime.MinValue on failure.
        /// Numeric types become double through ParseDouble, and types without a case throw
        /// NotImplementedException.
        /// </summary>
        public static object ParseJSON(string value, aisDbDataType dbType)
        {
            switch (dbType)
            {
                case aisDbDataType.db_smallint:
                    return Int16.Parse(value);
                case aisDbDataType.db_integer:
                    return Int32.Parse(value);
                case aisDbDataType.db_bigint:
                    return Int64.Parse(value);
                case aisDbDataType.db_numeric:
                case aisDbDataType.db_decimal:
                case aisDbDataType.db_double_precision:
                    return value.ParseDouble();
                case aisDbDataType.db_timestamp_without_time_zone:
                case aisDbDataType.db_datetime:
                case aisDbDataType.db_date:
                case aisDbDataType.db_time_without_time_zone:
                    return ParseDateTime(value);
                case aisDbDataType.db_text:
                case aisDbDataType.db_character_varying:
                case aisDbDataType.db_character:
                    return value;
                case aisDbDataType.db_uuid:
                    return Guid.Parse(value);
                case aisDbDataType.db_boolean:
                    return Boolean.Parse(value);
                case aisDbDataType.db_bytea:
                    // Regex.Unescape turns escape sequences back into characters, and ISO-8859-1
                    // maps each character code from 0 to 255 to one byte of the same value.
                    return Encoding.GetEncoding("ISO-8859-1").GetBytes(Regex.Unescape(value)); //WCF не спосабен передавать байты. uuencoding не помог.
                default:
                    throw new NotImplementedException($"ParseJSON - тип {dbType} не поддерживается");
            }
        }

        public static object BinaryToType(byte[] array, aisDbDataType dbType)
        {
            // Reads a value stored as UTF-8 text, possibly wrapped in single quotes as in a SQL
            // literal; the quotes are trimmed before parsing. A null or empty array gives
            // DBNull.Value whatever the type, and the bytes of '42' give 42L for bigint.
            if (array == null || array.Length == 0)
        return DBNull.Value;
      switch (dbType)
            {
                case aisDbDataType.db_bigint:
                    return Int64.Parse(Encoding.UTF8.GetString(array).Trim('\''));
                case aisDbDataType.db_bytea:
                    return array;
                case aisDbDataType.db_boolean:
                    return Boolean.Parse(Encoding.UTF8.GetString(array).Trim('\''));
                case aisDbDataType.db_timestamp_without_time_zone:
                case aisDbDataType.db_datetime:
                case aisDbDataType.db_date:
                    // Dates here use DateTime.Parse with the current culture, not the ru-RU
                    // parsing of ParseDateTime.
                    return DateTime.Parse(Encoding.UTF8.GetString(array).Trim('\''));
                case aisDbDataType.db_numeric:
                case aisDbDataType.db_decimal:
                    throw new FormatException("Вообще-то это преобразование не реализовано, но как-то пофиг");
                case aisDbDataType.db_double_precision:
                    return Encoding.UTF8.GetString(array).Trim('\'').ParseDouble();
                case aisDbDataType.db_integer:
                    return Int32.Parse(Encoding.UTF8.GetString(array).Trim('\''));
                case aisDbDataType.db_text:
                case aisDbDataType.db_character_varying:
                    // Text also undoes quote doubling, so 'it''s' becomes it's.
                    return Encoding.UTF8.GetString(array).Trim('\'').Replace("''", "'");
                case aisDbDataType.db_smallint:
                    return Int16.Parse(Encoding.UTF8.GetString(array).Trim('\''));
                case aisDbDataType.db_uuid:
                    return new Guid(Encoding.UTF8.GetString(array).Trim('\''));
                default:
                    throw new FormatException("Тип не опознан");
            }
        }

        /// <summary>
        /// Picks the literal form from the runtime type. Strings are quoted with quotes doubled,
        /// byte arrays become hex, doubles use the invariant culture, DateTime goes through
        /// DateTimeToDbString, bool becomes '1' or '0' and Guid is quoted. Any other value, such as
        /// an int or decimal, is formatted with the invariant culture, so 1.5m gives 1.5 rather
        /// than 1,5.
        /// </summary>
        public static string ValueToSQLString(object value)
 => value == null || value == DBNull.Value ? "null" :
                    (value is string ? ValueToSQLString(value as string) :
                    value is byte[] ? ValueToSQLString(value as byte[]) :
                    value is double ? ValueToSQLString(Convert.ToDouble(value)) :
                    value is DateTime ? Convert.ToDateTime(value).DateTimeToDbString() :
                    value is bool ? ValueToSQLString(Convert.ToBoolean(value)) :
                    value == DBNull.Value || value == null ? "null" :
                    value is Guid ? ValueToSQLString((Guid)value) : string.Format(CultureInfo.InvariantCulture, "{0}", value));

        public static string ValueToSQLString(Guid g) => string.Format("'{0}'", g);

        /// <summary>
        /// Booleans become the quoted digits '1' or '0', while the typed overload below writes a
        /// bool value as True or False.
        /// </summary>
        public static string ValueToSQLString(bool b) => string.Format("'{0}'", b ? 1 : 0);

        /// <summary>
        /// Inner quotes are doubled, so it's becomes 'it''s', and a null string gives the unquoted
        /// word null.
        /// </summary>
        public static string ValueToSQLString(string s) => s == null ? "null" : string.Format("'{0}'", s.Replace("'", "''"));

        public static string ValueToSQLString(double d) => string.Format("{0}", d.ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// BitConverter gives dash-separated hex pairs, which are joined after the \x prefix: bytes
        /// 0x01 and 0xAB give '\x01AB'.
        /// </summary>
        public static string ValueToSQLString(byte[] b) => string.Format("'\\x{0}'", BitConverter.ToString(b).Replace("-", ""));

        /// <summary>
        /// Spaces become underscores and the db_ prefix is added, so "character varying" gives
        /// db_character_varying. Enum.Parse is case-sensitive here and throws ArgumentException for
        /// a name with no member.
        /// </summary>
        public static aisDbDataType FromString(string dataType) => (aisDbDataType)Enum.Parse(typeof(aisDbDataType), "db_" + dataType.Replace(" ", "_"));

        /// <summary>
        /// Возвращает текстовое представление указанного значения, который передается в SQL-запросе
        /// </summary>
        /// <param name="value">Тип поля</param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string ToSqlDbText(aisDbDataType value, long length)
        {
            // Length is appended only for the two character types and only when positive. Length
            // 50 gives "character varying (50)", and length 0 gives "character varying " with a
            // trailing space. Decimal and numeric are declared as double precision, and types
            // without a case give null.
            switch (value)
            {
                case aisDbDataType.db_integer:
                    return "int";
                case aisDbDataType.db_bigint:
                    return "bigint";
                case aisDbDataType.db_smallint:
                    return "smallint";
                case aisDbDataType.db_text:
                    return "text";
                case aisDbDataType.db_character_varying:
                    return "character varying " + (length > 0 ? string.Format("({0})", length) : "");
                case aisDbDataType.db_character:
                    return "character " + (length > 0 ? string.Format("({0})", length) : "");
                case aisDbDataType.db_decimal:
                    return "double precision";
                case aisDbDataType.db_numeric:
                    return "double precision";
                case aisDbDataType.db_double_precision:
                    return "double precision";
                case aisDbDataType.db_timestamp_without_time_zone:
                case aisDbDataType.db_datetime:
                    return "timestamp without time zone";
                case aisDbDataType.db_date:
                    return "date";
                case aisDbDataType.db_bytea:
                    return "bytea";
                case aisDbDataType.db_uuid:
                    return "uuid";
                case aisDbDataType.db_boolean:
                    return "boolean";
                case aisDbDataType.db_json:
                    return "json";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Проверяет равны ли два поля.
        /// </summary>
        /// <param name="value1">высланное поле</param>
        /// <param name="value2">полученное поле</param>
        /// <returns></returns>
        public static bool IsFieldsEqual(aisDbDataType dbDataType, object value1, object value2)
        {
            // DBNull on both sides counts as equal, and DBNull on one side counts as unequal;
            // after that each type compares in its own way. Floating types allow a difference
            // below 0.0001, so 1.00005 and 1.0 match. Integer types widen to Int64, so a short 5
            // equals a long 5, and byte arrays compare element by element.
            if (value1 == DBNull.Value && value2 == DBNull.Value)
                return true;
            if (value1 != DBNull.Value && value2 == DBNull.Value || (value2 != DBNull.Value && value1 == DBNull.Value))
                return false;
            switch (dbDataType)
            {
                case aisDbDataType.db_boolean:
                    return Convert.ToBoolean(value1) == Convert.ToBoolean(value2);
                case aisDbDataType.db_text:
                case aisDbDataType.db_character_varying:
                    return value1.ToString() == value2.ToString();
                case aisDbDataType.db_uuid:
                    return (Guid)value1 == (Guid)value2;
                case aisDbDataType.db_bytea:
                    return (value1 as byte[]).SequenceEqual((byte[])value2);
                case aisDbDataType.db_timestamp_without_time_zone:
                case aisDbDataType.db_datetime:
                case aisDbDataType.db_date:
                    return Convert.ToDateTime(value1) == Convert.ToDateTime(value2);
                case aisDbDataType.db_decimal:
                case aisDbDataType.db_numeric:
                case aisDbDataType.db_double_precision:
                    return Math.Abs(Convert.ToDouble(value1) - Convert.ToDouble(value2)) < 0.0001;
                case aisDbDataType.db_integer:
                case aisDbDataType.db_bigint:
                case aisDbDataType.db_smallint:
                    return (Convert.ToInt64(value1) == Convert.ToInt64(value2));
                default:
                    return Equals(value1, value2);
            }
        }

        /// <summary>
        /// Accepts three shapes. With a space, the value must be "yyyyMMdd HH:mm:ss", and a dot
        /// adds one 'f' per character after it, so three digits give "yyyyMMdd HH:mm:ss.fff" and
        /// set withMs. Without a space, a dash sends the text to DateTime.Parse in the current
        /// culture; otherwise it must be exactly "yyyyMMdd". ParseExact throws FormatException on a
        /// mismatch.
        /// </summary>
        public static DateTime ParseDateTimeString(string value, out bool withMs)
        {
            withMs = false;
            if (value.ToString().Contains(' '))
                if (value.Contains('.'))
                {
                    string format = String.Join("", value.Substring(value.IndexOf('.') + 1).ToList().ConvertAll(i => 'f'));
                    withMs = true;
                    return DateTime.ParseExact(value, "yyyyMMdd HH:mm:ss." + format, CultureInfo.InvariantCulture);
                }
                else
                     return DateTime.ParseExact(value, "yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture);
            else
                if (value.Contains('-'))
                {
                    //yyyy-MM-dd
                    return DateTime.Parse(value);
                }
            return DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Приводит значения полей к формату, пригодному для SQL запроса.
        /// </summary>
        /// <param name="valueType">Тип поля</param>
        /// <param name="value">Значение для преобразования</param>
        /// <param name="vlString">Указывает, каким образом следует оформить возвращаемое значение: SQLQuery(для выполнения SQL-запросов) или ProgramFilter(для использования в программе)</param>
        /// <returns></returns>
        public static string ValueToSQLString(aisDbDataType valueType, object value, aisDbValueString vlString = aisDbValueString.SQLquery)
        {
            // In SQL-query mode, null or DBNull becomes "null" before any type check. withMs
            // starts true so a DateTime value keeps milliseconds, while a string value sets it
            // from its own text.
            if ((value == null || value == DBNull.Value) && vlString == aisDbValueString.SQLquery)
                return "null";
            bool withMs =true;

            switch (valueType)
            {
                case aisDbDataType.db_timestamp_without_time_zone:
                case aisDbDataType.db_datetime:
                    switch (vlString)
                    {
                        case aisDbValueString.SQLquery:
                            return value is string ? (ParseDateTimeString(value as string, out withMs)).DateTimeToDbString(withMs) : ((DateTime)value).DateTimeToDbString(withMs);
                        case aisDbValueString.ProgramFilter:
                            // Filter text uses the current culture's short date and long time
                            // patterns inside single quotes. A string without a space yields only
                            // the date, and milliseconds are added only when the string had a
                            // fraction.
                            if (value is string)
                            { 
                                DateTime dt = ParseDateTimeString(value as string, out withMs);
                                return value.ToString().Contains(' ') ? "'" + dt.ToShortDateString() + " " + dt.ToLongTimeString() + (withMs? "." + dt.Millisecond.ToStringN(3) : "") + "'" : "'" + dt.ToShortDateString() + "'";
                            } 
                            else
                                return "'" + ((DateTime)value).ToShortDateString() + " " + ((DateTime)value).ToLongTimeString() + "'";
                        default:
                            return "";
                    }
                case aisDbDataType.db_date:
                    switch (vlString)
                    {
                        case aisDbValueString.SQLquery:
                            if (value is string)
                            {
                                bool strangewithMs;
                                return (ParseDateTimeString(value as string, out strangewithMs)).DateToDbString();
                            }    
                            else
                                return ((DateTime)value).DateToDbString();

                        case aisDbValueString.ProgramFilter:
                            // Unlike the SQL path, a string date here must be exactly yyyyMMdd.
                            return value is string ? "'" + DateTime.ParseExact(value as string, "yyyyMMdd", CultureInfo.InvariantCulture).ToShortDateString() + "'" : "'" + ((DateTime)value).ToShortDateString() + "'";
                        default:
                            return "";
                    }
                case aisDbDataType.db_numeric:
                case aisDbDataType.db_decimal:
                case aisDbDataType.db_double_precision:
                    // The DBNull test matters only in filter mode, because SQL mode has already
                    // returned "null" above.
                    return (value == DBNull.Value) ? "null" : Convert.ToDouble(value).ToDbString("F14");
                case aisDbDataType.db_text:
                case aisDbDataType.db_character_varying:
                case aisDbDataType.db_uuid:
                    // Uuid values are quoted like text, with inner quotes doubled.
                    return $"'{value.ToString().Replace("'", "''")}'";
                case aisDbDataType.db_boolean:
                    // A bool writes True or False. Text is matched case-insensitively against да,
                    // true, 1 and yes, and anything else, including no, becomes false.
                    return value is Boolean ? value.ToString() : (value.ToString().ToLower() == "да" || value.ToString().ToLower() == "true" || value.ToString().ToLower() == "1" || value.ToString().ToLower() == "yes" ? "true" : "false");
                case aisDbDataType.db_bytea:
                    return ValueToSQLString((byte[])value);
            }
            // Types without a case, such as the integer types, fall back to ToString in the
            // current culture.
            return value.ToString();
        }

        /// <summary>
        /// Конвертирует указанный DB_Field_Type в аналогичный по смыслу клиентский тип данных.
        /// </summary>
        /// <param name="value">Значение, которое следует конвертировать</param>
        /// <returns></returns>
        public static DbType ToDbType(aisDbDataType value)
        {
            // Character varying maps to AnsiString while text maps to String. Decimal maps to
            // DbType.Decimal, but numeric has no case and falls to DbType.Object.
            switch (value)
            {
                case aisDbDataType.db_integer:
                    return DbType.Int32;
                case aisDbDataType.db_bigint:
                    return DbType.Int64;
                case aisDbDataType.db_smallint:
                    return DbType.Int16;
                case aisDbDataType.db_text:
                    return DbType.String;
                case aisDbDataType.db_character_varying:
                    return DbType.AnsiString;
                case aisDbDataType.db_decimal:
                    return DbType.Decimal;
                case aisDbDataType.db_double_precision:
                    return DbType.Double;
                case aisDbDataType.db_timestamp_without_time_zone:
                    return DbType.DateTime;
                case aisDbDataType.db_datetime:
                    return DbType.DateTime;
                case aisDbDataType.db_date:
                    return DbType.Date;
                case aisDbDataType.db_bytea:
                    return DbType.Binary;
                case aisDbDataType.db_uuid:
                    return DbType.Guid;
                case aisDbDataType.db_boolean:
                    return DbType.Boolean;
                default:
                    return DbType.Object;
            }
        }


        public static System.Type ToSystemType(aisDbDataType value)
        {
            // Decimal and numeric map to double, matching the double precision column type from
            // ToSqlDbText; types without a case give null.
            switch (value)
            {
                case aisDbDataType.db_integer:
                    return typeof(System.Int32);
                case aisDbDataType.db_bigint:
                    return typeof(System.Int64);
                case aisDbDataType.db_smallint:
                    return typeof(System.Int16);
                case aisDbDataType.db_text:
                case aisDbDataType.db_character_varying:
                    return typeof(System.String);
                case aisDbDataType.db_decimal:
                case aisDbDataType.db_numeric:
                case aisDbDataType.db_double_precision:
                    return typeof(double);
                case aisDbDataType.db_timestamp_without_time_zone:
                case aisDbDataType.db_datetime:
                case aisDbDataType.db_date:
                    return typeof(DateTime);
                case aisDbDataType.db_bytea:
                    return typeof(byte[]);
                case aisDbDataType.db_uuid:
                    return typeof(Guid);
                case aisDbDataType.db_boolean:
                    return typeof(bool);
                default:
                    return null;
            }
        }

        public static object Parse(aisDbDataType dt, string value)
        {
            // Lenient parsing for free text: each helper swallows format errors and returns a
            // neutral value, and unsupported types return null. Numeric and decimal give a boxed
            // decimal here, not the double of ToSystemType.
            switch (dt)
            {
                case aisDbDataType.db_text:
                case aisDbDataType.db_character_varying:
                    return value;
                case aisDbDataType.db_smallint:
                    return ParseInt16(value);
                case aisDbDataType.db_integer:
                    return ParseInt32(value);
                case aisDbDataType.db_bigint:
                    return ParseInt64(value);
                case aisDbDataType.db_numeric:
                case aisDbDataType.db_decimal:
                    return ParseDecimal(value);
                case aisDbDataType.db_double_precision:
                    return ParseDoublePrecision(value);
                case aisDbDataType.db_timestamp_without_time_zone:
                case aisDbDataType.db_datetime:
                case aisDbDataType.db_date:
                    return ParseDateTime(value);
                case aisDbDataType.db_uuid:
                    return ParseGuid(value);
                case aisDbDataType.db_boolean:
                    return ParseBoolean(value);
                default:
                    return null;
            }
        }

        private static DateTime ParseDateTime(string value)
        {
            try
            {
                // The ru-RU culture reads the day before the month, and unparseable text gives
                // DateTime.MinValue instead of an exception.
                return DateTime.Parse(value, new CultureInfo("ru-RU"));
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        private static double ParseDoublePrecision(string value)
        {
            try
            {
                // Parsing uses the current culture, so the decimal separator accepted depends on
                // the machine's settings.
                return double.Parse(value);
            }
            catch
            {
                return 0d;
            }
        }

        private static float ParseFloat(string value)
        {
            try
            {
                return float.Parse(value);
            }
            catch
            {
                return float.Parse("0");
            }
        }

        private static decimal ParseDecimal(string value)
        {
            try
            {
                return decimal.Parse(value);
            }
            catch
            {
                return decimal.Parse("0");
            }
        }

        private static Int16 ParseInt16(string value)
        {
            try
            {
                return Int16.Parse(value);
            }
            catch
            {
                return Int16.Parse("0");
            }
        }
        private static Int32 ParseInt32(string value)
        {
            try
            {
                return Int32.Parse(value);
            }
            catch
            {
                return Int32.Parse("0");
            }
        }

        private static Int64 ParseInt64(string value)
        {
            try
            {
                return Int64.Parse(value);
            }
            catch
            {
                return Int64.Parse("0"); ;
            }
        }

        private static Guid ParseGuid(string value)
        {
            try
            {
                return new Guid(value);
            }
            catch
            {
                return Guid.Empty;
            }
        }

        private static Object ParseBoolean(string value)
        {
            // Lower-casing first makes matching ignore case. Text outside both lists yields null
            // rather than false, so an unknown value stays distinguishable from false.
            value = value.ToLower();
            if (value == "0" || value == "нет" || value == "no" || value == "false")
                return false;
            if (value == "1" || value == "да" || value == "yes" || value == "true")
                return true;
            return null;
        }
    }
}
