/*
 * Puts the structure export and import commands on the ribbon and sends each button to a wizard, a
 * dialog or the server export proxy. Init picks which buttons appear from the Administration
 * access level, the license key id, whether the server export service answers Started, and the
 * Windows account name, and then wires the click handlers. A file export, started from a button or
 * from Start, reads the active structure list and opens the export wizard. That wizard gets an
 * optional list of tables to skip, carried in the clicked button's Tag. Server export and the
 * attempt review both reuse the proxy stored in export during Init. ais7ImportFileInfo holds the
 * counts for one import file and raises PropValueChanged whenever a stored count is set through a
 * property.
 */
using AisModuleCore;
using Ais7ImportExportCore;
using DevExpress.XtraBars;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Ais7ClientModuleImportExport
{
    public class ais7ClientModuleImportExport : AisModuleCoreUI.aisClientInterfaceModule
    {
        BarButtonItem bExport = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Экспорт данных", "Выполнить экспорт данных сооружений, размещенных на Рабочем списке или Списке сооружений в файл на диск компьютера", null,
            Ais7ClientModuleImportExport.Properties.Resources.exportBig,null);
        /// <summary>
        /// Uses the same handler as bExport and differs from it only by the Tag assigned in Init,
        /// which turns it into a reduced export.
        /// </summary>
        BarButtonItem bExportRalveren = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Экспорт (Ixvorio)", "Выполнить экспорт данных сооружений для Ixvorio, размещенных на Рабочем списке или Списке сооружений в файл на диск компьютера", null,
            Ais7ClientModuleImportExport.Properties.Resources.exportBig,null);
        
        BarButtonItem bImport = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Импорт данных", "Выполнить импорт данных сооружений из файла с диска компьютера", null,
            Ais7ClientModuleImportExport.Properties.Resources.import, null);

        BarButtonItem bExportToServer = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Экспорт данных на сервер", "Выполнить экспорт данных сооружений, размещенных на Рабочем списке или Списке сооружений на центральный сервер", null,
            Ais7ClientModuleImportExport.Properties.Resources.upload, null);

        BarButtonItem bReviewAttempts = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Сведения об экспортах", "Сведения о попытках экспорта данных на центральный сервер", null,
            Ais7ClientModuleImportExport.Properties.Resources.upload, null);
        

        /// <summary>
        /// Assigned only in Init and stays null if Connect throws. The server handlers that use it
        /// can only be reached when Started returned true, so export is set by then.
        /// </summary>
        Ais7IssoManagement.Requests.Iais7ExportIssoToServer export;
        public static string RalverenSkipTables
        {
            // A semicolon-separated list of table names. Init stores it in bExportRalveren.Tag, and
            // from there it reaches ais7OperationExport.SkipTables.
            get { return "i_sxema;i_foto;i_kniga;i_foto_def;i_plan_kam;V_DEFUSER;V_OTCUSER"; }
        }

        public override aisModuleInitResult Init()
        {
            // The import button is added only when Administration access is DataManage and
            // GetKeyID is non-zero. Otherwise import cannot be reached from the ribbon.
            if (aisAppCoordinator.Instance.GetModule<Ais7Sequrity.IaisSequrity>().GetModuleAccess(aisModuleEnum.Administration) == aisAccess.DataManage
               && aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.Iais7Admin>().GetKeyID() != 0)
            {
                var group = Ais7UI.ClientInterface.ais7ClientInterfaceControls.GetPageGroup("Администрирование", "Дополнительные функции");
                group.ItemLinks.Add(bImport);
            }

            var groupExportImport = Ais7UI.ClientInterface.ais7ClientInterfaceControls.GetPageGroup("Главная", "Дополнительные функции");
            groupExportImport.ItemLinks.Add(bExport);

            // Any failure to connect or to call Started is swallowed, so started stays false and
            // the server menu is simply left out.
            bool started = false;
            try
            {
                export = IAis7Connect.aisBinding.Connect<Ais7IssoManagement.Requests.Iais7ExportIssoToServer>(aisAppCoordinator.Instance.ServerHost, aisAppCoordinator.Instance.Port);
                started = export.Started();
            }
            catch { }

            if (started)
            {
                // Turns the file export button into a drop-down whose popup holds the server
                // export and attempt review items. The items are also passed to AddBarItem.
                bExport.ButtonStyle = BarButtonStyle.DropDown;
                DevExpress.XtraBars.PopupMenu pm = new PopupMenu();
                bExport.DropDownControl = pm;
                pm.ItemLinks.AddRange(new BarItem[] { bExportToServer, bReviewAttempts });
                AddBarItem(new BarItem[] { bExportToServer, bReviewAttempts });
            }

            // Compares the current Windows account name with two fixed account names, both lowered
            // so case is ignored. Only these accounts see the reduced export button.
            if (System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToLower() == "Workstation-PC\\Оператор".ToLower()
                  ||
                  System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToLower() == "exampledomain\\exportuser".ToLower())
                    Ais7UI.ClientInterface.ais7ClientInterfaceControls.GetPageGroup("Администрирование", "Дополнительные функции")
                        .ItemLinks.Add(bExportRalveren);

            // bExport has no Tag, so its click passes an empty skip list. This Tag makes the same
            // handler skip the listed tables.
            bExportRalveren.Tag = RalverenSkipTables;

            // The handlers are attached whether or not their buttons were added to a group.
            bExportRalveren.ItemClick += bExport_ItemClick;
            bExport.ItemClick += bExport_ItemClick;
            bImport.ItemClick += bImport_ItemClick;
            bReviewAttempts.ItemClick += bReviewAttempts_ItemClick;
            bExportToServer.ItemClick += bExportToServer_ItemClick;

            return aisModuleInitResult.Ok;
        }

        private void bExportToServer_ItemClick(object sender, ItemClickEventArgs e)
        {
            checkIfAisIssoOnly();
            Ais7Admin.WCF.Iais7Admin module = aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.Iais7Admin>();
            // Refuses to export when the admin module is missing or ReadKeyId returns 0.
            if (module == null || module.ReadKeyId() == 0)
            {
                MessageBox.Show("Лицензионный ключ не обнаружен. Экспорт сведений невозможен.", "Экспорт данных", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            object obj = aisAppCoordinator.Instance.GetModule<Ais7UserConfig.ais7UserSettingsModule>().Settings[Ais7UserConfig.ais7UserSettings.Param.IsResetActualIndicators];

            int[] issoList = AisModuleCoreUI.aisUICoordinator.Instance.ActiveIssoList;
            if (issoList==null || issoList.Length == 0)
            {
                MessageBox.Show("Для выполнения экспорта данных необходимо выделить сооружения в Рабочем списке или в Списке сооружений", "Экспорт данных", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Asks for confirmation with the count of selected structures; for example, three
            // selected ids give "экспорт 3 сооружений". Any answer other than Yes ends the export.
            if (MessageBox.Show(string.Format("Будет произведен экспорт {0} сооружений. Вы согласны?", issoList.Length), "Экспорт данных", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            try
            {
                Forms.ais7FormStartExportToServer f = new Forms.ais7FormStartExportToServer();
                f.StartPosition = FormStartPosition.CenterParent;
                // StartExport runs only after the contacts dialog closes with OK. Its result is
                // not checked here. Any exception from the dialog or the call is shown as a
                // message box.
                if (f.ShowDialog(AisModuleCoreUI.aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                    export.StartExport(issoList.ToList(),f.Contacts());
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Экспорт данных"); }

        }

        private void bReviewAttempts_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Ais7Admin.WCF.Iais7Admin module = aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.Iais7Admin>();
                if (module == null || module.ReadKeyId() == 0)
                {
                    MessageBox.Show("Лицензионный ключ не обнаружен. Отображение сведений невозможно.", "Экспорт сведений", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Fetches the attempts first and then hands both the array and the proxy to the
                // form, so the form can make further calls through the proxy.
                Ais7IssoManagement.Requests.ais7RemoteExport[] attempts = export.GetAttempts();
                Forms.ais7FormExportAttempts f = new Forms.ais7FormExportAttempts(attempts,export);
                f.ShowDialog(AisModuleCoreUI.aisUICoordinator.Instance.ApplicationForm);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Экспорт данных"); }
        }


        public override bool StoreItInCollection()
        {
            return false;
        }

        public override BarButtonItem GetModuleButton(aisModuleButtonType bType)
        {
            switch (bType)
            {
                case aisModuleButtonType.Default:   
                    // A Default request gets a new button with the small export image. Every other
                    // button type is left to the base class.
                    return Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton( "Экспорт данных", "Выполнить экспорт данных сооружений, размещенных в Рабочем списке или Списке сооружений в файл на диск компьютера", Ais7ClientModuleImportExport.Properties.Resources.export, null,null);
                default: return base.GetModuleButton(bType);
            }
        }

        public override bool Start(AisModuleCore.aisModuleParams mParams)
        {
            // Passes null event args, so bExport_ItemClick uses an empty skip list and runs a full
            // file export. True is returned even when nothing is selected and nothing is exported.
            bExport_ItemClick(null, null);
            return true;
        }

        private void bExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            checkIfAisIssoOnly();

            int[] issoList = AisModuleCoreUI.aisUICoordinator.Instance.ActiveIssoList;
            if (issoList==null || issoList.Length == 0)
            {
                MessageBox.Show("Для выполнения экспорта данных необходимо выделить сооружения в Рабочем списке или в Списке сооружений", "Экспорт данных", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // An empty string means nothing is skipped. It is used when e is null, as from Start,
            // or when the button has no Tag, as bExport.
            DoExport(issoList, e == null || e.Item.Tag == null ? "" : e.Item.Tag.ToString());
        }

        internal string filesFilter
        {
            get
            {
                // Joins each export plugin's getExt string with "|" into one dialog filter.
                string tmp = string.Join("|", GetPlugins<IaisExportTypesPlugin>().ToList().ConvertAll<string>(i => i.getExt()));
                string bin = "Двоичные файлы (*.bin)|*.bin";
                // The binary entry always comes first. For example, a plugin returning "XML
                // (*.xml)|*.xml" gives "Двоичные файлы (*.bin)|*.bin|XML (*.xml)|*.xml". With no
                // plugins, tmp is empty and only the binary entry is returned.
                return string.IsNullOrEmpty(tmp) ? bin : string.Join("|", new string[] { bin, tmp });
            }
        }



        private void DoExport(int[] issoList, string skipTables)
        {
            // Passes this module, the ids and the skip list to a modal wizard in ExportFile mode.
            Forms.ais7FormExportWizard f = new Forms.ais7FormExportWizard(this, OperationType.Export, new ais7OperationExport(issoList) { SkipTables = skipTables }, ExportWizardMode.ExportFile);
            f.StartPosition = FormStartPosition.CenterParent;
            f.ShowDialog(AisModuleCoreUI.aisUICoordinator.Instance.ApplicationForm);
        }

        private void CreateXmlFile(string fileName)
        {
            // Replaces any existing file with an empty one. Create's handle is closed at once so
            // the file can be opened again later.
            if (System.IO.File.Exists(fileName)) System.IO.File.Delete(fileName);
            System.IO.File.Create(fileName).Close();
        }

        private void bImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            checkIfAisIssoOnly();

            // Unlike the export handlers, import does not check the active structure list, because
            // its data comes from a file chosen in the wizard.
            Forms.ais7FormImportWizard f = new Forms.ais7FormImportWizard(this);
            f.ShowDialog(AisModuleCoreUI.aisUICoordinator.Instance.ApplicationForm);
        }

        public override string ModuleDescription
        {
            get { return "Эскспорт и импорт сооружений"; }
        }

        public override string ModuleName
        {
            get { return ModuleDescription; }
        }
    }

    /// <summary>
    /// Counts for one import file. The skip count and the total import count are derived from the
    /// stored counts and are never stored. Writing the public field notConflictIssoCount directly
    /// changes the value without raising PropValueChanged.
    /// </summary>
    internal class ais7ImportFileInfo
    {
        string fileName;
        int totalIssoCount;
        public int notConflictIssoCount;
        int importIssoCount;

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; if (PropValueChanged != null) PropValueChanged(this, new EventArgs()); }
        }

        public int TotalIssoCount
        {
            get { return totalIssoCount; }
            set { totalIssoCount = value; if (PropValueChanged != null) PropValueChanged(this, new EventArgs()); }
        }

        public int NotConflictIssoCount
        {
            get { return notConflictIssoCount; }
            set { notConflictIssoCount = value; if (PropValueChanged != null) PropValueChanged(this, new EventArgs()); }
        }

        public int SkipIssoCount
        {
            // Whatever is neither conflict-free nor imported. For example, total 10, conflict-free
            // 6 and import 3 give 1. There is no lower bound: total 5, conflict-free 4 and import
            // 3 give -2.
            get { return TotalIssoCount - NotConflictIssoCount - ImportIssoCount; }
        }

        public int ImportIssoCount
        {
            get { return importIssoCount; }
            set { importIssoCount = value; if (PropValueChanged != null) PropValueChanged(this, new EventArgs()); }
        }

        public int TotalImportIssoCount
        {
            // Conflict-free structures plus replaced ones; with 6 and 3 this gives 9.
            get { return ImportIssoCount + NotConflictIssoCount; }
        }

        public event EventHandler PropValueChanged;

        public override string ToString()
        {
            // The "заменить" column shows ImportIssoCount, not TotalImportIssoCount.
            return string.Format("{0}. Всего ИССО: {1}, без конфл.: {2}, заменить: {3}, пропустить: {4}", fileName, totalIssoCount, notConflictIssoCount, ImportIssoCount, SkipIssoCount);
        }
    }

}
