/*
 * Ties c_whe_l, b_ogr_l, h_ogr_l and m_ogr_l to c_typog_l, and the R subclass repeats the rule for
 * the right side by changing only psx and the message. These columns are read-only while the type
 * is empty, 130 or 120. Setting the type to one of these values asks for confirmation when
 * IsChildColumnsHasValues(row) holds.
 */
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using System;
using System.Data;


namespace AisIssoCore.ColumnsRule
{
    [RuleAttribute("I_PROEZD_TO")]
    public class aisColumnsRule_I_PROEZD_TO_L : aisColumnsRule
    {
        /// <summary>
        /// Each name takes the lower-case suffix from psx, so the right-side subclass yields
        /// c_whe_r, b_ogr_r, h_ogr_r and m_ogr_r.
        /// </summary>
        protected override string[] clList => new string[] { "C_WHE_".ToLower() + psx,
         "B_OGR_".ToLower() + psx, "H_OGR_".ToLower() + psx, "M_OGR_".ToLower() + psx };
        protected override string[] mList => new string[] { "C_TYPOG_".ToLower() + psx };
        protected virtual string psx => "L".ToLower();
        public override string GetMessage(aisDbTable table, DataRow row)
        {
            return String.Format("Для записи характеристики проезда в тоннеле с параметрами {0} установлены значения расширенных параметров левого ограждения безопасности, которые будут удалены при этом редактировании. Подтверждаете редактирование?", table.GetKeysText(row));
        }

        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (editedColumn == "C_TYPOG_".ToLower() + psx)
                return (newValue == DBNull.Value || newValue == null || (short)newValue == 130 || (short)newValue == 120) &&
                    IsChildColumnsHasValues(row);
            else
                return false;
        }


        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            bool t;
            try
            {
                // True when the type is empty, 130 or 120, so a value such as 150 leaves the
                // columns editable. A failed lookup or cast logs the message and returns false.
                t = row != null ? !(row["C_TYPOG_" + psx] != DBNull.Value && (short)row["C_TYPOG_" + psx] != 130) || (short)row["C_TYPOG_" + psx] == 120 : false;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                t = false;
            }
            return t;
        }
    }

    [RuleAttribute("I_PROEZD_TO")]
    public class aisColumnsRule_I_PROEZD_TO_R : aisColumnsRule_I_PROEZD_TO_L
    {
        protected override string psx => "R".ToLower();

        public override string GetMessage(aisDbTable table, DataRow row)
        {
            return String.Format("Для записи характеристики проезда в тоннеле с параметрами {0} установлены значения расширенных параметров правого ограждения безопасности, которые будут удалены при этом редактировании. Подтверждаете редактирование?", table.GetKeysText(row));
        }
    }
}
