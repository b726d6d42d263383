/*
 * Builds a ribbon-driven request that asks a portal to add, delete or retype structures, and lets
 * the user save it, load it, check it and send it. Start creates the ribbon group, binds each
 * button to a handler, and gives the companion form ais7FormChangesRequest the lists of
 * structures. The shared field curOperation records whether the request inserts, deletes or
 * updates. UpdateButtons reads curOperation and the form's counts to decide which tabs and buttons
 * are usable. CreateRequest gathers the form's data, the chosen reason and the supporting document
 * into one request object. Saving writes that object to disk, and sending checks it first and then
 * posts it to the portal.
 */
using AisConfig;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Ais7IssoManagement.Requests;
using AisModuleCore;
using AisModuleCoreUI;
using AisSysUtils;
using Ais7UI;
using Ais7UI.ClientInterface;
using DevExpress.XtraEditors;
using AisClientModuleIssoView.Forms;

namespace AisClientModuleIssoView.SubModules
{
    /// <summary>
    /// Client module whose state is spread across the ribbon editors (bFile, bChangeReasons),
    /// curOperation, CurrentRequest and the companion form. Most handlers end by calling
    /// UpdateButtons so these parts stay in step.
    /// </summary>
    public class ais7ClientModuleChangesRequest : aisClientInterfaceModule
    {

        private BarButtonItem
            bAdd,
            bDelete,
            bSend,
            bClear,
            bWarn,
            bPrint,
            bSave
            ;

        private BarEditItem
            bFile,
            bChangeReasons
            ;
       
        /// <summary>
        /// The operation the request is built for. none means nothing is chosen yet, and
        /// UpdateButtons then shows all three tabs. Adding, loading, AddIsso and Clear change this
        /// value.
        /// </summary>
        private Ais7IssoManagement.Requests.ais7TypeRequest.Operation curOperation = Ais7IssoManagement.Requests.ais7TypeRequest.Operation.none;


        /// <summary>
        /// Treats the module as a match only when the base parameters are equal, an IssoTypeOp
        /// parameter is present, and that parameter equals the current operation. A module in
        /// insert mode therefore does not match a request opened for delete.
        /// </summary>
        public override bool Equals(aisModuleParams mParams)
        {
            return MParams.Equals(mParams) && mParams[aisModuleParamKey.IssoTypeOp] != null && (Ais7IssoManagement.Requests.ais7TypeRequest.Operation)(mParams[aisModuleParamKey.IssoTypeOp].Value) == curOperation;
        }

        public override string ModuleDescription => "Формирование заявки на изменение типов ИССО, добавление и удаление ИССО";
        public override string ModuleName => "Заявка на изменение типов/перечня ИССО";

        public override BarButtonItem GetModuleButton(aisModuleButtonType bType)
        {
            // Only the Op button type gets a launcher button. Every other button type returns
            // null.
            return bType == aisModuleButtonType.Op ? ais7ClientInterfaceControls.CreateButton(ModuleName, null, Properties.Resources.SendQuery, null, null) : null;
        }

        /// <summary>
        /// Lowercases the user's domain name and compares it with one fixed value, so the case of
        /// the domain name does not matter.
        /// </summary>
        internal bool IsAdmin { get { return Environment.UserDomainName.ToLower() == "welvivex"; } }

