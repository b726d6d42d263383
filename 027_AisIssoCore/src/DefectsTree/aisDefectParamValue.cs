using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AisDatabaseCore;
using AisModuleCore;

namespace AisIssoCore.DefectsTree
{
    /// <summary>
    /// Значение параметра дефекта: качественное (одно из описаний S_DEFPARAMVALUE) или количественное (число в диапазоне),
    /// с категориями Б, Д, Р, Г по справочнику (B, D, R, G) и назначенными (B1, D1, R1, G1)
    /// </summary>
    public class aisDefectParamValue
    {
        /// <summary>
        /// Группа качественных параметров (S_DEFPARAMCAT: c_cat, n_cat, c_parent)
        /// </summary>
        public class CategoryItem
        {
            static DataTable table;

            /// <summary>
            /// Наименования групп от верхней до заданной
            /// </summary>
            public static List<string> CatItems(short categoryId)
            {
                var result = new List<string>();
                if (categoryId <= 0) return result;
                if (table == null)
                    table = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select c_cat, n_cat, c_parent from s_defparamcat");
                int id = categoryId;
                while (id > 0 && result.Count < 32)
                {
                    DataRow row = table.Select("c_cat=" + id).FirstOrDefault();
                    if (row == null) break;
                    result.Insert(0, Convert.ToString(row["n_cat"]));
                    id = row["c_parent"] == DBNull.Value ? 0 : Convert.ToInt32(row["c_parent"]);
                }
                return result;
            }
        }

        public int CDefect { get; set; }
        public int CGrConstr { get; set; }
        public int CDefParam { get; set; } = -1;
        public string Name { get; set; } = "";
        public string Unit { get; set; } = "";
        /// <summary>Описание качественного значения</summary>
        public string Descr { get; set; } = "";
        public bool IsQual { get; set; }
        public short Category { get; set; }
        public double minV { get; set; } = double.NaN;
        public double maxV { get; set; } = double.NaN;
        public double ItemValue { get; set; } = double.NaN;
        public DateTime Date { get; set; }
        public short B { get; set; }
        public short D { get; set; }
        public short R { get; set; }
        public bool G { get; set; }
        public short B1 { get; set; }
        public short D1 { get; set; }
        public short R1 { get; set; }
        public bool G1 { get; set; }

        static short toShort(object v) { return v == null || v == DBNull.Value ? (short)0 : Convert.ToInt16(v); }
        static bool toBool(object v) { return v != null && v != DBNull.Value && Convert.ToBoolean(v); }
        static double toDouble(object v) { return v == null || v == DBNull.Value ? double.NaN : Convert.ToDouble(v); }
        static object col(DataRow row, string name) { return row.Table.Columns.Contains(name) ? row[name] : DBNull.Value; }

        /// <summary>
        /// Строка справочника S_DEFPARAMVALUE (со столбцами S_DEFPARAM и S_UNIT_DIMENSION)
        /// </summary>
        public static aisDefectParamValue FromSDefParamValue(DataRow row)
        {
            var v = new aisDefectParamValue
            {
                CDefect = Convert.ToInt32(col(row, "c_defect")),
                CGrConstr = Convert.ToInt32(col(row, "c_gr_constr")),
                CDefParam = Convert.ToInt32(col(row, "c_defparam")),
                Name = Convert.ToString(col(row, "n_defparam")),
                Unit = Convert.ToString(col(row, "sn_unit_dime")),
                Descr = Convert.ToString(col(row, "n")),
                Category = toShort(col(row, "c_cat")),
                minV = toDouble(col(row, "min_v")),
                maxV = toDouble(col(row, "max_v")),
                B = toShort(col(row, "b")),
                D = toShort(col(row, "d")),
                R = toShort(col(row, "r")),
                G = toBool(col(row, "g")),
            };
            v.IsQual = double.IsNaN(v.minV) && double.IsNaN(v.maxV);
            v.setAssigned();
            return v;
        }

