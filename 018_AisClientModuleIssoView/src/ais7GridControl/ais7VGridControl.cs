/*
 * A WinForms user control that shows one table of a DataSet in an inner flip grid with a vertical
 * and a horizontal layout. Both layouts are bound to the same table through separate
 * BindingSources sorted by the table driver's sort order. Init must run first: it stores the
 * DataSet and table description, builds category-grouped vertical rows and horizontal columns from
 * the table's column list, binds the data and loads the user's saved layout. Cell drawing and
 * editor requests from either view are wrapped in shared argument objects and forwarded to the
 * base class handlers, so subscribers handle both views the same way. Editing, deleting and saving
 * go to the database client module, with before/after events that let subscribers take over or
 * cancel each step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AisModuleCore;
using AisDatabaseCore;
using Ais7Sequrity;
using Ais7UI;
using Ais7UI.ClientInterface;
using DevExpress.XtraGrid;
using DevExpress.XtraVerticalGrid;
using Ais7ClientModuleClipboard;
using AisDatabaseCore.dbObjects;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraVerticalGrid.Rows;
using AisDatabaseCore.WCF;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraEditors;
using AisConfig;
using AisClientModuleIssoView.Properties;
using Ais7UserConfig;
using AisKniga;
using DevExpress.XtraBars;
using AisIssoCore.IssoTree;
using AisDatabaseCore.Drivers;
using DevExpress.XtraSpellChecker;

namespace AisClientModuleIssoView.ais7GridControl
{
    /// <summary>
    /// Wraps an ais7FlipGrid; most properties and simple methods pass straight through to it, while
    /// the data itself is read from the base class's dataSet table named by
    /// TableObject.NodeTable.Name.
    /// </summary>
    public class ais7VGridControl : ais7VGridControlBase
    {
        /// <summary>
        /// Этот контрол
        /// </summary>
        Ais7UI.ais7FlipGrid grid;

        /// <summary>
        /// Закешированный Driver
        /// </summary>
        aisDataTableDriver tableDriver;

        /// <summary>
        /// true, если для отображения данных используется сетка (vGridMain или gGridMain)
        /// </summary>
        public override bool MultiSelect
        {
            get
            {
                return grid.MultiSelect;
            }
            set
            {
                // The constructor sets this to true as its last step, so the control starts in
                // multi-select mode.
                grid.MultiSelect = value;
                
            }
        }

        /// <summary>
        /// Проверка на существование записей из clipboard в наборе данных
        /// </summary>
        /// <param name="sourceRow">Контейнер параметров клипборда</param>
        /// <returns>true - есть такая запись</returns>
        public override bool CheckExistance(ais7CopyedValues sourceRow)
        {
            // Key values are gathered in table-column order, skipping c_isso, so the per-row loop
            // below can compare them by position.
            List<object> keyValues = new List<object>();
            // Создаем список значений первичного ключа записи из clipboard для быстрого поиска
            foreach (aisDbColumn column in TableObject.NodeTable.Columns)
                if (column.PrimaryKey && column.Name != "c_isso")
                    keyValues.Add(sourceRow[column.Name]);
            // Ищем запись во всех записях
            foreach (DataRow row in dataSet.Tables[TableObject.NodeTable.Name].Rows)
            {
                int matches = 0;
                // i walks every column, but j advances only on key columns other than c_isso, so
                // keyValues[j] always refers to the same column as in the first loop. Example:
                // columns [c_isso(PK), id(PK), name, num(PK)] give keyValues [id, num]; id is
                // compared at i=1 with j=0, num at i=3 with j=1.
                for (int i = 0, j = 0; i < TableObject.NodeTable.Columns.Count; i++)
                {
                    aisDbColumn column = (aisDbColumn)TableObject.NodeTable.Columns[i];
                    if (column.PrimaryKey && column.Name != "c_isso")
                    {
                        // Equals is called on the boxed values, so the stored type must agree as
                        // well as the value; a boxed int and a boxed long with the same number do
                        // not match.
                        if (keyValues[j].Equals(row[column.Name])) matches++;
                        j++;
                    }
                }

                // A row counts as existing only when every key column matched. If the table has no
                // key columns other than c_isso, keyValues is empty and the first row returns
                // true; an empty table always returns false.
                if (matches == keyValues.Count) return true;
            }

            return false;
        }

        /// <summary>
        /// Выделенные записи
        /// </summary>
        public override DataRow[] SelectedRecords
        {
            get
            {
                return grid.SelectedRecords;
            }
        }

        /// <summary>
        /// Вертикальный грид (контрол DevExpress.VGrid)
        /// </summary>
        public DevExpress.XtraVerticalGrid.VGridControl VerticalGrid
        {
            get
            {
                return grid.VerticalGrid;
            }
        }

        /// <summary>
        /// Горизонтальная сетка (контрол DevExpress.Grid)
        /// </summary>
        public GridView HorizontalGrid
        {
            get
            {
                return grid.HorizontalGridView;
            }
        }

        /// <summary>
        /// Индекс столбца в горизонтальном гриде
        /// </summary>
        /// <param name="fieldName">Имя поля</param>
        /// <returns></returns>
        public int HColumnIndex(string fieldName)
        {
            return grid.HColumnIndex(fieldName);
        }

        /// <summary>
        /// Устанавливает новый фильтр данных таблицы грида
        /// </summary>
        /// <param name="sourceTable">Таблица, данные которой нужно отфильтровать</param>
        /// <param name="row">Записи таблицы по которым фильтруются данные</param>
        public void SetFilter(aisDbTable sourceTable, DataRow row)
        {
            // The filter object is kept in filterGrid and its string form is handed to the inner
            // grid; DoDataChanged then notifies listeners that the visible set has changed.
            filterGrid = ais7VGridControlFilter.Create(sourceTable, row);
            grid.Filter = filterGrid.ToString();
            DoDataChanged();
        }

        public string GetFilter()
        {
            return grid.Filter;
        }

        /// <summary>
        /// Очищает фильтр для данных грида
        /// </summary>
        public void ClearFilter()
        {
            // Replaces the stored filter with a fresh default filter object rather than just
            // clearing the grid's string, so later reads of filterGrid match what the grid shows.
            filterGrid = new ais7VGridControlFilter();
            grid.Filter = filterGrid.ToString();
            DoDataChanged();
        }

        /// <summary>
        /// Индекс столбца в вертикальном гриде
        /// (внимательнее с разделами)
        /// </summary>
        /// <param name="fieldName">Имя отображаемого поля</param>
        /// <returns></returns>
        public int VColumnIndex(string fieldName)
        {
            // The returned index is the position inside the field's category, not across the whole
            // vertical grid. Field names are compared case-insensitively; -1 means no category
            // holds the field.
            BaseRow cRow = VColumnParent(fieldName);
            if (cRow != null)
            {
                for (int i = 0; i < cRow.ChildRows.Count; i++)
                    if (((cRow.ChildRows[i] as EditorRow).Properties).FieldName.ToLower() == fieldName.ToLower()) return i;
            }

            return -1;
        }

        /// <summary>
        /// Begins the update operations
        /// </summary>
        public override void BeginUpdate()
        {
            // Layout and data updates of the inner grid are both suspended before the base class;
            // each call must be matched by EndUpdate, which resumes them in reverse order.
            grid.BeginUpdate();
            grid.BeginDataUpdate();
            base.BeginUpdate();
        }

        /// <summary>
        /// Ends the update operations
        /// </summary>
        public override void EndUpdate()
        {
            grid.EndDataUpdate();
            grid.EndUpdate();
            base.EndUpdate();
        }

        /// <summary>
        /// Блокирование/разблокирование контрола
        /// </summary>
        /// <param name="value">true - управление доступно</param>
        public void DoEnabled(bool value)
        {
            // Passes the enabled state to the inner grid, which handles the blocking of both
            // views.
            grid.DoEnabled(value);
        }

        public void CloseEditor()
        {
            grid.CloseEditor();
        }

        /// <summary>
        /// Вертикальный контрол для отображаемого поля
        /// Обычно используется, когда необходимо вставить новый столбец
        /// и соответственно нет столбца, указывающего на категорию.
        /// </summary>
        /// <param name="fieldName">Имя поля</param>
        /// <returns></returns>
        public BaseRow VColumnParent(string fieldName)
        {
            // Searches only one level deep: the children of each top-level row. A field whose
            // editor row sits directly at the top level is not found and null is returned.
            foreach (BaseRow cRow in grid.VerticalGrid.Rows)
            {
                foreach (BaseRow childRow in cRow.ChildRows)
                {
                    if (childRow is EditorRow &&
                        ((childRow as EditorRow).Properties).FieldName.ToLower() == fieldName.ToLower())
                        return cRow;
                }
            }

            return null;
        }

        /// <summary>
        /// Colors rows when are selected.
        /// For VerticalGrid only.
        /// </summary>
        /// <param name="sender">Sender event</param>
        /// <param name="e">Custom draw event args</param>
        void vGridMain_CustomDrawRowValueCell(object sender, CustomDrawRowValueCellEventArgs e)
        {
            // Records in the current selection are painted with the vertical grid's FocusedRecord
            // appearance, so every selected record looks focused; other cells are forwarded with
            // their default appearance only when the table has rows.
            VGridControl view = sender as VGridControl;
            EditorRow row = (EditorRow)e?.Row;
            DataRowView rowObj = row != null ? view.GetRecordObject(e.RecordIndex) as DataRowView : null;
            if (rowObj != null && grid.SelectedRecords.Contains(rowObj.Row))
            {
                ais7CustomCellPaintArgs paintArgs = new ais7CustomCellPaintArgs(grid.VerticalGrid, e);
                paintArgs.Appearance.Assign(grid.VerticalGrid.Appearance.FocusedRecord);
                OnCustomDrawRowValueCell(sender, paintArgs);
                e = paintArgs.ToVerticalGridArgs;
            }
            else if (dataSet.Tables[TableObject.NodeTable.Name].Rows.Count > 0)
            {
                ais7CustomCellPaintArgs paintArgs = new ais7CustomCellPaintArgs(grid.VerticalGrid, e);
                OnCustomDrawRowValueCell(sender, paintArgs);
                e = paintArgs.ToVerticalGridArgs;
            }
        }

        /// <summary>
        /// Возвращает данные выбранных записей контрола для копирования в clipboard
        /// </summary>
        /// <returns></returns>
        public override ais7CopyedRow[] GetClipboardData()
        {
            // One clipboard entry is created per selected record, each from a single DataRow,
            // using the table driver's CopyAll flag.
            ais7CopyedRow[] result = new ais7CopyedRow[SelectedRecords.Count()];

            DataRow[] curRows = SelectedRecords;
            var driver = aisDataTableDriver.Create(TableObject.NodeTable.Name);
            for (int i = 0; i < SelectedRecords.Count(); i++)
            {
                result[i] = ais7CopyedRow.Create(new DataRow[] { curRows[i] }, TableObject.NodeTable.Name, driver.CopyAll);
                // The c_isso value is dropped from each copy's first value list; CheckExistance
                // likewise ignores c_isso when matching pasted records.
                result[i].rowValues[0].RemoveAll(item => item.colName == "c_isso");
            }

            return result;
        }

        /// <summary>
        /// Вставка колонки ВГрида
        /// </summary>
        /// <param name="title">Заголовок колонки</param>
        /// <param name="fieldName">Имя поля</param>
        /// <param name="index">Индекс после которого будет вставляться</param>
        /// <param name="readOnly">Редактируемое поле</param>
        internal void InsertColumn(string title, string fieldName, int index = 0, bool readOnly = true)
        {
            // Flattens the vertical grid into a list holding the children of each category row
            // plus any top-level non-category rows; the index parameter refers to this flat list.
            var colChildRows = new List<BaseRow>();
            foreach (BaseRow childRow in VerticalGrid.Rows)
            {
                if(childRow is CategoryRow)
                {
                    foreach (BaseRow editorRow in (childRow as CategoryRow).ChildRows)
                        colChildRows.Add(editorRow);
                }
                else
                    colChildRows.Add(childRow);
            }
            BaseRow uNumberRow = new EditorRow(fieldName);
            uNumberRow.Properties.ReadOnly = readOnly;
            uNumberRow.Properties.Caption = title;

            // The new row goes into the same parent as the row at that flat index, just after that
            // row's position in its category. Example: index 0 with the first field at category
            // position 0 inserts at position 1.
            var childIndex = VColumnIndex((colChildRows[index] as EditorRow).Properties.FieldName);
            // When the field is not found in any category, position 1 is assumed, so the row is
            // inserted at position 2.
            if(childIndex == -1) childIndex = 1;
            colChildRows[index].ParentRow.ChildRows.Insert(uNumberRow, childIndex + 1);

            GridColumn hColumn = new GridColumn();
            hColumn.FieldName = fieldName;
            hColumn.Width = 40;
            hColumn.OptionsColumn.ReadOnly = readOnly;
            hColumn.Caption = title;
            hColumn.VisibleIndex = 0;
            // The horizontal column is inserted at collection index "index" but given VisibleIndex
            // 0, so it is displayed as the first visible column, 40 pixels wide.
            HorizontalGrid.Columns.Insert(index, hColumn);

        }

        /// <summary>
        /// Возвращает данные выбранной записи контрола c учетом фильтра для копирования в clipboard
        /// </summary>
        /// <param name="filter">Фильтр записей</param>
        /// <returns></returns>
        public override ais7CopyedRow GetClipboardData(string filter)
        {
            // The filter uses DataTable.Select expression syntax; all matching rows are packed
            // into a single clipboard entry, unlike the no-argument overload that creates one
            // entry per row.
            DataRow[] curRows = dataSet.Tables[DataSource.DataMember].Select(filter);
            return ais7CopyedRow.Create(curRows, TableObject.NodeTable.Name, true);
        }

        /// <summary>
        /// Категории вертикального грида
        /// </summary>
        protected ais7VGridCategoryRows categoryRows = null;

        /// <summary>
        /// Toolbar button for switching between vertical and horizontal layout; the constructor
        /// wires its click to DoFlipGrid.
        /// </summary>
        public BarButtonItem bFlipGrid = ais7ClientInterfaceControls.CreateButton("Вид таблицы", "Изменить вид представления данных: горизонтальная или вертикальная таблица", null, Resources.flipGrid, null);
        /// <summary>
        /// Set up in Init as a read-only editor whose text and background are both LightGray.
        /// </summary>
        public RepositoryItem roRepositoryItem = new RepositoryItem();
        public ais7SpellChecker spellChecker = new ais7SpellChecker();

        /// <summary>
        /// Builds the inner flip grid, fills the control with it and subscribes to its events;
        /// InitGGrid must run here so the horizontal view's handlers exist before any data is
        /// bound.
        /// </summary>
        public ais7VGridControl(aisModule module, ais7VGridControlBase parent = null)
        {
            this.module = module;
            this.grid = new ais7FlipGrid();
            this.grid.Dock = DockStyle.Fill;
            this.Controls.Add(this.grid);
            ais7ClientInterfaceControls.UpdateGridControlView(grid.VerticalGrid, false);
            InitGGrid();

            // Focus moves in either view are reported through DoRecordChanged; the horizontal
            // handler is attached in InitGGrid.
            grid.VerticalGrid.FocusedRecordChanged += new IndexChangedEventHandler((sender, e) =>
            {
                DoRecordChanged();
            });

            // Editor requests are forwarded only when the table has rows and the vertical grid is
            // bound, so subscribers never see requests for an empty or unbound grid.
            grid.VerticalGrid.CustomRecordCellEdit += new GetCustomRowCellEditEventHandler((sender, e) =>
            {
                if (dataSet.Tables[TableObject.NodeTable.Name].Rows.Count > 0 && grid.VerticalGrid.DataSource != null)
                {
                    ais7CustomCellEditArgs eArgs = new ais7CustomCellEditArgs(grid.VerticalGrid, e);
                    OnCustomRecordCellEdit(sender, eArgs);
                    e = eArgs.ToVerticalGridArgs;
                }
            });

            grid.VerticalGrid.CustomRecordCellEditForEditing += new GetCustomRowCellEditEventHandler((sender, e) =>
            {
                if (dataSet.Tables[TableObject.NodeTable.Name].Rows.Count > 0 && grid.VerticalGrid.DataSource != null)
                {
                    ais7CustomCellEditArgs eArgs = new ais7CustomCellEditArgs(grid.VerticalGrid, e);
                    OnCustomRecordCellEditForEditing(sender, eArgs);
                    e = eArgs.ToVerticalGridArgs;
                }
            });

            grid.VerticalGrid.CustomDrawRowValueCell += new CustomDrawRowValueCellEventHandler(vGridMain_CustomDrawRowValueCell);
            EndEdit += new EventHandler(Ais7VGridControl_EndEdit);
            // After a new record is added, lookup editors are rebound so their lists include data
            // loaded since they were created.
            AddNewRecord += (s, e) => { RefreshVGridEditors(); };
            // A selection change in the horizontal view counts as a record change only while a
            // cell editor is open there; ordinary focus moves are reported by FocusedRowChanged.
            grid.HorizontalGridView.SelectionChanged += (sender, e) =>
            {
                if (grid.HorizontalGridView.IsEditing)
                    DoRecordChanged();
            };

            parentGrid = parent;
            // The minimum automatic row height is the font height of "T" plus 5 pixels, rounded to
            // an integer; for example a measured 13.4 becomes 18.4 and Convert.ToInt32 gives 18.
            // Reading Handle forces the window handle to be created here.
            Graphics gfx = Graphics.FromHwnd(Handle);
            grid.VerticalGrid.OptionsView.MinRowAutoHeight = Convert.ToInt32(gfx.MeasureString("T", Font).Height + 5);
            gfx.Dispose();
            grid.VerticalGrid.OptionsBehavior.ShowEditorOnMouseUp = false;
            grid.VerticalGrid.OptionsView.AutoScaleBands = true;
            grid.VerticalGrid.RowHeaderWidth = 250;
            // A freshly built control starts unmodified; ColumnChanged and DoSave change this flag
            // later.
            Modified = false;

            bFlipGrid.ItemClick += (sender, e) =>
                {
                    DoFlipGrid();
                };

            // Goes through the property, so the inner grid is switched to multi-select as well.
            MultiSelect = true;
        }

        /// <summary>
        /// Both views' editors are closed so any pending cell value is written into its DataRow
        /// before listeners are told the data changed.
        /// </summary>
        void Ais7VGridControl_EndEdit(object sender, EventArgs e)
        {
            grid.HorizontalGridView.CloseEditor();
            grid.VerticalGrid.CloseEditor();
            DoDataChanged();
        }

        /// <summary>
        /// Initialization of HGrid control
        /// </summary>
        protected void InitGGrid()
        {

            // Blocks the horizontal editor when the focused column is read-only or the whole
            // control is read-only.
            grid.HorizontalGridView.ShowingEditor += (sender, e) =>
            {
                e.Cancel = grid.HorizontalGridView.FocusedColumn.ReadOnly || ReadOnly;
            };

            grid.HorizontalGridView.CustomDrawCell += (sender, e) =>
            {
                ais7CustomCellPaintArgs eArgs = new ais7CustomCellPaintArgs(grid.HorizontalGrid, e);
                // Rows that are missing or marked Deleted are skipped, because reading field
                // values of a deleted DataRow throws DeletedRowInaccessibleException.
                if (eArgs.Row == null || eArgs.Row.RowState == DataRowState.Deleted) return;
                OnCustomDrawRowValueCell(sender, eArgs);
                e = eArgs.ToHorizontalGridArgs;
            };

            grid.HorizontalGridView.CustomRowCellEdit += (sender, e) =>
            {
                ais7CustomCellEditArgs eArgs = new ais7CustomCellEditArgs(grid.HorizontalGrid, e);
                if (eArgs.Row == null || eArgs.Row.RowState == DataRowState.Deleted) return;
                OnCustomRecordCellEdit(sender, eArgs);
                e = eArgs.ToHorizontalGridArgs;
            };

            grid.HorizontalGridView.CustomRowCellEditForEditing += (sender, e) =>
            {
                ais7CustomCellEditArgs eArgs = new ais7CustomCellEditArgs(grid.HorizontalGrid, e);
                if (eArgs.Row == null || eArgs.Row.RowState == DataRowState.Deleted) return;
                OnCustomRecordCellEditForEditing(sender, eArgs);
                e = eArgs.ToHorizontalGridArgs;
            };

            // Mirrors the vertical grid's FocusedRecordChanged handler from the constructor, so a
            // focus move in either layout reports a record change.
            grid.HorizontalGridView.FocusedRowChanged += (sender, e) =>
            {
                DoRecordChanged();
            };
        }

        /// <summary>
        /// Move focused record to first position.
        /// Make no sence without sorting
        /// </summary>
        public void First()
        {
            // Only rows with c_isso greater than 0 are candidates, ordered by the driver's sort
            // order; an empty result leaves the focus unchanged.
            DataTable dataTable = dataSet.Tables[TableObject.NodeTable.Name];
            DataRow[] rows = dataTable.Select("c_isso>0", sortOrder);
            if (rows.Length > 0)
                FocusedRecord = rows[0];

        }

        /// <summary>
        /// Move focused record to last position.
        /// Make no sence without sorting
        /// </summary>
        public void Last()
        {
            // Same selection and order as First, taking the last element instead; an empty result
            // leaves the focus unchanged.
            var dataTable = dataSet.Tables[TableObject.NodeTable.Name];
            DataRow[] rows = dataTable.Select("c_isso>0", sortOrder);
            if (rows.Length > 0)
                FocusedRecord = rows[rows.Length - 1];
        }

        /// <summary>
        /// Focused record
        /// </summary>
        public override DataRow FocusedRecord
        {
            get
            {
                return grid.FocusedRecord;
            }
            set
            {
                // Setting passes the row to the inner grid, which moves the focus in its views.
                grid.FocusedRecord = value;
            }
        }

        /// <summary>
        /// Datasource for current grid.
        /// </summary>
        public override BindingSource DataSource
        {
            get
            {
                return grid.DataSource;
            }
        }

        /// <summary>
        /// Table driver 
        /// </summary>
        public aisDataTableDriver TableDriver
        {
            get
            {
                // The driver is created once on first use and cached; the sortOrder property
                // creates a new one on each read.
                return tableDriver ?? (tableDriver = aisDataTableDriver.Create(TableObject.NodeTable.Name));
            }
        }

        /// <summary>
        /// Load visual config
        /// </summary>
        public override void LoadConfig()
        {
            // The section key combines the runtime type's full name with the table name, so each
            // table and each subclass keeps its own saved layout.
            string cSection = (this.GetType()).ToString() + "." + TableObject.NodeTable.Name;
            ais7GridControlConfig vGridConfig = (ais7GridControlConfig)AisConfig.aisConfig.GetUserSection(cSection);
            if (vGridConfig != null)
            {
                grid.VerticalGrid.RowHeaderWidth = vGridConfig.HeaderWidth;
                grid.VerticalGrid.RecordWidth = vGridConfig.RecordWidth;
                // A saved horizontal layout flips a vertical grid; a saved vertical layout does
                // not flip a grid that is already horizontal.
                if (!vGridConfig.ViewInVertical && grid.ViewType == ais7VGridControlView.Vertical) DoFlipGrid();
                vGridConfig.ReadColumns(grid.HorizontalGrid);
            }
        }

        /// <summary>
        /// Save visual config
        /// </summary>
        public override void SaveConfig()
        {
            // Writes the same settings LoadConfig reads back, under the same section key,
            // replacing any earlier values.
            string cSection = (this.GetType()).ToString() + "." + TableObject.NodeTable.Name;
            ais7GridControlConfig vGridConfig = new ais7GridControlConfig();
            vGridConfig.HeaderWidth = grid.VerticalGrid.RowHeaderWidth;
            vGridConfig.RecordWidth = grid.VerticalGrid.RecordWidth;
            vGridConfig.ViewInVertical = grid.ViewType == ais7VGridControlView.Vertical;
            vGridConfig.WriteColumns(grid.HorizontalGrid);
            AisConfig.aisConfig.SetUserSection(cSection, vGridConfig);
        }

        string sortOrder
        {
            get
            {
                // The returned string is used both as BindingSource.Sort and as the sort argument
                // of DataTable.Select in First and Last, so it must be valid for both.
                return aisDataTableDriver.Create(TableObject.NodeTable.Name).SortOrder(TableObject.NodeTable);
            }
        }

        /// <summary>
        /// Columns of grids
        /// </summary>
        public ais7VGridColumns GridColumns { get; protected set; }

        /// <summary>
        /// Invalidates all controls
        /// </summary>
        public new void Invalidate()
        {
            base.Invalidate();
            grid.Invalidate();
        }

        /// <summary>
        /// Initializes control with specified data and columns
        /// </summary>
        /// <param name="dataSet">Source DataSet</param>
        /// <param name="tableInfo">Таблица для которой инициализируется контрол</param>
        /// <param name="cIsso">Тип раздела</param>
        public override void Init(DataSet dataSet, aisIssoTreeTable tableInfo, int cIsso)
        {
            // GridColumns must be filled before ApplyGridProps and ApplyGGridProps, which look
            // entries up by column name.
            this.GridColumns = new ais7VGridColumns();

            roRepositoryItem.ReadOnly = true;
            roRepositoryItem.Appearance.BackColor = Color.LightGray;
            roRepositoryItem.Appearance.Options.UseBackColor = true;
            roRepositoryItem.Appearance.ForeColor = Color.LightGray;
            roRepositoryItem.Appearance.Options.UseForeColor = true;

            this.cIsso = cIsso;
            // The initial filter is built from the section type alone; SetFilter and ClearFilter
            // replace it later.
            filterGrid = ais7VGridControlFilter.Create(cIsso);
            this.dataSet = dataSet;
            this.TableObject = tableInfo;
            foreach (aisDbColumn column in tableInfo.NodeTable.Columns)
                this.GridColumns.Add(new ais7VGridColumn(column.Name));

            // Category rows must exist before ApplyGridProps places each editor row into a
            // category.
            categoryRows = new ais7VGridCategoryRows(grid.VerticalGrid, tableInfo.NodeTable.Caption);

            // Rows and columns are built before the data sources are assigned, so both views bind
            // to an existing layout.
            ApplyGridProps();
            ApplyGGridProps();
            // Each view gets its own BindingSource over the same table, so their positions are
            // separate; the same sort order is applied to both.
            grid.VerticalGrid.DataSource = new BindingSource(dataSet, tableInfo.NodeTable.Name);
            (grid.VerticalGrid.DataSource as BindingSource).Sort = sortOrder;
            grid.HorizontalGrid.DataSource = new BindingSource(dataSet, tableInfo.NodeTable.Name);
            (grid.HorizontalGrid.DataSource as BindingSource).Sort = sortOrder;
            // Any column change in the table marks the control modified and raises a data-changed
            // notification.
            dataSet.Tables[tableInfo.NodeTable.Name].ColumnChanged += new DataColumnChangeEventHandler(ais7IssoPartVGridControl_ColumnChanged);
            grid.VerticalGrid.CustomDrawRowHeaderCell += new CustomDrawRowHeaderCellEventHandler(ais7IssoPartVGridControl_CustomDrawRowHeaderCell);
            // The saved layout is loaded after the columns exist, so ReadColumns can apply widths
            // and positions to them.
            LoadConfig();
            DoDataChanged();
            // When the table driver has a converter for a column, the displayed text is the
            // converted value instead of the raw field value; the lookup uses the upper-cased
            // field name.
            CustomDrawRowValueCell += (sender, e) =>
            {
                if (e.FieldName == null || e.Row == null) return;
                aisDataTableDriver driver = TableDriver;
                if (driver.ColumnHasDriver(e.FieldName.ToUpper()))
                {
                    e.DisplayText = driver.ColumnDriver(e.FieldName).Convert(e.Row[e.FieldName]).ToString();
                }
            };
        }

        /// <summary>
        /// Apply common properies for GGridControl
        /// </summary>
        private void ApplyGGridProps()
        {
            // Horizontal context menu: item 0 flips the layout and is enabled on opening according
            // to FlipEnabled; item 1 restores default column positions.
            ContextMenuStrip pMenu = new ContextMenuStrip();
            pMenu.Items.Add("Вид таблицы", Resources.flipGrid_s).Click += (sender, e) => { DoFlipGrid();};
            pMenu.Items.Add("Положение столбцов по умолчанию").Click += (sender, e) =>
            {
                foreach (GridColumn col in grid.HorizontalGridView.Columns)
                {
                    // Only visible columns with a Tag are reset, each to the VisibleIndex it
                    // received when columns were built.
                    if (col.Tag != null && col.Visible) col.VisibleIndex = (int)col.Tag;
                }
            };
            pMenu.Opening += (sender, e) =>
            {
                pMenu.Items[0].Enabled = FlipEnabled;
            };
            grid.HorizontalGrid.ContextMenuStrip = pMenu;


            // Existing columns are cleared so repeated initialisation does not duplicate them.
            grid.HorizontalGridView.Columns.Clear();
            // Visible columns get VisibleIndex and Tag 10, 20, 30 and so on. Example: A visible, B
            // hidden, C visible gives A 10 and C 20, while B gets no Tag and the reset menu item
            // skips it.
            int tag = 1;

            //Добавляем колонки в грид
            foreach (aisDbColumn column in TableObject.NodeTable.Columns)
            {
                GridColumn gridColumn = new GridColumn();
                GridColumns[column.Name].HGridColumn = gridColumn;
                gridColumn.Caption = column.Caption;
                gridColumn.FieldName = column.Name;
                // Columns are read-only when marked read-only, part of the primary key, or when
                // the user's access is ReadOnly or Insert; ApplyGridProps applies the same rule to
                // vertical rows.
                gridColumn.OptionsColumn.ReadOnly = column.ReadOnly || column.PrimaryKey || column.Access == aisAccess.ReadOnly || column.Access == aisAccess.Insert;
                gridColumn.Visible = column.VisibleInGrid && column.Access != aisAccess.NoAccess;
                gridColumn.OptionsColumn.AllowShowHide = false;
                gridColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                gridColumn.AppearanceCell.Options.UseTextOptions = true;
                // The filter popup becomes a checked list only when the user settings module
                // chooses checkbox filtering.
                if (aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings.FilterType ==
                    ais7UserSettings.ColumnFilterType.Checkboxes)
                    gridColumn.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
                if (gridColumn.Visible)
                {
                    gridColumn.VisibleIndex = tag * 10;
                    gridColumn.Tag = tag * 10;
                    tag++;
                }
                //Добавляем репозиторий
                RepositoryItem editor = getRowEdit(TableObject, column, false, true, false, null);
                if (editor != null)
                {
                    grid.VerticalGrid.RepositoryItems.Add(editor);
                    gridColumn.ColumnEdit = editor;
                }
                grid.HorizontalGridView.Columns.Add(gridColumn);
            }
        }

        /// <summary>
        /// Highlights in light yellow the headers of editable rows whose DataTable column disallows
        /// DBNull; ApplyGridProps adds a separate header handler driven by the row's Tag.
        /// </summary>
        private void ais7IssoPartVGridControl_CustomDrawRowHeaderCell(object sender, CustomDrawRowHeaderCellEventArgs e)
        {
            var table = dataSet.Tables[DataSource.DataMember];
            if (e.Row is EditorRow && table.Columns[(e.Row as EditorRow).Properties.FieldName] != null)
            {
                if (!table.Columns[(e.Row as EditorRow).Properties.FieldName].AllowDBNull && !(((e.Row as EditorRow).Properties).ReadOnly.Value))
                {
                    e.Appearance.BackColor = Color.LightYellow;
                    if (e.Row.Properties.ReadOnly.Value)
                        e.Appearance.ForeColor = Color.Gray;
                    else
                        e.Appearance.ForeColor = Color.Black;
                }
            }
        }

        private void ais7IssoPartVGridControl_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Changes to detached rows, which are not yet in the table, are ignored, so filling in
            // a new row before it is added does not mark the control modified.
            if (e.Row.RowState != DataRowState.Detached)
            {
                Modified = true;
                DoDataChanged();
            }
        }

        /// <summary>
        /// Occurs when user requests to switch to vertical grid
        /// </summary>
        public event EventHandler FlipGrid;

        /// <summary>
        /// Allow to flip grid mode
        /// </summary>
        public bool FlipEnabled
        {
            get
            { return grid.FlipEnabled; }
            set
            { grid.FlipEnabled = value; }
        }

        /// <summary>
        /// Flips grid.
        /// </summary>
        public virtual void DoFlipGrid()
        {
            // The inner grid switches layout first; the FlipGrid event is raised only after the
            // switch.
            grid.Flip();
            if (FlipGrid != null) FlipGrid(this, new EventArgs());
        }

        /// <summary>
        /// Редактирует записи набора данных.
        /// </summary>
        public virtual void DoEdit(ais7CopyedValues cValues)
        {
            // Copies every non-key column of the table description that exists in the focused
            // row's table from cValues into the focused row. Updates of both views are suspended
            // around the copy, and FocusedRecord must not be null.
            grid.VerticalGrid.BeginDataUpdate();
            grid.HorizontalGrid.BeginUpdate();
            foreach (aisDbColumn column in TableObject.NodeTable.Columns)
                if (!column.PrimaryKey && (this.FocusedRecord.Table.Columns.Contains(column.Name)))
                    FocusedRecord[column.Name] = cValues[column.Name];

            grid.VerticalGrid.EndDataUpdate();
            grid.HorizontalGrid.EndUpdate();
            Refresh();
            // The after-edit event gets both the changed row and the values that were applied.
            OnAfterEditRecord(new ais7RowArgs(FocusedRecord, cValues));
        }

        /// <summary>
        /// Добавляет запись, возвращает вставляемую запись
        /// </summary>
        /// <param name="sourceRow">Контейнер параметров клипборда</param>
        /// <returns>Массив значенией ключа новой записи</returns>
        public virtual object[] DoAddNew(ais7CopyedValues sourceRow)
        {
            // Delegates to the three-argument overload with null as the first argument and false
            // as the third.
            return DoAddNew(null, sourceRow, false);
        }

        /// <summary>
        /// Refreshes datasource in editors
        /// </summary>
        private void RefreshVGridEditors()
        {
            // Rebinds every lookup editor in the vertical grid to its lookup table; setting
            // DataSource to null first makes the editor reload its list even when the table object
            // is the same.
            foreach (BaseRow cRow in grid.VerticalGrid.Rows)
            {
                foreach (EditorRow row in cRow.ChildRows)
                    if (row.Properties.RowEdit != null &&
                        row.Properties.RowEdit is RepositoryItemLookUpEdit)
                    {
                        (row.Properties.RowEdit as RepositoryItemLookUpEdit).DataSource = null;
                        (row.Properties.RowEdit as RepositoryItemLookUpEdit).DataSource = this.dataSet.Tables[lookupDataTableName(TableObject.NodeTable[row.Properties.FieldName], false)];
                    }
            }
        }

        public override void Refresh()
        {
            // Refreshing is skipped while lockUpdate is set; exceptions during refresh are written
            // to the console and not rethrown.
            if (lockUpdate) return;
            try
            {
                grid.Refresh();
                base.Refresh();
            }
            catch (Exception ec)
            {
                Console.WriteLine(ec.Message);
            }
        }

        public override void DoDelete()
        {
            // With more than one selected record the deletion is refused with an error message, so
            // only one record is ever deleted.
            if (grid.MultiSelect && SelectedRecords.Count() > 1)
            {
                MessageBox.Show("Выделено более одной записи. Удаление данных невозможно.", "Удаление данных", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Nothing happens when there is no focused record or the user answers No to the
            // confirmation listing the record's key values.
            if (FocusedRecord == null || MessageBox.Show(String.Format("Подтверждаете удаление записи со следующими параметрами: \n{0}\nиз набора данных \"{1}\"",
                getKeyText(),
                TableObject.NodeTable.Caption), "Удаление записи", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No) return;

            // Вызов события BeforeDelete
            ais7BeforeEventArgs eventArgs = new ais7BeforeEventArgs();
            DoBeforeDeleteRecord(eventArgs);
            // A BeforeDelete subscriber that sets Proceed stops the deletion here.
            if (eventArgs.Proceed) return;

            aisDatabaseClient dbService = aisAppCoordinator.Instance.GetModule<aisDatabaseClient>();
            String tablesWarning = "";

            // Проверка связанных таблиц
            foreach (string table in TableObject.NodeTable.DependsOn)
            {
                // Each dependent table's constraint code is read from s_gr_CONSTR; only codes
                // below 1000 lead to a count of rows matching the focused record's keys.
                object constr = dbService.ExecSQLScalar("select c_gr_CONSTR from s_gr_CONSTR where n_gr_CONSTR = '" + (table ?? "").Replace("'", "''") + "'");
                if (constr != DBNull.Value && constr != null && constr != DBNull.Value && (int)constr < 1000)
                {
                    string checkSql = String.Format("select count(*) from {0} where {1}", table, TableObject.NodeTable.GetKeysSQL(FocusedRecord));
                    try
                    {
                        int cnt = Convert.ToInt32(dbService.ExecSQLScalar(checkSql));
                        // Each dependent table holding matching rows adds its caption to the
                        // warning list; a failing count query is ignored and that table is left
                        // out.
                        if (cnt > 0) tablesWarning += "\"" + aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo(table).Caption + "\", ";
                    }
                    catch
                    {

                    }
                }
            }

            // Если имя таблицы есть значит есть зависимые записи
            if (tablesWarning.Length > 0)
            {
                // The Substring drops the trailing ", " appended after the last table caption.
                MessageBox.Show(String.Format("Для удаления записи с параметрами: \n{0}\nиз набора данных \"{1}\" необходимо удалить связанные с ней данные из следующих разделов: {2}.",
                    getKeyText(),
                    TableObject.NodeTable.Caption, tablesWarning.Substring(0, tablesWarning.Length - 2)), "Удаление записи", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            DataTable dataTable = dataSet.Tables[DataSource.DataMember];

            ais7RowArgs deleteArgs = new ais7RowArgs(FocusedRecord, null);
            OnDeleteRecord(this, deleteArgs);
            // A subscriber may cancel the deletion, or set Proceed to show that it performed the
            // deletion itself, in which case only refresh and notifications follow.
            if (deleteArgs.Cancel) return;
            if (!deleteArgs.Proceed)
            {
                try
                {
                    string deleteQuery = String.Format("delete from {0} where {1}", TableObject.NodeTable.Name, TableObject.NodeTable.GetKeysSQL(FocusedRecord));
                    // A result of -1 from the database client aborts the deletion and leaves the
                    // local row in place.
                    if (dbService.ExecSQL(deleteQuery, ContractId) == -1) return;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Ошибка при удалении записи: " + ex.Message, "Удаление записи", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                var set = DataSource.DataSource as DataSet;
                var table = set.Tables[DataSource.DataMember];
                // DataRowCollection.Remove deletes the row and accepts that change, so the
                // following DoSave does not send a second delete for it.
                table.Rows.Remove(FocusedRecord);

                // Refreshing
                Refresh();
                OnAfterDeleteRecord(this, new EventArgs());

                // Saving here commits any other pending changes in the table after the row was
                // removed.
                DoSave();
            }
            else
            {
                Refresh();
                OnAfterDeleteRecord(this, new EventArgs());
                DoDataChanged();
            }
        }

        /// <summary>
        /// Выполняет фиксацию изменений в наборе данных
        /// </summary>
        public override bool DoSave()
        {
            // A BeforeSave subscriber that sets Proceed has handled the save; its Saved flag
            // decides both the Modified state and the return value.
            ais7BeforeSaveEventArgs saveArgs = new ais7BeforeSaveEventArgs();
            OnBeforeSave(this, saveArgs);
            if (saveArgs.Proceed)
            {
                Modified = !saveArgs.Saved;
                DoDataChanged();
                return saveArgs.Saved;
            }

            // Raising EndEdit runs the handler that closes both cell editors, so pending values
            // reach the DataRows before they are sent.
            OnEndEdit(this, null);

            aisDatabaseClient dbService = aisAppCoordinator.Instance.GetModule<aisDatabaseClient>();
            IaisSequrity sequrityClient = aisAppCoordinator.Instance.GetModule<IaisSequrity>();

            // Commits the current edit of the inner grid's BindingSource before the table's
            // changes are read.
            DataSource.EndEdit();
            DataTable dataTable = dataSet.Tables[DataSource.DataMember];
            try
            {
                // Int32.MinValue from UpdateData marks a failed update; pending changes are then
                // cancelled and false is returned.
                if (dbService.UpdateData(dataTable, ContractId) == Int32.MinValue)
                {
                    DoCancel();
                    DoDataChanged();
                    return false;
                }
                // Local changes are accepted only after the server update succeeded, so the next
                // save sends only newer changes.
                dataTable.AcceptChanges();

                Modified = false;
                OnAfterSave();
                DoDataChanged();
            }
            catch (Exception ex)
            {
                DoCancel();
                DoDataChanged();
                // After an exception the pending changes are cancelled before the error is shown,
                // and false is returned.
                MessageBox.Show("Ошибка при сохранении изменений: " + ex.Message, "Сохранение данных", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;

            }
            return true;
        }



        /// <summary>
        /// Apply common properies for VGridControl
        /// </summary>
        protected void ApplyGridProps()
        {
            // Vertical context menu: item 0 flips the layout; item 1 is disabled here because
            // restoring column positions applies only to the horizontal view.
            ContextMenuStrip pMenu = new ContextMenuStrip();
            pMenu.Items.Add("Вид таблицы", Resources.flipGrid_s).Click += (sender, e) => { DoFlipGrid(); };
            pMenu.Items.Add("Положение столбцов по умолчанию").Enabled = false;
            pMenu.Opening += (sender, e) =>
            {
                pMenu.Items[0].Enabled = FlipEnabled;
            };
            grid.VerticalGrid.ContextMenuStrip = pMenu;

            grid.VerticalGrid.ShowingEditor += (sender, e) =>
            {
                // Blocks the vertical editor when the focused row is read-only or the whole
                // control is read-only.
                e.Cancel = grid.VerticalGrid.FocusedRow.Properties.ReadOnly.Value || ReadOnly;
            };

            grid.VerticalGrid.ShowButtonMode = DevExpress.XtraVerticalGrid.ShowButtonModeEnum.ShowForFocusedCell;
            grid.VerticalGrid.CustomDrawRowHeaderCell += (sender, e) =>
            {
                // Row Tag holds the column's NotNull flag; editable not-null rows get a light
                // yellow header unless the header is focused.
                if (e.Row.Tag is bool && (bool)e.Row.Tag && !e.Row.Properties.ReadOnly.Value && !e.Focused)
                {
                    e.Appearance.BackColor = Color.LightYellow;
                    e.Appearance.Options.UseBackColor = true;
                }
            };

            grid.VerticalGrid.CustomDrawRowValueCell += (sender, e) =>
            {
                // Value cells of editable not-null rows are light yellow when there is at most one
                // record, or when the cell's record is not selected, so selected records keep
                // their selection colouring.
                if (e.Row.Tag is bool && (bool)e.Row.Tag && !e.Row.Properties.ReadOnly.Value && DataSource != null &&
                    (Count <=1 || (grid.VerticalGrid.GetRecordObject(e.RecordIndex) != null && !IsRowSelected((grid.VerticalGrid.GetRecordObject(e.RecordIndex) as DataRowView).Row))))
                {
                    e.Appearance.BackColor = Color.LightYellow;
                    e.Appearance.Options.UseBackColor = true;
                }
            };

            grid.VerticalGrid.ShownEditor += vGridMain_ShownEditor;


            foreach (aisDbColumn column in TableObject.NodeTable.Columns)
            {
                // Строка
                BaseRow row = new EditorRow(column.Name);
                row.Properties.Caption = column.Caption;
                row.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                row.Appearance.Options.UseTextOptions = true;
                // Same read-only rule as the horizontal columns in ApplyGGridProps.
                row.Properties.ReadOnly = column.ReadOnly || column.PrimaryKey ||
                    column.Access == aisAccess.ReadOnly || column.Access == aisAccess.Insert;
                row.Visible = column.VisibleInGrid && column.Access != aisAccess.NoAccess;
                // The NotNull flag stored here drives both light yellow highlight handlers above.
                row.Tag = column.NotNull;

                GridColumns[column.Name].VGridRow = row;
                // The default category is named after the owning table's caption; a non-empty
                // column Category puts the row in that category instead.
                CategoryRow category = categoryRows.GetCategory(grid.VerticalGrid, (column.Owner as aisDbTable).Caption);

                if (column.Category != null && column.Category != "") category = categoryRows.GetCategory(grid.VerticalGrid, column.Category);

                // Editors
                RepositoryItem editor = getRowEdit(TableObject, column, false, true, false, null);


                // Columns longer than 100 get three times the minimum row height; for a minimum of
                // 18 the row is 54 pixels high.
                if (column.Size > 100)
                {
                    row.Height = (grid.VerticalGrid.OptionsView.MinRowAutoHeight) * 3;
                }

                if (editor != null)
                {
                    grid.VerticalGrid.RepositoryItems.Add(editor);
                    row.Properties.RowEdit = editor;
                }

                // Добавление строки
                category.ChildRows.Add(row);
            }

            // Hide empty categories
            if (grid.VerticalGrid.Rows.Count > 0 && grid.VerticalGrid.Rows[0] is CategoryRow && GetVisibleCount(grid.VerticalGrid.Rows[0] as CategoryRow) == 0)
                grid.VerticalGrid.Rows.RemoveAt(0);
        }

        /// <summary>
        /// Occurs when editor is shown.
        /// I use it to subscribe for spellchecker events
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        void vGridMain_ShownEditor(object sender, EventArgs e)
        {
            // Spell checking runs as you type on the editor just shown; each handler is removed
            // before it is added again so repeated editor openings do not stack subscriptions.
            var editor = grid.VerticalGrid.ActiveEditor;
            spellChecker.SpellCheckMode = SpellCheckMode.AsYouType;
            spellChecker.SetShowSpellCheckMenu(editor, true);
            spellChecker.CheckCompleteFormShowing -= spellChecker_CheckCompleteFormShowing;
            spellChecker.CheckCompleteFormShowing += spellChecker_CheckCompleteFormShowing;
            spellChecker.SpellingFormShowing -= spellChecker_SpellingFormShowing;
            spellChecker.SpellingFormShowing += spellChecker_SpellingFormShowing;
            spellChecker.Check(editor);
            spellChecker.FinishCheckingMainPart -= spellChecker_FinishCheckingMainPart;
            spellChecker.FinishCheckingMainPart += spellChecker_FinishCheckingMainPart;
        }

        void spellChecker_SpellingFormShowing(object sender, SpellingFormShowingEventArgs e)
        {
            // Marking the event handled suppresses the spelling dialog, leaving only the in-place
            // as-you-type marks and menu.
            e.Handled = true;
        }

        void spellChecker_FinishCheckingMainPart(object sender, FinishCheckingMainPartEventArgs e)
        {
            // Checking stops after the main part of the text; the remaining part is not checked.
            e.NeedCheckRemainingPart = false;
        }

        /// <summary>
        /// Cancel standard form dialog.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        void spellChecker_CheckCompleteFormShowing(object sender, FormShowingEventArgs e)
        {
            // Suppresses the dialog shown when a check completes, so finishing a check shows no
            // window.
            e.Handled = true;
        }

        /// <summary>
        /// Рассчитывает количество видимых элементов в категории
        /// </summary>
        /// <param name="cRow">Категория</param>
        /// <returns></returns>
        int GetVisibleCount(CategoryRow cRow)
        {
            // Each visible child adds 1 and each hidden one adds 0, since Convert.ToInt32 maps
            // true to 1 and false to 0.
            int result = 0;
            foreach (BaseRow row in cRow.ChildRows)
                result+=Convert.ToInt32(row.Visible);
            return result;
        }

        /// <summary>
        /// Is specified row selected
        /// </summary>
        /// <param name="dataRow">Row</param>
        /// <returns></returns>
        public bool IsRowSelected(DataRow dataRow)
        {
            // check rows mode
            if (MultiSelect) return SelectedRecords.ToList().Contains(dataRow);
            else return FocusedRecord == dataRow;
        }
    }
}
