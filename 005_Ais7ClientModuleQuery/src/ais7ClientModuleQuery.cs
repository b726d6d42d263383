/*
 * Hosts the query subsystem as a client module. Init only places launch buttons on the application
 * ribbon, while Start builds the whole window: a tab control with a designer page (tables tree,
 * fields tree, the qManager designer) and a result page with a grid, plus ribbon groups and a
 * status bar. Double-clicking a field adds an item to both the manager model and its designer
 * view. The query runs lazily when the result tab is entered or the SQL toggle is pressed, and
 * resultIsActual records whether the grid still matches the designer. ExecuteSQL turns the
 * database reply into resultTable and maps columns to drivers that later format their cells.
 * IssoList and FocusedIsso read ids from the result column named by qManager.cIssoAliace and feed
 * them to the work list, map, plan, photo, document and note buttons.
 */
using System;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

using AisModuleCore;
using AisModuleCoreUI;
using AisLog;
using AisIssoManagementUI;
using AisIssoManagementUI.IssoTree;
using AisQueryCore;
using AisClientModules;
using AisDatabaseCore;
using AisDatabaseCore.Drivers;
using AisDatabaseCore.dbObjects;
using AisIssoCore.IssoTree;
using AisSysUtils;
using Ais7ClientModuleIssoList;
using Ais7ClientModuleFoto;
using AisClientModuleIssoView;

using Ais7UI;
using Ais7UI.ClientInterface;
using Ais7Utils;
using System.ComponentModel;

namespace Ais7ClientModuleQuery
{
    /// <summary>
    /// Запросная подсистема АИС7
    /// </summary>
    public class ais7ClientModuleQuery : aisClientInterfaceModule
    {
        #region Листинг
        /// <summary>
        /// Caption shown while the query has no file; projectFileName treats a label showing
        /// exactly this text as "no file yet", so Save falls through to Save As.
        /// </summary>
        private const string emptyProjectFileName = "[проект не сохранен]";            // имя проекта при создании нового

        /// <summary>
        /// Query model shared with qManager, which receives it in Start; it generates the SQL,
        /// keeps QueryItems in designer order and reads and writes query files.
        /// </summary>
        protected aisQueryManager manager = new aisQueryManager();
        /// <summary>
        /// Designer control built over manager in Start; its Nodes count decides whether Save,
        /// Clear, Delete parameter and Run are enabled.
        /// </summary>
        private aisQueryManagerUI qManager = null;                        // конструктор запроса
        private XtraTabControl tabControl = null;
        private XtraTabPage pageMain = null;                              // основная вкладка
        private XtraTabPage pageResult = null;                            // вкладка результатов запроса
        /// <summary>
        /// Table bound to the result grid, rebuilt by every ExecuteSQL with one column per query
        /// item whose option is not OptionHide, in the same order as the grid columns.
        /// </summary>
        private DataTable resultTable = null;                             // набор данных
        /// <summary>
        /// Cleared by qManager.QueryChanged and set from ExecuteSQL's return value; entering the
        /// result tab while it is false reruns the query, and the work-list send handlers do
        /// nothing while it is false.
        /// </summary>
        private bool resultIsActual = false;                              // флаг актуальности результата запроса
        private RibbonPageGroup pageGroupResult = null;                   // группа кнопок запроса
        private string pgrText = "Результаты запроса";                    // надпись на группе кнопок запроса

#pragma warning disable IDE1006 // Стили наименований
        /// <summary>
        /// Cache behind importModules, filled on first access and then kept, so later reads return
        /// the same importModuleInfo objects whose Button fields Start assigns.
        /// </summary>
        private List<importModuleInfo> imi = null;

        /// <summary>
        /// Static, so one value is shared by every instance of the module; Start assigns it, so it
        /// holds the tables tree of the most recently started instance.
        /// </summary>
        internal TreeList TablesTreeList;                                 // дерево таблиц
        /// <summary>
        /// Fields of the table focused in TablesTreeList, refilled by trList_AfterFocusNode; each
        /// node's value 0 is an aisIssoTreeColumn read by the style, draw and double-click
        /// handlers.
        /// </summary>
        private TreeList columns;                                         // панель с колонками

        private BarEditItem cbTextType;                                   // список способов выводы текста
        internal BarButtonItem bCopyToClpb;                               // кнопка копирования результата а буфер обмена
        internal BarButtonItem bDelete;                                   // кнопка удаления строк из результирующего набора
        private BarButtonItem bDeleteRow;                                 // кнопка удаления строки из запроса
        private BarButtonItem bClear;                                     // кнопка очистки поля запроса
        private BarButtonItem bSQL;                                       // кнопка выполнения SQL запроса
        private BarButtonItem bSave;                                      // кнопка сохранения запроса
        /// <summary>
        /// Second Save entry placed in the Save drop-down next to Save As; it shares
        /// bSave_ItemClick with the main button.
        /// </summary>
        private BarButtonItem bSaveMenuItem;
        private BarButtonItem bSaveAs;                                    // кнопка сохранения запроса под новым именем
        private BarButtonItem bOpen;                                      // кнопка открытия существующего запроса
        private BarCheckItem bDistinct;                                   // использовать ли уникальные значения
        /// <summary>
        /// Plugin check button; while it is checked, ExecuteSQL passes the raw reply through the
        /// plugin's Join before building resultTable.
        /// </summary>
        private BarCheckItem bJoinRows;                                   // использовать объединение записей по Щифр + Изд. + Уч
        internal BarButtonItem bToTable;                                  // кнопка отправки ИССО в рабочий список
        /// <summary>
        /// Last id pushed to modules.updateIsso; FocusedRowChanged compares against it so
        /// sub-modules are updated only when the focused id actually changes, and the starting -1
        /// differs from any id FocusedIsso can return.
        /// </summary>
        internal int lastIsso = -1;

        internal BarButtonItem bToPlan;                                   // кнопка открытия ИССО в модуле планирования
        internal BarButtonItem bIssoImport;                               // кнопка импорта ИССО
        internal BarButtonItem bGeo;                                      // кнопка поиска ИССО на карте
        internal BarButtonItem bFoto;                                     // кнопка открытия галереи
        internal BarButtonItem bSxema;                                    // кнопка открытия схем
        internal BarButtonItem bDocs;                                     // кнопка открытия списка документов
        internal BarButtonItem bNotes;                                    // кнопка открытия записок
        private BarButtonItem bChart;
        /// <summary>
        /// Sub-module host that opens photo, scheme, document and note windows for an id and
        /// follows the focused id; it is terminated when the form closes.
        /// </summary>
        protected aisIssoUISubModules modules = new aisIssoUISubModules();
        private ais7BarManager statusBar = null;

        private BarStaticItem labelCount = null;     // колличество записей результата
        private BarStaticItem labelFileName = null;  // имя проекта

        private GridControl resultGrid = null;
        /// <summary>
        /// Raw reply from the last database call; ExecuteSQL reuses it when no rebuild is forced
        /// and the designer is unmodified, for example when only the join check changes.
        /// </summary>
        private DataTable sourceData = null;
        /// <summary>
        /// Maps a result column index (its position among non-OptionHide items) to the driver that
        /// converts its raw values for display; cleared and refilled on every ExecuteSQL.
        /// </summary>
        private Dictionary<int, ais7DataColumnDriver> drivers = new Dictionary<int, ais7DataColumnDriver>();

        #endregion
#pragma warning restore IDE1006 // Стили наименований
        /// <summary>
        /// Порядок запуска модуля
        /// </summary>
        public override aisStartOrder StartOrder() => aisStartOrder.eAfterIssoList;