        /// <summary>
        /// Записанное описание дефекта (строка I_DEF_DESCR)
        /// </summary>
        public static aisDefectParamValue FromIDefDescr(int cDefect, int cGrConstr, DataRow row)
        {
            int cDefParam = Convert.ToInt32(col(row, "c_defparam"));
            var v = new aisDefectParamValue
            {
                CDefect = cDefect,
                CGrConstr = cGrConstr,
                CDefParam = cDefParam,
                Name = Convert.ToString(aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_DEFPARAM", cDefParam)),
                ItemValue = toDouble(col(row, "value")),
                B = toShort(col(row, "b")), D = toShort(col(row, "d")), R = toShort(col(row, "r")), G = toBool(col(row, "g")),
                B1 = toShort(col(row, "b1")), D1 = toShort(col(row, "d1")), R1 = toShort(col(row, "r1")), G1 = toBool(col(row, "g1")),
            };
            v.IsQual = double.IsNaN(v.ItemValue);
            object date = col(row, "date");
            if (date != DBNull.Value) v.Date = Convert.ToDateTime(date);
            return v;
        }

        /// <summary>
        /// Новое количественное значение параметра (значение ещё не задано)
        /// </summary>
        public static aisDefectParamValue FromValues(aisDefectParamValue param)
        {
            var v = new aisDefectParamValue();
            v.Copy(param);
            v.ItemValue = double.NaN;
            v.B = v.D = v.R = 0; v.G = false;
            v.setAssigned();
            return v;
        }

        /// <summary>
        /// Качественное значение, выбранное из другого
        /// </summary>
        public static aisDefectParamValue FromOtherParam(aisDefectParamValue param)
        {
            var v = new aisDefectParamValue();
            v.Copy(param);
            return v;
        }

        /// <summary>
        /// Пустое (не выбранное) качественное значение
        /// </summary>
        public static aisDefectParamValue NullValue()
        {
            return new aisDefectParamValue { IsQual = true, Name = "<выберите значение из списка>" };
        }

        public void Copy(aisDefectParamValue s)
        {
            CDefect = s.CDefect; CGrConstr = s.CGrConstr; CDefParam = s.CDefParam; Name = s.Name; Unit = s.Unit; Descr = s.Descr;
            IsQual = s.IsQual; Category = s.Category; minV = s.minV; maxV = s.maxV; ItemValue = s.ItemValue; Date = s.Date;
            B = s.B; D = s.D; R = s.R; G = s.G; B1 = s.B1; D1 = s.D1; R1 = s.R1; G1 = s.G1;
        }

        void setAssigned() { B1 = B; D1 = D; R1 = R; G1 = G; }

        /// <summary>
        /// Диапазон допустимых значений по всем строкам справочника этого параметра
        /// </summary>
        public void SetItemValue(IEnumerable<aisDefectParamValue> values)
        {
            var ranges = values.Where(i => i.CDefParam == CDefParam && !i.IsQual).ToList();
            if (ranges.Count == 0) return;
            minV = ranges.Min(i => i.minV);
            maxV = ranges.Max(i => i.maxV);
        }

        /// <summary>
        /// Задаёт значение и категории по строке справочника, в диапазон которой оно попадает
        /// </summary>
        public void SetItemValue(IEnumerable<aisDefectParamValue> values, double value)
        {
            SetItemValue(values);
            ItemValue = value;
            var range = values.FirstOrDefault(i => i.CDefParam == CDefParam && !i.IsQual && i.minV <= value && value <= i.maxV);
            if (range != null)
            {
                B = range.B; D = range.D; R = range.R; G = range.G;
                Descr = range.Descr;
            }
            else
            {
                B = D = R = 0; G = false;
            }
            setAssigned();
        }

        string rangeText
        {
            get
            {
                if (IsQual) return Descr;
                return string.Format("{0} - {1} {2}", minV, maxV, Unit).Trim();
            }
        }

        static string yesNo(bool v) { return v ? "да" : "нет"; }
        static string pair(short a, short b) { return a == b ? a.ToString() : string.Format("{0}/{1}", a, b); }

        /// <summary>
        /// Строка справочника: параметр, диапазон (описание), категории
        /// </summary>
        public object[] Values()
        {
            return new object[] { this, rangeText, string.Format("Б{0} Д{1} Р{2} Г:{3}", B, D, R, yesNo(G)) };
        }

        /// <summary>
        /// Строка задаваемого значения: параметр, значение, Б, Б', Д, Д', Р, Р', Г, Г'
        /// </summary>
        public object[] Values2()
        {
            return new object[] { this, IsQual || double.IsNaN(ItemValue) ? (object)"" : ItemValue, B, B1, D, D1, R, R1, G, G1 };
        }

        /// <summary>
        /// Строка записанного описания: параметр, значение, Б, Д, Р, Г (справочная/назначенная)
        /// </summary>
        public object[] Values3()
        {
            return new object[] { this, IsQual || double.IsNaN(ItemValue) ? (object)"" : ItemValue, pair(B, B1), pair(D, D1), pair(R, R1), G == G1 ? yesNo(G) : yesNo(G) + "/" + yesNo(G1) };
        }

        public override string ToString()
        {
            return IsQual && Descr != "" ? Name + ": " + Descr : Name;
        }
    }
}
