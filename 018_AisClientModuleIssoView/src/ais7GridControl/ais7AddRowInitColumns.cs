/*
 * Holds the columns whose values are preset when a new grid row is added. Each entry pairs a
 * DataColumn with its aisDbColumn and keeps a value that defaults to DBNull. The list can be
 * searched by column name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AisDatabaseCore.dbObjects;

namespace AisClientModuleIssoView.ais7GridControl
{
    /// <summary>
    /// Список колонок для инициализации новых записей в таблице gridView
    /// </summary>
    public class ais7AddRowInitColumns : List<ais7AddRowInitColumn>
    {
        /// <summary>
        /// Scans in list order and returns the first entry whose name matches exactly. Returns null
        /// when no entry matches.
        /// </summary>
        public ais7AddRowInitColumn this[string clName]
        {
            get
            {
                foreach (ais7AddRowInitColumn i in this)
                    if (i.ColumnName == clName)
                        return i;
                return null;
            }
        }

    }

    public class ais7AddRowInitColumn
    {
        public DataColumn dataColumn { get; protected set; }
        /// <summary>
        /// Reads the name from dataColumn, so this throws if the constructor was given a null
        /// column.
        /// </summary>
        public string ColumnName { get { return dataColumn.ColumnName; } }
        public AisDatabaseCore.dbObjects.aisDbColumn dbColumn { get; protected set; }
        public object value = DBNull.Value;
        public bool IsNull
        {
            // Both null and DBNull count as empty, so the default DBNull.Value gives true.
            get { return value == null || value == DBNull.Value; }
        }
        public bool viewInForm = true;
        public ais7AddRowInitColumn(DataColumn dataColumn, aisDbColumn dbColumn)
        {
            this.dataColumn = dataColumn;
            this.dbColumn = dbColumn;
       }
    }
}