        /// <summary>
        /// Instances started with parameters get a numbered caption from MParams[0].Value;
        /// otherwise the plain description is used.
        /// </summary>
        public override string ModuleName => MParams.Count > 0 
            ? "Запросная подсистема #" + MParams[0].Value 
            : ModuleDescription;

        public override string ModuleDescription => "Запросная подсистема";

        /// <summary>
        /// Инициализация модуля
        /// </summary>
        public override aisModuleInitResult Init()
        {
            // The shared main ribbon group is created by whichever module initialises first;
            // looking it up by name keeps a second module from adding a duplicate group.
            if (aisUICoordinator.Instance.ApplicationRibbon.Pages[0].Groups["mainPageGroup"] == null)
            {
                RibbonPageGroup ribbonPageGroup1 = new RibbonPageGroup();
                ribbonPageGroup1.Text = "";
                ribbonPageGroup1.Name = "mainPageGroup";
                ribbonPageGroup1.Text = "Основные подсистемы";
                ribbonPageGroup1.ShowCaptionButton = false;
                aisUICoordinator.Instance.ApplicationRibbon.Pages[0].Groups.Add(ribbonPageGroup1);
            }

            // Large launch button for the main page group; the small toolbar button below makes
            // the same request.
            BarButtonItem bCalc = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton(
                ModuleName,
                null,
                null,
                Ais7ClientModuleQuery.Properties.Resources.queryImage
            );
            aisUICoordinator.Instance.ApplicationRibbon
                .Pages[0].Groups["mainPageGroup"].ItemLinks.Add(bCalc);

            BarButtonItem bqImage = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton(
                null,
                ModuleName,
                Ais7ClientModuleQuery.Properties.Resources.queryImage_small,
                null);
            aisUICoordinator.Instance.ApplicationRibbon.Toolbar.ItemLinks.Add(bqImage);

            bCalc.ItemClick += (sender, e) => {
                // Both buttons make the same request, passing a client-name parameter taken from
                // GetModuleId; ModuleName later shows MParams[0].Value when parameters are
                // present.
                aisAppCoordinator.Instance.GetModule<ais7ClientModuleQuery>(new aisModuleParams(
                    new aisModuleParam(aisModuleParamKey.eClientName, aisAppCoordinator.Instance.GetModuleId)
                ), false);
            };

            bqImage.ItemClick += (sender, e) => {
                aisAppCoordinator.Instance.GetModule<ais7ClientModuleQuery>(new aisModuleParams(
                    new aisModuleParam(aisModuleParamKey.eClientName, aisAppCoordinator.Instance.GetModuleId)
                ), false);
            };

            return aisModuleInitResult.eModuleInitSucces;
        }

        /// <summary>
        /// Current file path, or null while the label does not exist yet or still shows
        /// emptyProjectFileName; the label caption is the only place the path is kept.
        /// </summary>
        private string projectFileName {
            get {
                return labelFileName != null
                    ? (labelFileName.Caption == emptyProjectFileName ? null : labelFileName.Caption)
                    : null;
            }
        }
        /// <summary>
        /// Обновление состояний кнопок
        /// </summary>
        private void UpdateResultButtons()
        {
            // Result actions need rows and the result tab: copy and delete share one flag, and the
            // id-based buttons additionally require the id column in the query.
            bool eRowsExists = resultTable != null && resultTable.Rows.Count > 0;
            bDelete.Enabled = bCopyToClpb.Enabled = tabControl.SelectedTabPage == pageResult & eRowsExists;

            // Counts numeric result columns; charting needs rows, more than one column and at
            // least one numeric column, so a name column plus a Double column enables it while two
            // string columns do not.
            int nCount = 0;
            if (resultTable != null)
                foreach (DataColumn dc in resultTable.Columns)
                    if (IsNumeric(dc))
                        nCount++;

            // resultTable is not null here, because bDelete.Enabled is true only when rows exist.
            bChart.Enabled = bDelete.Enabled && resultTable.Columns.Count > 1 && nCount > 0;
            // Optional buttons are null when their module or plugin is absent, hence the checks;
            // all of them follow the copy button combined with cIssoInQuery.
            if (bToTable != null) bToTable.Enabled = bCopyToClpb.Enabled && cIssoInQuery;
            if (bJoinRows != null) bJoinRows.Enabled = bCopyToClpb.Enabled && cIssoInQuery;
            if (bToPlan != null) bToPlan.Enabled = bCopyToClpb.Enabled && cIssoInQuery;
            if (bGeo != null) bGeo.Enabled = bCopyToClpb.Enabled && cIssoInQuery;
            if (bFoto != null) bFoto.Enabled = bCopyToClpb.Enabled && cIssoInQuery;
            if (bSxema != null) bSxema.Enabled = bCopyToClpb.Enabled && cIssoInQuery;
            if (bDocs != null) bDocs.Enabled = bCopyToClpb.Enabled && cIssoInQuery;
            if (bNotes != null) bNotes.Enabled = bCopyToClpb.Enabled && cIssoInQuery;
            // Opening, saving, clearing and deleting parameters are available only on the designer
            // page, while Run is available on either page as long as the designer has rows.
            bOpen.Enabled = tabControl.SelectedTabPage != pageResult;

            bSave.Enabled = qManager != null && qManager.Nodes.Count > 0 && tabControl.SelectedTabPage != pageResult;
            bClear.Enabled = qManager != null && qManager.Nodes.Count > 0 && tabControl.SelectedTabPage != pageResult;
            bDeleteRow.Enabled = qManager != null && qManager.Nodes.Count > 0 && tabControl.SelectedTabPage != pageResult;
            bSQL.Enabled = qManager != null && qManager.Nodes.Count > 0;
            bDistinct.Enabled = bSQL.Enabled && tabControl.SelectedTabPage != pageResult;

            UpdateLabelCount();
        }

        // определение, является ли колонка таблицы числовой
        internal static bool IsNumeric(DataColumn column)
            => new Type[] 
            {
                typeof(Byte),
                typeof(Decimal),
                typeof(Double),
                typeof(Int16),
                typeof(Int32),
                typeof(Int64),
                typeof(SByte),
                typeof(Single),
                typeof(UInt16),
                typeof(UInt32),
                typeof(UInt64)
            }.Contains(column.DataType);


