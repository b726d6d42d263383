/*
 * Shows one master table and its single child table as one banded grid. The first band holds the
 * master columns, and each further band holds the child's non-key columns for one value of the
 * child key column that the reference to the master does not cover. Init flattens both tables into
 * a "DataSource" table in the shared DataSet and records every band column in a mapping keyed by
 * band value. DoSave maps changed flattened rows back into master and child rows, while DoDelete
 * and band removal run SQL directly. Init has to run first, because the other members rely on the
 * state it sets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using AisClientModuleIssoView.ais7GridControl.Editors;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisDatabaseCore.WCF;
using AisDatabaseCore.Drivers;
using Ais7ClientModuleClipboard;
using AisIssoCore.IssoTree;
using AisModuleCore;
using AisModuleCoreUI;
using AisPcUI;
using Ais7Sequrity;
using Ais7UI.ClientInterface;
using Ais7UI.Forms;
using AisImageCore;
using AisIssoCore;
using AisKniga;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using AisClientModuleIssoView.Properties;
using DevExpress.XtraPrinting;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;

namespace AisClientModuleIssoView.ais7GridControl
{
    /// <summary>
    /// FocusedRecord and SelectedRecords return flattened rows, not master rows. Code that needs
    /// master or child rows looks them up by key, as DoSave and GetClipboardData do.
    /// </summary>
    class ais7MasterDetialGridControl : ais7VGridControlBase
    {
        protected DevExpress.XtraGrid.GridControl gGridMain = new DevExpress.XtraGrid.GridControl();
        protected DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView gGridMainView = null;
        public DevExpress.XtraBars.BarButtonItem bNewSubRow = ais7ClientInterfaceControls.CreateButton("Добавить набор значений", "Добавить новую запись значения параметра", Resources.addNew, null);
        public DevExpress.XtraBars.BarButtonItem bDeleteSubRow = ais7ClientInterfaceControls.CreateButton("Удалить набор значений", "Удалить текущую запись значения параметра", Resources.deleteSmall, null);
        /// <summary>
        /// The child key column whose values split the child rows into bands; Init sets it once.
        /// </summary>
        protected string bandField;
        /// <summary>
        /// An editor used only to turn a band value into its caption text in AddBand.
        /// </summary>
        protected RepositoryItem bandEdit;
        /// <summary>
        /// The only child node of TableObject; Init rejects tables with any other count of
        /// dependents.
        /// </summary>
        protected aisIssoTreeTable childTable;
        /// <summary>
        /// Holds one entry per value-band column, linking the flattened column name to its child
        /// column and band value. DoSave and band removal filter it by MapKey.
        /// </summary>
        protected List<DataColumnMapping> mapping = new List<DataColumnMapping>();
        /// <summary>
        /// Band values in band order: entry i belongs to band i + 1, because band 0 is the master
        /// band. Removal, DoSave and LoadConfig depend on this offset.
        /// </summary>
        protected List<object> bandValues = new List<object>();
        public ais7MasterDetialGridControl(aisModule module, ais7VGridControlBase parent = null)
        {
            this.module = module;
            this.Controls.Add(gGridMain);
            gGridMain.Dock = DockStyle.Fill;
            gGridMainView = new DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView();
            // Blocks editing in read-only columns and whenever the whole control is read-only, so
            // the key and hidden columns marked read-only in Init cannot be edited.
            gGridMainView.ShowingEditor += (sender, e) => { e.Cancel = gGridMainView.FocusedColumn.ReadOnly || ReadOnly; };
            gGridMainView.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;
            gGridMainView.Name = "gridControlMainView";
            gGridMain.MainView = gGridMainView;
            gGridMain.ViewCollection.Add(gGridMainView);
            gGridMainView.GridControl = gGridMain;
            // The custom-draw and custom-editor events are wrapped in the control's own argument
            // types and routed to the shared handlers of the base class.
            gGridMainView.CustomDrawCell += (sender, e) =>
            {
                var args = new ais7CustomCellPaintArgs(gGridMain, e);
                OnCustomDrawRowValueCell(sender, args);
                e = args.ToHorizontalGridArgs;
            };
            gGridMainView.CustomRowCellEdit += (sender, e) =>
            {
                var args = new ais7CustomCellEditArgs(gGridMain, e);
                OnCustomRecordCellEdit(sender, args);
                e = args.ToHorizontalGridArgs;
            };
            gGridMainView.CustomRowCellEditForEditing += (sender, e) =>
            {
                var args = new ais7CustomCellEditArgs(gGridMain, e);
                OnCustomRecordCellEditForEditing(sender, args);
                e = args.ToHorizontalGridArgs;
            };
            // Focus changes and selection changes both raise the record-changed notification.
            gGridMainView.FocusedRowChanged += (sender, e) =>
            {
                DoRecordChanged();
            };
            gGridMainView.OptionsView.ColumnAutoWidth = false;
            gGridMainView.OptionsView.ShowGroupPanel = false;
            gGridMainView.OptionsCustomization.AllowChangeBandParent = false;
            gGridMainView.OptionsCustomization.AllowChangeColumnParent = false;
            gGridMainView.OptionsCustomization.AllowColumnMoving = false;
            // These width handlers keep all value bands the same size; see the two methods below.
            gGridMainView.BandWidthChanged += GGridMainView_BandWidthChanged;
            gGridMainView.ColumnWidthChanged += GGridMainView_ColumnWidthChanged;
            ais7ClientInterfaceControls.UpdateGridControlView(gGridMain, false);
            this.EndEdit += Ais7BandedGridControl_EndEdit;
            gGridMainView.SelectionChanged += (sender, e) => { DoRecordChanged(); };
            // Cancel discards unsaved changes in the master and child tables, which DoSave may
            // have staged there.
            this.AfterCancel += (s, e) =>
            {
                this.dataSet.Tables[TableObject.NodeTable.Name].RejectChanges();
                this.dataSet.Tables[childTable.NodeTable.Name].RejectChanges();
            };
            this.bNewSubRow.ItemClick += BNewSubRow_ItemClick;
            this.bDeleteSubRow.ItemClick += BDeleteSubRow_ItemClick;
            parentGrid = parent;
            Modified = false;
            MultiSelect = true;
        }

        private void GGridMainView_ColumnWidthChanged(object sender, ColumnEventArgs e)
        {
            // Only resizing a column in a value band triggers syncing. That band's column widths
            // are then copied by position into every value band, which works because AddBand gives
            // each value band the same columns in the same order. Resizing a master column changes
            // nothing else.
            if (!((e.Column as BandedGridColumn).OwnerBand == gGridMainView.Bands[0]))
            {
                for (int band = 1; band < gGridMainView.Bands.Count; band++)
                {
                    for (int i = 0; i < gGridMainView.Bands[band].Columns.Count; i++)
                        gGridMainView.Bands[band].Columns[i].Width = (e.Column as BandedGridColumn).OwnerBand.Columns[i].Width;
                }
            }
        }

        private void GGridMainView_BandWidthChanged(object sender, BandEventArgs e)
        {
            // Whole bands follow the same rule: resizing any value band gives every value band
            // that width, while the master band is sized on its own. SaveConfig can therefore
            // store one shared width taken from band 1.
            if (!(e.Band == gGridMainView.Bands[0]))
            {
                for (int band = 1; band < gGridMainView.Bands.Count; band++)
                {
                    gGridMainView.Bands[band].Width = e.Band.Width;
                }
            }
        }

        void BDeleteSubRow_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Lets the user pick one of the current band values to remove.
            var frm = new ais7FormSelectFromList("Выберите значение", false);
            foreach (var bandValue in this.bandValues)
                frm.Add(bandValue);
            if (frm.ShowDialog() != DialogResult.OK)
                return;
            // The child rows for that value are deleted from the database at once for the current
            // C_ISSO, without waiting for DoSave. The rest of the handler only removes the band
            // from the grid and the flattened table.
            aisAppCoordinator.Instance.GetModule<IaisDatabase>()
                         .ExecSQL($"delete from {childTable.NodeTable.Name} where C_ISSO = {cIsso} and {bandField} = {aisDbDataTypeEnumerator.ValueToSQLString(frm.SelectedObject)}");

            // The band sits one place after the value's index, because band 0 holds the master
            // columns.
            var bInd = this.bandValues.IndexOf(frm.SelectedObject);
            gGridMainView.Bands[bInd + 1].Columns.Clear();
            gGridMainView.Bands.RemoveAt(bInd + 1);
            // The value's columns are dropped from the flattened table before the mapping entries
            // that name them are removed; in the reverse order they could no longer be found.
            foreach (var map in mapping.Where(item => item.MapKey.Equals(frm.SelectedObject)))
            {
                dataSet.Tables[DataSource.DataMember].Columns.Remove(map.DataColumn);
            }
            mapping.RemoveAll(item => item.MapKey.Equals(frm.SelectedObject));
            if (bInd >= 0)
                this.bandValues.RemoveAt(bInd);
        }

        void BNewSubRow_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Builds an add form with a single editor row, where the user enters the band value
            // for a new band.
            var frmAdd = new ais7AddRecordForm(this.module);
            frmAdd.Text = TableObject.NodeTable.Caption + " - добавление новой записи";
            var g = frmAdd.vGridControlData;
            g.Rows.Add(new CategoryRow("Перечень параметров"));

            var colGrid = new ais7AddRowInitColumn(dataSet.Tables[childTable.NodeTable.Name].Columns[bandField], childTable.NodeTable.Columns[bandField] as aisDbColumn);
            var currentInfo = new EditorRow(colGrid.ColumnName);
            currentInfo.Properties.Caption = colGrid.dbColumn.Caption;
            // The editor is requested for the master table object, although the column belongs to
            // the child table.
            var curRowEdit = getRowEdit(TableObject, colGrid.dbColumn, true, false, true, null);
            // A column whose Size is above 100 gets an editor row three lines high.
            if (colGrid.dbColumn.Size > 100)
            {
                currentInfo.Height = g.OptionsView.MinRowAutoHeight * 3;
            }
            if (curRowEdit != null)
            {
                g.RepositoryItems.Add(curRowEdit);
                currentInfo.Properties.RowEdit = curRowEdit;

                // A check editor starts at false instead of null, and a lookup with exactly one
                // choice starts on that choice.
                if (curRowEdit is ais7RepositoryCheckEdit)
                {
                    currentInfo.Properties.Value = false;
                }
                if (curRowEdit is ais7RepositoryLookUpEdit &&
                    ((curRowEdit as ais7RepositoryLookUpEdit).DataSource as DataTable).Rows.Count == 1)
                {
                    currentInfo.Properties.Value = ((curRowEdit as RepositoryItemLookUpEdit).DataSource as DataTable).Rows[0][0];
                }

            }

            ((g.Rows[0] as CategoryRow)).ChildRows.Add(currentInfo);
            currentInfo.Properties.Value = colGrid.value;

            // A one-column scratch table whose only row receives the value entered in the form.
            // Its type matches the child band column, so the value can be compared with
            // bandValues.
            var newRecord = new DataTable();
            newRecord.Columns.Add(bandField, dataSet.Tables[childTable.NodeTable.Name].Columns[bandField].DataType);
            var dr = newRecord.NewRow();
            newRecord.Rows.Add(dr);
            if (frmAdd.ShowDialog(aisUICoordinator.Instance.ApplicationForm, dr) == DialogResult.Cancel)
                return;


            var bValue = dr[bandField];
            // An empty value, or one that already has a band, is ignored, so no two bands share a
            // value. The new band exists only in the grid; DoSave writes child rows for it only
            // where its cells are filled.
            if (bValue == DBNull.Value || this.bandValues.Contains(bValue))
                return;
            AddBand(bValue);
        }

        void Ais7BandedGridControl_EndEdit(object sender, EventArgs e)
        {
            // Commits the value in the open cell editor to the row before editing ends, so a save
            // sees the last typed value.
            gGridMainView.PostEditor();
        }

        /// <summary>
        /// Init binds this to the "DataSource" table of the shared DataSet, so DataMember names the
        /// flattened table.
        /// </summary>
        public override BindingSource DataSource
        {
            get { return (BindingSource)this.gGridMain.DataSource; }
        }

        public override DataRow FocusedRecord
        {
            get { return gGridMainView.GetFocusedDataRow(); }
            set
            {
                // The row's index in the flattened table is turned into a grid row handle, which
                // can differ from the data index when the view sorts or filters.
                int index = (DataSource.DataSource as DataSet).Tables[DataSource.DataMember].Rows.IndexOf(value);
                index = gGridMainView.GetRowHandle(index);
                (this.gGridMainView as GridView).FocusedRowHandle = index;
            }

        }

        public override bool MultiSelect
        {
            get
            {
                return this.gGridMainView.OptionsSelection.MultiSelect;
            }
            set
            {
                this.gGridMainView.OptionsSelection.MultiSelect = value;
            }
        }

        public override DataRow[] SelectedRecords
        {
            get
            {
                // The row handles of the selection are mapped one by one to flattened data rows.
                return gGridMainView.GetSelectedRows().ToList().ConvertAll((int i) => gGridMainView.GetDataRow(i)).ToArray<DataRow>();
            }
        }

        public override bool CheckExistance(ais7CopyedValues sourceRow)
        {
            // запись с теми же значениями первичного ключа (кроме c_isso) среди записей основной таблицы
            var keys = TableObject.NodeTable.Columns.Cast<aisDbColumn>().Where(column => column.PrimaryKey && column.Name != "c_isso").ToList();
            // Values are compared with Equals, so a key held as a different numeric type in the
            // copied row does not count as a match.
            return dataSet.Tables[TableObject.NodeTable.Name].Rows.Cast<DataRow>()
                .Any(row => keys.All(column => sourceRow[column.Name].Equals(row[column.Name])));
        }

        /// <summary>
        /// Записи основной таблицы, выделенные в сетке (значения по наборам - в подчиненной таблице)
        /// </summary>
        public override ais7CopyedRow[] GetClipboardData()
        {
            var driver = aisDataTableDriver.Create(TableObject.NodeTable.Name);
            var mainGridSource = dataSet.Tables[TableObject.NodeTable.Name];
            // For each selected flattened row, the matching master row is found through a quoted
            // key filter and copied. The flattened value-band columns are not part of the copy.
            return SelectedRecords.Select(record =>
            {
                var row = ais7CopyedRow.Create(mainGridSource.Select(TableObject.NodeTable.GetKeysSQL(record, aisDbValueString.WithQuotationMarks)), TableObject.NodeTable.Name, driver.CopyAll);
                // The c_isso value is dropped from the first copied value set, which matches
                // CheckExistance leaving c_isso out of the key.
                row.rowValues[0].RemoveAll(item => item.colName == "c_isso");
                return row;
            }).ToArray();
        }

        public override ais7CopyedRow GetClipboardData(string filter)
        {
            // Copies the master rows that match a DataTable filter expression, not the flattened
            // rows.
            return ais7CopyedRow.Create(dataSet.Tables[TableObject.NodeTable.Name].Select(filter), TableObject.NodeTable.Name, true);
        }

        public override void DoDelete()
        {
            // With multi-select on, deletion is refused when more than one row is selected, so the
            // steps below act on the focused row alone.
            if (MultiSelect)
            {
                if (SelectedRecords.Count() > 1)
                {
                    MessageBox.Show("Выделено более одной записи. Удаление данных невозможно.", "Удаление данных", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            aisDatabaseClient databaseModule = aisAppCoordinator.Instance.GetModule<aisDatabaseClient>();
            DataTable mainTable = dataSet.Tables[DataSource.DataMember];
            // If no row is focused or the user answers No, the delete ends with no changes.
            if (FocusedRecord == null || MessageBox.Show("Подтверждаете удаление записи со следующими параметрами: \n" + getKeyText() + "\nиз набора данных \"" + this.TableObject.NodeTable.Caption + "\"", "Удаление записи", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                return;

            ais7BeforeEventArgs args = new ais7BeforeEventArgs();
            this.DoBeforeDeleteRecord(args);
            // Proceed set by a before-delete handler means the delete was handled elsewhere, so
            // nothing more is done here.
            if (args.Proceed)
                return;

            /// Вызывает событие OnDeleteRecord
            var eventargs = new ais7RowArgs(FocusedRecord);
            OnDeleteRecord(this, eventargs);
            // Cancel stops the delete. Proceed, checked next, means a handler removed the records
            // itself, so only the refresh and the notifications follow.
            if (eventargs.Cancel)
                return;
            /// Если не выполняется удаление всех записей фильтра
            if (!eventargs.Proceed)
            {
                string where;
                try
                {
                    // Child rows are deleted before the master row they reference, both through
                    // the key filter of the focused flattened row. A result of -1 from either
                    // ExecSQL ends the delete and leaves the local tables as they are.
                    string sql = $"delete from {childTable.NodeTable.Name} where {TableObject.NodeTable.GetKeysSQL(this.FocusedRecord)}";
                    if (databaseModule.ExecSQL(sql, ContractId) == -1)
                        return;

                    sql = $"delete from {TableObject.NodeTable.Name} where {TableObject.NodeTable.GetKeysSQL(this.FocusedRecord)}";
                    if (databaseModule.ExecSQL(sql, ContractId) == -1)
                        return;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Ошибка при удалении записи: " + ex.Message, "Удаление записи", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                where = TableObject.NodeTable.GetKeysSQL(this.FocusedRecord);

                // The same rows are then taken out of the local child, master and flattened tables
                // with Rows.Remove. This drops them without a Deleted state, so the DoSave below
                // does not delete them again and only saves other pending edits.
                var childRecords = dataSet.Tables[childTable.NodeTable.Name].Select(where);
                foreach (var rec in childRecords)
                    dataSet.Tables[childTable.NodeTable.Name].Rows.Remove(rec);
                var mainRecords = dataSet.Tables[TableObject.NodeTable.Name].Select(where);
                foreach (var rec in mainRecords)
                    dataSet.Tables[TableObject.NodeTable.Name].Rows.Remove(rec);
                DataTable dataTable = dataSet.Tables[DataSource.DataMember];
                dataTable.Rows.Remove(this.FocusedRecord);

                this.Refresh();
                OnAfterDeleteRecord(this, new EventArgs());
                this.DoSave();
            }

            else
            {
                // A handler has already removed the records; the grid is only refreshed and
                // notified, without saving.
                this.Refresh();
                OnAfterDeleteRecord(this, new EventArgs());
                DoDataChanged();
            }

        }

        public override bool DoSave()
        {
            var eventargs = new ais7BeforeSaveEventArgs();
            // A before-save handler may save on its own and set Proceed. Its Saved flag then
            // decides Modified and the result.
            this.OnBeforeSave(this, eventargs);
            // передает управление наружу
            if (eventargs.Proceed)
            {
                Modified = !(eventargs.Saved);
                DoDataChanged();
                return eventargs.Saved;
            }
            else
            {
                // Обычное сохранение
                OnEndEdit(this, null);
                aisDatabaseClient databaseModule = aisAppCoordinator.Instance.GetModule<aisDatabaseClient>();
                IaisSequrity sequrityModule = aisAppCoordinator.Instance.GetModule<IaisSequrity>();
                // Ends pending edits on the binding so that GetChanges below includes the current
                // row.
                this.DataSource.EndEdit();

                DataTable mainTable = dataSet.Tables[DataSource.DataMember];

                try
                {
                    DataSet saveSet = new DataSet();
                    // Only added or changed flattened rows are pushed back. When this is null, the
                    // two source tables are still written with any changes they already hold.
                    DataTable mainChanges = mainTable.GetChanges();
                    DataTable mainGridSource = dataSet.Tables[TableObject.NodeTable.Name];
                    DataTable childGridSource = dataSet.Tables[childTable.NodeTable.Name];
                    if (mainChanges != null)
                    {
                        foreach (DataRow row in mainChanges.Rows)
                        {
                            // The master row is found by the key values of the flattened row. If
                            // none exists, the grid row is new and a master row is created; every
                            // master column is then copied over.
                            var keyStr = TableObject.NodeTable.GetKeysSQL(row, aisDbValueString.WithQuotationMarks);
                            DataRow parRow = mainGridSource.Select(keyStr).FirstOrDefault();
                            if (parRow == null)
                            {
                                parRow = mainGridSource.NewRow();
                                mainGridSource.Rows.Add(parRow);
                            }
                            foreach (var column in this.TableObject.NodeTable.Columns)
                            {
                                parRow[column.Name] = row[column.Name];
                            }
                            // Band i stores bandValues[i - 1]. Example: with bandValues [5, 7] and
                            // a child column VAL, band 2 maps VAL_7 to VAL of the child row found
                            // by the key filter plus the band field equal to 7.
                            for (int i = 1; i < gGridMainView.Bands.Count; i++)
                            {
                                var forDelStr = keyStr + " and " + bandField + " = " + aisDbDataTypeEnumerator.ValueToSQLString((childTable.NodeTable.Columns[bandField] as aisDbColumn).DataType, bandValues[i - 1], aisDbValueString.WithQuotationMarks);
                                var mapL = mapping.Where(item => item.MapKey.Equals(bandValues[i - 1])).ToList();
                                int countNull = 0;
                                foreach (var map in mapL)
                                    if (row[map.DataColumn] == DBNull.Value)
                                        countNull++;
                                var childRecord = childGridSource.Select(forDelStr).FirstOrDefault();
                                // When every mapped cell of the band is empty, an existing child
                                // row is marked deleted and no row is created. A band with no
                                // mapped columns also counts as empty.
                                if (countNull == mapL.Count)
                                {
                                    if (childRecord != null)
                                        childRecord.Delete();
                                    continue;
                                }
                                // A new child row takes the master's primary key values under the
                                // same column names, then the band value and the mapped cells.
                                if (childRecord == null)
                                {
                                    DataRow child = childGridSource.NewRow();
                                    foreach (aisDbColumn column in TableObject.NodeTable.Columns)
                                        if (column.PrimaryKey)
                                            child[column.Name] = row[column.Name];
                                    child[bandField] = bandValues[i - 1];
                                    foreach (var map in mapL)
                                        child[map.MappedColumn] = row[map.DataColumn];
                                    childGridSource.Rows.Add(child);
                                }
                                else
                                {
                                    foreach (var map in mapL)
                                        childRecord[map.MappedColumn] = row[map.DataColumn];
                                }
                            }
                        }
                    }
                    // The child table is written before the master table, and a result of
                    // int.MinValue from either counts as failure. Because of ||, a failed child
                    // write skips the master write; on failure the staged changes are cancelled
                    // and rejected, and false is returned.
                    if (databaseModule.UpdateData(childGridSource, this.ContractId) == int.MinValue ||
                        databaseModule.UpdateData(mainGridSource, this.ContractId) == int.MinValue)
                    {
                        DoCancel();
                        childGridSource.RejectChanges();
                        mainGridSource.RejectChanges();
                        DoDataChanged();
                        return false;
                    }
                    else
                    {
                        // On success all three tables accept their changes, so the next GetChanges
                        // starts from this state.
                        mainTable.AcceptChanges();
                        childGridSource.AcceptChanges();
                        mainGridSource.AcceptChanges();
                        Modified = false;
                    }
                    OnAfterSave();
                    DoDataChanged();
                }
                catch (Exception ex)
                {
                    // Any exception cancels pending edits, shows the message and returns false.
                    DoCancel();
                    DoDataChanged();
                    MessageBox.Show("Ошибка при сохранении изменений: " + ex.Message, "Сохранение данных", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                return true;
            }
        }

        public override void LoadConfig()
        {
            // The config section is keyed by the control's type name plus the master table name,
            // the same key SaveConfig writes.
            string sectName = this.GetType().ToString() + "." + TableObject.NodeTable.Name;
            ais7BandedGridConfig section = (ais7BandedGridConfig)AisConfig.aisConfig.GetUserSection(sectName);
            if (section != null)
            {
                gGridMainView.Bands[0].Width = section.MainBandWidth;
                // Every value band gets the one stored width, and its columns get widths by
                // position from the saved list. Master band columns are restored separately below.
                for (int i = 1; i < gGridMainView.Bands.Count; i++)
                    gGridMainView.Bands[i].Width = section.BandsWidth;
                if (gGridMainView.Bands.Count > 1)
                {
                    for (int i = 0; i < section.Columns.Count; i++)
                    {
                        for (int band = 1; band < gGridMainView.Bands.Count; band++)
                            gGridMainView.Bands[band].Columns[i].Width = section.Columns[i];
                    }
                }
                for (int i = 0; i < section.MainColumns.Count; i++)
                        gGridMainView.Bands[0].Columns[i].Width = section.MainColumns[i];
            }
        }

        public override void SaveConfig()
        {
            string sectName = this.GetType().ToString() + "." + TableObject.NodeTable.Name;
            ais7BandedGridConfig section = new ais7BandedGridConfig();
            // Band 1 stands for every value band, since the width handlers keep them equal. With
            // no value band, only the master band widths are stored.
            if (gGridMainView.Bands.Count > 1)
                section.BandsWidth = gGridMainView.Bands[1].Width;
            section.MainBandWidth = gGridMainView.Bands[0].Width;
            if (gGridMainView.Bands.Count > 1)
                section.Columns = gGridMainView.Bands[1].Columns.Cast<BandedGridColumn>().ToList().ConvertAll((item) => item.Width);
            section.MainColumns = gGridMainView.Bands[0].Columns.Cast<BandedGridColumn>().ToList().ConvertAll((item) => item.Width);
            AisConfig.aisConfig.SetUserSection(sectName, section);
        }

        public override void Init(DataSet dataSet, aisIssoTreeTable tableInfo, int cIsso)
        {
            if (!dataSet.Tables.Contains(tableInfo.NodeTable.Name))
                throw new ArgumentException("В наборе данных отсутствует основная таблица");

            // Exactly one dependent table is required; that child becomes childTable.
            if (tableInfo.NodeTable.DependsOn.Count != 1)
                throw new ArgumentException("Для создания этого типа представления требуется наличие ровно одной дочерней таблицы");


            this.cIsso = cIsso;
            this.TableObject = tableInfo;
            this.dataSet = dataSet;
            // The mapping and the band list are cleared so that Init can rebuild the bands from
            // scratch.
            mapping.Clear();
            bandValues.Clear();
            childTable = tableInfo.Nodes[0];
            var mainTable = dataSet.Tables[tableInfo.NodeTable.Name];
            var childData = dataSet.Tables[childTable.NodeTable.Name];
            // A new table named "DataSource" is added to the caller's DataSet and bound to the
            // grid; it holds the flattened rows.
            var mainGridSource = dataSet.Tables.Add();
            mainGridSource.TableName = "DataSource";
            this.gGridMain.DataSource = new BindingSource(dataSet, "DataSource");
            gGridMainView.Bands.Clear();
            gGridMainView.Columns.Clear();
            gGridMainView.BeginUpdate();

            // The master band is pinned on the left, so it stays visible while the value bands
            // scroll.
            GridBand mainBand = gGridMainView.Bands.Add();
            mainBand.Caption = "Параметры";
            mainBand.Fixed = FixedStyle.Left;

            foreach (aisDbColumn column in tableInfo.NodeTable.Columns)
            {
                BandedGridColumn col;
                col = gGridMainView.Columns.Add();
                col.Caption = column.Caption;
                col.Name = col.FieldName = column.Name;
                col.Visible = true;
                // A master column is read-only when it is marked read-only, is part of the primary
                // key, or has ReadOnly or Hide access. It is shown only when VisibleInGrid is set
                // and access is not None. Editing a key would also change the filter DoSave uses
                // to find master and child rows.
                col.OptionsColumn.ReadOnly = !(!column.ReadOnly && !column.PrimaryKey &&
                                                column.Access != aisAccess.ReadOnly) || column.Access == aisAccess.Hide;
                col.Visible = column.VisibleInGrid && !(column.Access == aisAccess.None);
                col.OptionsColumn.AllowShowHide = false;
                col.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                col.AppearanceCell.Options.UseTextOptions = true;

                var curEdit = getRowEdit(TableObject, column, false, true, false, null);
                if (curEdit != null)
                {
                    col.ColumnEdit = curEdit;
                }
                mainGridSource.Columns.Add(col.Name, mainTable.Columns[column.Name].DataType);
                mainBand.Columns.Add(col);

            }

            string refName;
            // The child's reference is looked up by the master name, with a leading 'V' replaced
            // by 'I': a master named VPARAM is matched against references to IPARAM. First throws
            // if no such reference exists.
            if (tableInfo.NodeTable.Name[0] == 'V')
                refName = "I" + tableInfo.NodeTable.Name.Substring(1);
            else
                refName = tableInfo.NodeTable.Name;
            var  reference = childTable.NodeTable.References.Where((aisDbReference r) => r.RefTableName == refName).First();

            // The band field is the one child primary key column not covered by the reference.
            // Example: child key (C_ISSO, C_PAR, N) with referenced columns C_ISSO and C_PAR
            // leaves N. More than one such column throws here, and none makes First throw.
            var bfStr =
                childTable.NodeTable.PrimaryKeys.Where((string cl) => !(reference.RefColumnNames.Contains(cl)));
            if (bfStr.Count() > 1)
                throw new NotImplementedException("Вариант для 4 и более полей в первичном ключе не реализован");
            bandField = bfStr.First();
            this.bandEdit = getRowEdit(childTable, childTable.NodeTable.Columns[bandField] as aisDbColumn, false, false, false, null); // только для подписи ленты: правка значения не пишется в запись

            // A band is created for each distinct band value in the loaded child rows, in the
            // order the distinct table returns them.
            foreach (DataRow row in new DataView(childData).ToTable(true, bandField).Select()) // AsDataView в Mono не поддерживается
            {
                AddBand(row[bandField]);
            }

            // Master rows are copied column by column into the flattened table, and their
            // value-band cells start empty.
            foreach (DataRow row in mainTable.Rows)
            {
                DataRow r = mainGridSource.NewRow();
                foreach (DataColumn c in mainTable.Columns)
                    r[c.ColumnName] = row[c.ColumnName];
                mainGridSource.Rows.Add(r);
            }

            // Builds a filter with numbered placeholders from the child's reference columns, which
            // must also exist by name in the flattened table. For C_ISSO and C_PAR, the result
            // after cutting the leading " and " is "C_ISSO = {0}  and C_PAR = {1} ".
            var keyStr = "";
            for(int i = 0; i < reference.ColumnNames.Length; i++)
            {
                var cln = reference.ColumnNames[i];
                keyStr = keyStr + " and " + cln + $" = {{{i}}} ";
            }

            keyStr = keyStr.Substring(" and ".Length);
            foreach (DataRow row in childData.Rows)
            {
                // Each child row's reference values are quoted and formatted into the filter to
                // find its master row; First throws if a child row has no master row. Its non-key
                // columns are then written into the columns named "{column}_{band value}", the
                // naming AddBand uses.
                var result = mainGridSource.Select(string.Format(keyStr, reference.ColumnNames.ToList().ConvertAll((cn) =>
                     aisDbDataTypeEnumerator.ValueToSQLString((childTable.NodeTable.Columns[cn] as aisDbColumn).DataType, row[cn], aisDbValueString.WithQuotationMarks)).ToArray())).First();
                ;
                foreach (aisDbColumn column in childTable.NodeTable.Columns)
                    if (!column.PrimaryKey && childData.Columns.Contains(column.Name))
                        result[column.Name + "_" + row[bandField].ToString()] = row[column.Name];

            }
            // The change handler is attached only after loading, so filling the table does not
            // mark the grid as modified.
            dataSet.Tables[mainGridSource.TableName].ColumnChanged += Ais7BandedGridControl_ColumnChanged;

            gGridMainView.EndUpdate();
            // Saved widths are applied only after all bands exist, because they are set by band
            // and column position.
            LoadConfig();
        }

        /// <summary>
        /// Adds a value band. Its caption comes from bandEdit, its value is appended to bandValues,
        /// and it gets one column per non-key child column present in the loaded child data.
        /// </summary>
        protected void AddBand(object bValue)
        {
            var mainGridSource = dataSet.Tables[DataSource.DataMember];
            var childData = dataSet.Tables[childTable.NodeTable.Name];
            GridBand band = gGridMainView.Bands.Add();
            band.Caption = (this.bandEdit as Iais7RepositoryEdit).GetText(bValue);
            this.bandValues.Add(bValue);
            foreach (aisDbColumn column in childTable.NodeTable.Columns)
            {
                if (column.PrimaryKey)
                    continue;
                if (!childData.Columns.Contains(column.Name))
                    continue;
                BandedGridColumn col;
                col = gGridMainView.Columns.Add();
                col.Caption = column.Caption;
                // Example: child column VAL and band value 7 give the flattened column VAL_7,
                // which maps back to VAL where the band field equals 7.
                col.Name = col.FieldName = $"{column.Name}_{bValue}";
                col.OptionsColumn.ReadOnly = !(!column.ReadOnly && !column.PrimaryKey &&
                                                column.Access != aisAccess.ReadOnly) || column.Access == aisAccess.Hide;
                col.Visible = column.VisibleInGrid && !(column.Access == aisAccess.None);
                col.OptionsColumn.AllowShowHide = false;
                col.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                col.AppearanceCell.Options.UseTextOptions = true;
                var curEditor = getRowEdit(childTable, column, col.FieldName);
                if (curEditor != null)
                {
                    col.ColumnEdit = curEditor;
                }
                mapping.Add(new DataColumnMapping() { DataColumn = col.Name, MapKey = bValue, MappedColumn = column.Name });
                // Adding the column fills existing flattened rows with DBNull, so a new band
                // starts empty for every row.
                mainGridSource.Columns.Add(col.Name, childData.Columns[column.Name].DataType);
                band.Columns.Add(col);
            }
        }


        /// <summary>
        /// Links one flattened column (DataColumn) to the child column it stands for
        /// (MappedColumn), in the band whose value is MapKey.
        /// </summary>
        protected class DataColumnMapping
        {
            public string DataColumn;
            public string MappedColumn;
            public object MapKey;
        }

        protected void Ais7BandedGridControl_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Changes on detached rows, which are not yet added to the table, do not mark the grid
            // as modified. Any other column change sets Modified and reports that the data
            // changed.
            if (!(e.Row.RowState == DataRowState.Detached))
            {
                Modified = true;
                DoDataChanged();
            }
        }
    }
}
