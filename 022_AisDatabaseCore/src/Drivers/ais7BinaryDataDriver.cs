/*
 * Compares a binary column across two data rows and loads a binary column into a stream.
 * ais7BinaryDataDriver.Create picks a subclass named after the table and column, or falls back to
 * the base driver. The base Compare reports at most one ais7BinaryDataDifference for the whole
 * column. Code in the same assembly sets Column and, optionally, ExtColumn on ais7BinaryDataInfo
 * before Load reads a row.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;

namespace AisDatabaseCore.Drivers
{
    public class ais7BinaryDataDriver
    {
        public string TableName { get; protected set; }
        public string ColumnName { get; protected set; }

        protected ais7BinaryDataDriver(string tName, string cName)
        {
            TableName = tName;
            ColumnName = cName;
        }

        /// <summary>
        /// Looks up a type named after this class plus the upper-cased table and column, so
        /// Create("isso", "photo") searches for
        /// AisDatabaseCore.Drivers.ais7BinaryDataDriver_ISSO_PHOTO. Type.GetType is case-sensitive
        /// here, and without an assembly name it searches only the calling assembly and mscorlib. A
        /// type it finds must have a public (string, string) constructor.
        /// </summary>
        public static ais7BinaryDataDriver Create(string tName, string cName)
        {
            var driverName = string.Format("{0}_{1}_{2}", typeof(ais7BinaryDataDriver).ToString(), tName.ToUpper(), cName.ToUpper());

            Type type = Type.GetType(driverName);

            if (type != null)
                return (ais7BinaryDataDriver)Activator.CreateInstance(type, tName, cName);
            else
                return new ais7BinaryDataDriver(tName, cName);
        }

        public virtual ais7BinaryDataDifference[] Compare(DataRow row1, DataRow row2)
        {
            System.Collections.Generic.List<ais7BinaryDataDifference> result = new System.Collections.Generic.List<ais7BinaryDataDifference>();

            byte[] data1, data2;

            // A missing row and a DBNull value both become a one-byte zero array, so each compares
            // equal to the other and to a stored single zero byte.
            if (row2 != null)
            {
                if (row2[ColumnName] != DBNull.Value)
                    data2 = (byte[])row2[ColumnName];
                else
                    data2 = new byte[1];
            }
            else
                data2 = new byte[1];

            if (row1 != null)
            {
                if (row1[ColumnName] != DBNull.Value)
                    data1 = (byte[])row1[ColumnName];
                else
                    data1 = new byte[1];
            }
            else
                data1 = new byte[1];

            // Arrays are compared element by element, so equal contents in different arrays count
            // as no difference.
            if (!data1.SequenceEqual(data2))
                result.Add(new ais7BinaryDataDifference("Расширенные сведения", ColumnName, data1, data2));

            return result.ToArray();
        }
    }

    public class ais7BinaryDataDifference
    {
        public string Caption { get; protected set; }
        public string FieldName { get; protected set; }
        public object Value1 { get; protected set; }
        public object Value2 { get; protected set; }

        public ais7BinaryDataDifference(string caption, string fieldName, object v1, object v2)
        {
            Caption = caption;
            FieldName = fieldName;
            Value1 = v1;
            Value2 = v2;
        }
    }


    public class ais7BinaryDataInfo
    {
        public ais7BinaryDataType DataType { get; internal set; }
        public string Column { get; internal set; }
        public string ExtColumn { get; internal set; }

        public MemoryStream Data { get; protected set; }
        public string Extension { get; protected set; }

        /// <summary>
        /// Returns false when Column is absent or DBNull. Data is set before the ExtColumn check,
        /// so a false from that check still leaves Data loaded. When ExtColumn is null, Extension
        /// keeps its previous value.
        /// </summary>
        public bool Load(DataRow row)
        {
            if(row.Table.Columns[Column] != null && row[Column] != DBNull.Value)
                Data = new MemoryStream((byte[])row[Column]);
            else
                return false;

            if (ExtColumn != null)
                if (row.Table.Columns[ExtColumn] != null && row[ExtColumn] != DBNull.Value)
                    Extension = row[ExtColumn].ToString();
                else
                    return false;

            return true;
        }
    }
}
