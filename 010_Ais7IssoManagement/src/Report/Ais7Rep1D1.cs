/*
 * Builds report rows that pair a name with one ais7_1DgSimpleRow per measure type. The data-driven
 * constructors apply one filter expression to a totals table and to a reasons table, then let each
 * sub-row count or sum the selected DataRows. ais7_1DGRowSum combines several such rows measure by
 * measure through its + operator. GetValues turns the result into one numeric array per sub-row
 * for output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using System.Runtime.Serialization;

namespace Ais7IssoManagement.Report
{
    [DataContract]
    public class ais7_1DGRow
    {
        [DataMember]
        public string Name { get; protected set; }
        [DataMember]
        public int CountParam { get; protected set; }
        /// <summary>
        /// Filter has no DataMember attribute, so DataContract serialization does not carry it;
        /// only Name, CountParam and Rows travel.
        /// </summary>
        public string Filter { get; protected set; }
        [DataMember]
        public List<ais7_1DgSimpleRow> Rows { get; protected set; }

        /// <summary>
        /// Produces one array per sub-row in Rows order, each holding the ten values from
        /// ais7_1DgSimpleRow.GetValues.
        /// </summary>
        public double[][] GetValues()
        {
            return Rows.ConvertAll<double[]>(i => i.GetValues()).ToArray();
        }
        /// <summary>
        /// Rows is left null here. The ais7_1DGRowSum constructor that calls this assigns Rows
        /// itself.
        /// </summary>
        public ais7_1DGRow(int countParam, string name)
        {
            CountParam = countParam;
            Name = name;
        }
        /// <summary>
        /// Gives an empty Rows list. ais7_1DGRowSum uses such an instance as the empty accumulator
        /// whose first addition copies sub-rows from the right operand.
        /// </summary>
        public ais7_1DGRow()
        {
            Rows = new List<ais7_1DgSimpleRow>();
        }
        /// <summary>
        /// Creates one zero-valued sub-row per entry in types. Non-null units and subNames are
        /// indexed in step with types, so they must be at least as long.
        /// </summary>
        public ais7_1DGRow(int countParam, ais7_1DgSimpleRow.SRowType[] types, string[] units, string name, string[] subNames)
        {
            CountParam = countParam;
            Name = name;
            Filter = null;
            Rows = new List<ais7_1DgSimpleRow>();
            for (int i = 0; i < types.Length; i++)
                Rows.Add(new ais7_1DgSimpleRow(types[i], subNames != null ? subNames[i] : null, units != null ? units[i] : null));
        }

        /// <summary>
        /// Основной конструктор
        /// </summary>
        /// <param name="countParam">Количество параметров</param>
        /// <param name="types">Типы подстрок</param>
        /// <param name="name">Имя</param>
        /// <param name="subNames">Имена подстрок</param>
        /// <param name="filter">Фильтр данных</param>
        /// <param name="sourceDataTotal">Исходные данные</param>
        /// <param name="sorceDataReason">Источник данных по причинам</param>
        public ais7_1DGRow(int countParam, ais7_1DgSimpleRow.SRowType[] types, string name, string[] subNames, string filter, DataTable sourceDataTotal, DataTable sorceDataReason)
        {
            CountParam = countParam;
            Name = name;
            Filter = filter;
            // The same filter is applied to both tables, so start values and per-reason movements
            // describe the same subset of objects.
            DataRow[] sourceDataTotalRows = sourceDataTotal.Select(Filter);
            DataRow[] sourceDataReasonRows = sorceDataReason.Select(Filter);
            Rows = new List<ais7_1DgSimpleRow>();
            for (int i = 0; i < types.Length; i++)
                Rows.Add(new ais7_1DgSimpleRow(types[i], subNames != null ? subNames[i] : null, sourceDataTotalRows, sourceDataReasonRows));
        }

        public ais7_1DGRow(int countParam, string name, string[] subNames, string filter, DataTable sourceDataTotal, DataTable sorceDataReason)
        {
            CountParam = countParam;
            Name = name;
            Filter = filter;
            DataRow[] sourceDataTotalRows = sourceDataTotal.Select(Filter);
            DataRow[] sourceDataReasonRows = sorceDataReason.Select(Filter);
            Rows = new List<ais7_1DgSimpleRow>();
            // Sub-rows are created in enum declaration order, and NonType is skipped. subNames is
            // indexed by enum position: with Count, Length, Square, SquareRoad first, subNames[0]
            // names the Count sub-row, so at least four names are read.
            Array values = Enum.GetValues(typeof(ais7_1DgSimpleRow.SRowType));
            for (int i = 0; i < values.Length; i++)
            {
                if ((ais7_1DgSimpleRow.SRowType)values.GetValue(i) != ais7_1DgSimpleRow.SRowType.NonType)
                    Rows.Add(new ais7_1DgSimpleRow((ais7_1DgSimpleRow.SRowType)values.GetValue(i), subNames != null ? subNames[i] : null, sourceDataTotalRows, sourceDataReasonRows));
            }
        }

        public ais7_1DGRow(int countParam, string name, string filter, DataTable sourceDataTotal, DataTable sorceDataReason):this(countParam, name, null, filter, sourceDataTotal, sorceDataReason)
        {
        }
        
        public ais7_1DGRow(int countParam, string[] subNames, string filter, DataTable sourceDataTotal, DataTable sorceDataReason) : this(countParam, null, subNames, filter, sourceDataTotal, sorceDataReason)
        {
        }

        /// <summary>
        /// Falls back to the first sub-row's name, then to "" when Rows is empty.
        /// </summary>
        public override string ToString()
        {
            if (this.Name != null)
                return this.Name;
            return Rows.Count > 0 ? Rows.First().Name : "";
        }
    }

    [DataContract]
    public class ais7_1DGRowSum : ais7_1DGRow
    {
        public ais7_1DGRowSum() : base() { }
        /// <summary>
        /// The local accumulator named Rows hides the inherited property until this.Rows is
        /// assigned below. For a single source row, the first + takes that row's sub-row objects
        /// directly, so the sum shares them with the source.
        /// </summary>
        public ais7_1DGRowSum(int countParam, string name, string[] subNames, List<ais7_1DGRow> sourceData) : base(countParam, name) 
        {
            CountParam = countParam;
            Name = name;
            ais7_1DGRowSum Rows = new ais7_1DGRowSum();
            foreach (ais7_1DGRow row in sourceData)
                Rows += row;
            this.Rows = Rows.Rows;
            if (subNames != null)
            {
                // Loops CountParam times over the summed sub-rows, so CountParam must not exceed
                // their count (four) or the length of subNames. The names are set here because
                // ais7_1DgSimpleRow's + drops Name and Unit.
                for (int i = 0; i < this.CountParam; i++)
                    this.Rows[i].Name = subNames[i];
            }
        }

        public ais7_1DGRowSum(int countParam, string name, List<ais7_1DGRow> sourceData):this(countParam, name, null, sourceData) { }
        public ais7_1DGRowSum(int countParam, string[] subNames, List<ais7_1DGRow> sourceData):this(countParam, null, subNames, sourceData) { }

        /// <summary>
        /// Returns a new sum with one sub-row per non-NonType measure, in enum order whatever the
        /// operands' order. Each sub-row is found by sRowType. If v1 has no sub-rows yet, v2's
        /// sub-row is taken as is; otherwise the two matching sub-rows are added.
        /// </summary>
        public static ais7_1DGRowSum operator +(ais7_1DGRowSum v1, ais7_1DGRow v2)
        {
            ais7_1DGRowSum Rows = new ais7_1DGRowSum();
            foreach (ais7_1DgSimpleRow.SRowType type in Enum.GetValues(typeof(ais7_1DgSimpleRow.SRowType)))
            {
                if(type != ais7_1DgSimpleRow.SRowType.NonType)
                {
                    ais7_1DgSimpleRow row = new ais7_1DgSimpleRow();
                    if (v1.Rows.Count == 0)
                        row = v2.Rows.Find(r => r.sRowType == type);
                    else
                        row = v1.Rows.Find(r => r.sRowType == type) + v2.Rows.Find(r => r.sRowType == type);
                    Rows.Rows.Add(row);
                }
            }
            return Rows;
        }
    }
}
