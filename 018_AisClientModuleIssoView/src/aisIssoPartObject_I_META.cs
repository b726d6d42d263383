/*
 * Replaces the metadata section's standard grid with a three-column TreeList: parameter caption,
 * recorded value, and a read-only value from a companion data column. The constructor lists the
 * parameters with their editors. Init trims that list for the LOS group, builds one node per
 * parameter from the loaded data and wires the handlers, and edits to the recorded value are
 * written into rootTable row 0. Each node caches its recorded value; AfterCancel restores it and
 * DoSaveAll refreshes it after saving. DoSaveAll first inserts an empty i_meta row when none
 * exists.
 */
using AisDatabaseCore;
using AisModuleCore;
using TorvoTra;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Ais7UI.ClientInterface;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_META : aisIssoPartObject
    {
        public override string HelpAddress
        {
            get
            {
                return ".I_META";
            }
        }

        /// <summary>
        /// Список строк из метаданных, которые хотим отобразить в дереве
        /// </summary>
        private List<treeRow> rows;

        /// <summary>
        /// Наше дерево свойств
        /// </summary>
        private TreeList treeParams = new TreeList() { Dock = DockStyle.Fill };

        /// <summary>
        /// Признак для блокировки обработчиков при отмене
        /// </summary>
        private bool lockEdit = false;

        /// <param name="form"></param>
        public aisIssoPartObject_I_META(aisIssoViewForm form)
            : base(form)
        {
            // заполняем список параметров
            rows = new treeRow[]
            {
                    new treeRow("nn",
                                new RepositoryItemTextEdit()),
                    new treeRow("source_w_isso",
                                new RepositoryItemLocation()),
                    new treeRow("descr",
                                "descr_data",
                                new RepositoryItemMemoEdit()),
                    new treeRow("year",
                                "year_data",
                                new pieInt()),
                    new treeRow("lengthinplan",
                                "lengthinplan_data",
                                new pieFloat()),
                    new treeRow("length",
                                "length_data",
                                new pieFloat()),
                    new treeRow("width",
                                "min_width",
                                new pieFloat()),
                    new treeRow("square",
                                "square_data",
                                new pieFloat(0)),
                    new treeRow("gab",
                                "gab_data",
                                new RepositoryItemTextEdit()),
                    new treeRow("hole_size",
                                new pieFloat()),
                    new treeRow("c_rnnm",
                                "c_rnnm_data",
                                new pieLookup("select c_rnnm, n_rnnm from s_rnnm order by ord",
                                              "Проектные нагрузки")),
                    new treeRow("unique_isso",
                                new RepositoryItemCustomCheckEdit())
            }.ToList();
        }

        public override void Init(int CIsso,
                                  AisIssoCore.IssoTree.aisIssoTreeTable myObject,
                                  RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);

            int cGrConstr = AisModuleCore.aisAppCoordinator
                                   .Instance
                                   .GetModule<IaisDatabase>()
                                   .ExecSQLScalar<int>($"select issogrconstr({CIsso})");

            // The construction group comes from the issogrconstr SQL function. For the LOS group
            // only nn, source_w_isso, descr and year stay in the list, so width, square and the
            // rest are dropped before any node is built.
            if (cGrConstr == (int)AisIssoCore.ais7IssoSuperType.LOS)
            {
                string[] availableFields = new[] { "nn", "source_w_isso", "descr", "year" };
                rows.RemoveAll(i => !availableFields.Contains(i.metaColumn));
            }

            Ais7UI.ClientInterface.ais7ClientInterfaceControls.UpdateTreeListView(treeParams);

            // заполним значения
            treeParams.OptionsView.ShowIndicator = false;
            // Editing follows the section's AllowEdit. The caption and data columns are also
            // locked below, so only the recorded value column can ever be edited.
            treeParams.OptionsBehavior.Editable = AllowEdit;
            TreeListColumn colCaption = treeParams.Columns.Add();
            colCaption.Caption = "Название параметра";
            colCaption.VisibleIndex = 0;
            TreeListColumn metaVal = treeParams.Columns.Add();
            metaVal.Caption = "Учетное значение";
            metaVal.VisibleIndex = 1;
            TreeListColumn dataVal = treeParams.Columns.Add();
            dataVal.Caption = "Значение из БД";
            dataVal.VisibleIndex = 2;
            // Both value columns are held between 300 and 450 pixels wide.
            metaVal.MaxWidth = 450;
            dataVal.MaxWidth = 450;
            metaVal.MinWidth = 300;
            dataVal.MinWidth = 300;
            dataVal.OptionsColumn.AllowEdit = false;
            colCaption.OptionsColumn.AllowEdit = false;

            foreach (treeRow row in rows)
            {
                // Captions come from the node table's column definitions, so each metaColumn must
                // exist there.
                row.caption = myObject.NodeTable.Columns[row.metaColumn].Caption;
                // The recorded value is cached on the treeRow so a cancel can restore it.
                // Parameters without a data column get null in the third cell.
                row.metaValue = myDataSet.Tables[0].Rows[0][row.metaColumn];
                object dataValue = row.hasDataColumn
                                     ? myDataSet.Tables[0].Rows[0][row.dataColumn]
                                     : null;
                // Column 0 of each node stores the treeRow object itself and displays it through
                // ToString. Every handler below gets the parameter back with GetValue(0).
                treeParams.AppendNode(new object[] { row, row.metaValue, dataValue }, null);
            }

            treeParams.CustomDrawNodeCell += delegate (object s, CustomDrawNodeCellEventArgs e)
                {
                    // For parameters without a data column, the data cell is painted light gray on
                    // light gray, so it reads as an empty block.
                    if (e.Column == dataVal && !(e.Node.GetValue(0) as treeRow).hasDataColumn)
                    {
                        e.Appearance.BackColor = Color.LightGray;
                        e.Appearance.ForeColor = Color.LightGray;
                    }
                };

            treeParams.CustomNodeCellEdit += delegate (object s, GetCustomNodeCellEditEventArgs e)
                {
                    // Editors are picked by visible position: 1 is the recorded value column and 2
                    // is the data column. Column 0 keeps the default editor.
                    switch (e.Column.VisibleIndex)
                    {
                        case 1:
                            e.RepositoryItem = (e.Node.GetValue(0) as treeRow).metaItem;
                            break;
                        case 2:
                            e.RepositoryItem = (e.Node.GetValue(0) as treeRow).dataItem;
                            break;
                    }
                };

            // The same choice is repeated for the editor used while a cell is being edited, so
            // display and editing use the same repository item.
            treeParams.CustomNodeCellEditForEditing += delegate (object s, GetCustomNodeCellEditEventArgs e)
                {
                    switch (e.Column.VisibleIndex)
                    {
                        case 1:
                            e.RepositoryItem = (e.Node.GetValue(0) as treeRow).metaItem;
                            break;
                        case 2:
                            e.RepositoryItem = (e.Node.GetValue(0) as treeRow).dataItem;
                            break;
                    }
                };

            treeParams.CellValueChanged += delegate (object s, CellValueChangedEventArgs e)
                {
                    // The new value goes to the matching column of rootTable row 0, with null
                    // stored as DBNull. lockEdit skips this while AfterCancel restores values.
                    if (!lockEdit)
                        rootTable.Rows[0][(e.Node.GetValue(0) as treeRow).metaColumn]
                            = e.Value == null ? DBNull.Value : e.Value;
                };

            // вывести дерево
            this.Controls.Clear();
            // The part's standard content is removed and the tree takes its place, filling the
            // area through its Dock setting.
            this.Controls.Add(treeParams);

            // On cancel, each node's recorded value cell is set back to the cached metaValue
            // inside BeginUpdate/EndUpdate. lockEdit is raised meanwhile so CellValueChanged does
            // not write the restored values back.
            rootGrid.AfterCancel += delegate (object s, EventArgs e)
                {
                    lockEdit = true;
                    treeParams.BeginUpdate();
                    foreach (TreeListNode row in treeParams.Nodes)
                    {
                        row.SetValue(1, (row.GetValue(0) as treeRow).metaValue);
                    }
                    treeParams.EndUpdate();
                    lockEdit = false;
                };
        }

        /// <summary>
        /// Виртуальный метод сохранения раздела
        /// </summary>
        /// <remarks>
        /// Если данные для раздела уже есть, добавлять запись в раздел не нужно
        /// </remarks>
        public override bool DoSaveAll()
        {
            // i_meta must have a row for this structure before base.DoSaveAll runs. When the count
            // is 0, a row with only c_isso is inserted; otherwise nothing is added.
            if (AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>()
                                               .ExecSQLScalar<long>("select count(*) from i_meta where c_isso = "
                                                        + CIsso) == 0)
                AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>()
                                           .ExecSQL("insert into i_meta (c_isso) values ("
                                                    + CIsso + ")");

            bool result = base.DoSaveAll();

            // Each node's cached metaValue is refreshed from rootTable row 0, so a later cancel
            // returns to the saved values and not to the ones first loaded.
            foreach (TreeListNode row in treeParams.Nodes)
                (row.GetValue(0) as treeRow).metaValue = rootTable.Rows[0][(row.GetValue(0) as treeRow).metaColumn];

            return result;
        }

        /// <summary>
        /// Метод корректирует расположение кнопок. Его нужно перекрыть во всех видах объектов
        /// Так, как этот метод перепроверит права на элементы.
        /// </summary>
        public override void AlignButtons()
        {
            // Save and Undo buttons are added to the group only when the section is editable;
            // otherwise no buttons are added here.
            if (AllowEdit)
                myGroup.ItemLinks.AddRange(new BarItem[]
                {
                        rootGrid.bSave, rootGrid.bUndo
                });
        }

        /// <summary>
        /// Внутренний класс, определяющий свойства строки раздела "Метаданные"
        /// </summary>
        private class treeRow
        {
            public string caption { get; set; }
            public RepositoryItem metaItem { get; private set; }
            public RepositoryItem dataItem
            {
                get
                {
                    // The data cell reuses the parameter's editor unless there is no data column
                    // or the editor is a lookup; in those cases a new plain text editor is made on
                    // each call. Example: year shares its pieInt, while c_rnnm shows its data
                    // value as text.
                    return hasDataColumn && !(metaItem is RepositoryItemLookUpEdit)
                               ? metaItem
                               : new RepositoryItemTextEdit();
                }
            }

            public string metaColumn { get; set; }
            public string dataColumn { get; set; }
            /// <summary>
            /// Recorded value as last loaded or saved; cancel restores nodes to it.
            /// </summary>
            public object metaValue;

            public treeRow(string metaColumn, string dataColumn, RepositoryItem rItem)
            {
                this.metaColumn = metaColumn;
                this.dataColumn = dataColumn;
                this.metaItem = rItem;
            }

            /// <summary>
            /// This constructor leaves dataColumn null, so hasDataColumn is false and the data cell
            /// is grayed.
            /// </summary>
            public treeRow(string metaColumn, RepositoryItem rItem)
            {
                this.metaColumn = metaColumn;
                this.metaItem = rItem;
            }

            public bool hasDataColumn
            {
                get { return !string.IsNullOrEmpty(dataColumn); }
            }

            public override string ToString()
            {
                return this.caption;
            }
        }

        private class pieFloat : RepositoryItemSpinEdit
        {
            /// <summary>
            /// Spin buttons are removed, and a numeric mask with prec decimals is used for both
            /// editing and display. The default 2 gives F2, so 12.5 shows as 12.50; square passes
            /// 0, giving F0 and whole numbers.
            /// </summary>
            public pieFloat(int prec = 2)
            {
                this.Buttons.Clear();
                this.Mask.MaskType = MaskType.Numeric;
                this.Mask.EditMask = string.Format("F{0}", prec);
                this.Mask.UseMaskAsDisplayFormat = true;
            }
        }

        private class pieInt : RepositoryItemSpinEdit
        {
            public pieInt()
            {
                this.Buttons.Clear();
                // Only the edit mask D is set; the mask type keeps the spin editor's default.
                this.Mask.EditMask = "D";
            }
        }

        private class pieLookup : RepositoryItemLookUpEdit
        {
            public pieLookup(string sql, string valueCaption = null)
            {
                // The SQL runs when the editor is constructed, which for c_rnnm happens in the
                // part's constructor. The first result column is the stored value and the second
                // is the displayed text.
                DataTable table = AisModuleCore.aisAppCoordinator
                                         .Instance
                                         .GetModule<IaisDatabase>()
                                         .ExecSQLReader(sql);
                DataSource = table;
                ValueMember = (DataSource as DataTable).Columns[0].ColumnName;
                DisplayMember = (DataSource as DataTable).Columns[1].ColumnName;

                // With a caption, the dropdown gets explicit columns and the value column is
                // hidden, so only the display column shows, headed by the caption. Without a
                // caption, no columns are added here.
                if (!string.IsNullOrEmpty(valueCaption))
                {
                    Columns.Add(new LookUpColumnInfo(table.Columns[0].ColumnName));
                    Columns.Add(new LookUpColumnInfo(table.Columns[1].ColumnName, valueCaption));
                    Columns[0].Visible = false;
                }
            }
        }
    }
}