        /// <summary>
        /// Объекты для загрузки/выгрузки ИССО
        /// </summary>
        private importModuleInfo[] importModules {
            get {
                // Built once: the none entry first, then the work list, the ISSO list and two
                // planning sources; both planning entries target ePlan and differ only in the
                // ePlanUseControlDate parameter.
                if (imi == null)
                {
                    imi = new List<importModuleInfo>(new importModuleInfo[] {
                     new importModuleInfoNone() ,
                     new importModuleInfo()
                    {
                        Caption = "С рабочего списка",
                        Hint = "Выполнить импорт ИССО с рабочего списка",
                        ModuleClassName = aisModuleEnum.eTable,
                        Glyph = Ais7ClientModuleQuery.Properties.Resources.fromTable,
                        LargeGlyph =Ais7ClientModuleQuery.Properties.Resources.fromTableBig
                    },
                    new importModuleInfo()
                    {
                        Caption = "Со списка ИССО",
                        Hint = "Выполнить импорт ИССО со списка ИССО",
                        ModuleClassName = aisModuleEnum.eList,
                        Glyph = Ais7ClientModuleQuery.Properties.Resources.fromList,
                        LargeGlyph = Ais7ClientModuleQuery.Properties.Resources.fromListBig
                    },
                    new importModuleInfo()
                    {
                        Caption = "С модуля планирования программ",
                        Hint = "Выполнить импорт ИССО с модуля планирования программ",
                        ModuleClassName = aisModuleEnum.ePlan,
                        Glyph = Ais7ClientModuleQuery.Properties.Resources.fromPlan,
                        LargeGlyph = Ais7ClientModuleQuery.Properties.Resources.fromPlanBig,
                        MParams = new aisModuleParams(aisModuleParamKey.ePlanUseControlDate, true)
                    },
                    new importModuleInfo()
                    {
                        Caption = "С модуля планирования обследований",
                        Hint = "Выполнить импорт ИССО с модуля планирования обследований",
                        ModuleClassName = aisModuleEnum.ePlan,
                        Glyph = Ais7ClientModuleQuery.Properties.Resources.fromPlanCheck,
                        LargeGlyph = Ais7ClientModuleQuery.Properties.Resources.fromPlanCheckBig,
                        MParams = new aisModuleParams(aisModuleParamKey.ePlanUseControlDate, false)
                    }
                    });

                    // Entries whose module is not loaded are dropped once here; because the list
                    // is cached, a source module loaded later never enters the import menu.
                    imi.RemoveAll(i => !i.ModuleLoaded);
                }

                // Returns a new array on each read, but over the cached objects, so the Button set
                // in Start is seen by later readers.
                return imi.ToArray();
            }
        }

