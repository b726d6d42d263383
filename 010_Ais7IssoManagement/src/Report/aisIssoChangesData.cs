/*
 * Holds one change record for a structure and fills itself from a DataRow by reflection. The row
 * constructor calls uppend, which copies each column whose name matches a public property name and
 * whose value is not DBNull. Properties with no matching column or with a null value keep their
 * defaults.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Data;

namespace Ais7IssoManagement.Report
{
    public class aisIssoChangesData
    {
        /// <summary>
        /// Идентификатор ИСО
        /// </summary>
        public int CIsso { get; set; }


        /// <summary>
        /// Дата изменения
        /// </summary>
        public DateTime MDate { get; set; }

        public short AddOrRemove { get; set; }
        public int c_typisso { get; set; }
        public int c_typprep { get; set; }
        public double Length { get; set; }
        public double Square { get; set; }
        public double SquareRoad { get; set; }


        public short Reason { get; set; }


        public bool vrem { get; set; }

        public double otvrtv { get; set; }

        public int upr { get; set; }

        public int c_dor { get; set; }

        public int kra { get; set; }

        public aisIssoChangesData() { }
        public aisIssoChangesData(DataRow row)
        {
            uppend(row);
        }
        public void uppend(DataRow row)
        {
            foreach(var p in GetType().GetProperties())
            {
                // DataColumnCollection.Contains ignores case, so a column C_TYPISSO fills
                // c_typisso. The value is assigned without conversion, so a column type that
                // reflection cannot assign to the property type makes SetValue throw.
                if (row.Table.Columns.Contains(p.Name) && row[p.Name] != DBNull.Value)
                    p.SetValue(this, row[p.Name]);
            }
        }
    }
}
