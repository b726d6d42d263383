/*
 * Merges the rows of a DataTable that share a value in the first column whose lowercased name ends
 * with "c_isso", returning one row per distinct value. Where a group's rows disagree on a column,
 * their distinct values are joined into one string, and a non-string column is first switched to
 * string type. The names of switched columns are reported through mColumns. A table without such a
 * column comes back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Ais7IssoList
{
    public class aisIssoListProcessing
    {
        public static DataTable Join(DataTable source, out List<string> mColumns)
        {
            mColumns = new List<string>();

            string cIssoColumnName = source.Columns.OfType<DataColumn>().ToList().ConvertAll<string>(i => i.ColumnName.ToLower())
                    .FirstOrDefault(i => i.EndsWith("c_isso"));

            if (string.IsNullOrEmpty(cIssoColumnName))
                return source;

            var res = source.Clone();

            // Every key value must cast to int, so a DBNull or non-int key throws here.
            int[] ids = source.Rows.Cast<DataRow>().ToList().ConvertAll<int>(row => (int)row[cIssoColumnName]).Distinct().ToArray();

            foreach (int id in ids)
            {
                DataRow[] rows = source.Select($"{cIssoColumnName} = {id}");

                if (rows.Length == 1)
                    res.Rows.Add(rows.First().ItemArray);
                else
                {
                    object[] itemArray = new object[res.Columns.Count];

                    for (int i = 0; i < res.Columns.Count; i++)
                    {
                        DataColumn column = res.Columns[i];

                        // Equal values collapse; two rows holding 1 and 2 become "1; 2".
                        object[] values = rows.ToList().ConvertAll<object>(r => r[column.ColumnName]).Distinct().ToArray();

                        if (values.Length == 1)
                            itemArray[i] = values.First();
                        else
                        {
                            string item = String.Join("; ", values);

                            // DataType cannot change once rows exist, so rows already merged are
                            // imported into a clone with a string column. Later groups find it
                            // already string, so each column is listed once.
                            if (res.Columns[column.ColumnName].DataType != typeof(string))
                            {
                                var res2 = res.Clone();
                                res2.Columns[column.ColumnName].DataType = typeof(string);

                                mColumns.Add(column.ColumnName);

                                foreach (DataRow row in res.Rows)
                                    res2.ImportRow(row);

                                res.Clear();
                                res = res2;
                            }

                            itemArray[i] = item;
                        }
                    }

                    res.Rows.Add(itemArray);
                }
            }



            return res;
        }
    }
}