        /// <summary>
        /// Запуск модуля
        /// </summary>
        public override bool Start(aisModuleParams mParams)
        {
            checkIfAisIssoOnly();

            #region Создание кнопочек и т.п.
            bCopyToClpb = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Копировать в буфер", "Копировать выделение в буфер обмена",
                Ais7ClientModuleQuery.Properties.Resources.copyTabeToClipboard);
            bDelete = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Удалить строки", "Удалить выделенные строки из набора данных",
                Ais7ClientModuleQuery.Properties.Resources.delete);
            bDeleteRow = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Удалить параметр", "Удалить выделенный параметр из запроса",
                Ais7ClientModuleQuery.Properties.Resources.delete);
            bClear = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Очистить запрос", "Очистить параметры запроса",
                Ais7ClientModuleQuery.Properties.Resources.clear_small);
            bDistinct = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateCheckButton("Уникальные записи", "Исключить из запроса повторяющиеся записи", null,
                Ais7ClientModuleQuery.Properties.Resources.distinct3);
            bSQL = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Выполнить запрос к базе", "Выполнение запроса к БД на основании информации в конструкторе", null,
                Ais7ClientModuleQuery.Properties.Resources.sqlExec);
            // Run is a toggle: pressed means the result tab is shown, and SelectedPageChanged
            // keeps Down in step with the active tab.
            bSQL.ButtonStyle = BarButtonStyle.Check;
            bSave = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Сохранить запрос в файл", "Сохранить параметры запроса в файл на диске",
                Ais7ClientModuleQuery.Properties.Resources.save);
            bSaveMenuItem = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Сохранить запрос в файл", "Сохранить параметры запроса в файл на диске",
                Ais7ClientModuleQuery.Properties.Resources.save);
            bSaveAs = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Сохранить запрос в файл как..", "Сохранить параметры запроса в файл на диске под новым именем",
                Ais7ClientModuleQuery.Properties.Resources.save);
            bOpen = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Открыть запрос из файла", "Открыть параметры запроса из файла, сохраненного на диске",
                 Ais7ClientModuleQuery.Properties.Resources.open);
            // A null plugin button passes the cast unchanged, and later code checks bJoinRows for
            // null before use.
            bJoinRows = (BarCheckItem)this.GetPluginButton<IaisPluginJoinRows>();

            bToTable = aisUICoordinator.Instance.GetModuleButton<ais7ClientModuleTable>(aisModuleButtonType.eAddIssoList);
            // The plan button exists only while a plan module is loaded; the later null checks
            // depend on this.
            bToPlan = aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.ePlan, false)
                ? aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.ePlan, aisModuleButtonType.eIssoImport)
                : null;

            cbTextType = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateComboBox("Представление данных", null);

            bGeo = aisGeo.GetButton();
            if (bGeo != null) bGeo.ItemClick += (sender, e) =>
            {
                // The map receives the ids of the selected rows, not only the focused one.
                aisGeo.ShowOnMap(IssoList(aisGetIssoListType.ePossibleSelection));
            };

            bChart = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton(
                    "Сформировать диаграммы",
                    "Сформировать диаграммы из результатов запроса",
                    null,
                    Ais7ClientModuleQuery.Properties.Resources.chart
                );
            bChart.Visibility = BarItemVisibility.Never;

            // The import drop-down lists one button per available source; choosing one calls its
            // Exec with bIssoImport, and ImportIssoList later reads the chosen source from
            // bIssoImport.Tag.
            PopupMenu ppmImport = new PopupMenu();
            bIssoImport = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Импорт ИССО [Отключен]", "Не выполнять импорт сооружений", null,
                Ais7ClientModuleQuery.Properties.Resources.noneBig);

            foreach (var module in importModules)
            {
                module.Button = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton(module.Caption, module.Hint,
                    module.Glyph, module.LargeGlyph);
                ppmImport.ItemLinks.Add(module.Button);
                // The lambda captures the foreach variable, which in C# 5 and later is fresh on
                // each iteration, so every button runs its own entry.
                module.Button.ItemClick += (sender, e) => module.Exec(bIssoImport);
                module.Refresh();
                AddBarItem(module.Button);
            }

            // The first entry is chosen at start, and clicking the main part of the button later
            // returns to it.
            importModules.First().Exec(bIssoImport);
            // The drop-down is enabled only when more than one source button is enabled, e.g. the
            // first entry plus the work-list source gives 2 > 1, while the first entry alone
            // leaves it disabled.
            bIssoImport.Enabled = importModules.Count(i => i.Button.Enabled) > 1;
            bIssoImport.ButtonStyle = BarButtonStyle.DropDown;
            bIssoImport.DropDownControl = ppmImport;
            bIssoImport.ItemClick += (sender, e) => importModules.First().Exec(bIssoImport);

            // Starting or closing any module refreshes every source and recounts the enabled ones,
            // so the menu follows the set of running modules.
            aisAppCoordinator.Instance.ModuleStarted += (sender, e) => {
                foreach (var module in importModules) module.Refresh();
                bIssoImport.Enabled = importModules.Count(i => i.Button.Enabled) > 1;
                aisUICoordinator.Instance.ApplicationRibbon.Refresh();
            };
            aisAppCoordinator.Instance.ModuleClosed += (sender, e) => {
                foreach (var module in importModules) module.Refresh();
                bIssoImport.Enabled = importModules.Count(i => i.Button.Enabled) > 1;
                aisUICoordinator.Instance.ApplicationRibbon.Refresh();
            };
            #endregion

            #region Создание вкладок
            tabControl = new XtraTabControl() { Dock = DockStyle.Fill, HeaderLocation = TabHeaderLocation.Left };
            // Entering the result tab with a stale result runs the query without a forced refetch;
            // on failure the switch is cancelled, so the result tab is shown only with a current
            // result. DoEvents lets the wait cursor paint before the blocking call.
            tabControl.SelectedPageChanging += (selder, e) => {
                if (e.Page == pageResult  && resultIsActual == false)
                {
                    tabControl.Cursor = Cursors.WaitCursor;
                    Application.DoEvents();
                    resultIsActual = ExecuteSQL(false);
                    tabControl.Cursor = Cursors.Default;
                    Application.DoEvents();
                    e.Cancel = !resultIsActual;
                }
            };
            tabControl.SelectedPageChanged += (sender, e) => {
                UpdateResultButtons();
                // The record-count label is visible only on the result page.
                if (labelCount != null) labelCount.Visibility = (e.Page == pageResult) ? BarItemVisibility.Always : BarItemVisibility.Never;
                bSQL.Down = (tabControl.SelectedTabPage == pageResult);
            };

            pageMain = tabControl.TabPages.Add("Конструктор запроса");
            pageResult = tabControl.TabPages.Add("Результаты запроса");

            resultGrid = new GridControl() { Dock = DockStyle.Fill };
            resultGrid.BeginInit();
            // Read-only grid with multi-row selection; the selection drives deleting, copying and
            // the id lists.
            var resultView = new aisGridView();
            resultGrid.MainView = resultView;
            resultGrid.ViewCollection.Add(resultView);
            resultView.GridControl = resultGrid;
            resultView.OptionsBehavior.ReadOnly = true;
            resultView.OptionsSelection.MultiSelect = true;
            ais7ClientInterfaceControls.UpdateGridControlView(resultGrid, true);

            // Filtering changes the shown-row count in the status text.
            resultGrid.Views.OfType<GridView>().First().ColumnFilterChanged += (sender, e) => { UpdateLabelCount(); };
            // Driver-backed columns show the driver's conversion of the raw value, keyed by
            // AbsoluteIndex, which matches ExecuteSQL's index because the grid columns are
            // generated from resultTable in the same order. A second handler added later in Start
            // then replaces line breaks in the produced text.
            resultGrid.Views.OfType<GridView>().First().CustomColumnDisplayText += (sender, e) => {
                if (drivers.ContainsKey(e.Column.AbsoluteIndex))
                    e.DisplayText = drivers[e.Column.AbsoluteIndex].Convert(e.Value)?.ToString();
            };

            // Reads GridView's private static event key dragObjectOver through reflection and
            // removes the handler stored under that key from the view's private Events list; this
            // depends on those private member names being present in the grid library in use.
            FieldInfo fi = typeof(GridView).GetField("dragObjectOver", BindingFlags.Static | BindingFlags.NonPublic);
            object o = fi.GetValue(resultView);
            PropertyInfo pi = typeof(GridView).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic);
            EventHandlerList events = (EventHandlerList)pi.GetValue(resultView, null);
            events.RemoveHandler(o, events[o]);
            resultView.SelectionChanged += (sender, e) => { UpdateLabelCount(); };
            // FocusedIsso yields 0 when no row is focused, so the first focus change after start
            // always updates the sub-modules because lastIsso starts at -1.
            resultView.FocusedRowChanged += (sender, e) => {
                if (lastIsso != FocusedIsso())
                {
                    lastIsso = FocusedIsso();
                    modules.updateIsso(lastIsso);
                }
            };
            resultGrid.EndInit();
            pageResult.Controls.Add(resultGrid);
            #endregion

            #region Попап-меню результата
            ContextMenuStrip cmPopup = new ContextMenuStrip();
            // Opens the viewer for the focused row's id, unboxed as int; the item is shown only
            // when the id column is in the query, as set in MouseUp.
            cmPopup.Items.Add("Открыть сооружение").Click += (ss, ee) => {
                DataRow dr = (resultView.GetRow(resultView.FocusedRowHandle) as DataRowView).Row;
                if (dr[qManager.cIssoAliace] == DBNull.Value) return;
                int nIntID = (int)dr[qManager.cIssoAliace];

                aisAppCoordinator.Instance.GetModule<AisClientModuleIssoView.aisClientModuleIssoView>(
                    new aisModuleParams(aisModuleParamKey.eIssoId, nIntID),
                    false);
            };
            cmPopup.Items.Add("Копировать в буфер", Ais7ClientModuleQuery.Properties.Resources.copyTabeToClipboard).Click += (sender, e) =>
                (resultGrid.MainView as GridView).CopyToClipboard();
            cmPopup.Items.Add("Удалить строки", Ais7ClientModuleQuery.Properties.Resources.delete).Click += (sender, e) => {
                // Rows are removed one at a time, always taking the first still-selected handle,
                // because removing a row shifts handles and selection; the loop ends when nothing
                // is selected.
                while ((resultGrid.MainView as GridView).GetSelectedRows().Any(h => h >= 0))
                {
                    DataRow dr = ((resultGrid.MainView as GridView).GetRow((resultGrid.MainView as GridView).GetSelectedRows().First(h => h >= 0)) as DataRowView).Row;
                    if (dr != null) resultTable.Rows.Remove(dr);
                }
            };

            cmPopup.Items.Add(new ToolStripSeparator());
            cmPopup.Items.Add("Выделить все записи", Ais7ClientModuleQuery.Properties.Resources.selectionAll).Click += (sender, e) => {
                (resultGrid.MainView as GridView).SelectAll();
            };
            // Inverts the selection for row indexes 0 to Rows.Count-1 converted to handles; if
            // that leaves nothing selected, as when all rows were selected, the focused row is
            // selected so the selection is not left empty.
            cmPopup.Items.Add("Инвертировать выделение", Ais7ClientModuleQuery.Properties.Resources.selectionInvert).Click += (sender, e) => {
                for (int i = 0; i < (resultGrid.DataSource as DataTable).Rows.Count; i++) 
                        (resultGrid.MainView as GridView).InvertRowSelection((resultGrid.MainView as GridView).GetRowHandle(i));

                if ((resultGrid.MainView as GridView).GetSelectedRows().Length == 0) 
                    (resultGrid.MainView as GridView).SelectRow((resultGrid.MainView as GridView).FocusedRowHandle);
            };

            // The menu opens only on a right click over a data cell; its first item is shown only
            // when the id column is part of the query.
            resultGrid.MouseUp += (sender, e) => {
                GridHitInfo ghi = (resultGrid.Views.FirstOrDefault() as GridView).CalcHitInfo(e.Location);
                if (e.Button == MouseButtons.Right && ghi.InDataRow && ghi.InRowCell)
                {
                    cmPopup.Items[0].Visible = qManager.cIssoInQuery;
                    cmPopup.Show(resultGrid.PointToScreen(e.Location));
                }
            };
            #endregion

            // ModuleForm and ModulePage are used only after this call, so the status bar, panels
            // and ribbon groups are built below it.
            base.Start(mParams);

            #region Создание TreeList и собственно конструктора запросов

            // StatusBar
            statusBar = new ais7BarManager(ModuleForm, new ais7BarManagerItem[1]);
            // Two status items: the file name, always visible, and the record count, shown only on
            // the result tab.
            labelFileName = statusBar.AddStaticItem("");
            labelFileName.Visibility = BarItemVisibility.Always;
            labelFileName.Caption = emptyProjectFileName;

            labelCount = statusBar.AddStaticItem("");
            labelCount.Visibility = BarItemVisibility.Never;

            // qManager wraps manager; every designer change clears resultIsActual so the next
            // visit to the result tab reruns the query.
            qManager = new aisQueryManagerUI(this, manager);
            qManager.Dock = DockStyle.Fill;
            qManager.QueryChanged += (sender, e) => resultIsActual = false;
            // Layout is suspended until ResumeLayout near the end of the ribbon setup while the
            // panels and trees are added.
            ModuleForm.SuspendLayout();

            Panel plMain = new Panel()
            {
                Dock = DockStyle.Fill,
                Padding = new System.Windows.Forms.Padding(4)
            };
            ModuleForm.Controls.Add(plMain);
            plMain.Controls.Add(tabControl);

            // Left panel that holds the tables tree above the fields tree; its width is 350
            // converted by ConvertWithScale for the form's graphics.
            Graphics gScale = ModuleForm.CreateGraphics();
            Panel plColumns = new Panel()
            {
                Dock = DockStyle.Left,
                Width = aisWindowsUI.ConvertWithScale(350, gScale)
            };

            columns = new TreeList();
            columns.Name = "trColumns";
            ais7ClientInterfaceControls.UpdateTreeListView(columns);
            columns.OptionsView.ShowHorzLines = false;
            // Single column with hidden header; each node's value 0 is an aisIssoTreeColumn.
            TreeListColumn tcc = new TreeListColumn()
            {
                Caption = "trListPartsColumn",
                FieldName = "trListPartsColumn",
                Name = "trListPartsColumn",
                Visible = true,
                VisibleIndex = 0
            };
            columns.OptionsView.ShowIndicator = false;
            columns.OptionsView.ShowColumns = false;
            columns.OptionsBehavior.Editable = false;
            columns.Columns.AddRange(new TreeListColumn[] { tcc });
            columns.Dock = DockStyle.Bottom;
            columns.Height = aisWindowsUI.ConvertWithScale(150, gScale);
            gScale.Dispose();
            ais7ClientInterfaceControls.UpdateTreeListView(columns);

            columns.NodeCellStyle += Columns_NodeCellStyle;
            columns.MouseDoubleClick += columns_MouseDoubleClick;
            // Calculated fields (aisDbVColumn with CalculateColumn set) are drawn dark red,
            // matching the Legend entry about slow queries.
            columns.CustomDrawNodeCell += (s, e) =>
            {
                if (((aisIssoTreeColumn)e.CellValue).Column is aisDbVColumn && (((aisIssoTreeColumn)e.CellValue).Column as aisDbVColumn).CalculateColumn)
                    e.Appearance.ForeColor = Color.DarkRed;
            };

            // Same single-column layout as the fields tree; its nodes come from InitTreeList at
            // the end of Start.
            TablesTreeList = new TreeList();
            ais7ClientInterfaceControls.UpdateTreeListView(TablesTreeList);
            TablesTreeList.BeginInit();
            TablesTreeList.Name = "trListMain";
            TablesTreeList.Width = 270;
            TablesTreeList.OptionsView.ShowHorzLines = false;
            TreeListColumn tcl = new TreeListColumn()
            {
                Caption = "trListPartsColumn",
                FieldName = "trListPartsColumn",
                Name = "trListPartsColumn",
                Visible = true,
                VisibleIndex = 0
            };
            TablesTreeList.OptionsView.ShowIndicator = false;
            TablesTreeList.OptionsView.ShowColumns = false;
            TablesTreeList.OptionsBehavior.Editable = false;
            TablesTreeList.Columns.AddRange(new TreeListColumn[] { tcl });

            TablesTreeList.Dock = DockStyle.Fill;
            TablesTreeList.EndInit();

            // Docking follows reverse add order: the bottom-docked fields tree and splitter, added
            // later, are docked first, and the fill-docked tables tree takes the space that
            // remains.
            plColumns.Controls.Add(TablesTreeList);
            SplitterControl spl1 = new SplitterControl() { Dock = DockStyle.Bottom };
            plColumns.Controls.Add(spl1);
            plColumns.Controls.Add(columns);

            SplitterControl spl = new SplitterControl() { Dock = DockStyle.Left };

            // The same rule applies here: plColumns, added last, takes the left edge first, the
            // splitter sits beside it, and qManager fills the rest.
            qManager.Name = "qManager";
            qManager.Dock = DockStyle.Fill;
            pageMain.Controls.Add(qManager);
            pageMain.Controls.Add(spl);
            pageMain.Controls.Add(plColumns);
            #endregion


            #region Создание RibbonPage

            ModuleForm.Icon = Ais7ClientModuleQuery.Properties.Resources.query;

            RibbonPageGroup pageGroup = new RibbonPageGroup();
            pageGroup.ShowCaptionButton = false;
            pageGroup.Text = "Основные операции";
            ModulePage.Groups.Add(pageGroup);

            cbTextType.Width = 110;

            bDeleteRow.ItemClick += bDelColumn_ItemClick;
            // Pressing the toggle forces a refetch and switches to the result tab only on success,
            // so SelectedPageChanging does not run the query again; releasing it returns to the
            // designer.
            bSQL.ItemClick += (sender, e) => {
                if (bSQL.Down)
                {
                    resultIsActual = ExecuteSQL(true);
                    if (resultIsActual) tabControl.SelectedTabPage = pageResult;
                }
                else tabControl.SelectedTabPage = pageMain;
            };

            bDistinct.ItemClick += (sender, e) => qManager.UseDistinct = bDistinct.Checked;

            // Same one-at-a-time deletion as the context menu, followed by a button refresh
            // because the table may now be empty.
            bDelete.ItemClick += (sender, e) =>
            {
                while ((resultGrid.Views[0] as GridView).GetSelectedRows().Any(h => h >= 0))
                {
                    DataRow dr = ((resultGrid.Views[0] as GridView).GetRow((resultGrid.Views[0] as GridView).GetSelectedRows().First(h => h >= 0)) as DataRowView).Row;
                    if (dr != null) resultTable.Rows.Remove(dr);
                }
                UpdateResultButtons();
            };

            bCopyToClpb.ItemClick += (sender, e) => (resultGrid.MainView as GridView).CopyToClipboard();

            (resultGrid.Views[0] as GridView).CustomColumnDisplayText += (sender, e) => e.DisplayText = e.DisplayText.Replace("\n", " ");

            // Save is a split button: its main part saves to the current file, and the drop-down
            // offers Save and Save As.
            bSave.ButtonStyle = BarButtonStyle.DropDown;
            PopupMenu pmFileName = new PopupMenu();
            pmFileName.BeginInit();
            bSave.DropDownControl = pmFileName;
            pmFileName.ItemLinks.Add(bSaveMenuItem);
            pmFileName.ItemLinks.Add(bSaveAs);
            AddBarItem(bSaveMenuItem);
            AddBarItem(bSaveAs);
            pmFileName.EndInit();

            bSave.ItemClick += bSave_ItemClick;
            bSaveMenuItem.ItemClick += bSave_ItemClick;
            bSaveAs.ItemClick += bSaveAs_ItemClick;
            bOpen.ItemClick += bOpen_ItemClick;
            bChart.ItemClick += BChart_ItemClick;

            (cbTextType.Edit as RepositoryItemComboBox).Items.AddRange(aisEnum.GetList<aisIssoTreeView>());
            (cbTextType.Edit as RepositoryItemComboBox).Items.RemoveAt((cbTextType.Edit as RepositoryItemComboBox).Items.Count - 1);

            pageGroup.ItemLinks.Add(cbTextType);
            pageGroup.ItemLinks.Add(bSave);
            pageGroup.ItemLinks.Add(bOpen);
            pageGroup.ItemLinks.Add(bDeleteRow);
            pageGroup.ItemLinks.Add(bClear);
            pageGroup.ItemLinks.Add(bDistinct);
            pageGroup.ItemLinks.Add(bSQL);
            pageGroup.ItemLinks.Add(bIssoImport, true);

            #region Вкладка записи результата

            // The first remaining view is preselected before the change handler is attached, so no
            // refresh runs during setup; trList_AfterFocusNode reads this value later.
            cbTextType.EditValue = (cbTextType.Edit as RepositoryItemComboBox).Items[0];
            cbTextType.EditValueChanged += cbTextType_EditValueChanged;
            bClear.ItemClick += bClear_ItemClick;

            pageGroupResult = new RibbonPageGroup() { ShowCaptionButton = false };
            pageGroupResult.Text = pgrText;

            ModulePage.Groups.Add(pageGroupResult);

            bCopyToClpb.Enabled = false;
            bDelete.Enabled = false;
            if (bJoinRows != null) bJoinRows.Enabled = false;
            if (bToTable != null) bToTable.Enabled = false;
            if (bToPlan != null) bToPlan.Enabled = false;

            // The join check is added only when the plugin is loaded; toggling it reruns
            // ExecuteSQL without a forced refetch, so the cached reply is joined again unless the
            // designer was modified.
            if (IsPluginLoaded<IaisPluginJoinRows>())
            {
                pageGroupResult.ItemLinks.Add(bJoinRows);
                bJoinRows.CheckedChanged += (ss, ee) => ExecuteSQL(false);
            }
            pageGroupResult.ItemLinks.Add(bCopyToClpb);
            pageGroupResult.ItemLinks.Add(bDelete);
            pageGroupResult.ItemLinks.Add(bChart);

            if (bToPlan != null) pageGroupResult.ItemLinks.Add(bToPlan);


            // The work-list button becomes a split button with one entry per ais7TableAddIssoMode;
            // the first mode is shown bold and stored in bToTable.Tag, so a click on the main part
            // uses it.
            if (bToTable != null)
            {
                pageGroupResult.ItemLinks.Add(bToTable);

                bToTable.ButtonStyle = BarButtonStyle.DropDown;
                var ppm = new PopupMenu();

                bool isFirst = true;
                ais7TableAddIssoMode firstMode = ais7TableAddIssoMode.Add;
                foreach (var mode in Enum.GetValues(typeof(ais7TableAddIssoMode)))
                {
                    BarButtonItem bbi = new BarButtonItem();
                    bbi.Tag = mode;
                    bbi.Caption = aisEnum.GetEnumDescription(mode as Enum);
                    AddBarItem(bbi);
                    ppm.ItemLinks.Add(bbi);
                    if (isFirst)
                    {
                        bbi.Appearance.Font = new Font(bbi.Font, FontStyle.Bold);
                        firstMode = (ais7TableAddIssoMode)mode;
                    }

                    isFirst = false;

                    bbi.ItemClick += (sender, e) =>
                    {
                        // Sends the selected ids with the mode from the clicked entry's Tag after
                        // a confirmation that shows their count; three selected rows with the same
                        // id still count as 3, because ePossibleSelection keeps duplicates.
                        var m = aisAppCoordinator.Instance.GetModule<ais7ClientModuleTable>();
                        if (resultIsActual)
                        {
                            int[] issoList = IssoList(aisGetIssoListType.ePossibleSelection);
                            if (issoList != null && MessageBox.Show(string.Format("В рабочий список будет отправлено сооружений: {0}шт. Продолжить?", issoList.Length), ModuleDescription,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                                m.AddIssoList(issoList, (ais7TableAddIssoMode)(e.Item as BarButtonItem).Tag, true, false);
                        }
                    };
                }
                bToTable.DropDownControl = ppm;
                bToTable.Tag = firstMode;


                // Clicking the main part uses the same steps, with e.Item being bToTable and its
                // Tag the first mode.
                bToTable.ItemClick += (sender, e) =>
                {
                    var m = aisAppCoordinator.Instance.GetModule<ais7ClientModuleTable>();
                    if (resultIsActual)
                    {
                        int[] issoList = IssoList(aisGetIssoListType.ePossibleSelection);
                        if (issoList != null && MessageBox.Show(string.Format("В рабочий список будет отправлено сооружений: {0}шт. Продолжить?", issoList.Length), ModuleDescription,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                            m.AddIssoList(issoList, (ais7TableAddIssoMode)(e.Item as BarButtonItem).Tag, true, false);
                    }
                };
            }

            if (bGeo != null)
            {
                pageGroupResult.ItemLinks.Add(bGeo);
            }


            // Photo, scheme, document and note buttons come from other modules and may be null;
            // each one opens its sub-module for the focused row's id.
            bFoto = ais7ClientModuleFoto.GetModuleButton(ais7FotoView.eFoto);
            bSxema = ais7ClientModuleFoto.GetModuleButton(ais7FotoView.eSxema);
            bDocs = aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.eDocument, aisModuleButtonType.eOpenForm);
            bNotes = aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.eNotes, aisModuleButtonType.eOpenForm);
            if (bFoto != null)
            {
                pageGroupResult.ItemLinks.Add(bFoto);
                bFoto.ItemClick += (s, e) => modules.openSubModule(aisModuleEnum.eFoto, FocusedIsso());
            }

            if (bSxema != null)
            {
                pageGroupResult.ItemLinks.Add(bSxema);
                bSxema.ItemClick += (s, e) => modules.openSubModule(aisModuleEnum.eSxema, FocusedIsso());
            }

            if (bDocs != null)
            {
                pageGroupResult.ItemLinks.Add(bDocs);
                bDocs.ItemClick += (s, e) => modules.openSubModule(aisModuleEnum.eDocument, FocusedIsso());
            }

            if (bNotes != null)
            {
                pageGroupResult.ItemLinks.Add(bNotes);
                bNotes.ItemClick += (s, e) => modules.openSubModule(aisModuleEnum.eNotes, FocusedIsso());
            }

            ModuleForm.ResumeLayout();
            // Closing the form terminates the sub-modules opened through modules.
            ModuleForm.FormClosing += (sender, e) => modules.Terminate();
            #endregion

            #endregion

            // Fills the tables tree, then lists fields for the initially focused node; the handler
            // ignores its arguments, so nulls are passed.
            InitTreeList();
            trList_AfterFocusNode(null, null);
            ImageList il = new ImageList();
            il.Images.Add(Ais7ClientModuleQuery.Properties.Resources.imgNull);
            il.Images.Add(Ais7ClientModuleQuery.Properties.Resources.imgTable);
            il.Images.Add(Ais7ClientModuleQuery.Properties.Resources.imgTableKey);
            // The imgTable icon in this list also appears in the Legend as the mark of
            // lookup-table fields.
            qManager.StateImageList = il;

            // Sets the initial enabled state now that every button and qManager exist.
            UpdateResultButtons();

            return true;
        }

        public override aisLegend Legend
        {
            get
            {
                // Each legend entry matches a visual cue used above: the lookup-table icon, the
                // dark red of calculated fields and the strikeout of binary fields.
                aisLegend l = new aisLegend();
                l.AddLegendItem(Ais7ClientModuleQuery.Properties.Resources.imgTable, "Интерфейс", "Значение поля определяется через таблицу справочник");
                l.AddLegendItem(Color.DarkRed, "Интерфейс", "Вычисляемое поле. Выполнение запроса может занять длительное время");
                l.AddLegendItem(FontStyle.Strikeout, "Интерфейс", "Поле содержит бинарные данные, отображение данных невозможно");
                return l;
            }
        }

        private void BChart_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The wizard receives resultTable itself, including any row deletions the user has
            // made.
            Ais7ClientModuleQuery.Forms.FormChartWizard fcw = new Forms.FormChartWizard(resultTable);

            fcw.ShowDialog(aisUICoordinator.Instance.ApplicationForm);
        }

        private void Columns_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            // Binary fields are struck through, and columns_MouseDoubleClick refuses to add them.
            aisIssoTreeColumn itc = (aisIssoTreeColumn)e.Node.GetValue(0);
            if (itc.Column.IsBinary)
                e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Strikeout);
        }

        protected void UpdateLabelCount()
        {
            // Needs a bound grid; with a filter the caption reads, for example, "Всего записей в
            // списке - 120, показано 15, выделено - 3": the total comes from the table, the shown
            // count from RowCount and the selected count from GetSelectedRows, with format item
            // {2} placed before {1}.
            if (labelCount != null && resultGrid != null && resultGrid.Views.Count > 0 && resultGrid.DataSource != null)
            {
                GridView gv = resultGrid.Views.OfType<GridView>().FirstOrDefault();
                string str = (gv != null && !gv.ActiveFilter.IsEmpty) ? ", показано " + gv.RowCount.ToString() : "";

                labelCount.Caption = string.Format("Всего записей в списке - {0}{2}, выделено - {1}",
                    (resultGrid.DataSource as DataTable).Rows.Count,
                    (resultGrid.Views[0] as GridView).GetSelectedRows().Count(),
                    str);
            }
        }

        /// <summary>
        /// The focused row's id, or 0 when no row is focused or the result has no id column.
        /// </summary>
        public override int FocusedIsso()
        {
            int[] i = IssoList(aisGetIssoListType.eFocused);

            return (i == null || i.Length == 0) ? 0 : i.First();
        }
        /// <summary>
        /// Получение списка ИССО в результирующем наборе
        /// </summary>
        /// <param name="issoListType"></param>
        /// <returns></returns>
        public override int[] IssoList(aisGetIssoListType issoListType)
        {
            // Returns an empty array rather than null when there is no result or the id alias is
            // missing from it.
            if (resultTable == null) return new int[0];

            string nParamAliace = qManager.cIssoAliace;
            if (nParamAliace == null || !resultTable.Columns.Contains(nParamAliace)) return new int[0];

            List<int> il = new List<int>();
            int nRow;
            switch (issoListType)
            {
                // eAll gives distinct non-null ids in row order using a linear IndexOf, e.g. ids
                // 5, 7, 5 and DBNull give [5, 7].
                case aisGetIssoListType.eAll:
                    foreach (DataRow dr in resultTable.Rows)
                        if (dr[nParamAliace] != DBNull.Value && il.IndexOf(Convert.ToInt32(dr[nParamAliace])) == -1)
                            il.Add(Convert.ToInt32(dr[nParamAliace]));
                    break;

                // eFocused gives at most one id, and only for a data row; group rows have negative
                // handles and are skipped.
                case aisGetIssoListType.eFocused:
                    nRow = (resultGrid.Views[0] as GridView).FocusedRowHandle;
                    if (nRow >= 0 && (resultGrid.Views[0] as GridView).GetRow(nRow) is DataRowView
                         && ((resultGrid.Views[0] as GridView).GetRow(nRow) as DataRowView).Row != null
                         && ((resultGrid.Views[0] as GridView).GetRow(nRow) as DataRowView).Row[nParamAliace] != DBNull.Value)
                        il.Add(Convert.ToInt32(((resultGrid.Views[0] as GridView).GetRow(nRow) as DataRowView).Row[nParamAliace]));
                    break;

                // ePossibleSelection gives one id per selected row in selection order, with
                // duplicates kept.
                case aisGetIssoListType.ePossibleSelection:
                    foreach (int i in (resultGrid.Views[0] as GridView).GetSelectedRows())
                        if (i >= 0 && ((resultGrid.Views[0] as GridView).GetRow(i) as DataRowView).Row[nParamAliace] != DBNull.Value)
                            il.Add(Convert.ToInt32(((resultGrid.Views[0] as GridView).GetRow(i) as DataRowView).Row[nParamAliace]));
                    break;
            }
            return il.ToArray();
        }

        /// <summary>
        /// Флаг включения в запрос колонки ID_ISSO
        /// </summary>
        private bool cIssoInQuery => qManager != null ? qManager.cIssoInQuery : false;

        /// <summary>
        /// Ids of the chosen import source, read from the entry stored in bIssoImport.Tag and
        /// handed to GenerateSQL.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<int> ImportIssoList
            => ((bIssoImport.Tag as importModuleInfo)).IssoList;

        #region Выполнение запроса
        /// <summary>
        /// Непосредственное выполнение запроса
        /// </summary>
        /// <param name="forceRebuild">Очистить результирующий набор данных</param>
        /// <returns></returns>
        private bool ExecuteSQL(bool forceRebuild)
        {
            // A query without at least one table and one parameter stops here with a message and
            // returns false.
            if (!qManager.IsQueryValid)
            {
                MessageBox.Show("Запрос должен содержать не менее одной таблицы и одного параметра", "Формирование запроса",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // A refetch happens when forced or when the designer is modified; otherwise the cached
            // sourceData is reused.
            bool needRebuild = forceRebuild || qManager.Modified;

            string sSQL = manager.GenerateSQL(ImportIssoList);
            // Holding Ctrl while the query runs also copies the generated SQL to the clipboard.
            if (Control.ModifierKeys == Keys.Control) Clipboard.SetText(sSQL);

            try
            {
                // Drivers are rebuilt on every run because their indexes depend on the current
                // list of items.
                drivers.Clear();
                List<string> columnsInCaption = new List<string>();
                sourceData = !needRebuild && sourceData != null ? sourceData : aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sSQL);
                // dt is the plugin's joined table when the join check is set, otherwise sourceData
                // itself; columnsInCaption lists the aliases the join produces, which become
                // string columns.
                using (DataTable dt = bJoinRows != null && bJoinRows.Checked ? GetPlugin<IaisPluginJoinRows>().Join(sourceData, out columnsInCaption) : sourceData)
                {
                    resultTable = new DataTable("Результат запроса");
                    (resultGrid.Views[0] as GridView).Columns.Clear();

                    // The index i counts only items whose option is not OptionHide, matching the row copy
                    // below and the grid column order.
                    List<aisQueryItem> li = manager.QueryItems;
                    int i = 0;

                    foreach (aisQueryItem aqii in li) if (aqii.Option.Value != aisQueryColumnOptions.OptionHide)
                    {
                        string alias = aqii.SQLaliace;

                        // не вычисляемые колонки
                        Type dataType = sourceData.Columns[alias].DataType;

                        // вычисляемые колонки
                        ais7DataColumnDriver cdd = aisDataTableDriver.Create(aqii.ParentTableName).ColumnDriver(aqii.ColumnName.ToLower());
                        // A table-specific driver takes priority: it applies to column processing,
                        // or to where-block processing on an OptionViewRef item, and only when it
                        // declares a result type, e.g. a numeric code column whose driver returns
                        // string becomes a string column shown through the driver.
                        if (cdd != null)
                        {
                            if (cdd.ViewType == ColDriverViewType.Always 
                            || (aqii.Option.Value == aisQueryColumnOptions.OptionViewRef && cdd.ViewType == ColDriverViewType.WithReferenceOnly))
                            {
                                if (cdd.ResultValueType != null)
                                {
                                    dataType = cdd.ResultValueType;
                                    drivers.Add(i, cdd);
                                } 
                            }
                        }
                        else
                        {
                            // Without a table driver, bool columns get the boolean driver and its
                            // result type, while other types keep the database type.
                            if (dataType == typeof(bool))
                            {
                                cdd = new ais7DataColumnDriverBoolean();
                                drivers.Add(i, cdd);
                                dataType = cdd.ResultValueType;
                            }
                        }


                        // Types come from sourceData's schema, but the values are copied from dt,
                        // and join columns are forced to string.
                        DataColumn dc = new DataColumn(aqii.SQLaliace, (columnsInCaption != null && columnsInCaption.Contains(aqii.SQLaliace)) ? typeof(string) : dataType);
                        dc.Caption = aqii.Column.Column.Caption;

                        resultTable.Columns.Add(dc);
                        i++;
                    }
                    // Copies values by alias into each new row; a value that cannot be stored in
                    // its column type makes Rows.Add throw, and the catch below reports it.
                    foreach (DataRow dr in dt.Rows)
                    {
                        object[] os = li.Where(x => x.Option.Value != aisQueryColumnOptions.OptionHide).Select(x => dr[x.SQLaliace]).ToArray();
                        resultTable.Rows.Add(os);
                    }
                }
                // Binding regenerates the grid columns from resultTable, and UpdateResultTitles
                // then sets their captions by the same index.
                resultGrid.DataSource = resultTable;
                ais7ClientInterfaceControls.UpdateColumnsWidth(resultGrid);

                UpdateResultTitles();
            }
            catch (Exception ex)
            {
                // Any failure shows the message, logs it with the SQL text, and returns false,
                // which callers store in resultIsActual or use to cancel the tab switch.
                MessageBox.Show("Ошибка при выполнении запроса: " + ex.Message, "Ошибка",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                aisLogger.Write(string.Format("Ошибка при выполнении запроса {0}: {1}. Текст запроса {2}", ex.Message, ex.StackTrace, sSQL),
                    aisLogItemType.eError, aisLogVerbosity.eNormal);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Обновление заголовков результата запроса в соответствии с выбранным режимом представления данных
        /// </summary>
        private void UpdateResultTitles()
        {
            // Uses the same OptionHide filter and order as ExecuteSQL, so item k maps to grid column k;
            // captions come from the item's column text, which follows the chosen text view.
            int i = 0;
            foreach (aisQueryItem aqii in manager.QueryItems) if (aqii.Option.Value != aisQueryColumnOptions.OptionHide)
            {
                (resultGrid.MainView as DevExpress.XtraGrid.Views.Grid.GridView).Columns[i].Caption = aqii.Column.ToString();
                (resultGrid.MainView as DevExpress.XtraGrid.Views.Grid.GridView).Columns[i].SortMode = ColumnSortMode.Value;
                // When the user settings ask for checkbox filters, each column's filter popup
                // becomes a checked list.
                if (aisAppCoordinator.Instance.GetModule<Ais7UserConfig.ais7UserSettingsModule>().Settings.FilterType 
                    == Ais7UserConfig.ais7UserSettings.ColumnFilterType.Checkboxes)
                    (resultGrid.MainView as DevExpress.XtraGrid.Views.Grid.GridView).Columns[i].OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;

                i++;
            }
        }
        #endregion


        /// <summary>
        /// Удаление условия из запроса
        /// </summary>
        private void bDelColumn_ItemClick(object sender, ItemClickEventArgs e) => qManager.DeleteNode();

        #region Работа с файлами запросов
        /// <summary>
        /// Сохранение файла запроса под новым именем
        /// </summary>
        private void bSaveAs_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Save As writes the model to the chosen file and records the path in the label, which
            // later Save clicks reuse.
            SaveFileDialog sfd = new SaveFileDialog()
            {
                Filter = string.Format("Запросы {0}|*.asq", aisAppCoordinator.Instance.AppName)
            };
            if (sfd.ShowDialog(ModuleForm) == DialogResult.OK)
            {
                manager.ToFile(sfd.GetFileName());
                labelFileName.Caption = sfd.GetFileName();
            }
        }
        /// <summary>
        /// Открытие файла запроса
        /// </summary>
        private void bOpen_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog()
            {
                Filter = string.Format("Запросы {0}|*.asq", aisAppCoordinator.Instance.AppName)
            };
            if (ofd.ShowDialog(ModuleForm) == DialogResult.OK)
            {
                // Opening clears the designer and model first, so loaded items replace the old
                // ones; the distinct flag and designer nodes are then synchronised from the loaded
                // model.
                bClear_ItemClick(sender, e);
                manager.FromFile(ofd.FileName);
                bDistinct.Checked = qManager.UseDistinct;
                qManager.UpdateNodes();
                UpdateResultButtons();
                labelFileName.Caption = ofd.FileName;
            }
        }
        /// <summary>
        /// Сохранение файла с текущим именем
        /// </summary>
        private void bSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Without a recorded file this behaves as Save As; otherwise it overwrites the
            // recorded file silently.
            if (projectFileName == null)
                bSaveAs_ItemClick(sender, e);
            else
                manager.ToFile(projectFileName);
        }
        /// <summary>
        /// Очистка запроса
        /// </summary>
        private void bClear_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Clears the designer nodes and the model items together, keeping them in step, and
            // forgets the file name; the shown result stays as it is.
            qManager.Nodes.Clear();
            manager.QueryItems.Clear();
            labelFileName.Caption = emptyProjectFileName;
            UpdateResultButtons();
        }
        #endregion

        /// <summary>
        /// Событие по двойному щелчку на дереве параметров
        /// </summary>
        private void columns_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Needs a focused node in both trees; the field is added from the focused table's tree
            // node.
            aisIssoTreeNodeUI itn = (aisIssoTreeNodeUI)TablesTreeList.FocusedNode.GetValue(0);
            aisIssoTreeColumn tgc = (aisIssoTreeColumn)columns.FocusedNode.GetValue(0);

            if (tgc.Column.IsBinary)
                MessageBox.Show("Невозможно добавить выбранное поле в запрос",
                  ModuleDescription);
            else
            {
                aisQueryItem aqi = new aisQueryItem(itn.TreeNode, tgc.Column.Name);
                // manager.AddRow creates the model item and qManager.AddRow shows it in the
                // designer.
                qManager.AddRow(manager.AddRow(itn.TreeNode, tgc));

                UpdateResultButtons();
            }
        }

        /// <summary>
        /// Смена режима вывода результата
        /// </summary>
        private void cbTextType_EditValueChanged(object sender, EventArgs e)
        {
            // Applies the chosen text view to the whole table tree, the listed fields, the
            // designer and, when a result is current, the grid captions.
            aisAppCoordinator.Instance.GetModule<aisQueryManagerModule>().RootNode
                .SetView(((sender as BarEditItem).EditValue as aisListItem<aisIssoTreeView>).Value);
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tln in columns.Nodes)
                ((tln.GetValue(0)) as aisIssoTreeColumn).View = ((sender as BarEditItem).EditValue as aisListItem<aisIssoTreeView>).Value;
            columns.Refresh();
            TablesTreeList.Refresh();
            qManager.Refresh();
            if (resultIsActual) UpdateResultTitles();
        }
        /// <summary>
        /// Включение компонентов дерева колонок
        /// </summary>
        protected void InitTreeList()
        {
            // Builds the tables tree from the query-manager module's root node and refills the
            // fields list whenever the focus moves.
            aisIssoTreeUI.MakeTree(TablesTreeList, aisAppCoordinator.Instance.GetModule<aisQueryManagerModule>().RootNode);
            TablesTreeList.AfterFocusNode += trList_AfterFocusNode;
        }

        /// <summary>
        /// Обновление состояния компонентов дерева колонок
        /// </summary>
        private void trList_AfterFocusNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            // Fills the fields tree using the currently chosen text view; nothing happens while no
            // table is focused.
            if (TablesTreeList.FocusedNode != null)
            {
                (TablesTreeList.FocusedNode.GetValue(0) as aisIssoTreeNodeUI)
                    .FillColumnList(columns, (cbTextType.EditValue as aisListItem<aisIssoTreeView>).Value);
            }
        }
    }
}
