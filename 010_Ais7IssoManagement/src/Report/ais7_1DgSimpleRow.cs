/*
 * Holds one measure of a report line over a period. It stores a start value, additions and
 * removals keyed by four change reasons, and an end value. The calculating constructor derives
 * these from filtered DataRows: it counts rows for Count, or sums a same-named double column for
 * the other measures. The end value is then start plus additions minus removals. The + operator
 * adds two such rows component by component, and GetValues flattens one into a fixed ten-value
 * layout used by ais7_1DGRow.GetValues.
 */
using Ais7IssoManagement.Requests;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;

namespace Ais7IssoManagement.Report
{
    [DataContract]
    public class ais7_1DgSimpleRow
    {
        [DataMember]
        public string Name { get; internal set; }
        [DataMember]
        public string Unit { get; internal set; }
        [DataMember]
        public SRowType sRowType { get; protected set; }

        /// <summary>
        /// Maps a measure to the DataRow column it sums. NonType maps to "", and only the three
        /// summed measures are looked up by the calculating constructor.
        /// </summary>
        public string getField(SRowType sRowType)
        {
            switch (sRowType)
            {
                case SRowType.Count:
                    return "Count";
                case SRowType.Length:
                    return "Length";
                case SRowType.Square:
                    return "Square";
                case SRowType.SquareRoad:
                    return "SquareRoad";
                default:
                    return "";
            }
        }

        [DataMember]
        public double ValueAtStart { get; set; }
        [DataMember]
        public double ValueAtEnd { get; set; }
        /// <summary>
        /// Every constructor puts all four reasons into ToAdd and ToRemove. GetValues, + and the
        /// end-value loop read each key with the indexer, which throws KeyNotFoundException for a
        /// missing key.
        /// </summary>
        [DataMember]
        public Dictionary<ais7IssoModifyRequest.Reason, double> ToAdd { get; set; }
        [DataMember]
        public Dictionary<ais7IssoModifyRequest.Reason, double> ToRemove { get; set; }

        /// <summary>
        /// Layout: start, additions for New, Remont, FromToAnother, Inventory, removals in the same
        /// order, then end. Example: start 5, one New addition, one Inventory removal, end 5 gives
        /// [5,1,0,0,0,0,0,0,1,5].
        /// </summary>
        public double[] GetValues()
        {
            List<double> values = new List<double>();
            values.Add(ValueAtStart);
            foreach (ais7IssoModifyRequest.Reason r in new ais7IssoModifyRequest.Reason[]
            {
                ais7IssoModifyRequest.Reason.New,
                ais7IssoModifyRequest.Reason.Remont,
                ais7IssoModifyRequest.Reason.FromToAnother,
                ais7IssoModifyRequest.Reason.Inventory
            })
                values.Add(ToAdd[r]);
            foreach (ais7IssoModifyRequest.Reason r in new ais7IssoModifyRequest.Reason[]
            {
                ais7IssoModifyRequest.Reason.New,
                ais7IssoModifyRequest.Reason.Remont,
                ais7IssoModifyRequest.Reason.FromToAnother,
                ais7IssoModifyRequest.Reason.Inventory
            })
                values.Add(ToRemove[r]);
            values.Add(ValueAtEnd);
            return values.ToArray();
        }

        /// <summary>
        /// The result takes v1's sRowType, while Name and Unit stay null. Callers that need labels
        /// set them again afterwards, as ais7_1DGRowSum does.
        /// </summary>
        public static ais7_1DgSimpleRow operator +(ais7_1DgSimpleRow v1, ais7_1DgSimpleRow v2)
        {
            ais7_1DgSimpleRow result = new ais7_1DgSimpleRow();
            result.ValueAtStart = v1.ValueAtStart + v2.ValueAtStart;
            foreach (ais7IssoModifyRequest.Reason r in new ais7IssoModifyRequest.Reason[]
            {
                ais7IssoModifyRequest.Reason.New,
                ais7IssoModifyRequest.Reason.Remont,
                ais7IssoModifyRequest.Reason.FromToAnother,
                ais7IssoModifyRequest.Reason.Inventory
            })
            {
                result.ToAdd[r] = v1.ToAdd[r] + v2.ToAdd[r];
                result.ToRemove[r] = v1.ToRemove[r] + v2.ToRemove[r];
            }
            result.ValueAtEnd = v1.ValueAtEnd + v2.ValueAtEnd;
            result.sRowType = v1.sRowType;
            return result;
        }

