/*
 * Builds a route of roads with kilometre ranges in an editable tree list and passes the structures
 * found along it to the working-list module. Init places a ribbon button that asks for this
 * module, and Start builds the form, the six-column tree, the status-bar buttons and their
 * handlers. Each tree node keeps its ais7DorInTreeList object in column 0, and every handler reads
 * it back from there. The order of the AddRange call therefore fixes the indexes used by GetValue
 * and SetValue. After any change to the list or to a range, UpdateInfo recounts distinct roads and
 * structures and enables or disables the buttons.
 */
using AisDatabaseCore;
using AisModuleCore;
using AisModuleCoreUI;
using Ais7ClientModuleIssoList;
using Ais7UI.ClientInterface;
using AisSysUtils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using AisDatabaseUI;
using AisDatabaseUI.Drivers.CatalogForms;
using AisDatabaseCore.Drivers;

namespace Ais7ClientModuleIssoIssoList
{
    /// <summary>
    /// The tree list, the two kilometre editors and the status items are shared fields because the
    /// handlers set up in Start and the UpdateInfo method all use them after Start returns.
    /// </summary>
    public class ais7ClientModuleIssoFromTrace : aisClientInterfaceModule
    {
        private DevExpress.XtraBars.BarButtonItem bButton;
        private DevExpress.XtraTreeList.TreeList treeDorList;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit seKmFrom;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit seKmTo;
        private Ais7UI.ClientInterface.ais7BarManager statusStrip;
        /// <summary>
        /// Placeholder {0} receives the number of distinct road codes and {1} the number of
        /// distinct structure IDs, both computed in UpdateInfo.
        /// </summary>
        private const string statusText = "Всего в списке дорог {0}, сооружений {1}";
        private DevExpress.XtraBars.BarButtonItem bDelFromList;
        private DevExpress.XtraBars.BarButtonItem bAdd;
        private DevExpress.XtraBars.BarButtonItem bClear;
        private DevExpress.XtraBars.BarStaticItem bInfoText;

        public override aisStartOrder StartOrder()
        {
            return aisStartOrder.ClientStart_ClientButton; 
        }

        public override string ModuleDescription
        {
            get { return "Формирование списка ИССО по маршруту"; }
        }

        public override string ModuleName
        {
            get { return "Список ИССО по маршруту"; }
        }

        /// <summary>
        /// Returns CancelLoaded when there is no application ribbon, so the ribbon button is only
        /// linked and wired when a ribbon exists.
        /// </summary>
        public override aisModuleInitResult Init()
        {
            if (aisUICoordinator.Instance.ApplicationRibbon == null)
                return aisModuleInitResult.CancelLoaded;

            DevExpress.XtraBars.Ribbon.RibbonPageGroup grpMainTools = Ais7UI.ClientInterface.ais7ClientInterfaceControls.GetPageGroup("Главная", "Основные подсистемы");
            grpMainTools.ItemLinks.Add(bButton);
            // The click handler does not keep the returned module; it only requests an instance of
            // this module type from the application coordinator.
            bButton.ItemClick += delegate (object sender, ItemClickEventArgs e)
            {
               aisAppCoordinator.Instance.GetModule<ais7ClientModuleIssoFromTrace>();
            };
 
            return aisModuleInitResult.Loaded;
        }

        private DevExpress.XtraBars.BarButtonItem bToTable;

        public ais7ClientModuleIssoFromTrace()
        {
            bButton = ais7ClientInterfaceControls.CreateButton("Список ИССО по маршруту", "Формирование списка ИССО по маршруту", null, Ais7ClientModuleIssoList.Properties.Resources.maps, null);
            treeDorList = new TreeList();
            // These two editors are created in the constructor rather than in Start because the
            // edit handlers attached in Start refer to them as fields.
            seKmFrom = new RepositoryItemSpinEdit() {IsFloatValue=true};
            // The value-changed event of this editor is given a 1000 ms delay.
            seKmFrom.EditValueChangedDelay = 1000;
            seKmTo = new RepositoryItemSpinEdit() { IsFloatValue = true };
            seKmTo.EditValueChangedDelay = 1000;
        }

