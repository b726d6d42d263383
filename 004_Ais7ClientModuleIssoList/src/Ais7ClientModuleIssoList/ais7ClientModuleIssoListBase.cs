/*
 * Shows a list of structures in a DevExpress grid inside the module form, with a status bar for
 * counts and summed lengths, a right-click menu, drag-and-drop and Ctrl+C copying of the selected
 * structure IDs. Start builds the UI, lets queryGenerator lay out the columns, then wires the grid
 * events. A derived class supplies the rows through getNewData and the column set through
 * ModuleGridType. UpdateData loads those rows, joining them in joined mode, and restores focus and
 * selection by structure ID. GetSelectedList turns row handles into IDs from the column named by
 * queryGenerator.CIssoField; the menu actions, dragging, the clipboard and the
 * IssoList/FocusedIsso methods all rely on it.
 */
using Ais7IssoList;
using AisDatabaseCore;
using AisIssoCore;
using AisIssoEnum;
using AisModuleCore;
using AisModuleCoreUI;
using AisSysUtils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Ais7ClientModuleIssoList
{
    /// <summary>
    /// Base for structure-list modules; a concrete class must provide ModuleGridType and
    /// getNewData, and may override coloring, fonts, OnRecordChanged and forceJoinRows.
    /// </summary>
    public abstract class ais7ClientModuleIssoListBase : aisClientInterfaceModule
    {
        /// <summary>
        /// Lays out the grid columns in Start and supplies the ID column name (CIssoField) and the
        /// SkipUpdate flag that UpdateData checks first.
        /// </summary>
        protected aisIssoListQueryGenerator queryGenerator = new aisIssoListQueryGenerator();
        protected Ais7UI.ClientInterface.ais7BarManager statusBar = null;
        /// <summary>
        /// issoListInfo shows the count caption; labelSumLength shows the length sum and stays
        /// hidden while getSumLength yields null or an empty string.
        /// </summary>
        protected BarStaticItem issoListInfo = null, labelSumLength = null;
        /// <summary>
        /// Recorded on every MouseDown; MouseMove starts a drag only once the pointer has moved
        /// away from this point by more than 2 pixels.
        /// </summary>
        protected Point mouseDownPoint = new Point();
        protected string getSumLength
        {
            get
            {
                // Returns null when there is no data source or the table has no IssoLength column,
                // which makes UpdateLabelCount hide the sum label.
                if (grid.DataSource == null || !(grid.DataSource as DataTable).Columns.Contains("IssoLength")) return null;
                GridView gv = grid.MainView as GridView;
                string result = "";
                double sumLength = 0;
                // Sums over the view's rows, so filtered-out rows are excluded, and DBNull lengths
                // count as 0; rows of 12.5, null and 7.25 give "Сумма длин ИССО - 19.75м".
                for (int i = 0; i < gv.RowCount; i++)
                    sumLength += gv.GetDataRow(i)["IssoLength"] == DBNull.Value ? 0
                    : Convert.ToDouble(gv.GetDataRow(i)["IssoLength"]);
                result = string.Format("Сумма длин ИССО - {0:f2}м", sumLength);

                sumLength = 0;
                // The selection sum is added only for a non-empty partial selection; with one of
                // those three rows selected (7.25) the text gains ", для выделенных ИССО - 7.25м",
                // while selecting all rows or none leaves only the total.
                if (gv.SelectedRowsCount != gv.RowCount && gv.SelectedRowsCount > 0)
                {
                    foreach (int i in gv.GetSelectedRows())
                        sumLength += gv.GetDataRow(i)["IssoLength"] == DBNull.Value ? 0
                            : Convert.ToDouble(gv.GetDataRow(i)["IssoLength"]);
                    result += string.Format(", для выделенных ИССО - {0:f2}м", sumLength);
                }
                return result;
            }
        }
        /// <summary>
        /// Code throughout casts MainView or Views[0] to GridView, so the main view must remain a
        /// GridView subclass.
        /// </summary>
        protected GridControl grid = new GridControl
        {
            MainView = new Ais7UI.aisGridView() // собственный вид, для большего функционала
        };
        protected ContextMenuStrip gridPopup = new ContextMenuStrip();
        /// <summary>
        /// Starts as min; Start replaces it from the module parameters and falls back to min when
        /// full mode's database objects are missing. Full adds the planning legend entries; joined
        /// turns on forceJoinRows.
        /// </summary>
        protected AisConfig.IssoListType issoListType = AisConfig.IssoListType.min;
        protected Panel mainP = new Panel { Dock = DockStyle.Fill, Padding = new Padding(4) };
        /// <summary>
        /// Nested sub-modules: they receive the focused structure ID through OnRecordChanged and
        /// are terminated together with this module.
        /// </summary>
        protected AisIssoManagementUI.aisIssoUISubModules modules = new AisIssoManagementUI.aisIssoUISubModules();
        /// <summary>
        /// Builds a fresh legend on each read: row colors for each technical-state value, the
        /// italic, strikeout and underline font meanings, two meta labels and, in full mode only,
        /// the planning colors and work types.
        /// </summary>
        public override aisLegend Legend
        {
            get
            {
                aisLegend result = new aisLegend();
                result.AddLegendItem(AisIssoManagementUI.extensions.GetColor(aisIssoManagement.GetIssoColor(ais7EnumS_OTC_EXP.notfilled)),
                    "Техническое состояние ИССО (строка целиком)",
                    "Состояние сооружения не ниже удовлетворительного");
                result.AddLegendItem(AisIssoManagementUI.extensions.GetColor(aisIssoManagement.GetIssoColor(ais7EnumS_OTC_EXP.bs)),
                    "Техническое состояние ИССО (строка целиком)",
                    "Сооружение в неудовлетворительном состоянии");
                result.AddLegendItem(AisIssoManagementUI.extensions.GetColor(aisIssoManagement.GetIssoColor(ais7EnumS_OTC_EXP.bes)),
                    "Техническое состояние ИССО (строка целиком)",
                    "Сооружение в предаварийном состоянии");
                result.AddLegendItem(AisIssoManagementUI.extensions.GetColor(aisIssoManagement.GetIssoColor(ais7EnumS_OTC_EXP.awful)),
                    "Техническое состояние ИССО (строка целиком)",
                    "Сооружение в аварийном состоянии");
                result.AddLegendItem(AisIssoManagementUI.extensions.GetColor(aisIssoManagement.GetIssoColor(ais7EnumS_OTC_EXP.none)),
                    "Техническое состояние ИССО (строка целиком)",
                    "Оценка состояния сооружения еще не проводилась");
                result.AddLegendItem(FontStyle.Italic,
                    "Техническое состояние ИССО (строка целиком)",
                    "Указанная оценка состояния сооружения утратила актуальность");
                result.AddLegendItem("Мета", "ОБ - На данный момент имеются контракты (договора) по обследованию ИССО");
                result.AddLegendItem("Мета", "ГО - Имеются гарантийные обязательства по контрактам (договорам) по обследованию ИССО");
                if (issoListType == AisConfig.IssoListType.full)
                {
                    System.Reflection.MethodInfo mInfo = null;
                    // The planning colors come by reflection from the planning module's
                    // GetFontColor(int), and only when that module type is loaded; otherwise mInfo
                    // stays null and the whole planning section is skipped.
                    if (aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.planing, false))
                        mInfo = aisAppCoordinator.GetType("Ais7ClientModulePlaning.ais7PlanningColor").GetMethod("GetFontColor", new Type[] { typeof(int) });
                    if (mInfo != null)
                    {
                        // Arguments 0 to 3 select the colors for the four plan states named in
                        // these captions.
                        result.AddLegendItem((System.Drawing.Color)mInfo.Invoke(null, new object[] { 0 }), "Планирование программ (колонка \"Запланированные работы\")", "Работы в плане, не приняты");
                        result.AddLegendItem((System.Drawing.Color)mInfo.Invoke(null, new object[] { 1 }), "Планирование программ (колонка \"Запланированные работы\")", "Работы в плане, приняты");
                        result.AddLegendItem((System.Drawing.Color)mInfo.Invoke(null, new object[] { 2 }), "Планирование программ (колонка \"Запланированные работы\")", "Работы в плане, утверждены");
                        result.AddLegendItem((System.Drawing.Color)mInfo.Invoke(null, new object[] { 3 }), "Планирование программ (колонка \"Запланированные работы\")", "Работы в плане, выполнены");
                        // One legend line per aisRemType value, combining its Category attribute
                        // with its description.
                        foreach (aisRemType rt in Enum.GetValues(typeof(aisRemType)))
                            result.AddLegendItem("Планирование программ - виды работ", String.Format("{0} - {1}",
                                aisEnum.GetEnumAttibute(rt, typeof(aisRemCategory), "Category"),
                                aisEnum.GetEnumDescription(rt)));
                    }
                }
                result.AddLegendItem(FontStyle.Strikeout, "Прочие характеристики ИССО (строка целиком)", "Сооружение выведено из эксплуатации");
                result.AddLegendItem(FontStyle.Underline, "Прочие характеристики ИССО (строка целиком)", "Перспективные сооружения");
                return result; ;
            }
        }
        /// <summary>
        /// Passed to queryGenerator.PrepareGrid to choose which columns the grid gets.
        /// </summary>
        public abstract ais7QgFieldDescription.GridType ModuleGridType { get; }

        public override void SendMessage(int MessageId, object MessageData)
        {
            base.SendMessage(MessageId, MessageData);
            // Message 1100 reloads the list after the base class has handled the message.
            if (MessageId == 1100)
                UpdateData();
        }

        public override bool Start(aisModuleParams mParams)
        {
            checkIfAisIssoOnly();
            int sysParamValue = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<int>(string.Format("select value from sys_param where id = {0}", 10));
            if (sysParamValue == 1 && aisInternet.GetNistTime() > new DateTime(2021, 9, 1))
                aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL(string.Format("update sys_param set value = 2 where id = {0}", 10));
            // issoListType is read after base.Start and must be final before PrepareGrid below,
            // because it decides the columns and the legend.
            base.Start(mParams);
            if (mParams[aisModuleParamKey.issoListType] != null)
                issoListType = (AisConfig.IssoListType)mParams[aisModuleParamKey.issoListType].Value;
            // Full mode needs both the IssoLength and IssoPlanInfo database objects; object_id
            // gives NULL for a missing one and NULL plus a number stays NULL, so a single missing
            // object returns DBNull and downgrades the list to min.
            if (issoListType == AisConfig.IssoListType.full &&
                aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar("select cast(object_id('IssoLength') as bigint) + cast(object_id('IssoPlanInfo') as bigint)") == DBNull.Value)
                issoListType = AisConfig.IssoListType.min;

            // The status items are created before any grid handler can call UpdateLabelCount; the
            // sum label starts hidden until a sum is computed.
            statusBar = new Ais7UI.ClientInterface.ais7BarManager(ModuleForm, new Ais7UI.ClientInterface.ais7BarManagerItem[1]);
            issoListInfo = statusBar.AddStaticItem("Oopps..", Ais7UI.ClientInterface.ais7BarManagerItem.end);
            labelSumLength = statusBar.AddStaticItem("NULL", Ais7UI.ClientInterface.ais7BarManagerItem.end);
            labelSumLength.Visibility = BarItemVisibility.Never;

            // Попап-меню для кнопок
            gridPopup.Items.Add("Открыть сооружение").Click += delegate (Object sender, EventArgs e) { OpenIsso(); };
            ToolStripItem tMenuItem = gridPopup.Items.Add("Информация о сооружении");
            tMenuItem.Image = global::Ais7ClientModuleIssoList.Properties.Resources.info;
            tMenuItem.Click += delegate (Object sender, EventArgs e)
            {
                // Uses the focused row only; the dialog is not opened when the focus yields no
                // structure ID.
                int[] intList = GetSelectedList(grid, aisGetIssoListType.focused); if (intList.Length == 0) return;
                Ais7IssoInfoView.ais7IssoInfoView ifsoInfoView = new Ais7IssoInfoView.ais7IssoInfoView(this, intList[0]);
                ifsoInfoView.ShowDialog(aisUICoordinator.Instance.ApplicationForm);
            };
            gridPopup.Items.Add(new ToolStripSeparator());

            grid.Dock = DockStyle.Fill;
            ModuleForm.Controls.Add(mainP);
            mainP.Controls.Add(grid);
            // событие нажатия на кнопку мыши в таблице сооружений для вывода попапа
            grid.MouseDown += new MouseEventHandler(delegate (object sender, MouseEventArgs e)
            {
                mouseDownPoint = e.Location;
                // The popup opens only for a right-click over a data row; clicks on headers or
                // empty space show nothing.
                GridHitInfo hitInfo = (grid.Views[0] as GridView).CalcHitInfo(e.Location);
                if (e.Button == System.Windows.Forms.MouseButtons.Right && hitInfo != null &&
                    hitInfo.InRow && gridPopup.Items.Count > 0)
                    gridPopup.Show(grid, e.Location);
            });

            // Creates the columns for this grid type and list type; the view settings and handlers
            // below are applied after it.
            queryGenerator.PrepareGrid(grid, ModuleGridType, issoListType);
            // Настройка таблицы
            (grid.Views.Cast<GridView>()).First().OptionsSelection.MultiSelect = true;
            (grid.Views.Cast<GridView>()).First().OptionsView.ShowGroupPanel = false;
            (grid.Views.Cast<GridView>()).First().RowCellClick += new DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler(ais7ClientModuleIssoList_RowCellClick);
            (grid.Views.Cast<GridView>()).First().KeyPress += new KeyPressEventHandler(delegate (Object sender, KeyPressEventArgs e)
            {
                // Enter pressed while the grid has focus is turned into a synthetic left
                // double-click, so it opens the structure exactly as a mouse double-click does.
                if (e.KeyChar == '\r' && grid.Focused) ais7ClientModuleIssoList_RowCellClick(sender,
                    new RowCellClickEventArgs(new DevExpress.Utils.DXMouseEventArgs(MouseButtons.Left, 2, 0, 0, 0), -1, null));
            });

            (grid.Views.Cast<GridView>()).First().FocusedRowChanged += new FocusedRowChangedEventHandler(ais7ClientModuleIssoList_FocusedRowChanged);
            (grid.Views.Cast<GridView>()).First().SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(delegate (object sender,
                DevExpress.Data.SelectionChangedEventArgs e)
            {
                // Подсчиитываем общее кол-во ИССО
                UpdateLabelCount();
            });
            // событие отрисовки ячейки таблицы
            (grid.Views.Cast<GridView>()).First().CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(delegate (Object sender, CustomColumnDisplayTextEventArgs e)
            {
                // Only columns tagged with a field description are reformatted, and negative
                // list-source indexes are skipped. The raw cell value is passed when the table has
                // the column; otherwise the current display text is passed.
                if (e.Column.Tag is ais7QgFieldDescription && e.ListSourceRowIndex >= 0)
                {
                    DataRow aRow = (((grid.Views[0] as GridView).DataSource as DataView)[e.ListSourceRowIndex].Row);
                    e.DisplayText = (e.Column.Tag as ais7QgFieldDescription).GetDisplayText((grid.Views[0] as GridView).GetRowHandle(e.ListSourceRowIndex),
                        aRow, queryGenerator.CIssoField, aRow.Table.Columns[e.Column.FieldName] != null ? aRow[e.Column.FieldName] : e.DisplayText);
                }
            });
            // Событие отрисовки ячейки - для перекрашивания
            (grid.Views.Cast<GridView>()).First().CustomDrawCell += (object sender, RowCellCustomDrawEventArgs e) =>
            {
                // Recolors every drawn cell from its row; a null color or font leaves the default
                // appearance, and derived classes change this through getIssoColor and
                // getIssoFont.
                System.Data.DataRow iRow = ((grid.Views[0] as GridView).GetRow(e.RowHandle) as System.Data.DataRowView).Row;
                Color? iColor = getIssoColor(iRow);
                Font iFont = getIssoFont(iRow, e.Appearance.Font);
                if (iColor != null) e.Appearance.ForeColor = (Color)iColor;
                if (iFont != null) e.Appearance.Font = iFont;
            };
            (grid.Views.Cast<GridView>()).First().ColumnFilterChanged += (object sender, EventArgs e) => UpdateLabelCount();

            // Adds a separator only if the menu does not already end with one, which avoids two
            // separators in a row before the selection commands.
            if (gridPopup.Items.Count > 0 && !(gridPopup.Items[gridPopup.Items.Count - 1] is ToolStripSeparator))
                gridPopup.Items.Add(new ToolStripSeparator());

            gridPopup.Items.Add("Выделить все сооружения", global::Ais7ClientModuleIssoList.Properties.Resources.selectionAll).Click +=
                delegate (Object sender, EventArgs e) { (grid.MainView as GridView).SelectAll(); };

            // Each data-table row index is converted to a handle and its selection flipped.
            gridPopup.Items.Add("Инвертировать выделение", global::Ais7ClientModuleIssoList.Properties.Resources.selectionInvert).Click += delegate (Object sender, EventArgs e)
            {
                // Перебираем все записи, каждую инвертируем
                for (int i = 0; i < (grid.DataSource as DataTable).Rows.Count; i++)
                    (grid.MainView as GridView).InvertRowSelection((grid.MainView as GridView).GetRowHandle(i));
                // When inversion leaves nothing selected, the focused row is selected so the
                // selection never ends up empty.
                if ((grid.MainView as GridView).GetSelectedRows().Length == 0)
                    (grid.MainView as GridView).SelectRow((grid.MainView as GridView).FocusedRowHandle);
            };

            // Реализация технологии Drug and Drop
            grid.MouseMove += delegate (object sender, MouseEventArgs e)
            {
                // Проверяем а попадает ли наша мышь на гридовский столбец
                GridHitInfo hitInfo = (grid.ViewCollection[0] as GridView).CalcHitInfo(new Point(e.X, e.Y));
                // Dragging needs the left button, the pointer over a row and a move of more than 2
                // pixels: a press at (10,10) and a move to (12,11) gives 2+1=3 and starts the
                // drag. The payload carries this module's type and the selected IDs.
                if (hitInfo.InRow && e.Button == MouseButtons.Left && (Math.Abs(mouseDownPoint.X - e.X) + Math.Abs(mouseDownPoint.Y - e.Y)) > 2)
                    grid.DoDragDrop(new Ais7Utils.ais7DragDrop(GetType(), GetSelectedList(grid, aisGetIssoListType.fromSelection)), DragDropEffects.Copy);
            };

            (grid.DefaultView as GridView).KeyUp += delegate (object sender, KeyEventArgs e)
            {
                // вырезка и вставка в таблице
                if (e.Modifiers == System.Windows.Forms.Keys.Control && e.KeyCode == System.Windows.Forms.Keys.C)
                    ais7ClientModuleTable.IssoListClipboard = GetSelectedList(grid, aisGetIssoListType.fromSelection);
            };
            return true;
        }

        public override bool Equals(aisModuleParams mParams)
        {
            // Reports a match whatever parameters are passed.
            return true;
        }
        /// <summary>
        /// Returns null when the C_OTC_EXP column is absent or DBNull; the value is unboxed as
        /// short, so the column must hold a short.
        /// </summary>
        protected virtual Color? getIssoColor(System.Data.DataRow issoRow)
        {
            if (issoRow.Table.Columns["C_OTC_EXP"] != null && issoRow["C_OTC_EXP"] != DBNull.Value)
                return AisIssoManagementUI.extensions.GetColor(aisIssoManagement.GetIssoColor((ais7EnumS_OTC_EXP)((short)issoRow["C_OTC_EXP"])));
            else return null;
        }

        /// <summary>
        /// Builds a new font from the base font with a style derived from the state and in_use, a
        /// DBNull in_use being passed as null. A table that has C_OTC_EXP must therefore also have
        /// an in_use column.
        /// </summary>
        protected virtual Font getIssoFont(DataRow issoRow, Font cFont)
        {
            if (issoRow.Table.Columns["C_OTC_EXP"] != null && issoRow["C_OTC_EXP"] != DBNull.Value)
                return new Font(cFont, (FontStyle)aisIssoManagement.GetIssoFontStyle((ais7EnumS_OTC_EXP)((short)issoRow["C_OTC_EXP"]),
                    issoRow["in_use"] != DBNull.Value ? (bool?)issoRow["in_use"] : null, true));
            else return null;
        }

        // вернуть идентификаторы сооружений заданной области из списка 
        // режим выделения звисит от getType
        protected string CIssoFiledName { get => queryGenerator.CIssoField; }
        /// <summary>
        /// Collects row handles by mode and maps each handle to the integer ID in the CIssoField
        /// column. Handles with no data row, such as the focused handle of an empty grid, are
        /// skipped, so the result can be empty.
        /// </summary>
        protected int[] GetSelectedList(GridControl grid, aisGetIssoListType getType = aisGetIssoListType.fromSelection)
        {
            int[] rows = null;
            switch (getType)
            {
                case aisGetIssoListType.fromSelection: rows = (grid.Views[0] as GridView).GetSelectedRows(); break;
                case aisGetIssoListType.focused: rows = new int[] { (grid.Views[0] as GridView).FocusedRowHandle }; break;
                // Full mode takes every row of the view in display order, so rows hidden by a
                // filter are left out.
                case aisGetIssoListType.full:
                    List<int> rList = new List<int>();
                    for (int i = 0; i < (grid.Views[0] as GridView).RowCount; i++)
                        rList.Add((grid.Views[0] as GridView).GetRowHandle(i));
                    rows = rList.ToArray();
                    break;
            }

            List<int> intList = new List<int>();
            foreach (int i in rows) if ((grid.Views[0] as GridView).GetRow(i) != null)
                    intList.Add((int)((grid.Views[0] as GridView).GetRow(i) as DataRowView).Row[CIssoFiledName]);
            return intList.ToArray();
        }

        protected void OpenIsso()
        {
            // 0 from FirstOrDefault means nothing is focused, and nothing is opened.
            int issoID = GetSelectedList(grid, aisGetIssoListType.focused).FirstOrDefault(); if (issoID == 0) return;
            aisAppCoordinator.Instance.GetModule<AisClientModuleIssoView.aisClientModuleIssoView>(new aisModuleParams(new aisModuleParam[] {
                            new aisModuleParam(aisModuleParamKey.aisIssoID, issoID)
                        }), false, false
            );
        }
        /// <summary>
        /// Refreshes the count caption and the length label. With 120 rows, a filter showing 30 and
        /// 5 selected, the caption reads "Всего сооружений в списке - 120, показано 30, выделено -
        /// 5". Any exception hides both items instead of propagating.
        /// </summary>
        protected virtual void UpdateLabelCount()
        {
            try
            {
                GridView gv = grid.Views.OfType<GridView>().First();

                // The "показано N" part appears only while a column filter is active.
                string filterCountString = gv.ActiveFilter.IsEmpty ? "" : ", показано " + gv.RowCount.ToString();
                issoListInfo.Visibility = BarItemVisibility.Always;
                issoListInfo.Caption = grid.DataSource == null ? "" :
                    string.Format("Всего сооружений в списке - {0}{2}, выделено - {1}",
                        (grid.DataSource as DataTable).Rows.Count, (grid.Views[0] as GridView).SelectedRowsCount, filterCountString);
                string sumLength = getSumLength; // здесь может быть nullptr

                if (labelSumLength != null)
                {
                    labelSumLength.Caption = string.IsNullOrEmpty(sumLength) ? "" : sumLength;
                    labelSumLength.Visibility = string.IsNullOrEmpty(sumLength) ? BarItemVisibility.Never : BarItemVisibility.Always;
                }
            }
            catch
            {
                if (issoListInfo != null) issoListInfo.Visibility = BarItemVisibility.Never;
                if (labelSumLength != null) labelSumLength.Visibility = BarItemVisibility.Never;
            }
        }
        // ########################
        // Методы для взаимодействия
        // ########################

        public override int[] IssoList(AisModuleCore.aisGetIssoListType getType)
        {
            return GetSelectedList(grid, getType);
        }

        public override int FocusedIsso()
        {
            // Returns 0 when no structure is focused.
            return GetSelectedList(grid, aisGetIssoListType.focused).FirstOrDefault();
        }

        public override void Terminate()
        {
            // Nested sub-modules are closed before the base module shuts down.
            modules.Terminate(); // Закрываем все вложенные модули
            base.Terminate();
        }
        protected void ais7ClientModuleIssoList_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // Получаем список выделенных сооружений в списке. Если в списке есть хотя бы одно сооружение - вызываем события 
            int[] issoList = GetSelectedList(grid, aisGetIssoListType.focused);
            // Sub-modules are notified only when the new focused row yields a structure ID.
            if (issoList.Length != 0)
            {
                aisModuleParams mParams = new aisModuleParams(
                    new aisModuleParam[] { new aisModuleParam(aisModuleParamKey.aisIssoID, issoList[0]) });
                OnRecordChanged(mParams);
            }
        }
        protected virtual void OnRecordChanged(aisModuleParams mParams)
        {
            // By default it only passes the structure ID on to the nested sub-modules; overrides
            // can add their own handling.
            modules.updateIsso((int)mParams[aisModuleParamKey.aisIssoID].Value);
        }

        protected void ais7ClientModuleIssoList_RowCellClick(object sender, DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs e)
        {
            // 2 клика по ячейке таблице показывает паспорт сооружения
            if (e.Clicks == 2 && e.Button == MouseButtons.Left) OpenIsso();
        }
        /// <summary>
        /// Возвращает DataTable с данными, их модуль обновляет UpdateData()
        /// </summary>
        protected abstract DataTable getNewData { get; }
        /// <summary>
        /// In joined mode UpdateData passes the rows through aisIssoListProcessing.Join; derived
        /// classes can force or disable this.
        /// </summary>
        protected virtual bool forceJoinRows { get => (issoListType == AisConfig.IssoListType.joined); }

        public virtual void UpdateData()
        {
            // Returns without touching the grid while the query generator asks to skip updates.
            if (queryGenerator.SkipUpdate) return;
            // A progress panel is shown while loading; any exception is logged and swallowed, and
            // a failure in getNewData or Join leaves the previous data in the grid.
            using (aisProgressPanel.StartWait(null))
            {
                try
                {
                    DataTable cTable = getNewData;
                    if (forceJoinRows)
                    {
                        List<string> nouUnsetList = new List<string>();
                        cTable = Ais7IssoList.aisIssoListProcessing.Join(cTable, out nouUnsetList);
                    }
                    // Painting is suspended during the swap, and EndUpdate in finally resumes it
                    // even when restoring focus or selection throws.
                    grid.BeginUpdate();
                    try
                    {
                    GridView gv = grid.MainView as GridView;
                    int tri = gv.TopRowIndex;

                    // IDs are captured before DataSource is replaced, because the old handles are
                    // meaningless for the new table. Negative handles become -1 and are skipped
                    // later.
                    int[] selectedIssoList = gv.GetSelectedRows().ToList().ConvertAll(h => h < 0 ? -1 : (int)(gv.GetRow(h) as DataRowView).Row[CIssoFiledName]).ToArray();
                    int focusedIssoID = gv.FocusedRowHandle < 0 ? -1 : (int)(gv.GetRow(gv.FocusedRowHandle) as DataRowView)[CIssoFiledName];
                    grid.DataSource = cTable; // грид естественно быстрее обновит таблицу, чем идет этот код
                    // Focus and selection are found again by ID with DataTable.Select. If IDs 5
                    // and 9 were selected and the new data lacks 9, only 5 is reselected, and a
                    // missing focused ID leaves focus where the grid puts it.
                    DataRow focusedIssoRow = focusedIssoID == -1 ? null : cTable.Select(string.Format("{0} = {1}", CIssoFiledName, focusedIssoID)).FirstOrDefault();
                    if (focusedIssoRow != null) gv.FocusedRowHandle = gv.GetRowHandle(cTable.Rows.IndexOf(focusedIssoRow));
                    gv.ClearSelection();
                    foreach (int i in selectedIssoList)
                    {
                        DataRow issoRow = i == -1 ? null : cTable.Select(string.Format("{0} = {1}", CIssoFiledName, i)).FirstOrDefault();
                        if (issoRow != null)
                            gv.SelectRow(gv.GetRowHandle(cTable.Rows.IndexOf(issoRow)));
                    }
                    // The scroll position is restored by its top row index, not by ID, so it can
                    // point at different structures after rows change.
                    gv.TopRowIndex = tri;
                    }
                    finally
                    {
                        grid.EndUpdate();
                    }

                    // Counts and sums are recomputed for the new data and the restored selection.
                    UpdateLabelCount();

                    // Column widths are recalculated only when some visible column past the first
                    // two is narrower than 21 pixels.
                    if ((grid.Views.OfType<GridView>()).First().Columns.Count(i => i.VisibleIndex > 1 && i.VisibleWidth < 21) > 0) // только если скрыта колонка ХХ
                        Ais7UI.ClientInterface.ais7ClientInterfaceControls.UpdateColumnsWidth(grid);
                }
                catch (Exception e)
                {
                    AisLog.aisLogger.Write(e);
                }
            };
        }
    }
}
