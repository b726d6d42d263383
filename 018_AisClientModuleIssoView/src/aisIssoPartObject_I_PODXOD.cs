/*
 * Sets up the approaches section (I_PODXOD). After base initialization it hooks the root grid's
 * before-edit event and asks for a sign from the S_ZNAK catalog when a new I_PODXOD_ZNAK row has
 * none. It also attaches a column hider to the I_PODXOD_PROEZD grid. The edit handler links flag
 * and count columns to tree tables. Clearing one is refused while the related table still has rows
 * for the focused approach; otherwise the table is enabled or disabled in the tree and the part
 * list refreshed.
 */
using System.Linq;

namespace AisClientModuleIssoView
{
    /// <summary>
    /// Object for class: Подходы I_PODXOD
    /// </summary>
    public class aisIssoPartObject_I_PODXOD : aisIssoPartObject
    {
        AisClientModuleIssoView.ColumnsHider.aisColumnsHider clHider_L;

        public override string HelpAddress
        {
            get
            {
                return ".I_PODXOD";
            }
        }

        public aisIssoPartObject_I_PODXOD(aisIssoViewForm form) : base(form)
        {
        }

        public override void Init(int CIsso, AisIssoCore.IssoTree.aisIssoTreeTable myObject, DevExpress.XtraBars.Ribbon.RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);

            rootGrid.BeforeEditValueChanged += new ais7GridControl.Editors.ais7EditValueChangeEventHandler(rootGrid_BeforeEditValueChanged);
            // The sign grid may be absent, so the row-init handler is attached only when that grid
            // exists.
            if (GridList["I_PODXOD_ZNAK"] != null)
                GridList["I_PODXOD_ZNAK"].InitColumns += new ais7GridControl.ais7AddRowInitColumnHandler(ais7IssoPartObject_I_PODXOD_InitColumns);

            clHider_L = new ColumnsHider.aisColumnsHider(this.Object.NodeTable.Name, GridList["I_PODXOD_PROEZD"]);
        }

        private void ais7IssoPartObject_I_PODXOD_InitColumns(object sender, ais7GridControl.ais7AddRowInitColumnArgs e)
        {
            // The catalog opens only when the new row's C_ZNAK is still empty; a prefilled value
            // skips the dialog.
            if (e.InitColumns["C_ZNAK"] != null && e.InitColumns["C_ZNAK"].value == System.DBNull.Value)
            {
                AisDatabaseCore.Drivers.aisDataTableDriver driver = AisDatabaseCore.Drivers.aisDataTableDriver.Create("S_ZNAK");
                // Opens the S_ZNAK catalog in SELECT mode; the Id of the first selected item
                // becomes the row's C_ZNAK.
                AisSysUtils.aisListItem<int>[] resultValue = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseUI.aisDatabaseUI>()
                    .ShowForm(myModuleForm.IssoModule, AisDatabaseUI.Drivers.CatalogForms.ais7CatalogFormMode.SELECT, null, driver.GetType());
                // A null result cancels the new row, so no row is added without C_ZNAK.
                if (resultValue != null && resultValue != null && e.InitColumns["C_ZNAK"] != null)
                    e.InitColumns["C_ZNAK"].value = resultValue.First<AisSysUtils.aisListItem<int>>().Id;
                else
                    e.Cancel = true;
            }
        }

        void rootGrid_BeforeEditValueChanged(object sender, ais7GridControl.Editors.ais7EditValueChangeEventArgs e)
        {
            //из столбца, где есть информация о наличии, имени удаляем первый столбец и делаем его маленькой буквой
            string tableColName = "i" + e.column.Name.Substring(1);
            // testClass marks the two count columns that map to fixed tables instead of following
            // the 'y'-prefix rule.
            bool testClass = false;

            // Names are compared in lower case: n_vodotv maps to i_podxod_vodotv, and n_znak maps
            // to i_podxod_znak.
            if (e.column.Name == "N_VODOTV".ToLower())
            {
                tableColName = "I_PODXOD_VODOTV".ToLower();
                testClass = true;
            }
            if (e.column.Name == "N_ZNAK".ToLower())
            {
                tableColName = "I_PODXOD_ZNAK".ToLower();
                testClass = true;
            }

            //перебираем дерево вверх до основного дерева
            AisIssoCore.IssoTree.aisIssoTreeTable obj = Object;
            while (obj.Parent != null)
            {
                obj = obj.Parent;
            }
            //ищем объект по классу
            AisIssoCore.IssoTree.aisIssoTreeTable objDel = AisIssoCore.IssoTree.aisIssoTree.GetTable(tableColName, obj);

            // The first character is lowered, so both Y and y flag columns are handled.
            if ((testClass || char.ToLower(e.column.Name[0]) == 'y') && objDel != null)
            {
                if ((!(e.newValue != System.DBNull.Value && e.newValue != null)) || ((bool)e.newValue) == false)
                {
                    AisDatabaseCore.IaisDatabase database = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
                    {
                        // Rows are counted per ISSO and per focused approach number n_podxod.
                        int str = database.ExecSQLScalar<int>(string.Format("select count(*) from {0} where c_isso={1} and n_podxod={2}", tableColName, CIsso, rootGrid.FocusedRecord["n_podxod"]));
                        if (str > 0)
                        {
                            System.Windows.Forms.MessageBox.Show(string.Format("Для подхода №{2} в группе параметров \"{1}\" имеются данные. Для снятия признака \"{0}\" необходимо удалить эти данные", e.column.Caption, objDel.NodeTable.Caption, rootGrid.FocusedRecord["n_podxod"]), Object.NodeTable.Caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            // Cancelling keeps the old value, so the existing rows stay reachable.
                            e.cancelEdit = true;
                            return;
                        }
                    }
                }

                // Null or DBNull disables the table, true enables it and false disables it.
                objDel.DisabledInTree = e.newValue != System.DBNull.Value && e.newValue != null ? !((bool)e.newValue) : true;
                myModuleForm.UpdatePartList();
            }
        }
    }
}
