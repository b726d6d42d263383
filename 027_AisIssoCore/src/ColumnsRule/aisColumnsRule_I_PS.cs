/*
 * Four rules for I_PS rows each make a group of columns read-only and ask before clearing them
 * when a controlling value changes. The first judges the row through aisIssoPsDetector's IsItGBPS
 * over the detector's main fields. The second ties h_pop and b_pop to k_pop, and the third ties
 * over_plate_width and over_plate_work to n_over_plate. The fourth ties n_over_plate to
 * CanHavePlate, computed from c_sistps, c_typezd and c_mpsbm, so the third and fourth form a
 * chain.
 */
using System;
using System.Data;
using System.Linq;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisIssoCore.PS;

namespace AisIssoCore.ColumnsRule
{
    [RuleAttribute("I_PS")]
    public class aisColumnsRule_I_PS : aisColumnsRule
    {
        protected override string[] clList => new string[] { "kodps", "l_rps", "psxema_ps", "h_plit", "b_reb", "k_pop", "h_pop", "b_pop" };
        /// <summary>
        /// The watched columns come from the detector, so editing any of its main fields
        /// re-evaluates this rule.
        /// </summary>
        protected override string[] mList => aisIssoPsDetector.mainFields.ToArray();

        public override string GetMessage(aisDbTable table, DataRow row)
        {
            return String.Format("Для записи пролетного строения с параметрами {0} установлены значения расширенных параметров ПС, которые будут удалены при этом редактировании. Подтверждаете редактирование?", table.GetKeysText(row));
        }

        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (aisIssoPsDetector.mainFields.IndexOf(editedColumn) != -1)
            {
                // Builds a detector from the current row, reads the flag, applies the proposed
                // value and reads the flag again. The result is true only when IsItGBPS goes from
                // true to false and IsChildColumnsHasValues(row) holds.
                aisIssoPsDetector oldTyp = aisIssoPsDetector.Create(row);
                bool oldValue = oldTyp.IsItGBPS;
                oldTyp.SetValue(editedColumn, newValue);
                bool newValue2 = oldTyp.IsItGBPS;

                return newValue2 != oldValue && !newValue2 && IsChildColumnsHasValues(row);
            }
            else
                return false;
        }

        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            if (row != null)
                return !(aisIssoPsDetector.Create(row).IsItGBPS);
            else
                return false;
        }
    }

    [RuleAttribute("I_PS", typeof(aisColumnsRule_I_PS))]
    public class aisColumnsRule_I_PS_2 : aisColumnsRule
    {
        /// <summary>
        /// h_pop and b_pop, like k_pop, also appear in aisColumnsRule_I_PS's clList.
        /// </summary>
        protected override string[] clList => new string[] { "h_pop", "b_pop" };
        protected override string[] mList => new string[] { "k_pop" };

        public override string GetMessage(aisDbTable table, DataRow row)
        {
            return String.Format("Для записи пролетного строения с параметрами {0} установлены значения расширенных параметров ПС, которые будут удалены при этом редактировании. Подтверждаете редактирование?", table.GetKeysText(row));
        }

        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (editedColumn == "k_pop")
            {
                // An empty stored value counts as 1, so it is treated like a positive one.
                // Convert.ToInt16 returns 0 for null, so null, DBNull and 0 all count as 0.
                // Example: stored 2 and new 0 gives true; stored 0 gives false.
                short oldTyp = 1;
                if (row["K_POP"] != DBNull.Value) oldTyp = Convert.ToInt16(row["K_POP"]);

                return oldTyp > 0 && (newValue == DBNull.Value || Convert.ToInt16(newValue) == 0) &&
                    IsChildColumnsHasValues(row);
            }
            else
                return false;
        }

        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            // The cast expects K_POP to hold a short. An empty value or 0 makes the columns
            // read-only.
            return row != null ? (row["K_POP"] == DBNull.Value || (short)row["K_POP"] == 0) : false;
        }
    }

    [RuleAttribute("I_PS", typeof(aisColumnsRule_I_PS))]
    public class aisColumnsRule_I_PS_3 : aisColumnsRule
    {
        protected override string[] clList => new string[] { "over_plate_width", "over_plate_work" };
        protected override string[] mList => new string[] { "n_over_plate" };

        public override string GetMessage(aisDbTable table, DataRow row)
        {
            return String.Format("Для записи пролетного строения с параметрами {0} установлены значения дополнительной монолитной накладной ж/б плиты, которые будут удалены при этом редактировании. Подтверждаете редактирование?", table.GetKeysText(row));
        }

        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (editedColumn == "n_over_plate")
            {
                // An empty stored flag counts as true. Convert.ToBoolean(null) is false, so null,
                // DBNull and false all count as false.
                bool oldTyp = true;
                if (row["N_OVER_PLATE"] != DBNull.Value) oldTyp = Convert.ToBoolean(row["N_OVER_PLATE"]);

                return oldTyp && (newValue == DBNull.Value || !Convert.ToBoolean(newValue)) &&
                    IsChildColumnsHasValues(row);
            }
            else
                return false;
        }

        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            return row != null ? (row["N_OVER_PLATE"] == DBNull.Value || !(bool)row["N_OVER_PLATE"]) : false;
        }
    }

    [RuleAttribute("I_PS", typeof(aisColumnsRule_I_PS))]
    public class aisColumnsRule_I_PS_4 : aisColumnsRule
    {
        /// <summary>
        /// The three columns whose combination decides CanHavePlate. They also serve as the watched
        /// list.
        /// </summary>
        string[] dependsOnColumns = new string[] { "c_sistps", "c_typezd", "c_mpsbm" };

        protected override string[] clList => new string[] { "n_over_plate" };
        protected override string[] mList => dependsOnColumns;

        public override string GetMessage(aisDbTable table, DataRow row)
        {
            return String.Format("Для записи пролетного строения с параметрами {0} установлены значения дополнительной монолитной накладной ж/б плиты, которые будут удалены при этом редактировании. Подтверждаете редактирование?", table.GetKeysText(row));
        }

        private System.Collections.Generic.Dictionary<string, int> getDict(DataRow row)
        {
            // Empty values become 0, so the detector always receives all three keys.
            System.Collections.Generic.Dictionary<string, int> d = new System.Collections.Generic.Dictionary<string, int>();

            foreach (string s in dependsOnColumns)
                d.Add(s, row[s] == DBNull.Value ? 0 : Convert.ToInt32(row[s]));

            return d;
        }

        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (dependsOnColumns.Contains(editedColumn))
            {
                System.Collections.Generic.Dictionary<string, int> oldTyp = getDict(row);
                // Built by a second call rather than copied from oldTyp, so overwriting the edited
                // entry leaves the old state intact. The Contains check guarantees editedColumn is
                // one of the keys.
                System.Collections.Generic.Dictionary<string, int> newTyp = getDict(row);
                
                newTyp[editedColumn] = newValue != DBNull.Value ? Convert.ToInt32(newValue) : 0;
                
                // Clearing the edited column to DBNull counts as losing CanHavePlate even if the
                // detector given 0 would still allow it.
                return aisIssoPsDetector.Create(oldTyp).CanHavePlate && 
                    (newValue == DBNull.Value || !aisIssoPsDetector.Create(newTyp).CanHavePlate)
                    && IsChildColumnsHasValues(row);
            }
            else
                return false;
        }

        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            return row != null ? !(aisIssoPsDetector.Create(row).CanHavePlate) : false;
        }
    }
}