        /// <summary>
        /// The base Start must run before the ribbon is built, because ModulePage and ModuleForm
        /// used below come from it.
        /// </summary>
        public override bool Start(aisModuleParams mParams, ais7ClientModuleForm moduleForm)
        {
            checkIfAisIssoOnly();
            var settings = aisAppCoordinator.Instance.GetModule<Ais7UserConfig.ais7UserSettingsModule>().Settings;
            int portaluid = settings.PortalUserId;
            base.Start(mParams, new ais7FormChangesRequest(this));
            
            
            
            RibbonPageGroup
                ribbonPage = new RibbonPageGroup("Операции с заявкой") { ShowCaptionButton = false }
                ;

            ModulePage.Groups.Add(ribbonPage);


            // Fills the reason combo with every value of the Reason enum. Each item's Id is the
            // enum's integer value and its text is the enum's description. CreateRequest and
            // LoadRequest rely on this Id to convert between item and enum. HideTextEditor means
            // the user can only pick from the list.
            bChangeReasons = ais7ClientInterfaceControls.CreateComboBox("Причина изменений ", "Причина внесения изменений ");
            (bChangeReasons.Edit as RepositoryItemComboBox).TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            bChangeReasons.Width = 170;
            (bChangeReasons.Edit as RepositoryItemComboBox).Items.AddRange(Enum.GetValues(typeof(Ais7IssoManagement.Requests.ais7IssoModifyRequest.Reason))
                .OfType<Ais7IssoManagement.Requests.ais7IssoModifyRequest.Reason>()
                .ToList().ConvertAll<aisListItem<int>>(i => new aisListItem<int>((int)i, aisEnum.GetEnumDescription(i)))
                );
            // Changing the reason can add or remove a warning, so the Send and Messages buttons
            // are recalculated.
            bChangeReasons.EditValueChanged += (sender, e) => UpdateButtons();

            bAdd = ais7ClientInterfaceControls.CreateButton("Добавить", "Добавить сооружения в текущую операцию", null, Properties.Resources.addNewBig, null);
            AddBarItem(bAdd);
            ribbonPage.ItemLinks.Add(bAdd);
            // Adding switches the module into insert mode before UpdateButtons runs. As a result,
            // only the tab and buttons for new structures stay visible.
            bAdd.ItemClick += (sender, e) => {
                ((ModuleForm as ais7FormChangesRequest)).AddNew();
                curOperation = Ais7IssoManagement.Requests.ais7TypeRequest.Operation.insert;
                UpdateButtons();
                };

            bDelete = ais7ClientInterfaceControls.CreateButton("Удалить", "Удалить выделенные сооружения из текущей операции", null, Properties.Resources.deleteBig, null);
            AddBarItem(bDelete);
            ribbonPage.ItemLinks.Add(bDelete);
            // Clear(true) works on the selected rows only, while the Clear list button below
            // passes false to empty the whole list of the current operation.
            bDelete.ItemClick += (sender, e) => {
                (ModuleForm as ais7FormChangesRequest).Clear(true);
                UpdateButtons();
                };

            bClear = ais7ClientInterfaceControls.CreateButton("Очистить список", "Очистить список сооружений текущей операции", null, Properties.Resources.clearList, null);
            AddBarItem(bClear);
            ribbonPage.ItemLinks.Add(bClear);
            bClear.ItemClick+= (sender, e) => {
                (ModuleForm as ais7FormChangesRequest).Clear(false);
                UpdateButtons();
                };

            bSave = ais7ClientInterfaceControls.CreateButton("Сохранить заявку на диске", "Сохранить текущую заявку на локальном диске", null, Properties.Resources.saveToDiskBig, null);
            AddBarItem(bSave);
            ribbonPage.ItemLinks.Add(bSave);
            // The request is built only after the user picks a file, then serialized through
            // ToStream and written in one call. CreateRequest can show warnings about the document
            // even during a save.
            bSave.ItemClick+= (sender,e)=>
            {
                using (SaveFileDialog oFile = new SaveFileDialog() { Filter = $"Заявка {aisAppCoordinator.Instance.AppName}|*.art" })
                if (oFile.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                {
                    var oRequest = CreateRequest();
                    using (var oStream = oRequest.ToStream())
                    {
                        File.WriteAllBytes(oFile.GetFileName(), oStream.ToArray());
                    }
                }
            };
            
            BarButtonItem bLoadRequest = ais7ClientInterfaceControls.CreateButton("Загрузить заявку с диска", "Зарузить сохраненную заявку с локального диска", Properties.Resources.open, null, null);
            AddBarItem(bLoadRequest);
            ribbonPage.ItemLinks.Add(bLoadRequest);
            // Loads a request from a serialized .art file or from a .csv file, chosen by the
            // lowercased extension. Any other extension leaves oRequest null, and nothing changes.
            bLoadRequest.ItemClick += (sender, e) =>
            {
                using (OpenFileDialog oFile = new OpenFileDialog() { Filter = $"Заявка {aisAppCoordinator.Instance.AppName}|*.art;*.csv" })
                try
                {
                    if (oFile.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                    {
                        var sName = oFile.FileName;
                        ais7IssoModifyRequest oRequest = null;
                        switch (Path.GetExtension(sName).ToLower())
                        {
                            case ".art":
                                using (var s = new MemoryStream(File.ReadAllBytes(sName)))
                                {
                                    if (s == null)
                                        return;
                                    // The id -1 and default dates are passed because a request
                                    // read from disk has no server-assigned number or post dates.
                                    oRequest = ais7Request.FromStream<ais7IssoModifyRequest>(-1, new DateTime(), new DateTime(), s);
                                }
                                break;
                            case ".csv":
                                oRequest = loadFromCSV(File.ReadAllLines(sName, Encoding.UTF8));
                                break;
                            default:
                                break;
                        }
                        if (oRequest != null)
                        {
                            LoadRequest(oRequest);
                            // A stored KeyID of 0 is replaced with the current key from the admin
                            // module. A nonzero key is kept.
                            if (new long[] { 0 }.Contains(oRequest.KeyID))
                                oRequest.KeyID = keyId;
                            // Chooses the operation with a fixed priority: if there are any new
                            // structures it is insert, otherwise any deletions make it delete,
                            // otherwise it is update. For example, 2 new and 3 deleted items give
                            // insert.
                            curOperation = oRequest.ToNew.Count > 0 ? Ais7IssoManagement.Requests.ais7TypeRequest.Operation.insert :
                                oRequest.ToDelete.Count > 0 ? Ais7IssoManagement.Requests.ais7TypeRequest.Operation.delete : Ais7IssoManagement.Requests.ais7TypeRequest.Operation.update;
                            UpdateButtons();
                        }
                    }
                }
                catch (IOException)
                {
                    MessageBox.Show($@"Файл ""{oFile.FileName}"" открыт в другом приложении. Загрузка в данный момент невозможна", ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            };

            // Holds the path of the supporting document. The editor's default button picks a file,
            // and the added Open button views it.
            bFile = new BarEditItem();
            bFile.Edit = new RepositoryItemButtonEdit();
                bFile.Caption = "Документы ";
                bFile.Hint = "Документы, подтверждающие заявку";
            AddBarItem(bFile);
            ribbonPage.ItemLinks.Add(bFile);
            bFile.Edit.NullText = "[документ не выбран]";
            bFile.Width = 220;
            var b = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Right) { Caption = "Открыть" };
            (bFile.Edit as RepositoryItemButtonEdit).Buttons.Add(b);
            (bFile.Edit as RepositoryItemButtonEdit).ButtonClick+= (sender, e) => {
                // The Ellipsis kind is the editor's default button and opens a file picker. The
                // Right kind is the Open button added above.
                switch (e.Button.Kind)
                {
                    case DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis:
                        using (OpenFileDialog oFile = new OpenFileDialog())
                        {
                            try
                            {
                                if (oFile.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                                    bFile.EditValue = oFile.FileName;
                            }
                            catch (IOException)
                            {
                                MessageBox.Show($@"Файл ""{oFile.FileName}"" открыт в другом приложении. Загрузка в данный момент невозможна", ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        // Runs even when the dialog is cancelled, so the document warning and the
                        // Send button always match the current value.
                        UpdateButtons();
                        break;
                    case DevExpress.XtraEditors.Controls.ButtonPredefines.Right:
                        // A loaded request carries the document bytes itself. Those bytes are
                        // written to a randomly named file in the app temp folder and opened with
                        // the shell. Without a loaded request, the path typed or picked in the
                        // editor is opened directly.
                        if (CurrentRequest != null)
                        {
                            string
                                sDir = aisAppCoordinator.Instance.TempAppDir,
                                sDocFileName = sDir + @"\" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + "." + Path.GetExtension(CurrentRequest.DocumentFileName);
                            File.WriteAllBytes(sDocFileName, CurrentRequest.Document);
                            System.Diagnostics.Process.Start(sDocFileName);
                        }
                        else
                        {
                            if (bFile.EditValue != null && !string.IsNullOrEmpty(bFile.EditValue.ToString()))
                                System.Diagnostics.Process.Start(bFile.EditValue.ToString());
                        }
                        break;
                    default:
                        break;
                }
            };
            ribbonPage.ItemLinks.Add(bChangeReasons);

            bWarn = ais7ClientInterfaceControls.CreateButton("Сообщения", "Перечень сообщений, полученных при проверке заявки", null, Properties.Resources.warning, null);
            AddBarItem(bWarn);
            ribbonPage.ItemLinks.Add(bWarn);
            bWarn.ItemClick += (sender, e) =>
            {
                // Turns each message from GetMessages into an Info warning item with placeholder
                // ids (-1, "-1") and shows them in a modal window.
                new AisIssoManagementUI.IssoCheck.aisWarningForm(this, -1, GetMessages().ConvertAll<Ais7IssoManagement.IssoCheck.ais7WarningItem>(item => new Ais7IssoManagement.IssoCheck.ais7WarningItem(AisLog.aisLogItemType.Info, -1, "-1", "Проверка заявки", item, null)).ToList()) {  Text = "Проверка заявки" }.ShowDialog(aisUICoordinator.Instance.ApplicationForm);

            };
            
            bSend = ais7ClientInterfaceControls.CreateButton("Отправить заявку", "Отправить заявку", null, Properties.Resources.mail_send, null);
            AddBarItem(bSend);
            ribbonPage.ItemLinks.Add(bSend);

            // Sending has its own method because it runs several checks in a row and two separate
            // ways of sending.
            bSend.ItemClick += bSend_ItemClick;

            // Sets the first state of tabs and buttons. With curOperation set to none, all three
            // tabs are visible.
            UpdateButtons();
            return true;
        }
        /// <summary>
        /// Загрузить заявку из формата CSV
        /// </summary>
        /// <param name="fileLines"></param>
        /// <returns></returns>
        private Ais7IssoManagement.Requests.ais7IssoModifyRequest loadFromCSV(string[] fileLines)
        {
            // The first line must be the exact name or numeric value of an Operation. An empty
            // file makes First() throw, and that is caught below as a format error.
            Ais7IssoManagement.Requests.ais7TypeRequest.Operation iOp = Ais7IssoManagement.Requests.ais7TypeRequest.Operation.none;
            try
            {
                iOp = (Ais7IssoManagement.Requests.ais7TypeRequest.Operation)Enum.Parse(typeof(Ais7IssoManagement.Requests.ais7TypeRequest.Operation), fileLines.First());
            }
            catch{
                MessageBox.Show("Ошибка чтения файла: формат не соответствует требуемому");
                return null;
            }
            
            // Only insert files are turned into a request. Any other operation that parses
            // correctly returns null without a message.
            switch (iOp)
            {
                case Ais7IssoManagement.Requests.ais7TypeRequest.Operation.insert:
                    Ais7IssoManagement.Requests.ais7IssoModifyRequest oRequest = new Ais7IssoManagement.Requests.ais7IssoModifyRequest();
                    oRequest.DatabaseId = aisAppCoordinator.Instance.DatabaseId;
                    oRequest.UserId = aisAppCoordinator.Instance.GetModule<Ais7UserConfig.ais7UserSettingsModule>().Settings.PortalUserId;
                    try
                    {
                        // Line two holds the column names separated by ';', and each line after it
                        // becomes one new structure parsed against those names. A file with fewer
                        // than two lines, or a row that cannot be parsed, throws and shows the
                        // format error. A file with only a header produces an empty insert
                        // request.
                        var header = fileLines[1].Split(';');
                        for (int i = 2; i < fileLines.Length; i++)
                            oRequest.ToNew.Add(Ais7IssoManagement.Requests.ais7IssoModifyRequest.New.Parse(fileLines[i], header));
                    }
                    catch
                    {
                        MessageBox.Show("Ошибка чтения файла: формат не соответствует требуемому");
                        return null;
                    }
                    return oRequest;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Each read asks the admin module again, so CreateRequest and loading both get the current
        /// key instead of a stored copy.
        /// </summary>
        long keyId { get { return aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.Iais7Admin>().GetKeyID(); } }
        private void bPrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Copies the loaded request into the ribbon editors, curOperation and the form. The form
        /// is filled before UpdateButtons, so the counts used for the buttons already include the
        /// loaded data.
        /// </summary>
        void LoadRequest(ais7IssoModifyRequest request)
        {
            CurrentRequest = request;

            // Picks the combo item whose Id equals the stored reason. If no item matches,
            // FirstOrDefault leaves the editor empty.
            if(CurrentRequest.ModifyReason.HasValue)
                bChangeReasons.EditValue = (bChangeReasons.Edit as RepositoryItemComboBox).Items.Cast<aisListItem<int>>().FirstOrDefault((aisListItem<int> i) => i.Id == (int)CurrentRequest.ModifyReason.Value);
            else bChangeReasons.EditValue = null;

            // Uses the same insert, then delete, then update priority as the load handler.
            curOperation = CurrentRequest.ToNew.Count > 0 ? Ais7IssoManagement.Requests.ais7TypeRequest.Operation.insert :
                CurrentRequest.ToDelete.Count > 0 ? Ais7IssoManagement.Requests.ais7TypeRequest.Operation.delete : Ais7IssoManagement.Requests.ais7TypeRequest.Operation.update;
            // Only the file name is restored here. The document bytes stay in CurrentRequest, and
            // the Open button uses them.
            bFile.EditValue = request.DocumentFileName;
            (ModuleForm as ais7FormChangesRequest).LoadRequest(request);
            UpdateButtons();
        }

        /// <summary>
        /// Сформировать запрос на основе введенных данных
        /// </summary>
        /// <returns></returns>
        ais7IssoModifyRequest CreateRequest()
        {
            // Send on the form builds the base request from the structure lists. The fields below
            // are then filled in or replaced.
            var oRequest = (ModuleForm as ais7FormChangesRequest).Send();
            
            // The reason is set only when a combo item is selected. Otherwise ModifyReason keeps
            // whatever the form gave it.
            if (bChangeReasons.EditValue != null && bChangeReasons.EditValue is aisListItem<int>)
                oRequest.ModifyReason = (ais7IssoModifyRequest.Reason)(bChangeReasons.EditValue as aisListItem<int>).Id;

            // Stores only the file name without its folder, and an empty string when no document
            // is chosen.
            oRequest.DocumentFileName = bFile.EditValue == null ? "" : Path.GetFileName(bFile.EditValue.ToString());
            if (bFile.EditValue != null)
            {

                // An existing file is read in full, and ReadAllBytes can throw IOException, which
                // the send handler catches. If the file is missing, the message depends on
                // DocumentFileValid: one says the file does not exist, the other says its name is
                // missing or wrong. In that case Document is not set here.
                if (File.Exists(bFile.EditValue.ToString()))
                    oRequest.Document = File.ReadAllBytes(bFile.EditValue.ToString());
                else
                    if (oRequest.DocumentFileValid)
                    MessageBox.Show($@"Документ (файл), подтверждающий заявку, ({bFile.EditValue.ToString()}) не существует", ModuleName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                    MessageBox.Show(@"Имя файла (документа), подтверждающий заявку, отсутствует или указано неверно", ModuleName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            
            // Key and portal user are always overwritten with current values, so a loaded request
            // is sent under the current session.
            oRequest.KeyID = keyId;
            oRequest.UserId = aisAppCoordinator.Instance.GetModule<Ais7UserConfig.ais7UserSettingsModule>().Settings.PortalUserId;
            return oRequest;
        }


        /// <summary>
        /// Runs the checks in order and stops at the first one that fails: the file can be read, a
        /// document is present, its size is within the limit, a user is set, and the reasons are
        /// allowed. Only then does it send.
        /// </summary>
        private void bSend_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            //Создать запрос
            Ais7IssoManagement.Requests.ais7IssoModifyRequest packet = null;
            try { packet = CreateRequest(); }
            catch (IOException)
            {
                MessageBox.Show($@"Файл ""{bFile.EditValue.ToString()}"" открыт в другом приложении, его загрузка в данный момент невозможна", ModuleName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            //Проверить запрос
            if (packet.Document == null)
                return;

            // The limit is shown in whole megabytes by integer division. For example, a limit of
            // 10485760 bytes appears as 10.
            if (packet.Document.Length > Ais7IssoManagement.Requests.ais7Request.MaxDocSize)
            {
                MessageBox.Show(@"Размер документа, подтверждающего заявку, превышает максимально допустимое значение ({0}Mб). Отправка заявки невозможна".f(Ais7IssoManagement.Requests.ais7Request.MaxDocSize / 1024 / 1024), ModuleName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (packet.UserId == 0)
            {
                MessageBox.Show(@"Не указан исполнитель. Отправка заявки невозможна", ModuleName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // A non-null text from CheckAvailableReasons is shown to the user and blocks sending.
            string
                sMsg = packet.CheckAvailableReasons;
            if (sMsg!=null)
            {
                MessageBox.Show(sMsg, ModuleName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The portal name shown in messages depends only on whether DatabaseId is 10. The same
            // test below chooses how the request is sent.
            string
                    sPortalName = aisAppCoordinator.Instance.DatabaseId == 10 ? "АБДМ" : "АИС ИССО";
            try
            {
                var ss = aisAppCoordinator.Instance.GetModule<Ais7UserConfig.ais7UserSettingsModule>().Settings;
                // The stored portal password is attached only when the settings have one.
                if (ss[Ais7UserConfig.ais7UserSettings.Param.PortalUserPass] != null)
                    packet.SetUserPass(ss[Ais7UserConfig.ais7UserSettings.Param.PortalUserPass].ToString());

                //Отправить запрос                
                WebResponse<int> oRes;
                // For DatabaseId 10 the request goes through a direct service binding. Any
                // exception there becomes an Error response instead of reaching the outer catch.
                // Other databases use the async request client, run on the thread pool and waited
                // on until it finishes.
                if (aisAppCoordinator.Instance.DatabaseId == 10)
                {
                    //Попытка через сервис отправки заявки
                    try
                    {
                        var oCon = IAis7Connect.aisBinding.Connect<Ais7IssoManagement.Requests.Iais7Request>("portal.example", 9992);
                        var pack_id = oCon.IssoModify(packet);
                        oRes = new WebResponse<int>() { Result = WebRespResult.OK, Value = pack_id };
                    }
                    catch (Exception ex)
                    {
                        oRes = new WebResponse<int>() { Result = WebRespResult.Error, Message = ex.Message };
                    }
    
                }
                else
                    oRes = Task.Run(async () =>await new Ais7IssoManagement.Requests.aisRequestClient().IssoModify(packet)).Result;

                if (oRes == null)
                    MessageBox.Show(@"Неизвестная ошибка при отправке запроса на портал " + sPortalName, ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                {
                    if (oRes.Result == WebRespResult.OK)
                    {
                        MessageBox.Show($"Ваша заявка отправлена на портал {sPortalName}, ей присвоен номер №{oRes.Value}. На указанный Вами электронный адрес будет отправлено сообщение о ее выполнении или отклонении".f(), ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // After a successful send the whole module is reset, so the same request
                        // is not sent twice by accident.
                        Clear();
                    }
                    else MessageBox.Show(@"Ошибка при отправке запроса на портал " + sPortalName + @": " + oRes.Message, ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(@"Ошибка при отправке запроса на портал " + sPortalName + @": "+ex.Message, ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Resets the loaded request, the operation, the form's lists and the chosen document. The
        /// reason combo is left as it is.
        /// </summary>
        void Clear()
        {
            CurrentRequest = null;
            curOperation = Ais7IssoManagement.Requests.ais7TypeRequest.Operation.none;
            (ModuleForm as ais7FormChangesRequest).Clear();
            bFile.EditValue = null;
            UpdateButtons();
        }

        /// <summary>
        /// Получить перечень предупреждений, если заявка заполнена неверно
        /// </summary>
        /// <returns></returns>
        public List<string> GetMessages()
        {
            // The document and reason checks here are added first, followed by the form's own
            // checks. Any message at all disables Send in UpdateButtons.
            List<string> oWarnings = new List<string>();

            if (bFile.EditValue == null)
                oWarnings.Add("Не выбран документ, подтверждающий заявку");

            if (bChangeReasons.EditValue == null || (bChangeReasons.EditValue).ToString() == "")
                oWarnings.Add("Не указана причина внесения изменений");

            oWarnings.AddRange((ModuleForm as ais7FormChangesRequest).GetMessages());

            return oWarnings;
        }

        /// <summary>
        /// Not null only after a request has been loaded from disk. It supplies the document bytes
        /// for the Open button and the number and date in the window title.
        /// </summary>
        internal Ais7IssoManagement.Requests.ais7IssoModifyRequest CurrentRequest = null;
        /// <summary>
        /// Обновить доступность кнопок
        /// </summary>
        internal void UpdateButtons()
        {
            ((ModuleForm as ais7FormChangesRequest)).xtpModify.PageVisible = curOperation == Ais7IssoManagement.Requests.ais7TypeRequest.Operation.update || curOperation == Ais7IssoManagement.Requests.ais7TypeRequest.Operation.none;
            ((ModuleForm as ais7FormChangesRequest)).xtpDelete.PageVisible = curOperation == Ais7IssoManagement.Requests.ais7TypeRequest.Operation.delete || curOperation == Ais7IssoManagement.Requests.ais7TypeRequest.Operation.none;
            ((ModuleForm as ais7FormChangesRequest)).xtpNew.PageVisible = curOperation == Ais7IssoManagement.Requests.ais7TypeRequest.Operation.insert || curOperation == Ais7IssoManagement.Requests.ais7TypeRequest.Operation.none;

            // The Add button is shown only for insert or none. It is enabled only when the form's
            // current operation is insert and fewer than 50 new items are listed: 49 items keep it
            // enabled, 50 disable it.
            bAdd.Visibility = curOperation == Ais7IssoManagement.Requests.ais7TypeRequest.Operation.insert || curOperation == Ais7IssoManagement.Requests.ais7TypeRequest.Operation.none ? BarItemVisibility.Always : BarItemVisibility.Never;
            bAdd.Enabled = (ModuleForm as ais7FormChangesRequest).CurrentOperation == Ais7IssoManagement.Requests.ais7TypeRequest.Operation.insert && (ModuleForm as ais7FormChangesRequest).NewCount < 50;

            // Send and Messages are always in opposite states, so exactly one of them can be
            // clicked.
            bSend.Enabled = GetMessages().Count == 0;
            bWarn.Enabled = !bSend.Enabled;

            bSave.Enabled = true;

            (bFile.Edit as RepositoryItemButtonEdit).Buttons[1].Enabled = bFile.EditValue != null;

            // Delete and Clear list need at least one row in the list of the form's current
            // operation. Reading the form's indexer with that operation gives the row count.
            bDelete.Enabled = (ModuleForm as ais7FormChangesRequest)[(ModuleForm as ais7FormChangesRequest).CurrentOperation] > 0;
            bClear.Enabled = bDelete.Enabled;

            aisUICoordinator.Instance.ApplicationRibbon.Refresh();

            // The title gets the loaded request's number and post date and time. For a new request
            // it shows only the module name.
            ModuleForm.Text = ModuleName + (CurrentRequest == null ? "" : @" - заявка №{0} от {1} {2}".f(CurrentRequest.Id, CurrentRequest.DatePost.ToShortDateString(), CurrentRequest.DatePost.ToShortTimeString()));
        }

        /// <summary>
        /// Entry point for adding structures by id from outside the ribbon. The form gets the ids,
        /// and the module then switches to the given operation.
        /// </summary>
        public void AddIsso(int[] issoList, Ais7IssoManagement.Requests.ais7TypeRequest.Operation op)
        {
            (ModuleForm as ais7FormChangesRequest).AddIsso(issoList, op);
            curOperation = op;
            UpdateButtons();
        }
    }
}
