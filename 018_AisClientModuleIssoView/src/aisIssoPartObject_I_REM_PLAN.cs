/*
 * Edits one structure's plan of maintenance works, one row per c_rem, and keeps each row's cost
 * columns in step with its volume and its twelve monthly cycle counts N1..N12. LoadData adds an
 * "ord" sort key. Init loads reference tables for work units, resources and work parts, builds an
 * auto-hide dock panel with a resource tree and wires the grid and button events. Rows come from
 * the catalog (on the grid's new-record request) or from the recommended list. Each new row takes
 * its cycle counts from fn_GetRemCycle and its prices from
 * aisRemWorkPriceCalculate.CalculateRabPrice, called with volume times the sum of the cycle
 * counts. Close dereferences objects that only Init creates.
 */
using DevExpress.XtraBars;
using System;
using System.Collections.Generic;
using System.Linq;
using AisModuleCore;
using AisDatabaseCore.Drivers;
using System.Data;
using AisDatabaseCore;
using AisSysUtils;
using AisClientModuleIssoView.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using System.Windows.Forms;
using Ais7Price;
using AisDatabaseUI;
using AisDatabaseUI.Drivers.CatalogForms;
using AisModuleCoreUI;
using AisClientModuleIssoView.ais7GridControl.Editors;
using AisClientModuleIssoView.ais7GridControl;
using AisClientModuleIssoView.ColumnsHider;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_REM_PLAN : aisIssoPartObject
    {
        public override string HelpAddress
        {
            get
            {
                return ".I_REM_PLAN";
            }
        }

        /// <summary>
        /// Maps c_rem to the unit name in column index 1; the unit comes from ind_unit joined to
        /// s_unit_dimension. Used to fill the sn_unit column of plan rows.
        /// </summary>
        DataTable snUnit;
        BarButtonItem bAddRecommended = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Добавить рекомендуемые работы", "Добавление работ, рекомендуемых для данного типа сооружений", null, null, null);
        BarButtonItem bCalcVolume = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Определить объемы", "Определить объемы для работ на сооружении", null, Properties.Resources.ruler, null);
        BarButtonItem bRecalc = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Пересчитать стоимости работ", "Пересчитать стоимости работ нормативного и сверхнормативного содержания согласно стоимости ресурсов", null, Properties.Resources.recalc, null);
        DevExpress.XtraBars.Docking.DockPanel resourcePanel;
        DevExpress.XtraBars.Docking.DockManager resourceManager;
        /// <summary>
        /// Has exactly two root nodes, appended in Init. UpdateRemInfo addresses them as Nodes[0]
        /// (resources) and Nodes[1] (work composition), so their order must not change.
        /// </summary>
        DevExpress.XtraTreeList.TreeList resourceTree = new DevExpress.XtraTreeList.TreeList() { Dock = System.Windows.Forms.DockStyle.Fill };
        /// <summary>
        /// Names of the cycle-count grid columns that Init makes read-only. Matching uses string
        /// equality on the column Name.
        /// </summary>
        string[] NFields = new string[] { "n1", "n2", "n3", "n4", "n5", "n6", "n7", "n8", "n9", "n10", "n11", "n12" };
        /// <summary>
        /// sRem holds the full fn_s_rem catalog (used for ind_value and existence checks).
        /// sRemParts holds the parts per work. sRemResources holds resources per work, with columns
        /// in the order c_rem, c_res, n_res, vol, sn_unit_dime, param, which UpdateRemInfo reads by
        /// index.
        /// </summary>
        DataTable sRemResources, sRemParts, sRem;
        private const string countString = "Состав ресурсов";
        /// <summary>
        /// Maps c_rem to its "ord" sort value for works of type 5 or 7. It is filled in LoadData,
        /// and every path that adds a row falls back to c_rem itself when a key is missing.
        /// </summary>
        Dictionary<int, int> ordering;

        public aisIssoPartObject_I_REM_PLAN(aisIssoViewForm form)
            : base(form)
        {

        }

        /// <summary>
        /// The panel is closed before asking the base class. If base.Close returns false, the panel
        /// stays closed but is not disposed, so the view can still be used.
        /// </summary>
        public override bool Close()
        {
            resourcePanel.Close();
            if (!base.Close()) return false;
            resourcePanel.Dispose();
            resourceManager.Dispose();
            return true;
        }
        protected override DataTable LoadData(string tableName, int cIsso)
        {
            DataTable table = base.LoadData(tableName, cIsso);
            // The added "ord" column gives rows a sort key. AcceptChanges below keeps these
            // computed values from marking rows as modified.
            table.Columns.Add("ord", typeof(int));
            ordering = new Dictionary<int, int>();
            // Dictionary.Add throws if the query returns the same c_rem twice, so c_rem is
            // expected to be unique in fn_s_rem for these types.
            foreach (DataRow row in aisAppCoordinator.Instance.GetModule<IaisDatabase>()
                .ExecSQLReader(string.Format("select c_rem, ord from fn_s_rem({0}) where c_typrem in (5,7)",
                    aisAppCoordinator.Instance.DatabaseId)).Select())
                ordering.Add(Convert.ToInt32(row["c_rem"]), Convert.ToInt32(row["ord"]));
            // Example: c_rem 42 with ordering entry 3 gets ord 3; c_rem 57 with no entry gets ord
            // 57.
            foreach (DataRow row in table.Rows)
                row["ord"] = ordering.ContainsKey(Convert.ToInt32(row["c_rem"])) ? ordering[Convert.ToInt32(row["c_rem"])] : Convert.ToInt32(row["c_rem"]);
            table.AcceptChanges();
            return table;
        }
        public override void Init(int CIsso, AisIssoCore.IssoTree.aisIssoTreeTable myObject, DevExpress.XtraBars.Ribbon.RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);
            this.sRem = dbClient.ExecSQLReader(string.Format("select * from fn_s_rem({0}) S_REM",
                aisAppCoordinator.Instance.DatabaseId));
            this.sRem.TableName = "S_REM";
            this.sRemParts = dbClient.GetTable("S_REM_PART");
            this.sRemResources = dbClient.ExecSQLReader("select c_rem, s_res.c_res, n_res, vol, sn_unit_dime, param from s_rem_volume left outer join s_res on s_res.c_res=s_rem_volume.c_res left outer join s_unit_dimension on c_unit_dimen = param");

            // The dock manager is attached to the module form of the view opened for this CIsso.
            // Its panel docks on the right, starts auto-hidden with no close button, and hosts
            // resourceTree.
            aisClientModuleIssoView modView = aisAppCoordinator.Instance.GetModule<aisClientModuleIssoView>(new aisModuleParams(new aisModuleParam(aisModuleParamKey.CIsso, CIsso)), false, false);
            DevExpress.XtraBars.Docking.DockManager manager = new DevExpress.XtraBars.Docking.DockManager(modView.ModuleForm);
            this.resourceManager = manager;
            this.resourcePanel = manager.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Right);
            this.resourcePanel.Options.ShowCloseButton = false;
            this.resourcePanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
            this.resourcePanel.Text = "Данные о составе ресурсов и работы";
            this.resourcePanel.Controls.Add(this.resourceTree);
            this.resourcePanel.HideImmediately();

            this.resourceTree.OptionsView.ShowColumns = false;
            this.resourceTree.OptionsBehavior.Editable = false;
            this.resourceTree.OptionsView.ShowIndicator = false;
            Ais7UI.ClientInterface.ais7ClientInterfaceControls.UpdateTreeListView(this.resourceTree);
            var col = resourceTree.Columns.Add();
            col.VisibleIndex = 1;

            // Appended in this order so Nodes[0] is the resource header and Nodes[1] is the
            // work-composition header. The empty text of node 0 is replaced in UpdateRemInfo.
            resourceTree.AppendNode(new object[] { "" }, null);
            resourceTree.AppendNode(new object[] { "Состав работы" }, null);

            snUnit = dbClient.ExecSQLReader(String.Format("select c_rem, sn_unit_dime from fn_s_rem({0}) s_rem " +
                "left outer join s_unit_dimension on s_unit_dimension.c_unit_dimen=ind_unit",
                aisAppCoordinator.Instance.DatabaseId));
            // sn_unit is a display-only column. It is filled from snUnit and, like the inserts
            // below, must exist before LoadConfig applies the saved grid layout.
            rootTable.Columns.Add("sn_unit", typeof(string));
            ais7GridControl.ais7VGridControl grid = rootGrid as ais7GridControl.ais7VGridControl;
            grid.InsertColumn("Единицы измерения", "sn_unit", 2, true);
            grid.InsertColumn("№ п/п", "orderId", 0, true);
            rootGrid.LoadConfig();
            if (grid.GridColumns["volclc"] != null)
                grid.GridColumns["volclc"].Visible = false;
            foreach (DataRow row in rootTable.Rows)
            {
                // Rows whose c_rem has no unit record show "[нет данных]" instead of failing.
                DataRow ur = snUnit.Select("c_rem=" + row["c_rem"].ToString()).FirstOrDefault();
                row["sn_unit"] = ur != null ? ur[1].ToString() : "[нет данных]";
            }
            // Accepting changes and cancelling the grid edit means filling sn_unit is not treated
            // as a user edit waiting to be saved.
            rootTable.AcceptChanges();
            rootGrid.DoCancel();

            rootGrid.AfterEditValueChanged += rootGrid_AfterEditValueChanged;
            // The grid's own new-record action is handled by the catalog multi-select in
            // DoAddRemonts. Proceed is then set to true.
            rootGrid.BeforeAddNewRecord += delegate(object sender, ais7BeforeEventArgs e)
            {
                DoAddRemonts();
                e.Proceed = true;
            };

            rootGrid.FocusedRecordChanged += new ais7RowHandler(delegate(object sender, ais7RowArgs e) { UpdateRemInfo(); });

            // The "orderId" cell shows the 1-based position, taken from RowHandle in horizontal
            // layout and RecordIndex in vertical layout. Example: RowHandle 0 displays "1".
            rootGrid.CustomDrawRowValueCell += new ais7CustomCellPaintHandler(delegate(object sender, ais7CustomCellPaintArgs e)
            {
                if (e.FieldName == "orderId")
                    e.DisplayText = e.ToHorizontalGridArgs != null ? (e.ToHorizontalGridArgs.RowHandle + 1).ToString() : (e.ToVerticalGridArgs.RecordIndex + 1).ToString();
            });
            // Cycle-count columns are read-only in both the vertical row and the horizontal
            // column, so in-grid edits cannot change them.
            foreach (ais7VGridColumn col2 in grid.GridColumns)
                if (NFields.Contains(col2.Name))
                {
                    col2.VGridRow.Properties.ReadOnly = true;
                    col2.HGridColumn.OptionsColumn.ReadOnly = true;
                }
            bAddRecommended.ItemClick += bAddRecommended_ItemClick;
            bCalcVolume.ItemClick += bCalcVolume_ItemClick;
            bRecalc.ItemClick += new ItemClickEventHandler(delegate(object sender, ItemClickEventArgs e)
            {
                // Only the current structure is recalculated, so the confirmation always reports 1
                // structure. Any exception from UpdatePrice is shown as a message.
                int[] ids = new int[] { CIsso };

                if (MessageBox.Show(string.Format("Перерасчет стоимость работ по уходу будет выполнен для {0} сооружений(я). Продолжить?", ids.Length), "Перерасчет стоимости работ", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    return;
                try
                {
                    SubModules.ais7ClientModuleRemont.UpdatePrice(ids);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Перерасчет стоимости работ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            });
            this.UpdateRemInfo();
        }

        /// <summary>
        /// Opens the volume dialog, passing !AllowEdit. If the dialog cannot be initialised or is
        /// not confirmed with OK, nothing is changed. Otherwise it writes volumes and prices to
        /// every row whose C_REM appears in the returned dictionary.
        /// </summary>
        void bCalcVolume_ItemClick(object sender, ItemClickEventArgs e)
        {
            ais7FormCalcVolume form = new ais7FormCalcVolume(!this.AllowEdit);
            if (!form.Init(CIsso, myDataSet.Tables[rootGrid.TableObject.NodeTable.Name], ordering))
            {
                MessageBox.Show(string.Format("Невозможно определить объемы работ, содержащихся в группе параметров \"{0}\"", rootGrid.TableObject.NodeTable.Caption), rootGrid.TableObject.NodeTable.Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (form.ShowDialog() != DialogResult.OK) // отказался от результата
                return;

            Dictionary<int, double> volDict = form.GetVolumes();
            DataTable table = (rootGrid.DataSource.DataSource as DataSet).Tables[rootGrid.TableObject.NodeTable.Name];
            foreach (DataRow row in table.Rows)
            {
                int cRem = Convert.ToInt32(row["C_REM"]);
                if (volDict.ContainsKey(cRem))
                {
                    double vol = volDict[cRem];
                    // The same volume goes into both VOL and VOLCLC; NaN is stored as DBNull in
                    // both.
                    row["VOl"] =
                    row["VOLCLC"] = Double.IsNaN(vol) ? (object)DBNull.Value : vol;
                    if (!Double.IsNaN(vol))
                    {
                        // The price is asked for the volume times the total cycle count. Example:
                        // vol 10 with N1=2, N6=1 and the rest null gives sum 3, so
                        // CalculateRabPrice receives 30.
                        int sum = 0;
                        for (int i = 0; i < 12; i++)
                            if (!row.IsNull(String.Format("N{0}", i + 1)))
                                sum += Convert.ToInt32(row[String.Format("N{0}", i + 1)]);
                        vol *= sum;
                        try
                        {
                            aisRemWorkPrice price = aisRemWorkPriceCalculate.CalculateRabPrice(CIsso, cRem, vol);
                            price.FillDataRow(row);
                        }
                        catch (Exception exc)
                        {
                            MessageBox.Show(exc.Message, "Определение стоимости работ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            // A price failure stops the loop. Rows already processed keep their
                            // new values; later rows keep their old ones.
                            return;
                        }
                    }
                    else
                        aisRemWorkPrice.FillZero(row);
                }
            }
        }

        /// <summary>
        /// Offers the works recommended for this structure's construction group. It adds every work
        /// confirmed in the dialog as a new row with its cycle counts and prices, then saves
        /// everything.
        /// </summary>
        void bAddRecommended_ItemClick(object sender, ItemClickEventArgs e)
        {
            int cGrConstr = new AisIssoCore.aisIssoManagement().GetCGrConstr(this.CIsso);
            ais7RemPlanEnumerator.RemItem[] works = ais7RemPlanEnumerator.GetRecommendedList(this.CIsso, cGrConstr);
            ais7FormAddWorks form = new ais7FormAddWorks();
            // A false result from FillWorks is treated as all recommended works being present
            // already.
            if (!form.FillWorks(works, this.CIsso))
            {
                MessageBox.Show("Все рекомендованные работы уже добавлены на сооружение", rootGrid.TableObject.NodeTable.Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (form.ShowDialog(AisModuleCoreUI.aisUICoordinator.Instance.ApplicationForm) != DialogResult.OK)
                return;

            List<int> cremList = form.GetWorks();
            foreach (int cRem in cremList)
            {
                DataRow newRow = rootTable.NewRow();
                newRow["C_ISSO"] = this.CIsso;
                newRow["C_REM"] = cRem;
                newRow["ENABLED"] = true;
                // Requires a snUnit row for every chosen c_rem; an empty Select result throws at
                // index 0.
                newRow["sn_unit"] = snUnit.Select("c_rem=" + cRem.ToString())[0][1].ToString();
                // VOL starts empty, because vol is NaN and NaN is stored as DBNull.
                double vol = double.NaN;
                newRow["VOL"] = Double.IsNaN(vol) ? (object)DBNull.Value : vol;
                newRow["ORD"] = ordering.ContainsKey(cRem) ? ordering[cRem] : cRem;

                DataTable table = dbClient.ExecSQLReader(String.Format("select * from fn_GetRemCycle({0}, {1})", CIsso, cRem));
                // When fn_GetRemCycle returns no rows, a blank row supplies DBNull for every N, so
                // all counts become 0.
                DataRow cycleRow = table.Rows.Count > 0 ? table.Rows[0] : table.NewRow();
                int s = 0;
                for (int index = 1; index <= 12; index++)
                    s += Convert.ToInt32((newRow["N" + index.ToString()] = cycleRow["N" + index.ToString()]) == DBNull.Value ? 0 : newRow["N" + index.ToString()]);

                vol *= s;
                try
                {
                    aisRemWorkPrice price = aisRemWorkPriceCalculate.CalculateRabPrice(CIsso, cRem, vol);
                    price.FillDataRow(newRow);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Определение стоимости работ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // On a price error the method returns before adding this row and before
                    // DoSaveAll. Rows added earlier in the loop remain in rootTable unsaved.
                    return;
                }

                rootTable.Rows.Add(newRow);
            }
            DoSaveAll();
        }

        /// <summary>
        /// The base bNewRow click adds to whichever grid has focus, if that grid allows it. The
        /// root grid's new-row button becomes a drop-down; its menu gets bNewRow and
        /// bAddRecommended only with full access.
        /// </summary>
        public override void AlignButtons()
        {
            bNewRow.ItemClick += delegate(object sender, ItemClickEventArgs e)
            {
                ais7VGridControl grid = FocusedGrid;
                if (grid.CanAddNew)
                    grid.DoAddNew();
                else
                    MessageBox.Show(String.Format("Добавление новой записи в группу параметров \"{0}\" не разрешено",
                        grid.TableObject.NodeTable.Caption),
                        "Новая запись",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
            };
            rootGrid.bNewRow.ButtonStyle = BarButtonStyle.DropDown;
            PopupMenu popupMenu = new PopupMenu();
            rootGrid.bNewRow.DropDownControl = popupMenu;
            if (this.Object.NodeTable.Access == aisAccess.aisFullAccess)
                popupMenu.ItemLinks.AddRange(new BarItem[] { this.bNewRow, this.bAddRecommended });
            // All four items are registered with the module before base.AlignButtons runs. Volume
            // and recalculation buttons join myGroup only with full access, with bCalcVolume
            // starting a new group.
            myModuleForm.IssoModule.AddBarItem(new BarItem[] { this.bAddRecommended, this.bCalcVolume, this.bRecalc, this.bNewRow });
            base.AlignButtons();
            if (this.Object.NodeTable.Access == aisAccess.aisFullAccess)
            {
                myGroup.ItemLinks.Add(this.bCalcVolume, true);
                myGroup.ItemLinks.Add(this.bRecalc);
            }
        }

        /// <summary>
        /// Rebuilds both branches of the resource tree for the focused plan row. The resource
        /// header shows how much work the norms are given for, e.g. ind_value 1 and unit "u" give
        /// "Состав ресурсов (на 1 u)".
        /// </summary>
        private void UpdateRemInfo()
        {
            try
            {
                resourceTree.Nodes[0].Nodes.Clear();
                resourceTree.Nodes[1].Nodes.Clear();
                DataRow curRow = rootGrid.FocusedRecord;
                if (curRow != null && curRow.RowState != DataRowState.Deleted)
                    resourceTree.Nodes[0].SetValue(0, String.Format("{0} (на {1} {2})", countString, sRem.Select("c_rem=" + curRow["c_rem"].ToString())[0]["ind_value"], curRow["sn_unit"]));
                else
                    resourceTree.Nodes[0].SetValue(0, countString);

                if (rootGrid.FocusedRecord != null && rootGrid.FocusedRecord.RowState != DataRowState.Deleted)
                {
                    int c_rem = Convert.ToInt32(rootGrid.FocusedRecord["C_REM"]);
                    double countMach = 0;
                    // The machinist node is appended first with 0. After the loop it gets its
                    // final total, and it is hidden when that total stays 0.
                    TreeListNode countNode = resourceTree.AppendNode(new object[] { String.Format("Машинисты ({0} чел./ч.)", countMach) }, resourceTree.Nodes[0]);
                    foreach (DataRow row in sRemResources.Select("c_rem=" + c_rem.ToString(), "c_res"))
                    {
                        int c_res = Convert.ToInt32(row[1]);
                        string unit = "чел./ч.";
                        // Codes 2000–3999 are machine-hours and add vol*param to the machinist
                        // total. Example: vol 2 and param 3 add 6. Codes 4000 and up use the
                        // resource's own unit; all lower codes are man-hours.
                        if (c_res >= 2000 && c_res < 4000)
                        {
                            unit = "маш./ч.";
                            countMach += Convert.ToDouble(row[3]) * Convert.ToDouble(row[5]);
                        }
                        if (c_res >= 4000)
                            unit = Convert.ToString(row[4]);
                        unit = String.Format("{0} ({1} {2})", row[2].ToString(), Convert.ToDouble(row[3]), unit);
                        resourceTree.AppendNode(new object[] { unit }, resourceTree.Nodes[0]);
                    }
                    // Work-composition lines are sorted by "n" and show the value in the third
                    // column of S_REM_PART.
                    foreach (DataRow row in sRemParts.Select("c_rem=" + c_rem.ToString(), "n"))
                        resourceTree.AppendNode(new object[] { row[2].ToString() }, resourceTree.Nodes[1]);
                    countNode.Visible = countMach > 0;
                    countNode.SetValue(0, String.Format("Машинисты ({0} чел./ч.)", countMach));
                }
                // Each header is expanded only when it has children.
                resourceTree.Nodes[0].Expanded = resourceTree.Nodes[0].Nodes.Count > 0;
                resourceTree.Nodes[1].Expanded = resourceTree.Nodes[1].Nodes.Count > 0;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Lets the user pick works from the S_REM catalog for this structure. It adds those not
        /// yet in rootTable, saves if any were added, and reports how many were skipped.
        /// </summary>
        private void DoAddRemonts()
        {
            aisDataTableDriver driver = aisDataTableDriver.Create("S_REM");
            aisListItem<int>[] selecteditems = aisAppCoordinator.Instance.GetModule<AisDatabaseUI.aisDatabaseUI>().ShowForm(this.myModuleForm.IssoModule, ais7CatalogFormMode.MultiSelectFromList, new object[] { CIsso }, driver.GetType());
            int count = 0;
            if (selecteditems != null)
                foreach (aisListItem<int> item in selecteditems)
                    if (rootTable.Select("c_rem=" + item.Id.ToString()).Length == 0)
                    {
                        DataRow[] srem = sRem.Select("C_REM=" + item.Id.ToString());

                        DataRow newRow = rootTable.NewRow();
                        newRow["C_ISSO"] = this.CIsso;
                        newRow["C_REM"] = item.Id;
                        // Works missing from sRem still get a row, but only with C_ISSO, C_REM and
                        // ord. ENABLED, unit, cycle counts and prices stay unset.
                        newRow["ord"] = ordering.ContainsKey(item.Id) ? ordering[item.Id] : item.Id;
                        if (srem.Length > 0)
                        {
                            newRow["ENABLED"] = true;
                            newRow["sn_unit"] = snUnit.Select("c_rem=" + item.Id.ToString())[0][1].ToString();
                            // vol starts at 0, so the product with the cycle sum is 0 and the
                            // price is requested for zero volume.
                            double vol = 0;
                            //предполагается, что строк с найденным идентификатором работы (если в новой работа считается по перечню) не более одной, поэтому перебора по результирующей таблице не реализовано
                            DataTable table = dbClient.ExecSQLReader(String.Format("select * from fn_GetRemCycle({0}, {1})", CIsso, item.Id));
                            DataRow cycleRow = table.Rows.Cast<DataRow>().FirstOrDefault();
                            int s = 0;
                            for (int index = 1; index <= 12; index++)
                                s += Convert.ToInt32((newRow["N" + index.ToString()] = cycleRow != null ? cycleRow["N" + index.ToString()] : 0) == DBNull.Value ? 0 : newRow["N" + index.ToString()]);

                            vol *= s;
                            try
                            {
                                aisRemWorkPrice price = aisRemWorkPriceCalculate.CalculateRabPrice(CIsso, item.Id, vol);
                                price.FillDataRow(newRow);
                            }
                            catch (Exception exc)
                            {
                                MessageBox.Show(exc.Message, "Определение стоимости работ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                // On a price error the method returns before Rows.Add and before
                                // DoSaveAll, so rows added earlier stay unsaved and no summary is
                                // shown.
                                return;
                            }
                        }
                        rootTable.Rows.Add(newRow);
                        count++;
                    }
            if (count > 0)
            {
                DoSaveAll();
                // Example: 5 works selected, 2 already present, so count is 3 and the message
                // reports 3 of 5.
                if (count != selecteditems.Length)
                    MessageBox.Show(String.Format("Из выбранных Вами {1} ремонтных работ в перечень добавлено {0}. Остальные в перечне работ уже существуют",
                        count, selecteditems.Length), this.Object.NodeTable.Caption,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (selecteditems != null)
                MessageBox.Show("Выбранные Вами ремонтные работы уже существуют в перечне работ",
                    this.Object.NodeTable.Caption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
        }

        /// <summary>
        /// Recalculates prices only after edits to VOL or N1..N12; other columns return at once. An
        /// empty VOL counts as 0 and null or DBNull counts count as 0.
        /// </summary>
        private void rootGrid_AfterEditValueChanged(object sender, ais7EditValueChangeEventArgs e)
        {
            List<string> calcColList = new List<string>() { "VOL", "N1", "N2", "N3", "N4", "N5", "N6", "N7", "N8", "N9", "N10", "N11", "N12" };
            if (calcColList.IndexOf(e.column.Name) == -1)
                return;
            int cRem = Convert.ToInt32(e.row["C_REM"]);
            double vol = 0;
            if (e.row["VOL"] != DBNull.Value)
                vol = Convert.ToDouble(e.row["VOL"]);
            int sum = 0;
            for (int i = 1; i <= 12; i++)
                sum += e.row["N" + i.ToString()] == null || e.row["N" + i.ToString()] == DBNull.Value ? 0 : Convert.ToInt32(e.row["N" + i.ToString()]);
            vol *= sum;
            try
            {
                aisRemWorkPrice price = aisRemWorkPriceCalculate.CalculateRabPrice(CIsso, cRem, vol);
                // Each price item is written to its P column according to its formula value. Items
                // of other kinds are ignored.
                foreach (aisRemRabPriceItem item in price.Items)
                    switch (item.fValue)
                    {
                        case ais7PriceFormulaValue.Gant_Ptr:
                            e.row["P1"] = item.Value;
                            break;
                        case ais7PriceFormulaValue.Ipod_Isp:
                            e.row["P2"] = item.Value;
                            break;
                        case ais7PriceFormulaValue.Mass_Eqip:
                            e.row["P3"] = item.Value;
                            break;
                        case ais7PriceFormulaValue.Mass_Instrum:
                            e.row["P4"] = item.Value;
                            break;
                        case ais7PriceFormulaValue.Mass_Invent:
                            e.row["P6"] = item.Value;
                            break;
                        case ais7PriceFormulaValue.Mass_Matr:
                            e.row["P7"] = item.Value;
                            break;
                        case ais7PriceFormulaValue.Pass_Part:
                            e.row["P8"] = item.Value;
                            break;
                        case ais7PriceFormulaValue.Rab_Sist_A:
                            e.row["P9"] = item.Value;
                            break;
                        case ais7PriceFormulaValue.Rab_Sist_B:
                            e.row["P10"] = item.Value;
                            break;
                    }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Определение стоимости работ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            this.rootGrid.Refresh();
        }

        /// <summary>
        /// Fills missing defaults of a newly added row and prices it. It does nothing when the
        /// C_REM is not in sRem.
        /// </summary>
        private void rootGrid_AddNewRecord(object sender, ais7RowArgs e)
        {
            int cRem = Convert.ToInt32(e.Row["C_REM"]);
            DataRow[] srem = sRem.Select("C_REM=" + cRem.ToString());
            if (srem.Length > 0)
            {
                if (e.Row["ENABLED"] == DBNull.Value)
                    e.Row["ENABLED"] = true;
                e.Row["sn_unit"] = snUnit.Select("c_rem=" + cRem.ToString())[0][1].ToString();
                double vol = 0;
                // vol is 0 here, so an empty VOLCLC becomes 0. An empty VOL then copies VOLCLC. An
                // existing VOL must hold a double for the cast to succeed.
                if (e.Row["VOLCLC"] == DBNull.Value)
                    e.Row["VOLCLC"] = Double.IsNaN(vol) ? (object)DBNull.Value : vol;
                if (e.Row["VOL"] == DBNull.Value)
                    e.Row["VOL"] = e.Row["VOLCLC"];
                else
                    vol = (double)e.Row["VOL"];
                e.Row["ORD"] = ordering.ContainsKey(cRem) ? ordering[cRem] : cRem;
                // Requires fn_GetRemCycle to return at least one row; Rows[0] throws otherwise.
                DataRow cycleRow = dbClient.ExecSQLReader(String.Format("select * from fn_GetRemCycle({0}, {1})", CIsso, cRem)).Rows[0];
                int s = 0;
                for (int index = 1; index <= 12; index++)
                    s += Convert.ToInt32((e.Row["N" + index.ToString()] = cycleRow["N" + index.ToString()]) == DBNull.Value ? 0 : e.Row["N" + index.ToString()]);

                vol *= s;
                try
                {
                    aisRemWorkPrice price = aisRemWorkPriceCalculate.CalculateRabPrice(CIsso, cRem, vol);
                    price.FillDataRow(e.Row);
                }
                catch (Exception exc)
                {
                    // Unlike the other paths, a price error here only shows a message. The row
                    // keeps whatever was filled before the failure.
                    MessageBox.Show(exc.Message, "Определение стоимости работ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
    }
}
