/*
 * Makes N_CONSTR of I_WARRANTY rows depend on the group in C_GR_CONSTR. The group's IS_CONSTR flag
 * is looked up in the S_GR_CONSTR table obtained from the database module.
 */
using System;
using System.Data;
using System.Linq;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisModuleCore;

namespace AisIssoCore.ColumnsRule
{
    [RuleAttribute("I_WARRANTY")]
    internal class aisColumnsRule_I_WARRANTY_CONSTR : aisColumnsRule
    {
        protected override string[] clList => new string[] { "N_CONSTR" };
        protected override string[] mList => new string[] { "C_GR_CONSTR" };

        /// <summary>
        /// Returns true only when the group's IS_CONSTR is filled and false; an empty flag gives
        /// false. The Select filter runs twice and expects a row for the code to exist.
        /// </summary>
        private bool IsConstr(int cGrConstr)
        {
            var tt = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("S_GR_CONSTR");
            return (tt.Select("C_GR_CONSTR = " + cGrConstr.ToString()).FirstOrDefault()["IS_CONSTR"] != DBNull.Value && !Convert.ToBoolean(tt.Select("C_GR_CONSTR = " + cGrConstr.ToString()).FirstOrDefault()["IS_CONSTR"]));
        }

        public override string GetMessage(aisDbTable table, DataRow row)
        {
            return String.Format("Установленное значение номера конструкции будет удалено при этом редактировании. Подтверждаете редактирование?");
        }

        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            // Read-only only for a filled group whose IS_CONSTR is false. An empty group keeps
            // N_CONSTR editable.
            return row["C_GR_CONSTR"] != DBNull.Value && IsConstr(Convert.ToInt32(row["C_GR_CONSTR"]));
        }

        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (editedColumn == "C_GR_CONSTR")
                return ((newValue == DBNull.Value || newValue == null || IsConstr(Convert.ToInt32(newValue))) && IsChildColumnsHasValues(row));
            else
                return false;
        }
    }
}
