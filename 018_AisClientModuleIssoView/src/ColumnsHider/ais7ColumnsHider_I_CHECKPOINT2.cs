using AisClientModuleIssoView.ais7GridControl;
using AisClientModuleIssoView.ais7GridControl.Editors;
using AisDatabaseCore;
using AisIssoEnum;
using TorvoTra;
using TorvoTra.CheckPoint;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace AisClientModuleIssoView.ColumnsHider
{
    /// <summary>
    /// Locks per checkpoint subtype the fields that its HiddenFields lists.
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_CHECKPOINT2 : ais7ColumnsHiderSwitcher
    {
        Dictionary<CpSubType, string[]> hFields = new Dictionary<CpSubType, string[]>();

        public ais7ColumnsHiderSwitcher_I_CHECKPOINT2()
        {
            // скрытые колонки 
            List<string> hiddenList = new List<string>();
            // Collects hidden fields from every non-abstract ais7CheckPoint type carrying a
            // HiddenFields attribute with a non-empty list.
            IAis7Connect.ais7Assembly.GetTypes<TorvoTra.CheckPoint.ais7CheckPoint, TorvoTra.CheckPoint.HiddenFields>(
                fields =>
                {
                    var f = fields.FirstOrDefault();
                    if (f != null && !string.IsNullOrEmpty(f.Fields))
                    {
                        hiddenList.AddRange(f.FieldsList);
                        return true;
                    }
                    else
                        return false;
                },
                T => !T.IsAbstract,
                null);
            // Distinct removes fields hidden by more than one subtype; the result is what DoClear
            // would null.
            clList = hiddenList.Distinct().ToArray();

            // Only subtypes that have a checkpoint type get an entry; others lock nothing.
            foreach (CpSubType t in Enum.GetValues(typeof(CpSubType)))
            {
                if (ais7CheckPoint.GetCpType(t)!=null)
                    hFields[t] = ais7CheckPoint.Create(t).HiddenFields; // у подтипов есть другие имена (те же значения)
            }
        }

        /// <summary>
        /// Блокированна текущая колонка или нет
        /// </summary>
        /// <param name="columnName">Проверяемая колонка</param>
        /// <param name="row">Проверяемая строка</param>
        /// <returns>Блокированна или нет</returns>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            try
            {
                // Column names are lowercased before lookup, so HiddenFields lists are expected in
                // lowercase.
                var type = (row == null) ? default(CpSubType) : (CpSubType)(short)row["C_CPTYPE"];

                return row != null && 
                    hFields.ContainsKey(type) &&
                        hFields[type].Contains(columnName.ToLower());
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }
            return false;
        }

    }
}