        /// <summary>
        /// sRowType keeps its default, which is Count, the first enum member.
        /// </summary>
        public ais7_1DgSimpleRow()
        {
            this.Name = null;
            this.Unit = null;
            this.ValueAtStart = 0;
            ToAdd = new Dictionary<ais7IssoModifyRequest.Reason, double>();
            ToRemove = new Dictionary<ais7IssoModifyRequest.Reason, double>();
            foreach (ais7IssoModifyRequest.Reason r in new ais7IssoModifyRequest.Reason[]
            {
                ais7IssoModifyRequest.Reason.New,
                ais7IssoModifyRequest.Reason.Remont,
                ais7IssoModifyRequest.Reason.FromToAnother,
                ais7IssoModifyRequest.Reason.Inventory
            })
            {
                ToAdd.Add(r, 0);
                ToRemove.Add(r, 0);
            }
            ValueAtEnd = 0;
        }

        public ais7_1DgSimpleRow(SRowType rt, string Name, string Unit)
        {
            this.Name = Name;
            this.sRowType = rt;
            this.Unit = Unit;
            this.ValueAtStart = 0;
            ToAdd = new Dictionary<ais7IssoModifyRequest.Reason, double>();
            ToRemove = new Dictionary<ais7IssoModifyRequest.Reason, double>();
            foreach (ais7IssoModifyRequest.Reason r in new ais7IssoModifyRequest.Reason[]
            {
                ais7IssoModifyRequest.Reason.New,
                ais7IssoModifyRequest.Reason.Remont,
                ais7IssoModifyRequest.Reason.FromToAnother,
                ais7IssoModifyRequest.Reason.Inventory
            })
            {
                ToAdd.Add(r, 0);
                ToRemove.Add(r, 0);
            }
            ValueAtEnd = 0;
        }

