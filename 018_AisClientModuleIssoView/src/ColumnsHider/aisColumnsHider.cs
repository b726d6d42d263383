using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AisClientModuleIssoView.ais7GridControl;
using AisClientModuleIssoView.ais7GridControl.Editors;
using AisIssoCore.ColumnsRule;
using DevExpress.XtraEditors.Repository;

namespace AisClientModuleIssoView.ColumnsHider
{
    /// <summary>
    /// Блокировка зависимых полей раздела по правилам таблицы (aisColumnsRule из AisIssoCore):
    /// заблокированная ячейка показывается пустой серой и не редактируется; изменение поля, делающее
    /// заполненные зависимые поля неприменимыми, предлагает их очистить
    /// </summary>
    public class aisColumnsHider
    {
        readonly ais7VGridControl grid;
        readonly List<aisColumnsRule> rules;
        readonly RepositoryItem emptyEditor = new RepositoryItem { ReadOnly = true };

        public aisColumnsHider(string tableName, ais7VGridControl grid)
        {
            this.grid = grid;
            rules = aisColumnsRule.Rules(tableName).ToList();
            if (grid == null || rules.Count == 0) return;
            grid.BeforeEditValueChanged += grid_BeforeEditValueChanged;
            grid.CustomDrawRowValueCell += grid_CustomDrawRowValueCell;
            grid.CustomRecordCellEdit += grid_CustomRecordCellEdit;
            grid.CustomRecordCellEditForEditing += grid_CustomRecordCellEdit;
            grid.DataChanged += (sender, e) => grid.Invalidate();
        }

        /// <summary>
        /// Ячейка заблокирована одним из правил (правило с родителем - только если родитель её не блокирует)
        /// </summary>
        public bool IsCellReadOnly(string columnName, DataRow row)
        {
            if (row == null || columnName == null) return false;
            string c = columnName.ToLower();
            return rules.Any(r => r.IsColumnManaged(c) && !r.IsSkipThisCheck(c, row) && r.IsCellReadOnly(c, row));
        }

        void grid_CustomRecordCellEdit(object sender, ais7CustomCellEditArgs e)
        {
            try
            {
                if (IsCellReadOnly(e.FieldName, e.Row)) e.Editor = emptyEditor;
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }
        }

        void grid_CustomDrawRowValueCell(object sender, ais7CustomCellPaintArgs e)
        {
            try
            {
                if (IsCellReadOnly(e.FieldName, e.Row))
                {
                    e.Appearance.BackColor = Color.LightGray;
                    e.Appearance.Options.UseBackColor = true;
                    e.Appearance.ForeColor = Color.LightGray;
                    e.Appearance.Options.UseForeColor = true;
                    e.DisplayText = "";
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }
        }

        void grid_BeforeEditValueChanged(object sender, ais7EditValueChangeEventArgs e)
        {
            foreach (var rule in rules)
                if (rule.IsNeedClear(e.row, e.column.Name.ToLower(), e.newValue))
                {
                    if (MessageBox.Show(rule.GetMessage(grid.TableObject.NodeTable, e.row), grid.TableObject.NodeTable.Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                        rule.DoClear(e.row);
                    else
                    {
                        e.cancelEdit = true;
                        return;
                    }
                }
        }
    }
}
