/*
 * Runs a three-page wizard that exports a fixed list of structure ids to a file the user picks.
 * The button on the file field opens a save dialog, chooses the XML or binary export by the file's
 * extension, builds an operation list, subscribes to its events and starts it with RunAsync. The
 * event handlers make every UI change through BeginInvoke or Invoke: they append one tree node per
 * started item, fill in its progress and result, and advance the overall bar. A confirmed Cancel
 * sets a flag that the running list polls through isSkipped. On completion the wizard moves to the
 * last page, whose buttons act on operationParam: show the file in Explorer, save the id list, or
 * copy it into a new working list.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Ais7ClientModuleImportExport;

using Ais7ImportExportCore;
using DevExpress.XtraEditors.Controls;
using System.Diagnostics;

using AisLog;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using System.Drawing;
using Ais7UI.ClientInterface;
using System.Reflection;
using AisModuleCore;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace Ais7ClientModuleImportExport.Forms
{
    public partial class ais7FormExportWizard : AisModuleCoreUI.ais7ClientModuleForm
    {

        /// <summary>
        /// Created anew by each StartExport call and stays null until the first export starts.
        /// </summary>
        private ais7ImportExportOperationList operationList;
        /// <summary>
        /// StartExport replaces this with an XML or binary export for the same issoList and
        /// SkipTables, and the completion-page buttons read that replacement.
        /// </summary>
        private ais7OperationExport operationParam;
        private OperationType operationType;
        private ExportWizardMode Mode = ExportWizardMode.ExportFile;
        /// <summary>
        /// Set only by a confirmed Cancel and never reset; the operation list reads it through the
        /// isSkipped delegate.
        /// </summary>
        private bool skipped = false;
        public aisClientLogger logger { get; protected set; } = new aisClientLogger();
        private bool operationFinished = false;


        public ais7FormExportWizard(AisModuleCore.aisModule module, OperationType opType, ais7OperationExport operationParams, ExportWizardMode mode) : base(module)
        {
            InitializeComponent();


            
            // The form reports Cancel unless other code changes DialogResult.
            this.DialogResult = DialogResult.Cancel;

            this.operationParam = operationParams;
            this.operationType = opType;

            this.Mode = mode;

            // The order sets the state image indices: 0 marks a started item, and
            // e.result.StateImage picks among the images for the finished state.
            ImageList imageList = new ImageList();
            imageList.Images.Add(Ais7ClientModuleImportExport.Properties.Resources.Clock3d);
            imageList.Images.Add(Ais7ClientModuleImportExport.Properties.Resources.Warning);
            imageList.Images.Add(Ais7ClientModuleImportExport.Properties.Resources.ErrorRed);
            imageList.Images.Add(Ais7ClientModuleImportExport.Properties.Resources.Tick);

            ais7ClientInterfaceControls.UpdateTreeListView(treeListExport);


            treeListExport.StateImageList = imageList;

            this.Text = operationParams.operationText;
            this.wizardControl1.Text = operationParams.operationText;

            // Keeps the user on the export page until OperationList_Completed allows Next again.
            wizardPageExportData.AllowNext = false;

            //Обработка нажатия кнопки отмена при выполнении
            wizardControl1.CancelClick+= (sender, e) => {
                // Answering No sets e.Cancel, which cancels the Cancel click and keeps the wizard
                // and the export running.
                if (MessageBox.Show("Отменить выполение текущей операции?", this.Text, 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
                    skipped = true;
                    aisLogger.Write("Экспорт отменен");
                } else e.Cancel = true;
            };

            this.memoEditTitle.Text = $"Будет произведен экспорт {operationParam.issoList.Length} сооружений.";

            switch (mode) {
                case ExportWizardMode.ExportFile: this.memoEditTitle.Text = $"Будет произведен экспорт {operationParam.issoList.Length} сооружений."; break;
            }
            
        }

        /// <summary>
        /// Passed to CreateList as a callback so the running operations can check for cancellation.
        /// </summary>
        private bool isSkipped() { return skipped; }

        
        
        

        private void OperationList_OperationProgress(object sender, Ais7ImportExportCore.OperationProgressEventArgs e)
        {

            treeListExport.BeginInvoke(new MethodInvoker(() =>
            {
                // Assumes the node for the current item is the last one; the start handler's
                // BeginInvoke was queued on the same control earlier, so its node is appended
                // first.
                var node = treeListExport.Nodes.LastNode;
                node.SetValue(1, e.Progress);
            }));


        }

        private void OperationList_OperationStart(object sender, EventArgs e)
        {
            
            // Only senders of type ais7BaseItem get a node; column 0 holds the item, and column 1
            // stays empty until progress or a result arrives.
            if (sender is Ais7ImportExportCore.ais7BaseItem)
            {
                treeListExport.BeginInvoke(new MethodInvoker(() =>
                {
                    var newnode = treeListExport.AppendNode(new object[] {
                    sender  as ais7BaseItem,null },null);
                    newnode.StateImageIndex = 0;
                    treeListExport.FocusedNode = newnode;
                    
                }));
                aisLogger.Write("Экспорт сведений. " + sender.ToString());
            }
        }

        private void OperationList_OperationFinished(object sender, Ais7ImportExportCore.OperationEventArgs e)
        {

            progressBarControlExport.BeginInvoke(new MethodInvoker(() =>
            {

                // Integer percent, e.g. Current 3 of Size 8 gives 300 / 8 = 37; a Size of 0 would
                // throw inside the delegate.
                progressBarControlExport.EditValue = 100* operationList.Current / operationList.Size;

            }));



            treeListExport.BeginInvoke(new MethodInvoker(() =>
            {
                var node = treeListExport.Nodes.LastNode;
                // A finish that arrives with no node in the tree is ignored in the UI but is still
                // logged below.
                if (node == null) return;
                node.SetValue(1, e.result);
                node.StateImageIndex = e.result.StateImage;

            }));
            aisLogger.Write(e.result.ToString());
            
        }

        private void OperationList_Completed(object sender, EventArgs e)
        {

            // Invoke blocks until the wizard has moved to the completion page, and only then does
            // ClearSysIE run and the finished flag get set.
            wizardControl1.Invoke(new MethodInvoker(() =>
            {

                wizardPageExportData.AllowNext = true;
                wizardControl1.SetNextPage();
                beFileSelect.Enabled = true;
            }));

            operationParam.ClearSysIE();

            operationFinished = true;
            aisLogger.Write("Экспорт завершен");
        }

        private void beFileSelect_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            switch (this.Mode)
            {
                case ExportWizardMode.ExportFile: StartExport(); break;
                    
            }
        }


        private void StartExport()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = (this.Module as ais7ClientModuleImportExport).filesFilter;
            // If the dialog is closed without OK, nothing changes and no export starts.
            if (dialog.ShowDialog(AisModuleCoreUI.aisUICoordinator.Instance.ApplicationForm) != DialogResult.OK) return;
            beFileSelect.Enabled = false;
            beFileSelect.Text = dialog.FileName;
            wizardPageExportData.AllowNext = false;
            string fileName = dialog.FileName;

            // Any other extension keeps the operationParam passed to the constructor and runs it
            // unchanged on the chosen file.
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".xml":
                    operationParam = new ais7OperationExportXML(operationParam.issoList, fileName)
                    {
                        SkipTables = operationParam.SkipTables
                    };
                    
                    break;
                case ".bin":
                    operationParam = new ais7OperationExportBin(operationParam.issoList, fileName)
                    {
                        SkipTables = operationParam.SkipTables
                    };
                    // For the binary format, an existing file is only deleted here; unlike
                    // CreateXmlFile, no empty file is created.
                    CreateDatFile(fileName);
                    break;
            }
            
            operationList = ais7ImportExportOperationList.CreateList(
                this.logger,
                isSkipped,
                operationType
                );
            operationList.OperationFinished += OperationList_OperationFinished;
            operationList.OperationStart += OperationList_OperationStart;
            operationList.OperationProgress += OperationList_OperationProgress;
            operationList.Completed += OperationList_Completed;

            aisLogger.Write($"Начало экспорта сведений: \n\tфайл: {fileName}\n\tсписок ИССО:{String.Join(", ",operationParam.issoList)}");

            // The handlers were attached above so that no event from this run is missed.
            operationList.RunAsync(operationParam);
        }

        private void CreateDatFile(string fileName)
        {
            if (File.Exists(fileName)) File.Delete(fileName);
        }
        /// <summary>
        /// Создает xml файл для записи экспорта данных
        /// </summary>
        private void CreateXmlFile(string fileName)
        {
            if (File.Exists(fileName)) File.Delete(fileName);
            File.Create(fileName).Close();
        }

        
        /// <summary>
        /// Метод для проверки имени на корректность.
        /// </summary>
        private bool isNameValid(string dbName)
        {
            
            // After lower-casing, only Latin letters, digits and underscores are accepted, and the
            // first character must not be a digit; e.g. "Db_1" passes and "1db" fails, and an
            // empty name throws on dbName[0].
            string dbChars = "abcdefghijklmnopqrstuvwxyz_1234567890";
            string numbers = "1234567890";

            dbName = dbName.ToLower();

            foreach (char item in dbName)
            {
                if (dbChars.IndexOf(item)==-1) return false;
            }

            if (numbers.IndexOf(dbName[0])!=-1) return false;

            

            return true;
        }

        private void treeListExport_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            // Items that are not running get a plain text editor instead of the progress bar, so a
            // finished node shows its result as text.
            if (!((e.Node.GetValue(0) as ais7BaseItem).InProgress))  e.RepositoryItem = new RepositoryItemTextEdit();
        }

        private void simpleButtonShowInFolder_Click(object sender, EventArgs e)
        {
            // Explorer's "/select," argument opens the folder with the target file highlighted;
            // this only works when the target is an aisTargetFile.
            string path = "/select, \"" + (operationParam.Target as Ais7ImportExportCore.Targets.aisTargetFile).FileName + "\"";
            Process.Start("explorer.exe", path);
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // Saves the exported ids as a list file; this button is labelled "Сохранить список".
            AisUI.aisWorkListFileUI.Save(operationParam.issoList);
        }

        private void simpleButtonSaveList_Click(object sender, EventArgs e)
        {
            try
            {
                // The working-list module is reached through reflection: CreateNew makes a list
                // named with the id count and today's date, then the AddIssoList overload (int[],
                // ais7TableAddIssoMode, bool, bool, bool) adds the ids in Add mode.
                var issoController = aisAppCoordinator.Instance.GetModule(aisModuleEnum.commonIssoList);
                MethodInfo createNewList = issoController.GetType().GetMethod("CreateNew");
                createNewList.Invoke(issoController, new object[] { $"Экспорт {operationParam.issoList.Length} ИССО от {DateTime.Now.ToShortDateString()}" });
                Type tableAddModeType = AisSysUtils.aisEnum.GetEnumType("Ais7ClientModuleIssoList.ais7TableAddIssoMode");
                issoController.GetType().GetMethod("AddIssoList", new Type[] {
                    typeof(int[]),
                    tableAddModeType,
                    typeof(bool),
                    typeof(bool),
                    typeof(bool)
                }).Invoke(issoController, new object[] {
                    operationParam.issoList,
                    Enum.Parse(tableAddModeType, "Add"),
                    true,
                    false,
                    false
                });
            }
            catch (Exception ex)
            {
                // Any failure, including a method or enum that cannot be found, which leaves a
                // null to be invoked, is shown in a message box and ends the handler.
                MessageBox.Show("Ошибка при передаче сведений в Рабочий список: " + ex.Message);
                return;
            }
        }
    }
}
