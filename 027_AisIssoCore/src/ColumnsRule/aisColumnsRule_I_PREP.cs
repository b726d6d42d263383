/*
 * Makes obstacle columns depend on the type code in c_typprep. fList names the columns owned by
 * each type code, and clList is their union. Only the current type's columns are editable, and
 * changing the type asks for confirmation while columns of the old type still hold values.
 */
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace AisIssoCore.ColumnsRule
{
    [RuleAttribute("I_PREP")]
    public class aisColumnsRule_I_PREP : aisColumnsRule
    {
        protected override string[] mList => new string[] { "c_typprep" };
        protected string[] fListAll = new string[] { "c_isso", "n_prep", "c_typprep", "nameprep", "stat_prep", "prim" };
        /// <summary>
        /// Type codes 10, 30, 50 and 60 own these columns. Any other code, including an empty one,
        /// owns none.
        /// </summary>
        protected Dictionary<int, string[]> fList = new Dictionary<int, string[]>() 
        { 
            { 10, new string[] { "b_rek", "h_rek", "v_rek", "pv_napr", "ship", "ledoxod", "pv_naled", "pv_gruntv", "pv_katvs" } }, 
            { 30, new string[] { "vv_napr", "vv_naled", "vv_gruntv", "vv_katvs" } }, 
            { 50, new string[] { "c_kat", "b_gab", "ad_opor", "c_typog", "c_kgy", "ad_hotv" } }, 
            { 60, new string[] { "k_put", "gd_opor", "electr", "gd_hotv" } } 
        };

        /// <summary>
        /// Rebuilt from fList on every read, in the dictionary's enumeration order.
        /// </summary>
        protected override string[] clList
        {
            get
            {
                List<string> li = new List<string>();
                foreach (string[] vs in fList.Values)
                {
                    li.AddRange(vs);
                }
                return li.ToArray();
            }
        }

        public override string[] GetManagedColumnsByDependentValue(object value)
        {
            // Unboxes value as int, so it must be a boxed int. An unknown code gives an empty
            // array.
            if (fList.ContainsKey((int)value))
                return fList[(int)value];
            else
                return new string[] { };
        }

        public override string GetMessage(aisDbTable table, DataRow row)
        {
            return String.Format("Для записи препятствия с параметрами {0} установлены значения, которые будут удалены при этом редактировании. Подтверждаете редактирование?", table.GetKeysText(row));
        }


        private bool hasValues(DataRow row, int id)
        {
            // False for a code with no entry, so a type without its own columns never triggers a
            // clear.
            return fList.ContainsKey(id) && fList[id].Any(i => row[i] != DBNull.Value);
        }

        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (editedColumn == "c_typprep")
            {
                short oldTyp = -1;
                // An empty old or new type becomes -1. Example: old 10 with b_rek filled and new
                // 30 gives true, while old 10 and new 10 gives false.
                short newTyp = newValue == DBNull.Value || newValue == null ? (short)(-1) : Convert.ToInt16(newValue);
                if (row["c_typprep"] != DBNull.Value) oldTyp = (short)row["c_typprep"];

                return oldTyp != newTyp && hasValues(row, oldTyp);
            }
            else
                return false;
        }

        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            short id = row != null && row["c_typprep"] != DBNull.Value ? Convert.ToInt16(row["c_typprep"]) : (short)(-1);

            // Columns outside clList are never read-only. Example: with type 50, c_kat and prim
            // are editable and b_rek is read-only. With no known type, every clList column is
            // read-only.
            if (id == -1 || !fList.ContainsKey(id))
                return clList.Any(i => i.Equals(columnName, StringComparison.OrdinalIgnoreCase));
            else
                return clList.Any(i => i.Equals(columnName, StringComparison.OrdinalIgnoreCase)) 
                    && fList[id].All(i => !i.Equals(columnName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
