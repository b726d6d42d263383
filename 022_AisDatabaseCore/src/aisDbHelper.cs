/*
 * Builds UPDATE and INSERT statement text by concatenation, turning each dictionary entry into a
 * column name plus a literal from aisDbDataTypeEnumerator. Typed entries use the type-aware
 * converter in SQL-query mode, and untyped entries use the overload that inspects the runtime
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using AisModuleCore;
using AisSysUtils;
using System;
using System.Data;
using System.Xml.Serialization;

namespace AisDatabaseCore
{
    public static class aisDbHelper
    {
        public static string UpdateSQL(string tableName, Dictionary<string, KeyValuePair<aisDbDataType, object>> param, string filter)
        {
            // An empty filter adds no WHERE, and a filter already starting with "where" in any
            // case is kept. Otherwise " where " is prefixed, so filter "id = 5" gives "update t
            // set a = 1  where id = 5".
            return $"update {tableName} set {string.Join(",", param.Select(i => i.Key + " = " + aisDbDataTypeEnumerator.ValueToSQLString(i.Value.Key, i.Value.Value, aisDbValueString.SQLquery)))} {(String.IsNullOrEmpty(filter) ? "" : (filter.StartsWith("where", StringComparison.InvariantCultureIgnoreCase) ? filter : " where " + filter))}";
        }

        public static string UpdateSQL(string tableName, Dictionary<string, object> param, string filter)
        {
            return $"update {tableName} set {string.Join(",", param.Select(i => i.Key + " = " + aisDbDataTypeEnumerator.ValueToSQLString(i.Value)))} {(String.IsNullOrEmpty(filter) ? "" : (filter.StartsWith("where", StringComparison.InvariantCultureIgnoreCase) ? filter : " where " + filter))}";
        }

        public static string InsertSQL(string tableName, Dictionary<string, KeyValuePair<aisDbDataType, object>> param)
        {
            // Keys and Select walk the same dictionary in the same order, so columns and values
            // line up.
            return $"insert into {tableName} ({string.Join(",", param.Keys)}) values ({string.Join(",", param.Select(i => aisDbDataTypeEnumerator.ValueToSQLString(i.Value.Key, i.Value.Value, aisDbValueString.SQLquery)))});";
        }
    }
}
