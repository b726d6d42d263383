/*
 * Builds the detail view for one structure record: on top of the base single-row grid it adds a
 * bottom panel with a tree of five limit parameters. Each parameter shows a calculated value
 * (column name plus "_clc") and an expert value, both read from and written back to the first row
 * of the dataset. Ribbon buttons run the safe-speed calculation and, through an optional plugin,
 * the load-capacity class calculation; accepted results go into the focused record, then
 * updateClcValues and updateTreeValues refresh the editors and the tree. The gabh and ygabh rows
 * lock each other through updateRowState at start, after each edit and after a cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisIssoCore;
using AisIssoCore.IssoTree;
using AisIssoCore.IssoSpeed;
using DevExpress.XtraGrid.Columns;
using AisIssoEnum;
using Ais7UI.ClientInterface;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;
using AisDatabaseCore;
using AisModuleCore;
using AisConfig;
using AisClientModules;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_ADP : aisIssoPartObjectSingleRow
    {
        public aisIssoPartObject_I_ADP(aisIssoViewForm form):
            base(form)
        {

        }

        /// <summary>
        /// Grid rows bound to "ygabh" and "gabh", found in Init by field name among the child rows
        /// of each category; updateRowState dereferences both, so the lookup must finish before the
        /// first updateRowState call.
        /// </summary>
        private DevExpress.XtraVerticalGrid.Rows.BaseRow ygabhRow = null;
        private DevExpress.XtraVerticalGrid.Rows.BaseRow gabhRow = null;
        private DevExpress.XtraBars.BarButtonItem bCalcClasses = null;
        private DevExpress.XtraBars.BarButtonItem bCalcSpeed = null;
        /// <summary>
        /// Rows whose double spin editors receive the calculated "_clc" value as their base value
        /// in updateClcValues.
        /// </summary>
        private List<DevExpress.XtraVerticalGrid.Rows.BaseRow> clcExpertRows = new List<DevExpress.XtraVerticalGrid.Rows.BaseRow>();

        DevExpress.XtraTreeList.TreeList treeParams = new DevExpress.XtraTreeList.TreeList() { Dock = DockStyle.Fill };
        /// <summary>
        /// Base column names shown in the tree; for each one the row also holds a
        /// "&lt;name&gt;_clc" column with the calculated value, e.g. "k" and "k_clc".
        /// </summary>
        private string[] clcFields = new string[] { "speed", "k_ak", "k_nk", "k_n3", "k" };

        /// <summary>
        /// Builds the parameter panel, wires the tree editing handlers, creates the calculation
        /// buttons and sets the initial gabh/ygabh lock state; buttons exist only after this runs,
        /// so AlignButtons adds nothing before it.
        /// </summary>
        public override void Init(int CIsso, aisIssoTreeTable myObject, DevExpress.XtraBars.Ribbon.RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);

            Ais7UI.ClientInterface.ais7ClientInterfaceControls.UpdateTreeListView(treeParams); //Wild Crutch :(
            {
                treeParams.OptionsView.ShowIndicator = false;
                treeParams.OptionsBehavior.Editable = true;
                var c = treeParams.Columns.Add();
                c.Caption = "Название параметра";
                c.VisibleIndex = 0;
                var c2 = treeParams.Columns.Add();
                c2.Caption = "Рассчитанное значение";
                c2.VisibleIndex = 1;
                var c3 = treeParams.Columns.Add();
                c3.Caption = "Экспертное значение";
                c3.VisibleIndex = 2;
                // The name column stays read-only; only the two value columns can be edited.
                c2.MaxWidth = c3.MaxWidth = 300;
                c.OptionsColumn.AllowEdit = false;

                // Panel for horizontal slider 
                DevExpress.XtraEditors.SplitterControl bSplitter = new DevExpress.XtraEditors.SplitterControl() { Dock = DockStyle.Bottom };
                Controls.Add(bSplitter);
                Panel clcPanel = new Panel() { Dock = DockStyle.Bottom };
                clcPanel.Controls.Add(treeParams);
                clcPanel.Controls.Add(new Label() { Text = "Ограничения", Padding = new Padding(8), Dock = DockStyle.Top, AutoSize = true });
                clcPanel.Controls[1].Font = new System.Drawing.Font(clcPanel.Controls[1].Font, System.Drawing.FontStyle.Bold);
                this.Controls.Add(clcPanel);

                // The panel height is kept in the config and restored here when positive; a
                // missing or zero value leaves the default height, and every splitter move stores
                // the new height.
                int h = getConfParam<int>("paramsPanelHeight");
                if (h > 0)
                    clcPanel.Height = h;
                bSplitter.Move += (s, e) => setConfParam("paramsPanelHeight", clcPanel.Height);
            }

            // Hide the limits category of the grid
            foreach (BaseRow r in (rootGrid as ais7GridControl.ais7VGridControl).VerticalGrid.Rows)
                if (r.Properties.Caption == "Ограничения")
                    r.Visible = false;

            // Fill values with DB-defined data
            foreach (var colName in clcFields)
            {
                // The caption is taken from Object.Columns at the position of the column in the
                // first table, so the two column lists must share the same order.
                var def = new paramValues(colName, myDataSet.Tables[0].Rows[0], Object.Columns[myDataSet.Tables[0].Columns.IndexOf(colName)].Column.Caption);
                // Column 0 holds the paramValues object itself; the drawing and editing handlers
                // read it back with GetValue(0) to find the data row and column.
                treeParams.AppendNode(new object[] { def, def.ClcVal, def.ExpVal }, null);
            }

            #region Editing
            sedit.Buttons.Clear();
            // Display text comes from paramValues rather than the raw cell: visible index 1 maps
            // to calculated, 2 to expert, a double column prints with two decimals, others with
            // none, and a DBNull value prints as the "missing" placeholder.
            treeParams.CustomDrawNodeCell += (s, e) => {
                if (e.Column.VisibleIndex > 0 && (e.Node.GetValue(0) is paramValues))
                    e.CellText = (e.Node.GetValue(0) as paramValues).Value((vindex)(e.Column.VisibleIndex - 1));
            };


            treeParams.CustomNodeCellEditForEditing += (s, e) =>
            {
                // Every value cell shares the one spin editor, so its mask is switched per cell
                // before editing: "F2" for double columns, "F0" otherwise.
                if (e.Column.VisibleIndex > 0 && (e.Node.GetValue(0) is paramValues))
                {
                    sedit.EditMask = (e.Node.GetValue(0) as paramValues).IsDouble ? "F2" : "F0";
                    e.RepositoryItem = sedit;
                }
            };

            treeParams.CellValueChanged += (s, e) =>
            {
                // Skipped while updateTreeValues copies row values into the tree, so that refresh
                // is not written back to the row; otherwise the edited value goes to the data row,
                // with a cleared cell stored as DBNull.
                if (!cancelMode)
                {
                    double? v = e.Value != null ? (double?)Convert.ToDouble(e.Value) : null;
                    (e.Node.GetValue(0) as paramValues).SetValue((vindex)(e.Column.VisibleIndex - 1), v);
                }
            };
            #endregion

            (rootGrid as ais7GridControl.ais7VGridControl).FlipEnabled = false;

            #region Calculate speed
            bCalcSpeed = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Скорость",
            "Рассчитать безопасную скорость", null, AisClientModuleIssoView.Properties.Resources.speed, null);
            if (bCalcSpeed != null)
                bCalcSpeed.ItemClick += (object sender, ItemClickEventArgs e) =>
                    {
                        var s = new ais7IssoSpeed(CIsso);
                        // The result folds into one int: -2 when Execute fails, -1 when no
                        // calculated layer value exists, otherwise the speed converted to km/h;
                        // only a real speed leads to the confirmation prompt.
                        var v = s.Execute() ? (s.Speed.IsValueExist(ais7ICValueType.calculated, ais7ICDefValueType.layer) ? Convert.ToInt32(s.Speed[ais7ICValueType.calculated, ais7ICDefValueType.layer]) : -1) : -2;
                        if (v != -1 && v != -2)
                        {
                            if (MessageBox.Show($"Рассчитанная безопасная скорость для данного сооружения составляет {v}км/ч. Применить это значение?", "Расчет безопасной скорости", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                // Storing into speed_clc and then refreshing keeps the editors and
                                // the tree in step with the new calculated speed.
                                rootGrid.FocusedRecord["speed_clc"] = v;
                                updateClcValues();
                                updateTreeValues();
                                rootGrid.Refresh();
                            }
                        }
                        if (v == -2)
                            if (MessageBox.Show($"Расчет безопасной скорости не может быть выполнен из-за отсутствия необходимых данных. Сформировать отчет об ошибках?", "Ошибки при расчете безопасной скорости", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                            {
                                var ds = new Ais7ReportCore.Common.ais7DataSetCommon();
                                var mc = 1;
                                // A fresh calculation is run only to collect its log; each error
                                // or warning becomes one report line, numbered from 1 by mc.
                                var s2 = new ais7IssoSpeed(CIsso);
                                s2.Execute();
                                foreach (AisLog.aisClientLoggerItem li in s2.Logger)
                                    if (li.itemType == AisLog.aisLogItemType.error || li.itemType == AisLog.aisLogItemType.warning)
                                    {
                                        var dr = ds.DataTableDefault.NewDataTableDefaultRow();
                                        dr.ReportName = "Ошибки при расчете безопасной скорости для сооружения №" + CIsso;
                                        dr.RecordId = (mc++).ToString();
                                        dr.RecordText = li.message;
                                        ds.DataTableDefault.Rows.Add(dr);
                                    }
                                var p = new Ais7ReportCore.ais7ReportParams(ds);
                                p[Ais7ReportCore.ais7ReportExParam.canPrintIfEmptyData] = "Ошибки при расчете безопасной скорости";
                                AisClientModuleReportCore.ais7ClientModuleReport.StartReport(new Ais7ReportCore.Common.ais7ReportDefault(), p);
                            }
                    };

            // Fill the category speed if it is not set yet
            if ((rootTable.Rows.Count > 0) && (rootTable.Rows[0]["c_speed"] is System.DBNull))
            {
                ais7IssoSpeed s = new ais7IssoSpeed(CIsso);
                var sp = s.GetVpOnKat(CIsso);
                if (sp != -1)
                {
                    rootTable.Rows[0]["c_speed"] = sp;
                    rootGrid.DoSave();
                }
            }
            #endregion

            #region Calculate classes
            {
                var plugin = myModuleForm.IssoModule.GetPlugin<IaisCalcClassesPlugin>();
                if (plugin != null)
                {

                    bCalcClasses = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Грузоподъ емность",
                    "Рассчитать грузоподъемность сооружения", null, AisClientModuleIssoView.Properties.Resources.weight, null);

                    if (bCalcClasses != null)
                        bCalcClasses.ItemClick += (object sender, ItemClickEventArgs e) =>
                        {
                            // Holding Ctrl shows a menu with every value of the enum so the user
                            // picks the variant; a plain click uses the enum value cast from 7.
                            if (ModifierKeys == Keys.Control)
                            {
                                var ctx_menu = new ContextMenuStrip();
                                // Disposal is posted with BeginInvoke so the menu is not destroyed
                                // while its close and item click handling is still running.
                                ctx_menu.Closed += (ss, ee) => BeginInvoke((MethodInvoker)ctx_menu.Dispose);

                                foreach (TorvoTra.ais7PcSnip snip in Enum.GetValues(typeof(TorvoTra.ais7PcSnip)))
                                    ctx_menu.Items.Add(AisSysUtils.aisEnum.GetEnumDescription(snip)).Click +=
                                        (ss, ee) => getClasses(snip);

                                ctx_menu.Show(e.Link.LinkPointToScreen(new System.Drawing.Point(e.Link.Bounds.Left, e.Link.Bounds.Bottom)));
                            }
                            else
                                getClasses((TorvoTra.ais7PcSnip)7);
                        };
                }
            }
            #endregion

            #region Get ygabhRow and gabhRow
            foreach (BaseRow r in (rootGrid as ais7GridControl.ais7VGridControl).VerticalGrid.Rows)
                foreach (BaseRow br in r.ChildRows)
                {
                    if (br.Properties.FieldName == "ygabh")
                        ygabhRow = br;

                    if (br.Properties.FieldName == "gabh")
                        gabhRow = br;
                }
            #endregion

            #region Editors
            rootGrid.AfterEditValueChanged += rootGrid_AfterEditValueChanged;
            // After a cancel the row values are back to their stored state, so the lock state,
            // editor base values and tree are rebuilt from them.
            rootGrid.AfterCancel += (object sender, EventArgs e) =>
            {
                updateRowState("gabh", rootTable.Rows[0]["gabh"]);
                updateRowState("ygabh", rootTable.Rows[0]["ygabh"]);
                updateClcValues();
                updateTreeValues();
                rootGrid.Refresh();
            };

            // Init
            updateRowState("gabh", rootTable.Rows[0]["gabh"]);
            updateRowState("ygabh", rootTable.Rows[0]["ygabh"]);
            
            rootGrid.CustomDrawRowValueCell += (s, e) => { 
            };
            #endregion
        }

        /// <summary>
        /// Copies the current calculated and expert values of each listed column from the data row
        /// into tree columns 1 and 2; cancelMode is raised around the copy so CellValueChanged does
        /// not write the same values back.
        /// </summary>
        private void updateTreeValues()
        {
            cancelMode = true;
            foreach (string colname in clcFields)
            {
                var row = treeParams.Nodes.FirstOrDefault(i => (i.GetValue(0) as paramValues).BaseColName == colname);
                if (row != null)
                {
                    paramValues d = (paramValues)row.GetValue(0);
                    row.SetValue(1, d.ClcVal);
                    row.SetValue(2, d.ExpVal);
                }
            }
            cancelMode = false;
        }

        RepositoryItemSpinEdit sedit = new RepositoryItemSpinEdit();
        bool cancelMode = false;

        /// <summary>
        /// Creates a double spin editor for a grid row that copies the float flag and mask of the
        /// row's existing spin editor and shows values with that mask.
        /// </summary>
        private Ais7UI.ClientInterface.RepositoryItemDoubleSpinEdit getEdit(BaseRow row, double value)
        {
            var e = new Ais7UI.ClientInterface.RepositoryItemDoubleSpinEdit((rootGrid as ais7GridControl.ais7VGridControl).VerticalGrid, value);
            e.IsFloatValue = (row.Properties.RowEdit as RepositoryItemSpinEdit).IsFloatValue;
            e.Mask.EditMask = (row.Properties.RowEdit as RepositoryItemSpinEdit).Mask.EditMask;
            e.Mask.UseMaskAsDisplayFormat = true;
            if (row.Properties.FieldName == "speed")
                e.ProcessValue += (object sender, Ais7UI.ClientInterface.RepositoryItemDoubleSpinEdit.ProcessValueArgs e2) =>
                {
                    // Speed input is rounded up to the next multiple of ten when its remainder is
                    // at least five, e.g. 47: 47 % 10 = 7, Truncate(4.7) * 10 + 10 = 50; smaller
                    // remainders leave Proceed unset.
                    if (e2.InputValue % 10.0 >= 5.0)
                    {
                        e2.OutputValue = Math.Truncate(e2.InputValue / 10.0) * 10.0 + 10.0;
                        e2.Proceed = true;
                    }
                };
            return e;
        }

        /// <summary>
        /// Runs the plugin's class calculation for the given variant; results are written only when
        /// editing is allowed and a result came back, and an analyzer exception is shown in a
        /// message box titled with the node table caption.
        /// </summary>
        private void getClasses(TorvoTra.ais7PcSnip snip)
        {
            try
            {
                var plugin = myModuleForm.IssoModule.GetPlugin<IaisCalcClassesPlugin>();
                resultClasses r = plugin.CalculateClasses(CIsso, snip, AllowEdit);
                if (AllowEdit && (r != null))
                {
                    rootGrid.FocusedRecord["K_AK_CLC"] = r.kAk;
                    rootGrid.FocusedRecord["K_NK_CLC"] = r.kNk;
                    rootGrid.FocusedRecord["K_N3_CLC"] = r.kEN;
                    rootGrid.FocusedRecord["K_CLC"] = r.kn;

                    // Besides the four class values, the plugin's mn, axle count and kg figures
                    // are stored in the K_N3 detail columns.
                    rootGrid.FocusedRecord["K_N3_MN"] = r.mn;
                    rootGrid.FocusedRecord["K_N3_AXELS_CNT"] = r.ac;
                    rootGrid.FocusedRecord["K_N3_KG"] = r.kg;

                    updateClcValues();
                    updateTreeValues();
                    (rootGrid as ais7GridControl.ais7VGridControl).VerticalGrid.Refresh();
                }
            }
            catch (Ais7PassConditionCore.ais7CpDataAnalizer.ais7CpDataAnalizerException ex)
            {
                MessageBox.Show(ex.ToString(), Object.NodeTable.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// For each row in clcExpertRows, hands the matching "_clc" value from the first data row
        /// to its double spin editor as BaseValue; DBNull becomes NaN, and rows without such an
        /// editor are skipped.
        /// </summary>
        private void updateClcValues()
        {
            foreach (BaseRow b in clcExpertRows)
            {
                object o = rootTable.Rows[0][b.Properties.FieldName + "_clc"];
                double d = (o != DBNull.Value) ? Convert.ToDouble(o) : double.NaN;
                Ais7UI.ClientInterface.RepositoryItemDoubleSpinEdit re = (Ais7UI.ClientInterface.RepositoryItemDoubleSpinEdit)b.Properties.RowEdit;
                if (re != null)
                    re.BaseValue = d;
            }
        }

        /// <summary>
        /// Keeps gabh and ygabh consistent: a non-zero gabh makes ygabh read-only, while ygabh
        /// empty or false makes gabh read-only and clears any gabh value, e.g. unticking ygabh with
        /// gabh set to 4.5 resets gabh to DBNull; a ygabh value must be DBNull or bool for the
        /// cast.
        /// </summary>
        private void updateRowState(string columnName, object value)
        {
            if (columnName == "gabh")
                ygabhRow.Properties.ReadOnly = (value != null) && (value != DBNull.Value) && (Convert.ToDecimal(value) != 0);
            if (columnName == "ygabh")
            {
                gabhRow.Properties.ReadOnly = ((value == DBNull.Value) || (!(bool)value));

                if (((value == DBNull.Value) || (!(bool)value)) && (rootTable.Rows[0]["gabh"] != DBNull.Value))
                    rootTable.Rows[0]["gabh"] = DBNull.Value;
            }
        }

        private void rootGrid_AfterEditValueChanged(object sender, ais7GridControl.Editors.ais7EditValueChangeEventArgs e)
        {
            // The edited column's name and new value go straight to updateRowState, so only edits
            // of gabh or ygabh change anything.
            updateRowState(e.column.Name, e.newValue);
        }

        /// <summary>
        /// The classes button opens a new group when it exists; the speed button is added only when
        /// editing is allowed, and opens the group itself only if there is no classes button.
        /// </summary>
        public override void AlignButtons()
        {
            base.AlignButtons();
            if (bCalcClasses != null)
                myGroup.ItemLinks.Add(bCalcClasses, true);
            if (AllowEdit && (bCalcSpeed != null))
                myGroup.ItemLinks.Add(bCalcSpeed, bCalcClasses == null);
        }

        /// <summary>
        /// Tree column position minus one: visible column 1 is the calculated value, column 2 the
        /// expert value.
        /// </summary>
        private enum vindex
        {
            calculated, expert
        }

        /// <summary>
        /// Binds one tree node to a data row and base column name; the expert value lives in the
        /// base column and the calculated value in "&lt;name&gt;_clc", both nullable with DBNull
        /// read as null.
        /// </summary>
        private class paramValues
        {
            public string BaseColName { get; protected set; }
            public System.Data.DataRow Row { get; protected set; }

            public double? ClcVal
            {
                get
                {
                    return (Row[BaseColName + "_clc"] != DBNull.Value) ?
                    (double?)Convert.ToDouble(Row[BaseColName + "_clc"]) : null;
                }
            }

            public double? ExpVal
            {
                get
                {
                    return (Row[BaseColName] != DBNull.Value) ?
                    (double?)Convert.ToDouble(Row[BaseColName]) : null;
                }
            }

            public bool IsDouble { get; protected set; }

            public paramValues(string colName, System.Data.DataRow row, string text)
            {
                BaseColName = colName;
                Row = row;
                // Only a column of type double counts as fractional; every other type is shown and
                // edited with no decimals.
                IsDouble = row.Table.Columns[colName].DataType == typeof(double);
                Text = text;
            }

            public double? this[vindex i]
            {
                get
                {
                    switch (i)
                    {
                        case vindex.calculated: return ClcVal;
                        case vindex.expert: return ExpVal;
                    }
                    // Reached only for a value outside the two enum members.
                    throw new IndexOutOfRangeException();
                }
            }

            /// <summary>
            /// The tree shows this object in its name column, so the caption passed in becomes the
            /// node text.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }

            public string Text { get; set; }

            public string Value(vindex i)
            {
                double? v = this[i];
                return v.HasValue ? v.Value.ToString(IsDouble ? "F2" : "F0") : "[отсутствует]";
            }

            /// <summary>
            /// Writes to the calculated or expert column by index; null is stored as DBNull and any
            /// other index is ignored.
            /// </summary>
            internal void SetValue(vindex index, double? value)
            {
                switch (index)
                {
                    case vindex.calculated:
                        Row[BaseColName + "_clc"] = !value.HasValue ? DBNull.Value as object : value;
                        break;
                    case vindex.expert:
                        Row[BaseColName] = !value.HasValue ? DBNull.Value as object : value;
                        break;
                }
            }
        }
    }
}