        public override bool Start(aisModuleParams mParams)
        {
            checkIfAisIssoOnly();

            base.ModuleForm = new ais7ClientModuleForm(this);
            ModuleForm.Text = ModuleDescription;
            ModuleForm.Icon = Ais7ClientModuleIssoList.Properties.Resources.maps1;
            ModuleForm.StartPosition = FormStartPosition.WindowsDefaultBounds;
            ModuleForm.MdiParent = aisUICoordinator.Instance.ApplicationForm;

            // настройка treeDorList
            treeDorList.OptionsView.ShowIndicator = false;
            treeDorList.OptionsBehavior.Editable = true;
            treeDorList.OptionsView.ShowRoot = false;

            RepositoryItemSpinEdit seKM = new RepositoryItemSpinEdit();
            seKM.Buttons.Clear();
            seKM.Mask.EditMask = "F3";
            seKM.Mask.UseMaskAsDisplayFormat = true;

            RepositoryItemSpinEdit seDir = new RepositoryItemSpinEdit();
            seDir.Buttons.Clear();

            // Columns get their data indexes from their position in the AddRange call: 0 road
            // object, 1 length, 2 from, 3 to, 4 direction, 5 structure count.
            TreeListColumn cDor = new TreeListColumn() { Caption = "Название автодороги", VisibleIndex = 1 , Width=400};
            TreeListColumn cDorLen = new TreeListColumn() { Caption = "Км. начала - конца дороги", VisibleIndex = 2, Width = 100 };
            TreeListColumn cKmFrom = new TreeListColumn() { Caption = "От, км.", VisibleIndex = 3, Width = 80, ColumnEdit=seKM };
            TreeListColumn cKmTo = new TreeListColumn() { Caption = "До, км.", VisibleIndex = 4, Width = 80, ColumnEdit = seKM };
            TreeListColumn cDirection = new TreeListColumn() { Caption = "Направление", VisibleIndex = 5, Width = 80 };
            TreeListColumn cIssoCount = new TreeListColumn() { Caption = "Кол-во ИССО", VisibleIndex = 6, Width = 60 };
            
            // This replaces seKM as the editor for this column, so edits in "From" raise the
            // seKmFrom handler below.
            cKmFrom.ColumnEdit = seKmFrom;
            seKmFrom.Mask.EditMask = "F3";
            seKmFrom.Mask.UseMaskAsDisplayFormat = true;

            cKmTo.ColumnEdit = seKmTo;
            seKmTo.Mask.EditMask = "F3";
            seKmTo.Mask.UseMaskAsDisplayFormat = true;


            seKmFrom.Buttons.Clear();
            seKmTo.Buttons.Clear();

            // Only the two kilometre columns stay editable; the other columns display values
            // computed from the road object.
            cDor.OptionsColumn.AllowEdit = false;
            cDorLen.OptionsColumn.AllowEdit = false;
            cDirection.OptionsColumn.AllowEdit = false;
            cIssoCount.OptionsColumn.AllowEdit = false;

            // Writes the new start kilometre into the focused node's road object, then copies its
            // Direction and IssoCount into columns 4 and 5 so that the row shows the object's
            // current values. The value is taken from the in-place SpinEdit that raised the event.
            seKmFrom.EditValueChanged+= delegate(object sender, System.EventArgs e)
            {
                ais7DorInTreeList item = (ais7DorInTreeList)treeDorList.FocusedNode.GetValue(0);
                item.KmFrom = (double)((DevExpress.XtraEditors.SpinEdit)sender).Value;
                treeDorList.FocusedNode.SetValue(4, item.Direction);
                treeDorList.FocusedNode.SetValue(5, item.IssoCount);
                UpdateInfo();
            };
            // Mirrors the "From" handler for the end kilometre. Because the SQL in IssoListToTable
            // uses Min and Max, an end below the start is still accepted.
            seKmTo.EditValueChanged += delegate (object sender, System.EventArgs e)
            {
                ais7DorInTreeList item = (ais7DorInTreeList)treeDorList.FocusedNode.GetValue(0);
                item.KmTo = (double)((DevExpress.XtraEditors.SpinEdit)sender).Value;
                treeDorList.FocusedNode.SetValue(4, item.Direction);
                treeDorList.FocusedNode.SetValue(5, item.IssoCount);
                UpdateInfo();
            };

            treeDorList.Columns.AddRange(new[] { cDor, cDorLen, cKmFrom, cKmTo, cDirection,cIssoCount});

            ais7ClientInterfaceControls.UpdateTreeListView(treeDorList);
            treeDorList.Dock = DockStyle.Fill;
            ModuleForm.Controls.Add(treeDorList);
            ModuleForm.Size = new System.Drawing.Size(750, 400);

            // заполнение строки состояния
            statusStrip = new ais7BarManager(ModuleForm, new ais7BarManagerItem[] { ais7BarManagerItem.DefaultStatusCenterItems, ais7BarManagerItem.DefaultStatusLeftItems });

            bAdd = (BarButtonItem)statusStrip.AddButtonItem("Добавить дороги", "Добавить дороги в список с использованием каталога", Ais7ClientModuleIssoList.Properties.Resources.addNew, null, ais7BarManagerItem.DefaultStatusLeftItems);
            bAdd.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            // Opens the road catalog in multi-select mode. A null result skips the loop, and
            // UpdateInfo still runs.
            bAdd.ItemClick += delegate (object sender, ItemClickEventArgs e)
            {
                aisDataTableDriver mDB = aisDataTableDriver.Create("S_DOR");

                aisListItem<int>[] ids = aisAppCoordinator.Instance.GetModule<AisDatabaseUI.aisDatabaseUI>().ShowForm(this, ais7CatalogFormMode.Multi, -1, null, mDB.GetType());
                if (ids != null)
                {
                    // добавление в список
                    foreach (aisListItem<int> _id in ids)
                    {
                        // Nothing prevents the same road from being added twice. Each addition
                        // becomes its own node, and UpdateInfo counts its road code once.
                        ais7DorInTreeList dorItem = new ais7DorInTreeList(_id.Id, _id.Name);
                        // The six values follow the column order. The structure count starts at 0
                        // and is only refreshed by a kilometre edit.
                        treeDorList.AppendNode(new object[] { dorItem, dorItem.DorLength, dorItem.KmFrom, dorItem.KmTo, dorItem.Direction, 0 }, null);
                    }
                }
                UpdateInfo();
            };

            bDelFromList = statusStrip.AddButtonItem("Удалить дорогу", "Удалить текущую выбранную дорогу из списка", Ais7ClientModuleIssoList.Properties.Resources.deleteSmall, null, ais7BarManagerItem.DefaultStatusLeftItems);
            bDelFromList.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            bDelFromList.ItemClick += delegate (object sender, ItemClickEventArgs e)
            {
                // The handler does nothing without a focused node. When a node is focused, the
                // name shown in the prompt comes from the object in column 0.
                if (treeDorList.FocusedNode != null)
                {
                    ais7DorInTreeList item = (ais7DorInTreeList)treeDorList.FocusedNode.GetValue(0);
                    if (MessageBox.Show(string.Format("Удалить дорогу \"{0}\" из списка?", item.Name), ModuleDescription, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        treeDorList.Nodes.Remove(treeDorList.FocusedNode);
                        UpdateInfo();
                    }
                }
            };          
            
            bClear = statusStrip.AddButtonItem("Очистить", "Очистить список", Ais7ClientModuleIssoList.Properties.Resources.clear, null, ais7BarManagerItem.DefaultStatusLeftItems);
            bClear.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            bClear.ItemClick += delegate (object sender, ItemClickEventArgs e)
            {
                if (MessageBox.Show("Очистить список дорог?", ModuleDescription, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    treeDorList.Nodes.Clear();
                    UpdateInfo();
                }
            };
            
            // The send button exists only when the working-list module offers an Open button. The
            // same field is then replaced by the new status item, which reuses that button's
            // glyph.
            bToTable = aisUICoordinator.Instance.GetModuleButton<ais7ClientModuleTable>(aisModuleButtonType.Open);
            if (bToTable != null)
            {
                bToTable = statusStrip.AddButtonItem("В Рабочий список", "Отправить сооружения в Рабочий список", bToTable.Glyph, null, ais7BarManagerItem.DefaultStatusLeftItems,true);
                bToTable.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                bToTable.ItemClick += delegate (object sender, ItemClickEventArgs e)
                {
                    // Collects structure IDs from all nodes, and IndexOf skips duplicates. For
                    // example, a road listed twice with structures {1,2} and {2,3} yields three
                    // IDs.
                    List<int> IDs = new List<int>();
                    foreach (TreeListNode item in treeDorList.Nodes)
                    {
                        ais7DorInTreeList dorItem = (ais7DorInTreeList)item.GetValue(0);
                        foreach (int a in dorItem.IssoList)
                        {
                            if (IDs.IndexOf(a) == -1) IDs.Add(a);
                        }
                    }
                    // The placeholders here are the reverse of those in IssoListToTable: {0} is
                    // the newline and {1} is the count.
                    string s = string.Format("По указанному маршруту найдено {1} ИССО. Поместить их в Рабочий список?{0}ВНИМАНИЕ! Рабочий список перед добавлением сооружений будет очищен!", System.Environment.NewLine, IDs.Count);
                    if (MessageBox.Show(s, ModuleDescription, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        ais7ClientModuleTable module = aisAppCoordinator.Instance.GetModule<ais7ClientModuleTable>();
                        if (module != null)
                        {
                            // Calls ClearAndAdd, so the working list is emptied before these IDs
                            // go in. The route is cleared only after a module was obtained.
                            module.AddIssoList(IDs.ToArray(), ais7TableAddIssoMode.ClearAndAdd, false, false, false);
                            treeDorList.Nodes.Clear();
                            UpdateInfo();
                        }
                    }
                };
            }
            

            bInfoText = statusStrip.AddStaticItem(string.Format(statusText,0,0), ais7BarManagerItem.DefaultStatusCenterItems);

            ModuleForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            // Closing the form always calls Terminate, whether the list is empty or not.
            ModuleForm.FormClosing += delegate (object s, FormClosingEventArgs e)
            {
                Terminate();
            };

            // This first call sets the caption to zeros and disables the clear, delete and send
            // buttons, because the tree is still empty.
            UpdateInfo();
            ModuleForm.Show();
            return true;
        }

        /// <summary>
        /// Recounts from the tree on every call instead of keeping running totals, so additions,
        /// removals and range edits all give the same result.
        /// </summary>
        private void UpdateInfo()
        {
            List<int> CDors = new List<int>();
            List<int> IDs = new List<int>();
            foreach (TreeListNode item in treeDorList.Nodes)
            {
                ais7DorInTreeList dorItem = (ais7DorInTreeList)item.GetValue(0);
                // Counts distinct road codes rather than nodes. Two rows for the same road with
                // different ranges give a road count of 1.
                if (CDors.IndexOf(dorItem.CDor) == -1) CDors.Add(dorItem.CDor);
                foreach (int a in dorItem.IssoList) if (IDs.IndexOf(a) == -1) IDs.Add(a);
            }
            bInfoText.Caption = string.Format(statusText, CDors.Count, IDs.Count);
            // Clear and delete depend on the road count. Send depends on the structure count, so a
            // route with roads but no structures cannot be sent.
            bClear.Enabled = CDors.Count > 0;
            bDelFromList.Enabled = CDors.Count > 0;
            if (bToTable != null) bToTable.Enabled = (IDs.Count > 0);
        }

        /// <summary>
        /// Queries the database directly for each road instead of using the road object's IssoList.
        /// It asks the user to confirm and returns true only after the IDs are passed to the
        /// working list.
        /// </summary>
        private bool IssoListToTable()
        {
            List<int> IDs = new List<int>();
            foreach (TreeListNode item in treeDorList.Nodes)
            {
                ais7DorInTreeList dorItem = (ais7DorInTreeList)item.GetValue(0);
                // Min and Max order the range for the query. For example, KmFrom 12.5 and KmTo 3
                // select structures with w_isso from 3 to 12.5. The direction filter takes the
                // constant 10 or the road's IDirection.
                string sql = string.Format("select i_isso.c_isso from i_isso left outer join i_proezd on i_proezd.c_isso = i_isso.c_isso where c_database={0} and c_dor={1} and i_proezd.c_naprav in (10,{2}) and i_isso.w_isso>={3} and i_isso.w_isso<={4}", aisAppCoordinator.Instance.DatabaseId, dorItem.CDor, dorItem.IDirection, System.Math.Min(dorItem.KmFrom,dorItem.KmTo), System.Math.Max(dorItem.KmFrom,dorItem.KmTo));
                // The first column of each row is converted to int and added only if it is not
                // already present, so structures that appear in several rows are counted once.
                foreach (DataRow a in aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sql).Rows)
                    if (IDs.IndexOf(System.Convert.ToInt32(a[0])) == -1) IDs.Add(System.Convert.ToInt32(a[0]));    
            }

            // An empty result shows a warning and returns false without touching the working list.
            if (IDs.Count == 0)
                MessageBox.Show("По указанному маршруту не найдено ни одного ИССО", ModuleForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            else if (MessageBox.Show(string.Format("По указанному маршруту найдено {0} ИССО. Поместить их в Рабочий список?{1}ВНИМАНИЕ! Рабочий список перед добавлением сооружений будет очищен!", IDs.Count, System.Environment.NewLine), ModuleForm.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ais7ClientModuleTable module = aisAppCoordinator.Instance.GetModule<ais7ClientModuleTable>();
                // Uses the shorter AddIssoList overload, also in ClearAndAdd mode, so the working
                // list is emptied first.
                module.AddIssoList(IDs.ToArray(), ais7TableAddIssoMode.ClearAndAdd);
                return true;
            }
            return false;
        }     
        
    }
}

namespace Ais7ClientModuleIssoList
{
    public interface IaisTablePlugin
    {
        bool SingleTableMode();
    }

    /// <summary>
    /// The Description attributes hold the user-facing text for each mode. This module only passes
    /// ClearAndAdd.
    /// </summary>
    public enum ais7TableAddIssoMode
    {
        [System.ComponentModel.Description("Добавить сооружения в имеющийся список")]
        Add,
        [System.ComponentModel.Description("Очистить список и добавить сооружения")]
        ClearAndAdd,
        [System.ComponentModel.Description("Удалить указанные соружения из текущего списка")]
        Minus,
        [System.ComponentModel.Description("Оставить только указанные сооружения в текущем списке")]
        StayThis
    }
}