        /// <summary>
        /// Конструктор для расчёта данных
        /// </summary>
        /// <param name="rt">ТИП</param>
        /// <param name="NameSubRow">Раширенное имя</param>
        /// <param name="sourceDataTotal">Исходные данные</param>
        /// <param name="sourceDataReason">Исходные данные по причинам</param>
        public ais7_1DgSimpleRow(SRowType rt, string NameSubRow, DataRow[] sourceDataTotal, DataRow[] sourceDataReason)
        {
            this.sRowType = rt;
            this.Name = NameSubRow;
            ToAdd = new Dictionary<ais7IssoModifyRequest.Reason, double>();
            ToRemove = new Dictionary<ais7IssoModifyRequest.Reason, double>();
            // Only the three non-NonType branches below fill the dictionaries. For NonType they
            // stay empty while the end-value loop reads all four keys, so callers pass one of the
            // measure types.
            switch (rt)
            {
                case SRowType.Count:
                    this.ValueAtStart = sourceDataTotal.Length > 0 ? sourceDataTotal.Length : 0;
                    foreach (ais7IssoModifyRequest.Reason r in new ais7IssoModifyRequest.Reason[]
                    {
                        ais7IssoModifyRequest.Reason.New,
                        ais7IssoModifyRequest.Reason.Remont,
                        ais7IssoModifyRequest.Reason.FromToAnother,
                        ais7IssoModifyRequest.Reason.Inventory
                    })
                    {
                        // Counts reason rows with AddOrRemove 1 and a Reason equal to the enum's
                        // integer value. Both columns are unboxed as Int16, so they must be stored
                        // as Int16.
                        ToAdd.Add(r, sourceDataReason.Length > 0 ? sourceDataReason.Where(t => (Int16)t["AddOrRemove"] == 1 && (Int16)t["Reason"] == (int)r).Count() : 0);
                        if (r == ais7IssoModifyRequest.Reason.Inventory)
                            ToRemove.Add(r, sourceDataReason.Length > 0 ? sourceDataReason.Where(t => ((Int16)t["AddOrRemove"] == -1 && (Int16)t["Reason"] == (int)r) || (Int16)t["Reason"] == 1000).Count() : 0);
                        else
                            ToRemove.Add(r, sourceDataReason.Length > 0 ? sourceDataReason.Where(t => (Int16)t["AddOrRemove"] == -1 && (Int16)t["Reason"] == (int)r).Count() : 0);
                        
                    }
                    break;
                case SRowType.Length:
                case SRowType.Square:
                case SRowType.SquareRoad:
                    string field = getField(rt);
                    // DBNull values count as 0. Other values are unboxed as double, so the measure
                    // column must hold doubles.
                    this.ValueAtStart = sourceDataTotal.Length > 0 ? sourceDataTotal.Sum(t => t[field] != DBNull.Value ? (double)t[field] : 0) : 0;
                    foreach (ais7IssoModifyRequest.Reason r in new ais7IssoModifyRequest.Reason[]
                    {
                        ais7IssoModifyRequest.Reason.New,
                        ais7IssoModifyRequest.Reason.Remont,
                        ais7IssoModifyRequest.Reason.FromToAnother,
                        ais7IssoModifyRequest.Reason.Inventory
                    })
                    {
                        // Uses the same row selection as the Count case, but sums the measure
                        // column instead of counting rows.
                        ToAdd.Add(r, sourceDataReason.Length > 0 ? sourceDataReason.Sum(t => ((Int16)t["AddOrRemove"] == 1 && (Int16)t["Reason"] == (int)r) ? ((t[field] != DBNull.Value) ? (double)t[field] : 0) : 0) : 0);
                        if (r == ais7IssoModifyRequest.Reason.Inventory)
                            ToRemove.Add(r, sourceDataReason.Length > 0 ? sourceDataReason.Sum(t => {if (((Int16)t["AddOrRemove"] == -1 && (Int16)t["Reason"] == (int)r) || (Int16)t["Reason"] == 1000) return ((t[field] != DBNull.Value) ? (double)t[field] : 0); else return 0;  }) : 0);
                        else
                            ToRemove.Add(r, sourceDataReason.Length > 0 ? sourceDataReason.Sum(t => ((Int16)t["AddOrRemove"] == -1 && (Int16)t["Reason"] == (int)r) ? ((t[field] != DBNull.Value) ? (double)t[field] : 0) : 0) : 0);
                    }
                    break;
            }
            // Example: start 10, New addition 2, Inventory removal 3 gives end 10 + 2 − 3 = 9.
            this.ValueAtEnd = this.ValueAtStart;
            foreach (ais7IssoModifyRequest.Reason r in new ais7IssoModifyRequest.Reason[]
            {
                ais7IssoModifyRequest.Reason.New,
                ais7IssoModifyRequest.Reason.Remont,
                ais7IssoModifyRequest.Reason.FromToAnother,
                ais7IssoModifyRequest.Reason.Inventory
            })
            {
                this.ValueAtEnd += this.ToAdd[r];
                this.ValueAtEnd -= this.ToRemove[r];
            }
        }

        public ais7_1DgSimpleRow(SRowType rt, DataRow[] sourceDataTotal, DataRow[] sourceDataReason) : this(rt, null, sourceDataTotal, sourceDataReason)
        {
        }

        /// <summary>
        /// Declaration order matters: ais7_1DGRow matches subNames to sub-rows by enum position,
        /// and ais7_1DGRowSum builds its sub-rows in this order. Both skip NonType.
        /// </summary>
        public enum SRowType
        {
            [System.ComponentModel.Description("Количество")]
            Count,
            [System.ComponentModel.Description("Длина")]
            Length,
            [System.ComponentModel.Description("Площадь ИССО")]
            Square,
            [System.ComponentModel.Description("Площадь проезжей части")]
            SquareRoad,
            [System.ComponentModel.Description("Без типа")]
            NonType
        }
        /// <summary>
        /// Without a Name this falls back to object.ToString, which returns the type's full name.
        /// </summary>
        public override string ToString()
        {
            if (this.Name != null)
                return this.Name;
            return base.ToString();
        }
    }
}
