/*
 * Sets up the section for bridge structures on the approach (I_MP). After base initialization it
 * hooks the root grid's before-edit event and attaches a column hider to the I_MP_PROEZD grid.
 * When a flag column whose name starts with 'y' changes, the handler finds the matching tree
 * table. It refuses to clear the flag while that table still holds rows for the focused deck.
 * Otherwise it enables or disables that table in the section tree and refreshes the part list.
 */
namespace AisClientModuleIssoView
{
    /// <summary>
    /// Запись по классу: Мостовые сооружения на подходе (I_MP)
    /// </summary>
    public class aisIssoPartObject_I_MP : aisIssoPartObject
    {
        AisClientModuleIssoView.ColumnsHider.aisColumnsHider clHider;

        public override string HelpAddress
        {
            get
            {
                return ".I_MP";
            }
        }

        //Конструктор
        public aisIssoPartObject_I_MP(aisIssoViewForm form) : base(form)
        {
        }

        /// <summary>
        /// Инициализация
        /// </summary>
        /// <param name="CIsso">Уникальный ключ таблицы запросов</param>
        /// <param name="myObject">Объект дерева разделов</param>
        /// <param name="ribbon">Ribbon</param>
        public override void Init(int CIsso, AisIssoCore.IssoTree.aisIssoTreeTable myObject, DevExpress.XtraBars.Ribbon.RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);

            // Every edit in the root grid passes through the handler before the new value is
            // applied, so the handler can cancel it.
            rootGrid.BeforeEditValueChanged += new ais7GridControl.Editors.ais7EditValueChangeEventHandler(rootGrid_BeforeEditValueChanged);

            clHider = new ColumnsHider.aisColumnsHider("I_MP_PROEZD", GridList["I_MP_PROEZD"]);
        }

        void rootGrid_BeforeEditValueChanged(object sender, ais7GridControl.Editors.ais7EditValueChangeEventArgs e)
        {
            //из столбца, где есть информация о наличии, имени удаляем первый столбец и делаем его маленькой буквой
            string tableColName = "i" + e.column.Name.Substring(1, e.column.Name.Length - 1);
            //перебираем дерево вверх до основного дерева
            AisIssoCore.IssoTree.aisIssoTreeTable obj = Object;
            // Climbing to the root lets GetTable search the whole tree, not only this section's
            // subtree.
            while (obj.Parent != null)
            {
                obj = obj.Parent;
            }
            //ищем объект по классу
            AisIssoCore.IssoTree.aisIssoTreeTable objDel = AisIssoCore.IssoTree.aisIssoTree.GetTable(tableColName, obj);

            // Only 'y' flag columns that have a matching table are handled; all other edits pass
            // through untouched.
            if (e.column.Name[0] == 'y' && objDel != null)
            {
                // True when the flag is being cleared, meaning the new value is null, DBNull or
                // false.
                if ((!(e.newValue != System.DBNull.Value && e.newValue != null)) || ((bool)e.newValue) == false)
                {
                    AisDatabaseCore.IaisDatabase database = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
                    // Counts rows in the mapped table for this ISSO and the focused record's N_PS.
                    int str = database.ExecSQLScalar<int>(string.Format("select count(*) from {0} where c_isso={1} and n_ps={2}", tableColName, CIsso, rootGrid.FocusedRecord["N_PS"]));
                    if (str > 0)
                    {
                        System.Windows.Forms.MessageBox.Show(string.Format("Для мостового полотна №{2} в группе параметров \"{1}\" имеются данные. Для снятия признака \"{0}\" необходимо удалить эти данные", e.column.Caption, objDel.NodeTable.Caption, rootGrid.FocusedRecord["N_PS"]), Object.NodeTable.Caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        // Cancelling keeps the old flag, so the dependent data stays reachable in
                        // the tree.
                        e.cancelEdit = true;
                        return;
                    }
                }

                // Null or DBNull counts as unchecked, which disables the table; true enables it
                // and false disables it.
                objDel.DisabledInTree = e.newValue != System.DBNull.Value && e.newValue != null ? !((bool)e.newValue) : true;
                myModuleForm.UpdatePartList();
            }
        }
    }
}
