/*
 * Describes the changed columns of one table row: the table name, a key string, the row state and
 * an array of items holding old and new values. Items print as "column: old -> new".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml.Serialization;

namespace Ais7IssoManagement.Requests
{
    public class ais7DataChangesInfo
    {
        public string TableName { get; set; }
        public string Keys { get; set; }
        public DataRowState State { get; set; }
        public ais7DataChangesInfoItem[] Items { get; set; }

        public ais7DataChangesInfoItem AddItem(ais7DataChangesInfoItem item)
        {
            // A null Items array counts as empty. Each call copies the array into a list and back,
            // so every added item reallocates the whole array.
            List<ais7DataChangesInfoItem> items = new List<ais7DataChangesInfoItem>(Items == null ? new ais7DataChangesInfoItem[0] : Items);
            items.Add(item);
            Items = items.ToArray();
            return item;
        }

        public ais7DataChangesInfoItem AddItem(string colName, object oldValue, object newValue)
        {
            // Returns the created item so the caller can print or adjust it.
            return AddItem(new ais7DataChangesInfoItem()
            {
                ColumnName = colName,
                OldValue = oldValue,
                NewValue = newValue
            });
        }

        public string ToSysString()
        {
            return "";
        }
    }

    public class ais7DataChangesInfoItem
    {
        public string ColumnName { get; set; }
        public object OldValue { get; set; }
        public object NewValue { get; set; }
        public override string ToString()
        {
            // Null and DBNull both print as [null]. For example, a C_DOR change from DBNull to 5
            // prints "C_DOR: [null] -> 5".
            return $"{ColumnName}: {(OldValue != null && OldValue != DBNull.Value ? OldValue : "[null]")} -> {(NewValue != null && NewValue != DBNull.Value ? NewValue : "[null]")}";
        }
    }
}
