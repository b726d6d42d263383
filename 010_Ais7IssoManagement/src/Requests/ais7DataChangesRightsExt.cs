/*
 * Walks the modified rows of a DataTable, builds a change description for each and writes every
 * changed column to the console. GetChangesInfo returns 0 whether or not changes exist, and it
 * keeps none of the descriptions.
 */
using System;
using System.Linq;
using System.Data;

namespace Ais7IssoManagement.Requests
{
    public static class ais7DataChangesRightsExt
    {
        static string RowKeys(DataRow row)
        {
            // Joins the primary key values in key order. For example, key columns C_ISSO = 12 and
            // C_DOR = 3 give "12,3". A table without a primary key gives an empty string.
            return string.Join(",", row.Table.PrimaryKey.ToList().ConvertAll(i => row[i.ColumnName].ToString()).ToArray());
        }

        public static int GetChangesInfo(this DataTable source)
        {
            DataTable changesInfo = source.GetChanges(DataRowState.Modified);
            if (changesInfo == null)
                return 0;
            foreach(DataRow row in changesInfo.Rows)
            {
                ais7DataChangesInfo i = new ais7DataChangesInfo()
                {
                    TableName = source.TableName,
                    State = DataRowState.Modified,
                    Keys = RowKeys(row)
                };

                foreach(DataColumn col in changesInfo.Columns)
                {
                    // Compares the Original and Current versions with Equals on the boxed values.
                    // DBNull equals DBNull, so a column that stays null is not reported.
                    if(!row[col, DataRowVersion.Current].Equals(row[col, DataRowVersion.Original]))
                        Console.WriteLine(i.AddItem(col.ColumnName, row[col, DataRowVersion.Original], row[col, DataRowVersion.Current]).ToString());
                }
            }

            return 0;
        }
    }
}
