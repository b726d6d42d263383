/*
 * Drives an import wizard that loads a .bin or .xml file, checks it against the database and then
 * imports the chosen structures in the background. Picking a file opens the file contents, fills
 * the structure list and starts an asynchronous check run through the operation list. The
 * operation list's start, progress, finish and completion events are all routed by the current
 * operation type, either to the check trees or to the import tree. They marshal every UI change
 * back to the form's thread. Page changes and Next clicks recompute the selection, the database
 * conflicts and the preview. Entering the import page reopens the file and reuses the same
 * operation list with the final set of structures.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AisLog;
using AisModuleCore;
using AisModuleCoreUI;
using AisSysUtils;
using AisUI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraRichEdit;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraWizard;
using System.Data.OleDb;
using Ais7ImportExportCore;
using System.Linq.Expressions;
using Ais7UI.ClientInterface;
using Ais7ImportExportCore.FileContents;

namespace Ais7ClientModuleImportExport.Forms
{
    public partial class ais7FormImportWizard : ais7ClientModuleForm
    {
        /// <summary>
        /// Set once the user confirms cancelling; it is never cleared, so the operation list keeps
        /// seeing it for the rest of the form's life.
        /// </summary>
        private bool skipped = false;
        /// <summary>
        /// Handed to the operation list as its cancellation check, so running operations can read
        /// the flag the cancel handler sets.
        /// </summary>
        private bool isSkipped() { return skipped; }
        private aisClientLogger logger = new aisClientLogger();
        /// <summary>
        /// Replaced in DoImport, so the shared event handlers, which switch on its operation type,
        /// follow whichever phase is current.
        /// </summary>
        private ais7OperationExport operationParams;
        private string dbName;
        /// <summary>
        /// Header rows of the conflicts tree and the structure list tree; their values mirror the
        /// state of their child rows, and the roots survive every reload because only their
        /// children are cleared.
        /// </summary>
        TreeListNode rootConflict, rootToImport;
        /// <summary>
        /// Rebuilt on each file choice with fresh event subscriptions, then reused for the import
        /// run so the same handlers fire in both phases.
        /// </summary>
        private ais7ImportExportOperationList list;
        /// <summary>
        /// Structures from the file that are still ticked in the list page, rebuilt by
        /// checkConflicts on each Next from that page.
        /// </summary>
        private ais7IssoToImportList issoList = new ais7IssoToImportList();
        /// <summary>
        /// Every structure read from the chosen file, whatever the user later unticks; the work
        /// list buttons save this whole set.
        /// </summary>
        private ais7IssoToImportList issoListFile = new ais7IssoToImportList();
        private ais7ImportFileInfo fileInfo = new ais7ImportFileInfo();
        /// <summary>
        /// Selected structures with no matching row in i_isso; they are always imported, while
        /// conflicting ones are added only when marked in column 2.
        /// </summary>
        private ais7IssoToImportList addIsso = new ais7IssoToImportList();

        /// <summary>
        /// Open reader over the chosen file; disposed and recreated on each file choice and again
        /// before the import run.
        /// </summary>
        BaseFileContents contents = null;

        /// <summary>
        /// Chosen from the file extension and used by DoImport to reopen the same file with the
        /// matching reader.
        /// </summary>
        enum ImportType
        {
            bin,
            xml
        }

        ImportType importType;
        
        /// <summary>
        /// Wires the wizard before any file is chosen: the file page and the import page cannot
        /// advance until their background runs report completion.
        /// </summary>
        public ais7FormImportWizard(AisModuleCore.aisModule module)
        {
            InitializeComponent();
            Module = module;
            // Each change of the file info object puts its text into the window title.
            fileInfo.PropValueChanged += (object sender, EventArgs e) => this.Text = string.Format("Импорт сведений [{0}]", sender.ToString());

            ais7ClientInterfaceControls.UpdateTreeListView(treeListResolveConflicts);
            wizardPageSelectSource.AllowNext = false;
            wizardPageImport.AllowNext = false;

            // The order sets the state image indexes used throughout: 0 is Clock3d, 1 Warning, 2
            // ErrorRed, 3 Tick and 4 imgNull.
            ImageList i = new ImageList();
            i.Images.Add(Ais7ClientModuleImportExport.Properties.Resources.Clock3d);
            i.Images.Add(Ais7ClientModuleImportExport.Properties.Resources.Warning);
            i.Images.Add(Ais7ClientModuleImportExport.Properties.Resources.ErrorRed);
            i.Images.Add(Ais7ClientModuleImportExport.Properties.Resources.Tick);
            i.Images.Add(Ais7ClientModuleImportExport.Properties.Resources.imgNull);
            ais7ClientInterfaceControls.UpdateTreeListView(treeListImportCheck);
            ais7ClientInterfaceControls.UpdateTreeListView(treeListImportProcess);
            ais7ClientInterfaceControls.UpdateTreeListView(treeListCheckSchema);
            ais7ClientInterfaceControls.UpdateTreeListView(treeListIssoList);

            // Both progress trees share the cell editor chooser, so finished rows can show a
            // details link in place of the progress bar.
            treeListImportCheck.CustomNodeCellEdit += CustomNodeCellEdit;
            treeListImportProcess.CustomNodeCellEdit += CustomNodeCellEdit;
            treeListImportProcess.ShownEditor += TreeListRefCheck_ShownEditor;
            treeListImportCheck.StateImageList = i;
            treeListImportProcess.StateImageList = i;
            treeListCheckSchema.StateImageList = i;
            treeListCheckSchema.CustomDrawNodeCheckBox += TreeListCheckSchema_CustomDrawNodeCheckBox;
            treeListCheckSchema.AfterCheckNode += TreeListCheckSchema_AfterCheckNode;
            // Columns after the caption are skip, replace and create, all starting cleared;
            // updateTopCheckers keeps them in step with the children.
            rootConflict = treeListResolveConflicts.AppendNode(new object[] { "Для всех сооружений", false, false, false }, null);
            // Starts ticked because every structure row is appended ticked.
            rootToImport = treeListIssoList.AppendNode(new object[] { "Для всех сооружений", true }, null);
            rCheckEdit.EditValueChanged += rCheckEdit_EditValueChanged;
            repositoryItemCheckEditToImport.EditValueChanged += RepositoryItemCheckEditToImport_EditValueChanged;

            wizardPageImport.AllowBack = false;

            // Answering No sets e.Cancel so the wizard stays open; Yes only raises the flag, and
            // running operations see it through isSkipped.
            wizardControl1.CancelClick += (object sender, CancelEventArgs e) =>
            {
                if (MessageBox.Show("Отменить выполнение текущей операции?", this.Text, 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                {
                    skipped = true;
                    aisLogger.Write("Импорт отменен");
                }
                else
                    e.Cancel = true;
            };
        }

        /// <summary>
        /// Column 1 of the list tree is the import tick. Ticking the header copies its value to
        /// every row; ticking a row recounts the rows and sets the header to true, false or null
        /// for a mixed state.
        /// </summary>
        private void RepositoryItemCheckEditToImport_EditValueChanged(object sender, EventArgs e)
        {
            if (treeListIssoList.FocusedNode.Level == 0)
            {
                foreach (TreeListNode n in rootToImport.Nodes)
                {
                    n.SetValue(1, ((sender as CheckEdit)).EditValue);
                }
                rootToImport.SetValue(1, (sender as CheckEdit).EditValue);
            }
            else
            {
                int checkCount = 0;
                int uncheckCount = 0;

                // The focused row still holds its old value here, because the editor has not
                // posted yet, so the count includes it as it was before the click.
                foreach (TreeListNode n in rootToImport.Nodes)
                {
                    if ((bool)n.GetValue(1))
                        checkCount++;
                    else
                        uncheckCount++;
                }

                // Moves the focused row from one tally to the other to reflect the new value. For
                // example, with 3 rows of which 2 are ticked, ticking the third turns 2/1 into 3/0
                // and the header becomes true.
                if ((bool)(sender as CheckEdit).EditValue)
                {
                    checkCount++;
                    uncheckCount--;
                }
                else
                {
                    checkCount--;
                    uncheckCount++;
                }

                treeListIssoList.FocusedNode.SetValue(1, (sender as CheckEdit).EditValue);
                // A null value draws the header's check box as indeterminate when only some rows
                // are ticked.
                if (checkCount == rootToImport.Nodes.Count)
                    rootToImport.SetValue(1, true);
                else if (uncheckCount == rootToImport.Nodes.Count)
                    rootToImport.SetValue(1, false);
                else
                    rootToImport.SetValue(1, null);
            }
        }

        /// <summary>
        /// Keeps parent check states in line with their children in the schema tree and then
        /// decides whether the user may move on. A checked child marks its parent only when all
        /// siblings are checked. An unchecked child leaves its parent unchecked or indeterminate.
        /// </summary>
        private void TreeListCheckSchema_AfterCheckNode(object sender, NodeEventArgs e)
        {
            switch (e.Node.CheckState)
            {
                case System.Windows.Forms.CheckState.Checked:
                    if (e.Node.ParentNode != null)
                    {
                        int k = 0;
                        foreach (TreeListNode n in e.Node.ParentNode.Nodes)
                            if (n.Checked)
                            {
                                k++;
                            }
                        if (k == e.Node.ParentNode.Nodes.Count)
                            e.Node.ParentNode.CheckState = System.Windows.Forms.CheckState.Checked;
                    }
                    else
                    {
                        // Holding Ctrl while checking one group checks every node in the tree, not
                        // only that group.
                        if (ModifierKeys.HasFlag(Keys.Control))
                            treeListCheckSchema.CheckAll();
                        e.Node.CheckAll();
                    }

                    break;
                case System.Windows.Forms.CheckState.Unchecked:
                    if (e.Node.ParentNode != null)
                    {
                        int k = 0;
                        foreach (TreeListNode n in e.Node.ParentNode.Nodes)
                            if (n.Checked)
                            {
                                k++;
                            }

                        if (k == 0)
                            e.Node.ParentNode.CheckState = System.Windows.Forms.CheckState.Unchecked;
                        else
                            e.Node.ParentNode.CheckState = System.Windows.Forms.CheckState.Indeterminate;
                    }
                    else
                        e.Node.UncheckAll();
                    break;
            }

            // Next is allowed only when every second-level row is checked or carries state image 3
            // or 4; those rows draw no check box, so they never block. The early return leaves
            // Next disabled.
            wizardPageCheckSchema.AllowNext = false;
            foreach (TreeListNode n in treeListCheckSchema.Nodes)
            {
                foreach (TreeListNode nn in n.Nodes)
                    if (!nn.Checked && nn.StateImageIndex != 3 && nn.StateImageIndex != 4)
                        return;
            }
            wizardPageCheckSchema.AllowNext = true;
        }

        /// <summary>
        /// Rows with state image 3 or 4 are informational and must not be ticked, so their check
        /// box area is painted with tree lines instead.
        /// </summary>
        private void TreeListCheckSchema_CustomDrawNodeCheckBox(object sender, CustomDrawNodeCheckBoxEventArgs e)
        {
            if (e.Node.StateImageIndex == 3 || e.Node.StateImageIndex == 4)
            {
                int l, t, h;
                // The vertical line sits half a level width in from the left and runs from the
                // middle of the cell to just past its bottom. It joins the row to its children and
                // is drawn only when the row is expanded.
                l = e.Bounds.Left + treeListCheckSchema.ViewInfo.RC.LevelWidth / 2;
                t = e.Bounds.Top + e.Bounds.Height / 2;
                h = e.Bounds.Height / 2 + 1;
                Rectangle hor = new Rectangle(e.Bounds.Left, t, e.Bounds.Width, 1);
                Rectangle vert = new Rectangle(l, t, 1, h);

                if (treeListCheckSchema.ViewInfo.RC.TreeLineBrush != null)
                {
                    e.Graphics.FillRectangle(treeListCheckSchema.ViewInfo.RC.TreeLineBrush, hor);
                    if (e.Node.Expanded)
                        e.Graphics.FillRectangle(treeListCheckSchema.ViewInfo.RC.TreeLineBrush, vert);        
                }
                // Marking the event handled stops the default check box from being drawn over the
                // lines.
                e.Handled = true;
            }
        }

        /// <summary>
        /// When the active editor is a rich text editor, a hyperlink click inside it shows the log
        /// of the operation result kept in column 1 of the focused row. A new handler is attached
        /// each time the editor is shown.
        /// </summary>
        private void TreeListRefCheck_ShownEditor(object sender, EventArgs e)
        {
            RichTextEdit editor = ((sender as TreeList).ActiveEditor as RichTextEdit);
            if (editor != null)
            {
                RichEditControl hayperlinkEdit = (RichEditControl)editor.Controls[0];
                hayperlinkEdit.HyperlinkClick += (object s, HyperlinkClickEventArgs ee) =>
                {
                    OperationResult or = (sender as TreeList).FocusedNode.GetValue(1) as OperationResult;
                    MessageBox.Show(or.Log);
                };
            }
        }

        /// <summary>
        /// Picks a cell editor per row in the check and import trees: a details link for finished
        /// operations whose column 1 holds an OperationResult, plain text otherwise.
        /// </summary>
        private void CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            if (e.Node.GetValue(0) is ais7BaseItem)
            {                
                // While the item is still running no editor is assigned here, so the column keeps
                // its own progress bar editor.
                if (!(e.Node.GetValue(0) as ais7BaseItem).InProgress)
                    if (e.Column.AbsoluteIndex == 2 && e.Node.GetValue(1) is OperationResult)
                    {
                        RepositoryItemHyperLinkEdit edit = new RepositoryItemHyperLinkEdit();
                        edit.SingleClick = true;
                        edit.OpenLink += Edit_OpenLink;
                        edit.Caption = "Подробно";
                        edit.LinkColor = Color.Blue;
                        e.RepositoryItem = edit;
                        
                    }
                    else e.RepositoryItem = new RepositoryItemTextEdit();
            }
            else
                e.RepositoryItem = new RepositoryItemTextEdit();
                
        }

        /// <summary>
        /// The link editor's parent is the tree, whose focused row holds the result in column 1.
        /// Setting Handled stops the link being opened as an address.
        /// </summary>
        private void Edit_OpenLink(object sender, OpenLinkEventArgs e)
        {
            OperationResult or = (((sender as HyperLinkEdit).Parent) as TreeList).FocusedNode.GetValue(1) as OperationResult;
            MessageBox.Show(or.Log);
            e.Handled = true;
        }

        /// <summary>
        /// Loads a newly chosen file and starts the check phase. It clears every tree filled from
        /// the previous file, reads the structure list, adds size and count rows to the schema
        /// tree, builds a new operation list and runs it asynchronously. Cancelling the dialog
        /// changes nothing.
        /// </summary>
        private void buttonEdit1_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = (Module as ais7ClientModuleImportExport).filesFilter;
            if (ofd.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
            {
                // A previously opened file is released before its reader is replaced.
                if (contents != null)
                    contents.Dispose();
                dbName = ofd.FileName;
                beFileSelect.Text = dbName;
                // Setting the file name raises the change event that retitles the window.
                fileInfo.FileName = ofd.FileName;
                wizardPageCheckSchema.AllowNext = true;
                rootConflict.Nodes.Clear();
                rootToImport.Nodes.Clear();
                treeListCheckSchema.Nodes.Clear();
                treeListImportCheck.Nodes.Clear();
                issoListFile = new ais7IssoToImportList();


                // Only .bin and .xml are handled; any other extension skips both branches.
                switch (Path.GetExtension(dbName).ToLowerInvariant())
                {
                    case ".bin":
                        importType = ImportType.bin;
                        contents = new BinaryFileContents(dbName);
                        // The check pass gets an empty import list of its own. The file's
                        // structures are passed through issoListToImport, and the rows are
                        // appended ticked under the list header.
                        operationParams = new ais7OperationImportDataBin(new ais7IssoToImportList(), contents);
                        issoListFile.AddRange(contents.IssoList);
                        foreach (ais7IssoToImport item in issoListFile)
                            treeListIssoList.AppendNode(new object[] { item, true }, rootToImport);
                        (operationParams as ais7OperationImportDataBin).dbImport = aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
                        (operationParams as ais7OperationImportDataBin).OpType = ais7OperationType.ImportCheck;
                        (operationParams as ais7OperationImportDataBin).issoListToImport = issoListFile.ConvertAll(item => item.cIsso).ToList();
                        rootToImport.ExpandAll();
                        break;
                    // The XML branch guards its reading because a malformed document throws while
                    // the structure list is built.
                    case ".xml":
                        importType = ImportType.xml;
                        contents = new XmlFileContents(fileInfo.FileName);
                        operationParams = new ais7OperationImportDataBin(new ais7IssoToImportList(), contents);

                        try
                        {
                            issoListFile.AddRange(contents.IssoList);
                            foreach (ais7IssoToImport item in issoListFile)
                                treeListIssoList.AppendNode(new object[] { item, true }, rootToImport);
                            (operationParams as ais7OperationImportDataBin).dbImport = aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
                            (operationParams as ais7OperationImportDataBin).OpType = ais7OperationType.ImportCheck;
                            (operationParams as ais7OperationImportDataBin).issoListToImport = issoListFile.ConvertAll(item => item.cIsso).ToList();
                            rootToImport.ExpandAll();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(string.Format("Ошибка импорта из XML-документа : {0}", ex.Message),
                               "Импорт сведений", MessageBoxButtons.OK, MessageBoxIcon.Error);

                            // Returning here skips creating the operation list and the check run,
                            // and leaves the file field enabled so another file can be picked.
                            return;
                        }
                        break;
                }

                // State image 4 marks these rows as informational, so they draw no check box and
                // do not block Next on the schema page.
                TreeListNode root = treeListCheckSchema.AppendNode(new object[] { "Общие сведения о файле" }, null);
                root.StateImageIndex = 4;
                // Bytes are divided by 1048576 to get megabytes, for example 3145728 bytes shows
                // as 3.00 MB.
                double size = new FileInfo(fileInfo.FileName).Length / (1024 * 1024.0);
                treeListCheckSchema.AppendNode(new object[] { string.Format("В импортируемом файле находится сооружений: {0}. ", issoListFile.Count) }, root).StateImageIndex = 4;
                treeListCheckSchema.AppendNode(new object[] { string.Format("Размер импортируемых данных: {0:F2} Мб. ", size) }, root).StateImageIndex = 4;
                fileInfo.TotalIssoCount = issoListFile.Count;

                // The list runs its operations asynchronously and reports through these events,
                // all of which switch on the current operation type.
                list = ais7ImportExportOperationList.CreateList(logger, isSkipped, OperationType.Common);
                list.OperationFinished += List_OperationFinished;
                list.OperationStart += List_OperationStart;
                list.OperationProgress += List_OperationProgress;
                list.OperationHandle += List_OperationHandle;
                list.Completed += List_Completed;
                root.ExpandAll();

                // The file field stays disabled and the source page cannot advance until
                // List_Completed re-enables them when the check finishes.
                beFileSelect.Enabled = false;
                wizardPageCheckSchema.AllowNext = true;
                wizardPageSelectSource.AllowNext = false;
                treeListCheckSchema.OptionsView.ShowCheckBoxes = true;
                aisLogger.Write(string.Format("Начало импорта сведений: \n\tфайл: {0}, {1:F2}Мб\n\t{2} сооружений", fileInfo.FileName, size, issoListFile.Count));
                list.RunAsync(operationParams);
            }
        }

        /// <summary>
        /// Handles only the I_OTC table. It reads every chunk of that table to count the rows and
        /// the rows with a PZ value, then writes a warning to the operation's log when the column
        /// is missing or partly empty.
        /// </summary>
        private void List_OperationHandle(object sender, OperationHandleEventArgs e)
        {
            ais7ImportBin itemInsert = sender as ais7ImportBin;
            if (itemInsert.TableInfo.Name != "I_OTC")
                return;
            int totalRecords = 0;
            int withPZ = 0;
            
            // Called before the chunks are read in turn until GetDataChunk returns null.
            contents.FindTable("I_OTC");
            DataTable dt = contents.GetDataChunk("I_OTC");
            totalRecords = 0;
            // -1 means no chunk had a PZ column; it becomes 0 at the first chunk that has one, and
            // non-null values are counted from there.
            withPZ = -1;
            while (dt != null)
            {
                totalRecords += dt.Rows.Count;
                if (dt.Columns.Contains("PZ"))
                {
                    if (withPZ == -1)
                        withPZ = 0;
                    foreach (DataRow r in dt.Rows)
                        if (r["PZ"] != DBNull.Value)
                            withPZ++;
                }
                dt = contents.GetDataChunk("I_OTC");
            }

            // If PZ exists but the table has no rows, both counts stay 0 and no warning is
            // written.
            if (withPZ == -1)
            {
                e.Logger.Write(@"В разделе ""Оценка технического состояния"" в импортируемом файле отсутствует поле ""Документ""", aisLogItemType.Warning);
                e.HasWarnings = true;
            }
            else if (withPZ != totalRecords)
            {
                // The share is reported as a percentage of all rows. For example, 200 rows with
                // 150 PZ values gives 50 records at 25%.
                e.Logger.Write(string.Format(@"В разделе ""Оценка технического состояния"" в импортируемом файле поле ""Документ"" не заполнено у {0} записей ({1}%)",
                    totalRecords - withPZ, ((totalRecords - withPZ) * 100.0) / totalRecords), aisLogItemType.Warning);
                e.HasWarnings = true;
            }
        }

        /// <summary>
        /// Progress events come from the background run, so the value is posted to the UI thread.
        /// It lands in column 1 of the last row, which is the row OperationStart appended for the
        /// running operation.
        /// </summary>
        private void List_OperationProgress(object sender, OperationProgressEventArgs e)
        {
            TreeList tree = null;
            switch(operationParams.operationType)
            {
                case ais7OperationType.ImportCheck: tree = treeListImportCheck;break;
                case ais7OperationType.ImportData: tree = treeListImportProcess; break;
            }

            // BeginInvoke queues calls in order, so this update runs after the row added by the
            // preceding start event.
            tree.BeginInvoke(new MethodInvoker(() => 
            {
                TreeListNode n = tree.Nodes.LastNode;
                n.SetValue(1, e.Progress);
            }));
        }

        /// <summary>
        /// After the check it re-enables file choice and the source page, hides the schema page
        /// when its tree is empty and advances. After the import it unlocks Next on the import page
        /// and advances to the completion page.
        /// </summary>
        private void List_Completed(object sender, EventArgs e)
        {
            switch (operationParams.operationType)
            {
                case ais7OperationType.ImportCheck:
                    beFileSelect.Invoke(new MethodInvoker(()=> { beFileSelect.Enabled = true; }));
                    wizardPageSelectSource.Invoke(new MethodInvoker(() => { wizardPageSelectSource.AllowNext = true; }));
                    wizardControl1.Invoke(new MethodInvoker(() =>{
                        // Visibility is set before SetNextPage so the wizard skips the schema page
                        // when there is nothing to review.
                        wizardPageCheckSchema.Visible = treeListCheckSchema.Nodes.Count > 0;
                        wizardControl1.SetNextPage();
                    }));
                    aisLogger.Write("Проверка выполнена");
                    break;
                case ais7OperationType.ImportData:
                    wizardControl1.Invoke(new MethodInvoker(() => 
                    {
                        wizardPageImport.AllowNext = true;
                        wizardControl1.SetNextPage();
                    }));
                    aisLogger.Write("Импорт завершен"); 
                    break;
            }
        }

        /// <summary>
        /// Logs the starting operation and adds a row for it, with state image 0, to the tree of
        /// the current phase; later progress and finish events update this last row.
        /// </summary>
        private void List_OperationStart(object sender, EventArgs e)
        {
            TreeList tree = null;
            switch (operationParams.operationType)
            {
                case ais7OperationType.ImportCheck:
                    tree = treeListImportCheck;
                    aisLogger.Write("Импорт - проверка данных. " + sender.ToString()); break;
                case ais7OperationType.ImportData:
                    tree = treeListImportProcess;
                    aisLogger.Write("Импорт сведений. " + sender.ToString()); break;
            }

            tree.BeginInvoke(new MethodInvoker(() =>
            {
                TreeListNode n = tree.AppendNode(new object[] { sender as ais7IEOperationBase, null }, null);
                n.StateImageIndex = 0;
                tree.FocusedNode = n;
            }));
        }

        /// <summary>
        /// Records an operation's outcome. In the check phase, a result other than success is
        /// copied into the schema tree with one child row per log entry and locks Next on that
        /// page. In both phases it updates the overall progress bar and the last row of the phase
        /// tree.
        /// </summary>
        private void List_OperationFinished(object sender, OperationEventArgs e)
        {
            aisLogger.Write(e.result.ToString());
            ProgressBarControl progress = null;
            TreeList tree = null;
            switch (operationParams.operationType)
            {
                case ais7OperationType.ImportCheck :
                    progress = progressBarControlCheckFile;
                    tree = treeListImportCheck;
                    // Reads system parameter 10; when it equals 2, a check result for the i_isso
                    // table gets a structure incompatibility error placed first in its log.
                    int maxStructNotEqual = aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>()
                        .ExecSQLScalar<int>(string.Format("select value from sys_param where id = {0}", 10));
                    ais7BaseItem item = sender as ais7BaseItem;

                    if (item != null && item.TableInfo.Name == "i_isso" && maxStructNotEqual == 2 && e.result is OperationResult)
                        (e.result as OperationResult).loggerPart.Insert(0, new aisClientLoggerItem(AisLog.aisLogItemType.Error, "Структура импортируемых данных несовместима со структурой в базе данных"));

                    // Only results that are not a success appear in the schema tree, and each one
                    // disables Next until the user ticks its rows.
                    if (!(e.result is OperationResultSuccess))
                    {
                        treeListCheckSchema.BeginInvoke(new MethodInvoker(() =>
                        {
                            TreeListNode n = treeListCheckSchema.AppendNode(new object[] { item }, null);
                            n.StateImageIndex = e.result.StateImage;
                            if (e.result is OperationResult)
                            {
                                // Each log entry becomes a child row whose state image index is
                                // the entry's type cast to int.
                                foreach (aisClientLoggerItem i in (e.result as OperationResult).loggerPart)
                                {
                                    TreeListNode inner = treeListCheckSchema.AppendNode(new object[] { i.message }, n);
                                    inner.StateImageIndex = (int)i.itemType;
                                }
                            }
                            else
                            {
                                TreeListNode nn = treeListCheckSchema.AppendNode(new object[] { e.result }, n);
                                nn.StateImageIndex = e.result.StateImage;
                            }
                            n.ExpandAll();
                        }));
                        wizardPageCheckSchema.Invoke(new MethodInvoker(() => wizardPageCheckSchema.AllowNext = false));
                    }
                    // When the result's state image is 2, the schema tree hides its check boxes,
                    // so the user can no longer tick the problems off and Next stays disabled.
                    if(e.result.StateImage == 2)
                    {
                        treeListCheckSchema.BeginInvoke(new MethodInvoker(() => { treeListCheckSchema.OptionsView.ShowCheckBoxes = false; }));
                    }
                    break;
                case ais7OperationType.ImportData :
                    progress = progressBarControlImport;
                    tree = treeListImportProcess;
                    break;
            }

            progress.BeginInvoke(new MethodInvoker(() =>
            {
                // The long multiply keeps Current times 100 from overflowing int before the
                // division; for example, 3 finished of 8 shows 37.
                progress.EditValue = (list.Current * 100L) / list.Size;
            }));

            tree.BeginInvoke(new MethodInvoker(() => 
            {
                TreeListNode n = tree.Nodes.LastNode;
                n.SetValue(1, e.result);
                n.StateImageIndex = e.result.StateImage;
            }));
        }

        /// <summary>
        /// Performs the same PZ completeness check as List_OperationHandle over an OLE DB
        /// connection and returns the warning text, or an empty string when every record has PZ or
        /// the query returns no row.
        /// </summary>
        private string CheckFile(OleDbConnection connectCnt)
        {
            OleDbCommand cnd = connectCnt.CreateCommand();
            DataTable dt = connectCnt.GetSchema("COLUMNS");
            DataRow[] rr = dt.Select("TABLE_NAME='I_OTC' AND COLUMN_NAME='PZ'");
            // Without a PZ column the query returns -1 in that position, which marks the missing
            // field; count(PZ) counts only non-null values.
            if (rr.Length != 0)
                cnd.CommandText = "select count(*) as TOTAL, count(PZ) as PZ from I_OTC";
            else
                cnd.CommandText = "select count(*) as TOTAL, -1 as PZ from I_OTC ";
            OleDbDataReader dr = cnd.ExecuteReader();
            string message = "";
            if (dr.Read())
            {
                int total = dr.GetInt32(0);
                int pZ = dr.GetInt32(1);
                if (pZ == -1)
                    message = @"В разделе ""Оценка технического состояния"" в импортируемом файле отсутствует поле ""Документ""";
                else if (pZ != total)
                    message = string.Format(@"В разделе ""Оценка технического состояния"" в импортируемом файле поле ""Документ"" не заполнено у {0} записей ({1}%)", total - pZ, ((total - pZ) * 100.0) / total);
            }
            dr.Close();
            return message;
        }

        /// <summary>
        /// The import starts only when the import page is entered going forward; Next is locked
        /// first and reopened by List_Completed.
        /// </summary>
        private void wizardControl1_SelectedPageChanged(object sender, WizardPageChangedEventArgs e)
        {
            if (e.Page == wizardPageImport && e.Direction == Direction.Forward)
            {
                wizardPageImport.AllowNext = false;
                DoImport();
            }
        }

        /// <summary>
        /// Runs the import phase. It reopens the file with a fresh reader of the same type, builds
        /// an import operation for the final structure set and starts it on the existing operation
        /// list.
        /// </summary>
        private void DoImport()
        {
            if (contents != null)
                contents.Dispose();
            switch(importType)
            {
                case ImportType.bin: contents = new BinaryFileContents(dbName); break;
                case ImportType.xml: contents = new XmlFileContents(dbName); break;
            }

            // Replacing operationParams here changes the operation type the shared handlers switch
            // on, moving their output from the check trees to the import tree.
            operationParams = new ais7OperationImportDataBin(issoListToUpdate , contents);
            (operationParams as ais7OperationImportDataBin).dbImport = aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            (operationParams as ais7OperationImportDataBin).OpType = ais7OperationType.ImportData; 
            (operationParams as ais7OperationImportDataBin).issoListToImport = issoListToUpdate.ConvertAll(item => item.cIsso).ToList();
            list.RunAsync(operationParams);
        }

        /// <summary>
        /// Rebuilds the selection from the list page and looks up conflicts with the database; the
        /// conflicts page is shown, with Next locked, only when at least one selected structure
        /// already exists.
        /// </summary>
        private void checkConflicts()
        {
            issoList.Clear();
            foreach (ais7IssoToImport item in issoListFile)
               issoList.Add(item);
           
            // Rows whose tick in column 1 is cleared are removed from the selection by their
            // c_isso key.
            foreach (TreeListNode n in rootToImport.Nodes)
                if (!(bool)n.GetValue(1))
                    issoList.RemoveIsso((n.GetValue(0) as ais7IssoToImport).cIsso);//неотмеченные вырезаем


            if (AddIssoList(issoList) > 0)
            {
                wizardPageConflicts.Visible = true;
                wizardPageConflicts.AllowNext = false;
            }
            else
                wizardPageConflicts.Visible = false;
        }

        /// <summary>
        /// The structures to import: every non-conflicting one plus each conflicting row whose
        /// column 2 is set. Built anew on every read.
        /// </summary>
        ais7IssoToImportList issoListToUpdate
        {
            get
            {
                ais7IssoToImportList result = new ais7IssoToImportList();
                result.AddRange(addIsso);
                foreach (TreeListNode n in rootConflict.Nodes)
                {
                    if ((bool)n.GetValue(2))
                        result.Add(n.GetValue(0) as ais7IssoToImport);
                }
                return result; 
            }
        }

        /// <summary>
        /// Starts with all selected structures in addIsso. Each c_isso found in i_isso is moved out
        /// of it into a conflict row with every choice cleared. Returns the number of conflicts.
        /// </summary>
        private int AddIssoList(ais7IssoToImportList issoList)
        {
            string issos = "";
            rootConflict.Nodes.Clear();
            addIsso.Clear();
            addIsso.AddRange(issoList);

            foreach (ais7IssoToImport item in issoList)
                issos += item.cIsso.ToString() + ",";

            // The trailing -1 keeps the IN list valid when it is empty. For keys 5 and 9 the
            // clause is "in (5,9, -1)", and an empty selection gives "in ( -1)".
            string sql = string.Format("select c_isso from i_isso where c_isso in ({0} -1)", issos);

            foreach (DataRow dr in aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLReader(sql).Rows)
            {
                ais7IssoToImport rIsso = addIsso.RemoveIsso((int)dr[0]);              
                treeListResolveConflicts.AppendNode(new object[] { rIsso, false, false, false }, rootConflict);
            }

            // The count is taken from the file's total, not from the ticked selection.
            fileInfo.NotConflictIssoCount = fileInfo.TotalIssoCount - rootConflict.Nodes.Count;

            rootConflict.Expanded = true;
            updateTopCheckers(rootConflict, wizardPageConflicts);    
            return rootConflict.Nodes.Count; 
        }

        /// <summary>
        /// Applies a header click in column i to every row: that column takes the value and the
        /// other two of columns 1 to 3 are cleared. It then refreshes the header and Next, and
        /// updates the count of replaced structures.
        /// </summary>
        private void setChecked(int i, bool value, TreeListNode root, TreeList list, WizardPage page)
        {
            list.BeginUpdate();
            foreach (TreeListNode n in root.Nodes)
            {
                for (int k = 1; k <= 3; k++)
                    if (k == i)
                        n.SetValue(k, value);
                    else
                        n.SetValue(k, false);
            }
            list.EndUpdate();

            updateTopCheckers(root, page);
            // The difference is the number of conflict rows marked in column 2.
            fileInfo.ImportIssoCount = issoListToUpdate.Count - addIsso.Count;
        }

        /// <summary>
        /// Derives the header row from its children and decides whether the page may advance.
        /// </summary>
        private void updateTopCheckers (TreeListNode root, WizardPage page)
        {
            int c = 0;
            int u = 0;
            int i = 0;
            bool next = true;
            foreach (TreeListNode n in root.Nodes)
            {
                // Each row contributes 1 when cleared and 2 when set, OR-ed together: 1 means all
                // cleared, 2 all set, 3 mixed, and 0 means no rows, which leaves the header
                // unchanged.
                c |= Convert.ToInt32((bool)n.GetValue(1)) + 1;
                u |= Convert.ToInt32((bool)n.GetValue(2)) + 1;
                i |= Convert.ToInt32((bool)n.GetValue(3)) + 1;
                // Next stays allowed only if every row has columns 1 and 2 both cleared or column
                // 3 set. With no rows it stays true.
                next &= ((!(bool)n.GetValue(1) && !(bool)n.GetValue(2)) || (bool)n.GetValue(3));
            }

            // Mixed children clear the header rather than showing an indeterminate state.
            switch (c)
            {
                case 1:
                case 3:
                    root.SetValue(1, false); break;
                case 2:
                    root.SetValue(1, true); break;
            }

            switch (u)
            {
                case 1:
                case 3:
                    root.SetValue(2, false); break;
                case 2:
                    root.SetValue(2, true); break;
            }

            switch (i)
            {
                case 1:
                case 3:
                    root.SetValue(3, false); break;
                case 2:
                    root.SetValue(3, true); break;
            }
            page.AllowNext = next;
        }

        /// <summary>
        /// A click on the header row applies the choice to all rows. A click on a row makes the
        /// three choice columns act as one radio group, clearing the other two before storing the
        /// new value.
        /// </summary>
        private void rCheckEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (treeListResolveConflicts.FocusedNode.Level == 0)
            {
                setChecked(treeListResolveConflicts.FocusedColumn.VisibleIndex, (sender as CheckEdit).Checked, rootConflict, treeListResolveConflicts, this.wizardPageConflicts);
            }
            else
            {
                // Each column index maps to the other two columns of the group, which are cleared.
                int[] cc = null;
                switch (treeListResolveConflicts.FocusedColumn.VisibleIndex)
                {
                    case 1: cc = new int[] { 2, 3 }; break;
                    case 2: cc = new int[] { 1, 3 }; break;
                    case 3: cc = new int[] { 1, 2 }; break;
                }

                treeListResolveConflicts.BeginUpdate();
                foreach (int k in cc)
                    treeListResolveConflicts.FocusedNode.SetValue(k, false);
                treeListResolveConflicts.FocusedNode.SetValue(treeListResolveConflicts.FocusedColumn.VisibleIndex, (sender as CheckEdit).Checked);
                treeListResolveConflicts.EndUpdate();

                updateTopCheckers(rootConflict, wizardPageConflicts);
                fileInfo.ImportIssoCount = issoListToUpdate.Count - addIsso.Count;
            }
        }

        /// <summary>
        /// Both save buttons save the keys of every structure in the file, not only the selected
        /// ones.
        /// </summary>
        private void simpleButtonTable_Click(object sender, EventArgs e)
        {
            aisWorkListFileUI.Save(issoListFile.ConvertAll(item => item.cIsso).ToArray());
        }

        /// <summary>
        /// Opens a new registry work list named after the structure count and today's date, then
        /// adds the operation's structures to it with the Add mode. Any failure in these calls is
        /// shown in a message.
        /// </summary>
        private void simpleButtonSaveList_Click(object sender, EventArgs e)
        {
            try
            {
                IaisModule module = aisAppCoordinator.Instance.GetModule(aisModuleEnum.Registry);
                // The registry module is reached through reflection, so a missing or changed
                // method fails at run time and lands in the catch.
                MethodInfo mi = module.GetType().GetMethod("CreateNew");
                mi.Invoke(module, new string[] { String.Format("Экспорт {0} ИССО от {1}", operationParams.issoList.Length, DateTime.Now.ToShortDateString()) });
                Type tt = aisEnum.GetEnumType("Ais7ClientModuleIssoList.ais7TableAddIssoMode");
                (module).GetType().GetMethod("AddIssoList", new Type[] { typeof(int[]), tt, typeof(bool), typeof(bool), typeof(bool) }).Invoke(module, new object[] { operationParams.issoList, Enum.Parse(tt, "Add"), true, false, false });
            }
            catch(Exception ex)
            {
                MessageBox.Show("Ошибка при передаче сведений в Рабочий список: " + ex.Message);
            }
        }

        /// <summary>
        /// Leaving the list page always recomputes conflicts first, because the Visible test below
        /// depends on the result. The preview is then built on the last page before the summary:
        /// the conflicts page if shown, otherwise the list page.
        /// </summary>
        private void wizardControl1_NextClick(object sender, WizardCommandButtonClickEventArgs e)
        {
            if (e.Page == wizardPageIssoList)
                checkConflicts();
            if (wizardPageConflicts.Visible)
            {
                if (e.Page == wizardPageConflicts)
                    generatePreview();
            }
            else
            {
                if (e.Page == wizardPageIssoList)
                    generatePreview();
            }
        }

        void generatePreview()
        {
            // Skipped conflicts are the conflict count minus those marked in column 2. For
            // example, 5 conflicts, 10 non-conflicting structures and 2 replacements give 12 to
            // import and 5 - 12 + 10 = 3 skipped.
            memoEditPriview.Text = "Будет произведен импорт сведений из файла [" + fileInfo.FileName + "]: \r\n" +
                string.Format("\tКоличество сооружений в файле: {0} \r\n", issoListFile.Count) +
                string.Format("\tКоличество сооружений, выбранных для импорта: {0} \r\n", issoList.Count) +
                string.Format("\tКоличество конфликтов: {0} \r\n", rootConflict.Nodes.Count) +
                string.Format("\tКоличество пропущенных сооружений: {0} \r\n", (rootConflict.Nodes.Count - issoListToUpdate.Count + addIsso.Count)) +
                string.Format("Итоговое число импортируемых сооружений: {0}", issoListToUpdate.Count);
        }
    }
}
