/*
 * Keeps the contract and operator columns in step with C_OWN in the same row. They are read-only
 * while C_OWN is empty or 10, and moving C_OWN from 20 or 30 to 10 or to empty asks the user to
 * confirm that extended values will be deleted.
 */
using System;
using System.Data;
using System.Linq;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;

namespace AisIssoCore.ColumnsRule
{
    [RuleAttribute("I_OWN")]
    public class aisColumnsRule_I_OWN : aisColumnsRule
    {
        protected override string[] clList => new string[] { "CONTRACT".ToLower(), "OPERATOR".ToLower() };
        protected override string[] mList => new string[] { "C_OWN" };

        public override string GetMessage(aisDbTable table, DataRow row)
        {
            return String.Format("Для записи {0} установлены расширенные значения, которые будут удалены при этом редактировании. Подтверждаете редактирование?", table.GetKeysText(row));
        }

        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            // Example: with stored C_OWN 20, editing c_own to the short 10 gives true, while
            // editing it to 30 gives false. With stored 10, the result is false whatever the new
            // value.
            return (editedColumn == ("C_OWN".ToLower())
                && row["C_OWN"] != DBNull.Value
                && (new short[] { 20, 30 }).Contains((short)row["C_OWN"])
                && ((newValue is short) && (short)newValue == 10 || newValue == null
                || newValue == DBNull.Value));
        }

        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            // A null row counts as editable. Otherwise the cast expects C_OWN to hold a short.
            return row != null ? row["C_OWN"] == DBNull.Value || (short)row["C_OWN"] == 10 : false;
        }
    }
}
