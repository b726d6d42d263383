/*
 * Base panel for an editable data-section grid: it wires four toolbar buttons to save, undo, add
 * and delete actions, exposes hook events for every stage, and implements record insertion and
 * editor creation. A new record flows through DoAddNew: the row is seeded from a copied row and
 * the parent grid's record, InitColumns subscribers can fill it, the secondary key is computed, a
 * form may ask for missing values, and the row is then added and saved at once. getRowEdit builds
 * cell editors and loads lookup tables into the shared dataSet under names from
 * lookupDataTableName, which locateRefValue and getKeyText read back later. Derived classes supply
 * the binding source, focus, selection and persistence, and most members assume dataSet and
 * TableObject are already set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisModuleCore;
using System.Windows.Forms;
using DevExpress.XtraBars;
using System.Data;
using AisDatabaseCore.Drivers;
using System.Security.Principal;
using Ais7Sequrity;
using AisDatabaseCore.dbObjects;
using AisIssoEnum;
using AisSysUtils;
using DevExpress.XtraVerticalGrid.Rows;
using AisIssoCore.IssoTree;
using DevExpress.XtraEditors;
using AisClientModuleIssoView.ais7GridControl.Editors;
using AisModuleCoreUI;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraSpellChecker;
using AisDatabaseCore;
using DevExpress.XtraVerticalGrid.Events;
using Ais7UI.ClientInterface;
using Ais7UI;
using DevExpress.XtraSpellChecker.Native;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using Ais7Admin.WCF;
using Ais7ClientModuleClipboard;
using AisDatabaseUI;
using Ais7UI.Forms;

namespace AisClientModuleIssoView.ais7GridControl
{
	public abstract class ais7VGridControlBase : Panel
	{
		/// <summary>
		/// Public so a host can place them on its bar; their Enabled state is recomputed by
		/// DoDataChanged after every data or focus change.
		/// </summary>
		public BarButtonItem bNewRow = ais7ClientInterfaceControls.CreateButton("Добавить запись", "Добавить новую запись в активный раздел данных", null, Properties.Resources.addNewBig, null);
		public BarButtonItem bDeleteRow = ais7ClientInterfaceControls.CreateButton("Удалить запись", "Удалить текущую запись из активного раздела данных", null, Properties.Resources.deleteBig, null);

		public BarButtonItem bSave = ais7ClientInterfaceControls.CreateButton("Сохранить изменения", "Сохранить внесенные изменения в активный раздел данных", null, Properties.Resources.saveBig, null);
		public BarButtonItem bUndo = ais7ClientInterfaceControls.CreateButton("Отменить изменения", "Отменить внесенные изменения в активный раздел данных", null, Properties.Resources.undoBig, null);

		/// <summary>
		/// Written into c_isso of each new row and passed to driver queries and lookup filters.
		/// </summary>
		protected int cIsso;
		protected aisModule module;
		/// <summary>
		/// Holds the grid's own table, named by DataSource.DataMember, plus every lookup table
		/// loaded by getRowEdit.
		/// </summary>
		protected DataSet dataSet = null;
		/// <summary>
		/// When set, new rows take NotNull column values from the parent's record, matched by
		/// column name.
		/// </summary>
		protected ais7VGridControlBase parentGrid = null;
		/// <summary>
		/// Its string form serves as the filter for driver permission and key queries and for
		/// DataTable.Select in CanDelete.
		/// </summary>
		protected ais7VGridControlFilter filterGrid = new ais7VGridControlFilter();
		/// <summary>
		/// Set by BeginUpdate and cleared by EndUpdate; while true, Refresh does nothing.
		/// </summary>
		protected bool lockUpdate = false;
		
		/// <summary>
		/// Shortcuts: Ctrl+S saves, Ctrl+Z undoes, Ctrl+N adds and Shift+Delete deletes.
		/// </summary>
		public ais7VGridControlBase()
        {
			bSave.ItemClick += delegate { DoSave(); };
			bSave.ItemShortcut = new BarShortcut(Keys.S | Keys.Control);
            bUndo.ItemClick += delegate { DoCancel(); };
			bUndo.ItemShortcut = new BarShortcut(Keys.Z | Keys.Control);
			bNewRow.ItemClick += delegate { DoAddNew(); };
			bNewRow.ItemShortcut = new BarShortcut(Keys.N | Keys.Control);
			bDeleteRow.ItemClick += delegate { DoDelete(); };
			bDeleteRow.ItemShortcut = new BarShortcut(Keys.Delete | Keys.Shift);
		}
		
		/// <summary>
		/// Subscribers receive the computed permission and may overwrite it; the admin key check in
		/// CanAddNew still applies afterwards.
		/// </summary>
		public event ais7CanAddOrDeleteHandler CanAddNewRow;
		/// <summary>
		/// A handler that sets Proceed to true stops the add: DoAddNew() then returns null.
		/// </summary>
		public event ais7BeforeEventHandler BeforeAddNewRecord;
		/// <summary>
		/// A handler that sets Proceed means it handled the row itself; DoAddNew then does not add
		/// the row to the table or save it.
		/// </summary>
		public event ais7RowHandler AddNewRecord;
		public event ais7RowHandler AfterAddNewRecord;

		public event ais7CanAddOrDeleteHandler CanDeleteRow;
		public event ais7BeforeEventHandler BeforeDeleteRecord;
		protected void DoBeforeDeleteRecord(ais7BeforeEventArgs args)
		{
			if (BeforeDeleteRecord != null)
				BeforeDeleteRecord(this, args);
		}
		public event ais7RowHandler DeleteRecord;
		public event EventHandler AfterDeleteRecord;
		public event ais7RowHandler AfterEditRecord;

		/// <summary>
		/// Raised by every editor that getRowEdit creates, and followed by a Refresh of this grid.
		/// </summary>
		public event ais7EditValueChangeEventHandler BeforeEditValueChanged;
		public event ais7EditValueChangeEventHandler AfterEditValueChanged;

		public event ais7BeforeSaveEventHandler BeforeSave;
		public event EventHandler AfterSave;

		public event EventHandler AfterCancel;

		public event ais7RowHandler FocusedRecordChanged;
		public event EventHandler DataChanged;

		public event ais7CustomCellPaintHandler CustomDrawRowValueCell;
		public event ais7CustomCellEditHandler CustomRecordCellEdit;
		public event ais7CustomCellEditHandler CustomRecordCellEditForEditing;
		public event EventHandler EndEdit;
		public event ais7AddRowInitColumnHandler InitColumns;

		/// <summary>
		/// Most raisers pass this grid as sender; the cell paint, delete, end-edit and cell-edit
		/// raisers forward the sender they were given.
		/// </summary>
		protected void OnBeforeSave(object sender, ais7BeforeSaveEventArgs e)
		{
			if (BeforeSave != null)
				BeforeSave(this, e);
		}

		protected void OnAfterSave()
		{
			if (AfterSave != null)
				AfterSave(this, new EventArgs());
		}

		protected void OnAfterAddNewRecord(ais7RowArgs args)
		{
			if (AfterAddNewRecord != null)
				AfterAddNewRecord(this, args);
		}

		protected void OnAddNewRecord(ais7RowArgs args)
		{
			if (AddNewRecord != null)
				AddNewRecord(this, args);
		}

		protected void OnAfterEditRecord(ais7RowArgs args)
		{
			if (AfterEditRecord != null)
				AfterEditRecord(this, args);
		}

		protected void OnAfterCancel()
		{
			if (AfterCancel != null)
				AfterCancel(this, new EventArgs());
		}

		protected void OnCustomDrawRowValueCell(object sender, ais7CustomCellPaintArgs e)
		{
			if (CustomDrawRowValueCell != null)
				CustomDrawRowValueCell(sender, e);
		}

		protected void OnAfterDeleteRecord(object sender, EventArgs e)
		{
			if (AfterDeleteRecord != null)
				AfterDeleteRecord(sender, e);
		}
		protected void OnDeleteRecord(object sender, ais7RowArgs e)
		{
			if (DeleteRecord != null)
				DeleteRecord(sender, e);
		}

		protected void OnEndEdit(object sender, EventArgs e)
		{
			if (EndEdit != null)
				EndEdit(sender, e);
		}

		protected void OnCustomRecordCellEdit(object sender, ais7CustomCellEditArgs e)
		{
			if (CustomRecordCellEdit != null)
				CustomRecordCellEdit(sender, e);
		}

		protected void OnCustomRecordCellEditForEditing(object sender, ais7CustomCellEditArgs e)
		{
			if (CustomRecordCellEditForEditing != null)
				CustomRecordCellEditForEditing(sender, e);
		}

		protected void OnBeforeEditValueChanged(object sender, ais7EditValueChangeEventArgs e)
		{
			if (BeforeEditValueChanged != null)
				BeforeEditValueChanged(this, e);
		}

		protected void OnAfterEditValueChanged(object sender, ais7EditValueChangeEventArgs e)
		{
			if (AfterEditValueChanged != null)
				AfterEditValueChanged(this, e);
		}

		protected void OnInitColumns(object sender, ais7AddRowInitColumnArgs e)
		{
			if (InitColumns != null)
				InitColumns(this, e);
		}

		public aisIssoTreeTable TableObject { get; protected set; }
		
		public bool Modified { get; protected set; }

		public bool ReadOnly { get; set; }
		
		public abstract BindingSource DataSource { get; }

		/// <summary>
		/// DataRowCollection.Count also includes rows marked Deleted that are not yet accepted, and
		/// it ignores filterGrid.
		/// </summary>
		public int Count { get { return dataSet.Tables[this.DataSource.DataMember].Rows.Count; } }
		
		public abstract DataRow FocusedRecord { get; set; }

		public abstract bool MultiSelect { get; set; }

		/// <summary>
		/// If module is not an aisClientModuleIssoView, the as-cast gives null and the property
		/// throws NullReferenceException.
		/// </summary>
		public int ContractId { get { return (module as aisClientModuleIssoView).ContractId; } }

		public abstract bool CheckExistance(ais7CopyedValues sourceRow);
		
		public abstract bool DoSave();

		public abstract void DoDelete();
		
		public abstract void LoadConfig();
		
		public abstract void SaveConfig();

		public abstract ais7CopyedRow[] GetClipboardData();

		public abstract ais7CopyedRow GetClipboardData(string filter);

		public abstract void Init(DataSet dataSet, aisIssoTreeTable tableInfo, int cIsso);

		public override void Refresh()
        {
			if (!lockUpdate)
				base.Refresh();
        }

		/// <summary>
		/// BeginLoadData suspends notifications, index upkeep and constraint checks on the grid's
		/// table; each call must be paired with EndUpdate.
		/// </summary>
		public virtual void BeginUpdate()
        {
			lockUpdate = true;
            if (dataSet.Tables[DataSource.DataMember] != null)
                dataSet.Tables[DataSource.DataMember].BeginLoadData();
        }

		public virtual void EndUpdate()
        {
            // EndLoadData re-checks constraints and can throw before lockUpdate is cleared.
            if (dataSet.Tables[DataSource.DataMember] != null)
                dataSet.Tables[DataSource.DataMember].EndLoadData();
            lockUpdate = false;
        }

		/// <summary>
		/// Permission combines four checks in order: the driver's rule for this object and filter,
		/// the row limit, the CanAddNewRow override, and a nonzero key ID from the admin module.
		/// MaxRowsCount of -1 means no limit; with a limit of 3 and 3 rows present, the result is
		/// false.
		/// </summary>
		public bool CanAddNew
		{
			get
			{
				aisDataTableDriver driver = aisDataTableDriver.Create(TableObject.NodeTable.Name);
				bool can = driver.CanAddNew(cIsso, filterGrid.ToString());
				if ((TableObject.MaxRowsCount != -1))
					can = can && (dataSet.Tables[this.DataSource.DataMember].Rows.Count < TableObject.MaxRowsCount);
				if (CanAddNewRow != null)
				{
					ais7CanAddOrDeleteArgs args = new ais7CanAddOrDeleteArgs(can);
					CanAddNewRow(this, args);
					can = args.CanAddOrDelete;
				}
				return can && aisAppCoordinator.Instance.GetModule<Iais7Admin>().GetKeyID() != 0;
			}
		}

		/// <summary>
		/// Requires at least one row matching the filter and a section that isn't limited to one
		/// row, so a MaxRowsCount of 1 can never delete. The event override and the admin key check
		/// follow, as in CanAddNew.
		/// </summary>
		public bool CanDelete
		{
			get
			{
				if (DataSource != null)
				{
					bool can = (dataSet.Tables[this.DataSource.DataMember].Select(filterGrid.ToString()).Length > 0) && (TableObject.MaxRowsCount != 1);
					if (CanDeleteRow != null)
					{
						ais7CanAddOrDeleteArgs args = new ais7CanAddOrDeleteArgs(can);
						CanDeleteRow(this, args);
						can = args.CanAddOrDelete;
					}
					return can && aisAppCoordinator.Instance.GetModule<Iais7Admin>().GetKeyID() != 0;
				}
				else
					return false;
			}
		}

		/// <summary>
		/// CanAddNew queries the driver again on every call, so each data change causes a driver
		/// round trip.
		/// </summary>
		protected void DoDataChanged()
		{
			bSave.Enabled = Modified;
			bUndo.Enabled = Modified;
			bNewRow.Enabled = CanAddNew;
			bDeleteRow.Enabled = CanDelete;
			if (DataChanged != null)
				DataChanged(this, new EventArgs());
		}

		protected void DoRecordChanged()
		{
			if (FocusedRecordChanged != null)
				FocusedRecordChanged(this, new ais7RowArgs(FocusedRecord, null));
			DoDataChanged();
		}

		/// <summary>
		/// parentRow, when given, supplies parent values in place of the parent grid's focused
		/// record; sourceRow is a copied record whose values are carried over; forcePK lets copied
		/// primary key values through. The result is the new row's ItemArray, or null when the add
		/// was refused, cancelled or failed.
		/// </summary>
		public object[] DoAddNew(object[] parentRow, ais7CopyedValues sourceRow, bool forcePK = false)
		{
			DataTable table = dataSet.Tables[this.DataSource.DataMember];
			DataRow row = table.NewRow();
			// Later steps can overwrite this value: the parent copy loop writes every NotNull
			// column that has a same-named parent column.
			row["c_isso"] = cIsso;

			ais7AddRowInitColumns initColumns = new ais7AddRowInitColumns();
			DataTable mrtable = null;
			object[] prow = null;

			// A child section needs a parent record; without an enabled filter or an explicit
			// parentRow, nothing identifies it, so the user is warned and no row is created.
			if ((parentGrid != null) && (!filterGrid.FilterEnabled) && (parentRow == null))
			{
				MessageBox.Show(string.Format("Для добавления записи в раздел данных \"{0}\" необходимо указать номер конструкции посредством включения фильтра", TableObject.NodeTable.Caption), TableObject.NodeTable.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return null;
			}

			if (parentGrid != null)
				mrtable = dataSet.Tables[parentGrid.DataSource.DataMember];
			// The parent's focused record is used only when the filter is on; an explicit
			// parentRow takes precedence over it.
			if ((parentGrid != null) && (filterGrid.FilterEnabled))
				prow = parentGrid.FocusedRecord.ItemArray;
			if (parentRow != null)
				prow = parentRow;

			int n = 0;
			foreach (aisDbColumn column in TableObject.NodeTable.Columns)
			{
				// добавим копию скопированной строки (если необходимо)
				if ((sourceRow != null) &&
					(TableObject.NodeTable[column.Name] != null) &&
					(!TableObject.NodeTable[column.Name].PrimaryKey || forcePK) &&
					(sourceRow[column.Name] != null) &&
					row.Table.Columns.Contains(column.Name))
					row[column.Name] = sourceRow[column.Name];
				// если мы добавляем запись в подчиненный раздел данных, заполним общие поля
				// поля выбираем по названию
				if ((mrtable != null) && (prow != null) && (parentGrid != null))
				{
					// prow is read by the parent table's column index i, so a supplied parentRow
					// must have the parent table's column layout.
					if (column.NotNull)
					{
						for (int i = 0; i < mrtable.Columns.Count; i++)
							if (mrtable.Columns[i].ColumnName == column.Name)
							{
								row[column.Name] = prow[i];
								break;
							}
					}
				}

				// Both alternatives require NotNull, so the test amounts to: a NotNull column
				// still DBNull after copying, other than the secondary key, which is handled
				// below.
				if (((column.NotNull) || ((TableObject.NodeTable[column.Name] != null) && (column.ReadOnly) && (column.Access == aisAccess.enQuery) && (column.NotNull))) && (row.IsNull(column.Name)) && (column.Name != SecondaryKeyName))
					initColumns.Add(new ais7AddRowInitColumn(dataSet.Tables[this.DataSource.DataMember].Columns[column.Name], column));
				n++;
			}

			// Subscribers may set values on the entries, hide them from the form through
			// viewInForm, or set Cancel to abandon the add.
			ais7AddRowInitColumnArgs args = new ais7AddRowInitColumnArgs(initColumns, sourceRow);
			OnInitColumns(this, args);
			if (args.Cancel)
				return null;

			// укажем значение по умолчанию (если есть)
			foreach (ais7AddRowInitColumn initColumn in args.InitColumns)
				if (initColumn.value != null)
					row[initColumn.ColumnName] = initColumn.value;

			// The secondary key is derived from rows sharing the row's other keys. If a value is
			// found, forceSecKey makes it be recomputed after the form, because the user may
			// change those keys there. If none is found, the key joins the list the user must
			// fill.
			bool forceSecKey = false;
			// убедимся, если в таблице присутствует SecondaryKey, и он полностью не определен (DBNull),
			// то определим его (заполним автоматически)
			if ((TableObject.NodeTable[SecondaryKeyName] != null) && ((row[SecondaryKeyName] == DBNull.Value) || (row[SecondaryKeyName] == null)))
			{
				string keyFilter = TableObject.NodeTable.GetKeysSQL(row, new string[] { SecondaryKeyName }, aisDbValueString.enNoAsName);
				row[SecondaryKeyName] = getSecondaryKeyValue((this.DataSource.DataSource as DataSet).Tables[this.DataSource.DataMember], keyFilter);
				forceSecKey = row[SecondaryKeyName] != DBNull.Value;
				if (row[SecondaryKeyName] == DBNull.Value)
					initColumns.Add(new ais7AddRowInitColumn(dataSet.Tables[this.DataSource.DataMember].Columns[SecondaryKeyName], (aisDbColumn)TableObject.NodeTable.Columns[SecondaryKeyName]));
			}

			// The form is built only when at least one collected column still lacks a value.
			if ((initColumns.Count > 0) && (initColumns.Where(item => item.IsNull).Count() > 0))
			{
				ais7AddRecordForm form = new ais7AddRecordForm(this.module);
				form.Text = TableObject.NodeTable.Caption + " - добавление новой записи";
				VGridControl gridControl = form.vGridControlData;
				gridControl.Rows.Add(new CategoryRow("Перечень параметров"));
				int n2 = 0;
				int nl = 0;

				// Form rows follow the column order of the table definition, not the order in
				// which columns were collected.
				foreach (ais7AddRowInitColumn column in initColumns.OrderBy(i => TableObject.NodeTable.Columns.IndexOf(TableObject.NodeTable.Columns[i.ColumnName])))
					if (column.viewInForm)
					{
						BaseRow gridRow = new EditorRow(column.ColumnName);
						gridRow.Properties.Caption = column.dbColumn.Caption;
						RepositoryItem rowEdit = getRowEdit(TableObject, column.dbColumn, true, false, true, null);
						// Triple height matches the memo editor that getRowEdit gives text columns
						// over 100 characters.
						if (column.dbColumn.Size > 100)
						{
							gridRow.Height = gridControl.OptionsView.MinRowAutoHeight * 3;
						}
						if (rowEdit != null)
						{
							form.vGridControlData.RepositoryItems.Add(rowEdit);
							gridRow.Properties.RowEdit = rowEdit;

							// Check boxes default to false and single-choice lookups preselect
							// their only entry; both count in nl as already answered.
							if (rowEdit is ais7RepositoryCheckEdit)
							{
								gridRow.Properties.Value = false;
								row[column.ColumnName] = false;
								nl++;
							}

							if (rowEdit is ais7RepositoryLookUpEdit)
							{
								if (((rowEdit as ais7RepositoryLookUpEdit).DataSource as DataTable).Rows.Count == 1)
								{
									gridRow.Properties.Value = ((rowEdit as RepositoryItemLookUpEdit).DataSource as DataTable).Rows[0][0];
									row[column.ColumnName] = ((rowEdit as RepositoryItemLookUpEdit).DataSource as DataTable).Rows[0][0];
									nl++;
								}
							}
						}

						(gridControl.Rows[0] as CategoryRow).ChildRows.Add(gridRow);
						// A value given by an InitColumns subscriber takes precedence over those
						// defaults.
						if (!column.IsNull)
							gridRow.Properties.Value = column.value;
						n2++;
					}
					else
						row[column.ColumnName] = column.value;

				// The dialog opens only if some visible row is not prefilled. Example: n2 = 2 with
				// one check box and one single-entry lookup gives nl = 2, so no dialog. Cancel
				// drops the row before it reaches the table.
				if ((n2 > 0) && (n2 != nl))
				{
					DialogResult result = form.ShowDialog(aisUICoordinator.Instance.ApplicationForm, row);
					if (result == DialogResult.Cancel)
						return null;
				}
			}

			if (forceSecKey)
			{
				string keyFilter = TableObject.NodeTable.GetKeysSQL(row, new string[] { SecondaryKeyName }, aisDbValueString.enNoAsName);
				row[SecondaryKeyName] = getSecondaryKeyValue((this.DataSource.DataSource as DataSet).Tables[this.DataSource.DataMember], keyFilter);
			}

			// For each referencing primary key except c_isso, the grid's lookup table must contain
			// the new key so that it can be displayed and so that locateRefValue can resolve it. A
			// missing entry is added and accepted so it isn't a pending change. For s_ tables with
			// int or short keys, the text comes from the database; otherwise the key's own string
			// is used.
			foreach (aisDbColumn column in TableObject.NodeTable.Columns)
			{
				if ((column.PrimaryKey) &&
					(column.Name != "c_isso") &&
					(column.RefTable != ""))
				{
					DataTable refTable = dataSet.Tables[lookupDataTableName(column, false)];
					if (refTable != null)
					{
						// With a DBNull key the filter is empty, and Select("") returns all rows,
						// so an entry is added only when the lookup table is empty.
						DataRow[] refArray = refTable.Select((row[column.Name] != DBNull.Value) ? refTable.Columns[0].ColumnName + " = " + row[column.Name].ToString() : "");
						if (refArray.Length == 0)
						{
							DataRow refRow = refTable.NewRow();
							refRow[0] = row[column.Name];
							refRow[1] = ((row[column.Name] is int) || (row[column.Name] is short)) && (column.RefTable.ToLower().StartsWith("s_")) ? aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue(column.RefTable, Convert.ToInt32(row[column.Name])) : row[column.Name].ToString();
							refTable.Rows.Add(refRow);
							refTable.AcceptChanges();
						}
					}
				}
			}

			ais7RowArgs rowargs = new ais7RowArgs(row, sourceRow);

			OnAddNewRecord(rowargs);
			if (!rowargs.Proceed)
			{
				try
				{
					// The row is saved immediately, so setting Modified first makes the save cover
					// it.
					table.Rows.Add(row);
					Modified = true;
					DoSave();
					DoDataChanged();
					OnAfterAddNewRecord(new ais7RowArgs(row, sourceRow));
					return row.ItemArray;
				}
				catch (RowNotInTableException)
				{
					return null;
				}
				catch (ConstraintException)
				{
					string strKey = "";
					byte keysCount = 0;
					foreach (aisDbColumn column in TableObject.NodeTable.Columns)
						if (column.PrimaryKey && (column.Name != "c_isso"))
						{
							string descr = row[column.Name].ToString();
							if ((column.RefTable != null) && (column.Name != "c_isso"))
								descr = locateRefValue(column, row[column.Name]);
							strKey += string.Format("{0}=\"{1}\", ", column.Caption, descr);
							keysCount++;
						}

					if (strKey.Length > 0)
						strKey = strKey.Substring(0, strKey.Length - 2);

					switch (keysCount)
					{
						case 0:
							break;
						case 1:
							MessageBox.Show(string.Format("Значение {0} для раздела данных \"{1}\" уже существует. Добавление невозможно.", strKey, TableObject.NodeTable.Caption), "Добавление новой записи", MessageBoxButtons.OK, MessageBoxIcon.Error);
							break;
						default:
							MessageBox.Show(string.Format("В данном сочетании ({0}) запись для раздела данных \"{1}\" уже существует. Добавление невозможно.", strKey, TableObject.NodeTable.Caption), "Добавление новой записи", MessageBoxButtons.OK, MessageBoxIcon.Error);
							break;
					}
					return null;
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Добавление новой записи", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}
			}
			else
			{
				OnAfterAddNewRecord(new ais7RowArgs(row, sourceRow));
				DoDataChanged();
				return row.ItemArray;
			}
		}

		/// <summary>
		/// The toolbar entry point; it adds without a parent row or source row.
		/// </summary>
		public virtual object[] DoAddNew()
		{
			ais7BeforeEventArgs args = new ais7BeforeEventArgs();
			if (BeforeAddNewRecord != null)
				BeforeAddNewRecord(this, args);
			return args.Proceed ? null : DoAddNew(null, null);
		}

		/// <summary>
		/// EndEdit is raised first so subscribers can close active editors. RejectChanges then
		/// discards every change made to the table since its last AcceptChanges.
		/// </summary>
		public void DoCancel()
		{
			OnEndEdit(this, null);
			(this.DataSource.DataSource as DataSet).Tables[this.DataSource.DataMember].RejectChanges();
			Modified = false;
			Refresh();
			DoDataChanged();
			OnAfterCancel();
		}

		public abstract DataRow[] SelectedRecords { get; }

		/// <summary>
		/// Creates a driver on each read and lowercases its key name, so comparisons elsewhere use
		/// the lowercase form.
		/// </summary>
		public string SecondaryKeyName
		{
			get
			{
				aisDataTableDriver driver = aisDataTableDriver.Create(TableObject.NodeTable.Name);
				return driver.SecondaryKeyName.ToLower();
			}
		}

		/// <summary>
		/// Searches the table named after NodeTable, not DataSource.DataMember as DoAddNew does.
		/// </summary>
		public object GetSecondaryKeyValue(string keysFilter)
		{
			return getSecondaryKeyValue(dataSet.Tables[TableObject.NodeTable.Name], keysFilter);
		}

		/// <summary>
		/// A key referencing an s_ table yields DBNull, so the user must choose it. Integer keys
		/// take the driver's first free key unless the key is named n or FreeKeys returned null; an
		/// empty free list also gives DBNull. Otherwise the result is one more than the largest key
		/// among matching rows: 1, 2, 5 give 6, and no rows give 1. Convert.ToInt16 throws
		/// OverflowException for values above 32767. Other types use the driver default.
		/// </summary>
		protected object getSecondaryKeyValue(DataTable source, string keysFilter)
		{
			if ((TableObject.NodeTable.Columns[SecondaryKeyName] != null) && (((TableObject.NodeTable.Columns[SecondaryKeyName]) as aisDbColumn).RefTable != null) && (((TableObject.NodeTable.Columns[SecondaryKeyName]) as aisDbColumn).RefTable.ToLower().StartsWith("s_")))
				return DBNull.Value;
			else
			{
				DataRow[] res = source.Select(keysFilter);
				if ((source.Columns[SecondaryKeyName].DataType == typeof(short)) || (source.Columns[SecondaryKeyName].DataType == typeof(int)))
				{
					int[] free = aisDataTableDriver.Create(TableObject.NodeTable.Name).FreeKeys(cIsso, filterGrid.ToString());
					if ((free != null) && (SecondaryKeyName != "n"))
						return (free.Length > 0 ? (object)free[0] : DBNull.Value);
					else
					{
						short max = 0;
						foreach (DataRow row in res)
							max = Math.Max(max, Convert.ToInt16(row[SecondaryKeyName]));

						return max + 1;
					}
				}
				else
					return aisDataTableDriver.Create(TableObject.NodeTable.Name).SecondaryKeyDefValue();
			}
		}


		/// <summary>
		/// Grid-cell variant: a live editor for normal tables, outside the add-record form.
		/// </summary>
		protected RepositoryItem getRowEdit(aisIssoTreeTable table, aisDbColumn column, string fieldName)
		{
			return getRowEdit(table, column, false, true, false, fieldName);
		}

		/// <summary>
		/// A column without a reference gets an editor chosen by data type. Text over 100
		/// characters gets a memo, short and tiny types get a spin edit with the flag true, int and
		/// bigint get one with the flag false, bits get a check box and date types a date editor;
		/// any other type gets null. Each editor forwards its change events to this grid.
		/// </summary>
		internal RepositoryItem getRowEdit(aisIssoTreeTable table, aisDbColumn column, bool forInformationTables = false, bool live = true, bool forAddNewRecord = false, string fieldName = null)
		{
			IaisSequrity security = aisAppCoordinator.Instance.GetModule<IaisSequrity>();
			IaisDatabase database = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
			aisDbTable refTable = column.RefTable != null ? security.DbTableInfo(column.RefTable) : null;
			if ((column.RefTable != null) && (column.RefTable.StartsWith("i_")))
				Console.WriteLine("SSS");
			if (column.RefTable == null)
				switch (column.DataType)
				{
					case aisDbDataType.enVarChar:
					case aisDbDataType.enText:
						Iais7RepositoryEdit textEdit = new ais7RepositoryTextEdit(column, this, live, fieldName);
						if (column.Size > 100)
						{
							textEdit = new ais7RepositoryMemoEdit(column, this, live, fieldName);
						}
						textEdit.BeforeChange += delegate(object sender, ais7EditValueChangeEventArgs e) { OnBeforeEditValueChanged(this, e); Refresh(); };
						textEdit.AfterChange += delegate(object sender, ais7EditValueChangeEventArgs e) { OnAfterEditValueChanged(this, e); };
						return (RepositoryItem)textEdit;
					case aisDbDataType.enTinyShort:
					case aisDbDataType.enShort:
						ais7RepositorySpinEdit spinUEdit = new ais7RepositorySpinEdit(column, this, true, live, fieldName);
						spinUEdit.BeforeChange += delegate(object sender, ais7EditValueChangeEventArgs e) { OnBeforeEditValueChanged(this, e); Refresh(); };
						spinUEdit.AfterChange += delegate(object sender, ais7EditValueChangeEventArgs e) { OnAfterEditValueChanged(this, e); };
						return spinUEdit;
					case aisDbDataType.enInt:
					case aisDbDataType.enBigInt:
						ais7RepositorySpinEdit spinEdit = new ais7RepositorySpinEdit(column, this, false, live, fieldName);
						spinEdit.BeforeChange += delegate(object sender, ais7EditValueChangeEventArgs e) { OnBeforeEditValueChanged(this, e); Refresh(); };
						spinEdit.AfterChange += delegate(object sender, ais7EditValueChangeEventArgs e) { OnAfterEditValueChanged(this, e); };
						return spinEdit;
					case aisDbDataType.enBit:
						ais7RepositoryCheckEdit checkEdit = new ais7RepositoryCheckEdit(column, this, live, fieldName);
						checkEdit.BeforeChange += delegate(object sender, ais7EditValueChangeEventArgs e) { OnBeforeEditValueChanged(this, e); Refresh(); };
						checkEdit.AfterChange += delegate(object sender, ais7EditValueChangeEventArgs e) { OnAfterEditValueChanged(this, e); };
						return checkEdit;
					case aisDbDataType.enDate:
					case aisDbDataType.enDateTime:
					case aisDbDataType.enSmallDateTime:
						ais7RepositoryDateTimeEdit dtEdit = new ais7RepositoryDateTimeEdit(column, this, live, fieldName);
						dtEdit.BeforeChange += delegate(object sender, ais7EditValueChangeEventArgs e) { OnBeforeEditValueChanged(this, e); Refresh(); };
						dtEdit.AfterChange += delegate(object sender, ais7EditValueChangeEventArgs e) { OnAfterEditValueChanged(this, e); };
						return dtEdit;
					default:
						return null;
				}
			
			// A referencing column gets a lookup only when the referenced object is not a plain
			// table, when information tables are requested, or when the driver is special;
			// otherwise the method returns null.
			aisDataTableDriver driver = aisDataTableDriver.Create(column.RefTable);
			aisDatabaseUI driverUI = aisAppCoordinator.Instance.GetModule<aisDatabaseUI>();

			if ((refTable.TableType != aisDbObjectType.enTable) || forInformationTables || driver.isSpecial)
			{
				ais7RepositoryLookUpEdit lookup = new ais7RepositoryLookUpEdit(column, this, live, fieldName);
				lookup.BeforeChange += delegate(object sender, ais7EditValueChangeEventArgs e) { OnBeforeEditValueChanged(this, e); Refresh(); };
				lookup.AfterChange += delegate(object sender, ais7EditValueChangeEventArgs e) { OnAfterEditValueChanged(this, e); };
				// The catalog button appears only if the driver has a UI form and the column is
				// editable or the editor is for the add-record form.
				if ((driverUI.HasForm(driver.GetType())) && ((!column.ReadOnly && !column.PrimaryKey) || (forAddNewRecord)))
				{
					EditorButton button = new EditorButton(ButtonPredefines.Close);
					button.ToolTip = "Расширенный каталог";
					lookup.Buttons.Add(button);

					lookup.ButtonClick += (sender, e) =>
						{
							// Only the button at index 1 opens the catalog form.
							if (e.Button.Index == 1)
							{
								// -1 is passed when there is no focused record or its value is
								// DBNull.
								int id = -1;
								if (FocusedRecord != null)
									if (FocusedRecord[column.Name] != DBNull.Value)
										id = Convert.ToInt32(FocusedRecord[column.Name]);

								aisListItem<int>[] newItems = driverUI.ShowForm(module, id, FocusedRecord, driver.GetType());
								// Only the first returned item is used. It is added to the lookup
								// table if absent, then set as the editor value in the add form or
								// written to the focused record otherwise.
								if (newItems != null)
								{
									lookup.BeginUpdate();
									DataTable lookupTable = dataSet.Tables[lookupDataTableName(column, forAddNewRecord)];
									if (lookupTable.Select(lookupTable.Columns[0].ColumnName + "=" + newItems.First().Id.ToString()).Length == 0)
									{
										DataRow row = lookupTable.NewRow();
										row[0] = newItems.First().Id;
										row[1] = newItems.First().Name;
										lookupTable.Rows.Add(row);
										lookup.DataSource = lookupTable;
									}
									if (forAddNewRecord)
										((sender as LookUpEdit) as BaseEdit).EditValue = lookupTable.Select(lookupTable.Columns[0].ColumnName + "=" + newItems.First().Id.ToString()).First()[lookupTable.Columns[0].ColumnName];
									else
										FocusedRecord[column.Name] = newItems.First().Id;
									lookup.EndUpdate();
									OnEndEdit(this, null);
									Refresh();
								}
							}
						};
				}
				
				// A table with this name loaded earlier is removed first, because
				// DataSet.Tables.Add throws DuplicateNameException on a repeated name.
				DataTable srctable = dataSet.Tables[lookupDataTableName(column, forAddNewRecord)];
				if (srctable != null)
					dataSet.Tables.Remove(srctable);

				string filter = driver.GetDataFilter(table.NodeTable.Name, table.NodeTable.C_gr_constr, column.Name, cIsso, filterGrid.ToString());

				// The driver's filter is widened so values already stored in the grid stay
				// displayable. For filter x>0 and stored keys 3 and 7, it becomes (x>0 or id in
				// (3,7) ), where id is the driver's id column.
				if ((filter != "") && (!forInformationTables))
				{
					string keys = "";
					foreach (DataRow row in dataSet.Tables[TableObject.NodeTable.Name].Rows)
						if (row[column.Name] != DBNull.Value)
							keys += row[column.Name].ToString() + ",";
					if (keys.Length > 0)
						filter = string.Format("({0} or {1} in ({2}) )", filter, (refTable.Columns[(int)driver.idColumn] as aisDbColumn).Name, keys.Substring(0, keys.Length - 1));
				}
				
				if (refTable["c_isso"] != null)
					if (filter != "")
						filter = filter + " and c_isso = " + cIsso.ToString();
					else
						filter = filter + " c_isso = " + cIsso.ToString();

				// Tables and information tables, except i_isso, load through GetLookUpData; other
				// object types load through GetData.
				if (((refTable.TableType == aisDbObjectType.enTable) || (refTable.TableType == aisDbObjectType.enInformationTable)) && (refTable.Name != "i_isso"))
					srctable = driver.GetLookUpData(column.Name, filter);
				else
					srctable = driver.GetData(filter);

				// Catalog additions insert only the id and name columns, so every column must
				// accept DBNull.
				foreach (DataColumn dt in srctable.Columns)
					dt.AllowDBNull = true;

				srctable.TableName = lookupDataTableName(column, forAddNewRecord);
				dataSet.Tables.Add(srctable);

				lookup.DataSource = srctable;
				// Column 0 is the stored value and column 1 the display text; column 0 is hidden
				// in the dropdown.
				lookup.ValueMember = srctable.Columns[0].ColumnName;
				lookup.DisplayMember = srctable.Columns[1].ColumnName;
				lookup.Columns.Add(new LookUpColumnInfo(srctable.Columns[0].ColumnName));
				lookup.Columns.Add(new LookUpColumnInfo(srctable.Columns[1].ColumnName, column.Caption));
				lookup.Columns[0].Visible = false;

				return lookup;
			}

			return null;
		}

		/// <summary>
		/// Owner t1, reference s_x and column c give R_t1_s_x_c. The _addNew suffix keeps the
		/// add-form copy apart from the grid's table, which DoAddNew and locateRefValue read.
		/// </summary>
		protected string lookupDataTableName(aisDbColumn column, bool forAddNewRecord)
		{
			string tableName = "R_" + (column.Owner as aisDbTable).Name + "_" + column.RefTable + "_" + column.Name;
			if (forAddNewRecord) tableName += "_addNew";
			return tableName;
		}

		/// <summary>
		/// Builds one line per non-c_isso primary key as two spaces, Caption: value and a comma,
		/// with references resolved through locateRefValue. The final ",\n" is cut; with no focused
		/// record the result is empty.
		/// </summary>
		protected string getKeyText()
		{
			string keyText = "";
			if (FocusedRecord == null)
				return keyText;

			foreach (aisDbColumn column in TableObject.NodeTable.Columns)
				if (column.PrimaryKey && (column.Name != "c_isso"))
					if ((column.RefTable != null) && (column.RefTable != ""))
					{
						string descr = locateRefValue(column, FocusedRecord[column.Name]);
						keyText += string.Format("  {1}: {0},\n", descr, column.Caption);
					}
					else
						keyText += string.Format("  {0}: {1},\n", column.Caption, FocusedRecord[column.Name].ToString());

			if (keyText.Length > 0)
				keyText = keyText.Substring(0, keyText.Length - 2);
			return keyText;
		}

		/// <summary>
		/// Only short and int keys are matched, each against rows cast to the same type. Other
		/// types or a missing lookup table fall back to the key's string, which is empty for
		/// DBNull. A lookup id column of another type throws InvalidCastException.
		/// </summary>
		protected string locateRefValue(aisDbColumn column, object keyValue)
		{
			DataTable refTable = dataSet.Tables[lookupDataTableName(column, false)];
			int idColumn = 0;
			int valueColumn = 1;

			if (refTable != null)
			{
				if (keyValue.GetType() == typeof(short))
					foreach (DataRow row in refTable.Rows)
						if ((short)row[idColumn] == (short)keyValue)
							return row[valueColumn].ToString();

				if (keyValue.GetType() == typeof(int))
					foreach (DataRow row in refTable.Rows)
						if ((int)row[idColumn] == (int)keyValue)
							return row[valueColumn].ToString();
			}

			return keyValue.ToString();
		}
	}
}
