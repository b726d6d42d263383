/*
 * Makes nagr_o and c_rnnm of I_TONNEL and I_GAL rows depend on the N_NK flag. They are read-only
 * while the flag is empty or false, and switching it to false or empty asks for confirmation when
 * IsChildColumnsHasValues(row) holds.
 */
using System;
using System.Data;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;

namespace AisIssoCore.ColumnsRule
{
    [RuleAttribute("I_TONNEL,I_GAL")]
    public class aisColumnsRule_I_TONNEL : aisColumnsRule
    {
        protected override string[] clList => new string[] { "NAGR_O".ToLower(), "C_RNNM".ToLower() };
        protected override string[] mList => new string[] { "N_NK".ToLower() };

        public override string GetMessage(aisDbTable table, DataRow row)
        {
            // The format string has no placeholders, so no record keys are shown.
            return String.Format("Установленные значения нагрузки для несущих конструкций проезжей части при этом редактированни будут удалены. Подтверждаете редактирование?");
        }

        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (editedColumn == ("N_NK".ToLower()))
            {
                // An empty stored flag counts as true, and Convert.ToBoolean(null) is false.
                // Example: stored true and new false gives true when dependent values exist.
                bool t= true;
                if (row["N_NK"] != DBNull.Value) t = Convert.ToBoolean(row["N_NK"]);
                return t && (newValue == DBNull.Value || !Convert.ToBoolean(newValue)) &&
                               IsChildColumnsHasValues(row);
            }
            else
                return false;
        }

        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            return row != null ? (row["N_NK"] == DBNull.Value || !Convert.ToBoolean(row["N_NK"])) : false;
        }
    }
}
