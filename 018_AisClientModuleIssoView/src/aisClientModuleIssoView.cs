/*
 * Ribbon module that shows a single structure identified by CIsso. Start reads CIsso from the
 * parameters, asks the security module for access and refuses to open when access is denied. Open
 * then picks the short or standard form, adds ribbon buttons that open sub-modules or dialogs for
 * this CIsso, and initialises the form. SendMessage refreshes the form title on every message and
 * the clipboard buttons on message 1000. IssoList and FocusedIsso always report only this module's
 * CIsso.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using Ais7UI.ClientInterface;
using AisModuleCoreUI;
using AisModuleCore;
using AisDatabaseCore;
using AisLog;
using AisIssoManagementUI;
using AisClientModules;
using DevExpress.Utils;
using System.Drawing;
using Ais7ClientModuleFoto;
using System.ServiceModel.Channels;
using System.ServiceModel;
using Ais7UserConfig;
using ZaldeVex;
using AisConfig;
using Ais7Utils;

namespace AisClientModuleIssoView
{
    public class aisClientModuleIssoView : aisClientInterfaceModule, IClientModuleFotoParent
    {
        /// <summary>
        /// Created when the module is constructed. It may be null, and Open adds it to the ribbon
        /// only when it is not.
        /// </summary>
        public DevExpress.XtraBars.BarButtonItem bGlobe = aisGeo.GetButton();
        public DevExpress.XtraBars.BarButtonItem bIssoInfo;
        public DevExpress.XtraBars.BarButtonItem bIsso3D;

        /// <summary>
        /// One group per module instance. Open attaches it to ModulePage and fills it with buttons.
        /// </summary>
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup pageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();

        #region Реализация интерфейсов
        public int GetCIsso() => CIsso;

        /// <summary>
        /// Follows AllowEdit, which Start sets from the access check and Open may then turn off.
        /// </summary>
        public bool ReadOnly() => !AllowEdit;

        public void EnableBinding()
        {
        }
        #endregion
        #region Открытые свойства

        /// <summary>
        /// Set in Start from the CIsso parameter by an int cast, so that parameter must hold an
        /// int.
        /// </summary>
        public int CIsso { get; protected set; }
        public bool AllowEdit { get; protected set; }

        #endregion
        protected aisIssoUISubModules modules = new aisIssoUISubModules();
        #region Закрытые свойства
        /// <summary>
        /// Fetched from the coordinator on every access rather than cached.
        /// </summary>
        internal IaisDatabase dbClient { get => aisAppCoordinator.Instance.GetModule<IaisDatabase>(); }

        /// <summary>
        /// Ignores getType and always returns one element.
        /// </summary>
        public override int[] IssoList(aisGetIssoListType getType)
        {
            return new int[] { CIsso };
        }

        public override int FocusedIsso()
        {
            return CIsso;
        }
        public int ContractId { get; protected set; }

        /// <summary>
        /// Depends on the form class that Open chose.
        /// </summary>
        internal bool ShortView { get => this.ModuleForm is aisIssoViewShortForm; }
        #endregion
        #region Переопределенные методы интерфейса aisModule
        /// <summary>
        /// Denied access shows a warning, logs and returns false without opening. ReadOnly turns
        /// editing off and builds a status message, for example a reason R gives the base text plus
        /// ": R", while an empty reason adds nothing. ReadWrite turns editing on and leaves
        /// problemStr null. Any other value leaves AllowEdit unchanged.
        /// </summary>
        public override bool Start(aisModuleParams mParams)
        {
            checkIfAisIssoOnly();
            CIsso = (int)mParams[aisModuleParamKey.CIsso].Value;

            //проверка разрешений доступа к данному сооружению
            aisLogger.Write(string.Format("Открытие сооружения {0}", CIsso));
            string problemStr = null;
            var issoAccess = aisAppCoordinator.Instance.GetModule<Ais7Sequrity.IaisSequrity>().GetIssoAccess(this.CIsso);
            switch (issoAccess.Item1)
            {
                case aisAccess.NotAccess:
                    MessageBox.Show(string.Format("Сооружение с идентификатором {0} заблокировано{1}. Просмотр и редактирование данных невозможно.",
                        CIsso, string.IsNullOrEmpty(issoAccess.Item2) ? "" : ": " + issoAccess.Item2), ModuleName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    aisLogger.Write(string.Format("Работа с сооружением {0} заблокирована", CIsso), AisLog.aisLogItemType.AisMessage, AisLog.aisLogVerbosity.Critical);
                    return false;

                case aisAccess.ReadOnly:
                    problemStr = "Редактирование сведений ограничено" + (string.IsNullOrEmpty(issoAccess.Item2) ? "" : ": " + issoAccess.Item2);
                    aisLogger.Write(string.Format("Редактирование сведений сооружения {0} заблокировано", CIsso) + (string.IsNullOrEmpty(issoAccess.Item2) ? "" : ": " + issoAccess.Item2), AisLog.aisLogItemType.AisMessage, AisLog.aisLogVerbosity.Critical);
                    AllowEdit = false;
                    break;

                case aisAccess.ReadWrite:
                    AllowEdit = true;
                    break;
            }

            return Open(mParams, problemStr);
        }

        /// <summary>
        /// Карточка после проверки доступа к сооружению (problemStr - ограничение редактирования для строки состояния)
        /// </summary>
        internal bool Open(aisModuleParams mParams, string problemStr)
        {
            //проверка пользовательской настройки для отключения режима редактирования
            string BlockEditIsso = aisAppCoordinator.Instance.GetModule<IaisConfig>().KeyValueString("BlockEditIsso");
            // Only text that bool.TryParse accepts counts, so "true" turns editing off. The value
            // is ANDed in, so this setting can never enable editing, and text that does not parse
            // is ignored.
            bool boolBlockEditIsso = false;
            if (!string.IsNullOrEmpty(BlockEditIsso) && bool.TryParse(BlockEditIsso, out boolBlockEditIsso))
                AllowEdit = AllowEdit && !boolBlockEditIsso;                

            ais7UserSettings usSettings = aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings;

            aisIssoViewFormBase form;
            // Without a showSingleIssoView parameter the user setting decides: any view type other
            // than Standard gets the short form. With the parameter, false gives the short form
            // and true the standard one.
            if (!mParams.ContainsKey(aisModuleParamKey.showSingleIssoView))
            {
                if (usSettings.ViewType != ais7UserSettings.IssoViewType.Standard)
                    form = new aisIssoViewShortForm(this);
                else
                    form = new aisIssoViewForm(this);
            }
            else
            {
                if (!(bool)mParams[aisModuleParamKey.showSingleIssoView].Value)
                    form = new aisIssoViewShortForm(this);
                else
                    form = new aisIssoViewForm(this);
            }

            // Must run before the lines below, which use ModuleForm and ModulePage.
            base.Start(mParams, form);
            (this.ModuleForm as aisIssoViewFormBase).AccessString = problemStr;

            // bIssoInfo becomes a drop-down whose popup later holds both the 3D button and the
            // technical information button.
            bIssoInfo = ais7ClientInterfaceControls.CreateButton("Информация", "Расширенная информация о сооружении", null, AisClientModuleIssoView.Properties.Resources.issoInfo);
            bIsso3D = ais7ClientInterfaceControls.CreateButton("Схематическое изображение конструкции", "Трехмерное представление конструкции", null, null);
            bIsso3D.ItemClick += new ItemClickEventHandler(bIsso3D_ItemClick);
            AddBarItem(bIsso3D);
            bIssoInfo.ButtonStyle = BarButtonStyle.DropDown;
            bIssoInfo.DropDownControl = new DevExpress.XtraBars.PopupMenu();
            (bIssoInfo.DropDownControl as PopupMenu).ItemLinks.Add(bIsso3D);

            pageGroup.ShowCaptionButton = false;
            pageGroup.Text = "Параметры сооружения";

            ModulePage.Groups.Add(pageGroup);

            this.ModulePage.Text = ModuleDescription;

            #region Отработка кнопки фотографии
            // Either photo button may be null, and each is added only when returned. Clicks open
            // the album or GIF gallery sub-module for this CIsso.
            BarButtonItem fb = Ais7ClientModuleFoto.ais7ClientModuleFoto.GetModuleButton(ais7FotoView.AllFoto, false);
            BarButtonItem fp = Ais7ClientModuleFoto.ais7ClientModuleFoto.GetModuleButton(ais7FotoView.PreviewFoto, false);
            if (fb != null)
            {
                pageGroup.ItemLinks.Add(fb);
                fb.ItemClick += (sb, eb) =>
                modules.openSubModule(aisModuleEnum.ClientModulePhotoAlbum, CIsso);
            }
            if (fp != null)
            {
                pageGroup.ItemLinks.Add(fp);
                fp.ItemClick += (sf, ef) =>
                modules.openSubModule(aisModuleEnum.ClientModuleFotoGIFGallery, CIsso);
            }
            #endregion

            //кнопка для модуля каталога
            if (aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.ClientModuleIssoCatallog))
            {
                // Added only when the catalog module type is loaded. A click asks the coordinator
                // for that module with this CIsso.
                var buttonCatalog = aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.ClientModuleIssoCatallog, aisModuleButtonType.SingleIsso);
                pageGroup.ItemLinks.Add(buttonCatalog);
                buttonCatalog.ItemClick += (_, __) => aisAppCoordinator.Instance.GetModule(aisModuleEnum.ClientModuleIssoCatallog, new aisModuleParams(aisModuleParamKey.CIsso, this.CIsso));
            }

            // The documents and backup buttons may be null. When present, they open their
            // sub-modules for this CIsso.
            BarButtonItem btnDocs = aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.Doc2Ais, aisModuleButtonType.SingleIsso);
            if (btnDocs != null)
            {
                pageGroup.ItemLinks.Add(btnDocs);
                btnDocs.ItemClick += (s, e) => modules.openSubModule(aisModuleEnum.Doc2Ais, CIsso);
            }

            BarButtonItem btnIssoBackup = aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.ClientModuleIssoBackup, aisModuleButtonType.SingleIsso);
            if (btnIssoBackup != null)
            {
                pageGroup.ItemLinks.Add(btnIssoBackup);
                btnIssoBackup.ItemClick += (s, e) => modules.openSubModule(aisModuleEnum.ClientModuleIssoBackup, CIsso);
            }

            // The true argument starts a new group before the information button.
            pageGroup.ItemLinks.Add(bIssoInfo, true);
            // Opens a modal information dialog owned by the application form, which is disposed
            // when it closes. buttonInfo below does the same.
            bIssoInfo.ItemClick += (sender, e) =>
            {
                using (Ais7IssoInfoView.ais7IssoInfoView f = new Ais7IssoInfoView.ais7IssoInfoView(this, CIsso))
                    f.ShowDialog(aisUICoordinator.Instance.ApplicationForm);
            };

            BarButtonItem buttonInfo = ais7ClientInterfaceControls.CreateButton("Информация о сооружении", "Информация о техническом состоянии сооружения", null, null);
            AddBarItem(buttonInfo);
            buttonInfo.ItemClick += (sender, e) =>
            {
                using (Ais7IssoInfoView.ais7IssoInfoView f = new Ais7IssoInfoView.ais7IssoInfoView(this, CIsso))
                    f.ShowDialog(aisUICoordinator.Instance.ApplicationForm);
            };
            (bIssoInfo.DropDownControl as PopupMenu).ItemLinks.Add(buttonInfo);



            //кнопка для перехода на карту
            if (bGlobe != null)
            {
                pageGroup.ItemLinks.Add(bGlobe);
                bGlobe.ItemClick += (sender, e) =>
                {
                    // Shows only this module's CIsso on the map.
                    var ids = new[] { CIsso };
                    if (ids.Length > 0)
                        aisGeo.ShowOnMap(ids);
                    else
                        MessageBox.Show("Для отображения сооружений необходимо выбрать не менее одного сооружения в списке", "Отображение ИССО на картах", MessageBoxButtons.OK, MessageBoxIcon.Information);
                };
            }

            (this.ModuleForm as aisIssoViewFormBase).InitRibbonControls(ModulePage);

            (this.ModuleForm as aisIssoViewFormBase).Init();
            (this.ModuleForm as aisIssoViewFormBase).RefreshIssoTitle();
            // Reached only after the ribbon items exist and the form has initialised its ribbon
            // controls, loaded its data and set its title, in that order.
            return true;
        }

        /// <summary>
        /// Built anew on each read: three cell colour meanings and three record markers, followed
        /// by any items from the form's own legend.
        /// </summary>
        public override aisLegend Legend
        {
            get
            {
                aisLegend legend = new aisLegend();
                legend.AddLegendItem(new SolidBrush(SystemColors.Window), "Цветовое выделение ячеек таблицы", "Редактирование значения разрешено");
                legend.AddLegendItem(new SolidBrush(Color.LightYellow), "Цветовое выделение ячеек таблицы", "Значение должно быть не пустым, редактирование разрешено");
                legend.AddLegendItem(new SolidBrush(Color.LightGray), "Цветовое выделение ячеек таблицы", "Редактирование значения не разрешено");

                legend.AddLegendItem("Дополнительные данные", "(ф) - наличие фотографии для записи");
                legend.AddLegendItem("Дополнительные данные", "(пз) - наличие пояснительной записки для записи");
                legend.AddLegendItem("Дополнительные данные", "(д) - наличие документа для записи");

                aisLegend l = (this.ModuleForm as aisIssoViewFormBase).Legend;
                if (l != null && l.collection.Count > 0)
                    legend.collection.AddRange(l.collection);

                return legend;
            }
        }

        /// <summary>
        /// The base handler runs first. Message 1000 comes from the clipboard's SetData and updates
        /// the paste buttons. The title is refreshed for every message id.
        /// </summary>
        public override void SendMessage(int MessageId, object MessageData)
        {
            base.SendMessage(MessageId, MessageData);
            if (MessageId == 1000)
                (this.ModuleForm as aisIssoViewFormBase).UpdateClipboardButtons();

            (this.ModuleForm as aisIssoViewFormBase).RefreshIssoTitle();
        }
        /// <summary>
        /// Broadcasts message 1100 with no data.
        /// </summary>
        internal void RefreshIssoList() => aisAppCoordinator.Instance.SendMessage(this, 1100);

        private void bIsso3D_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (Ais7IssoInfoView.ais7FormIsso3D f = new Ais7IssoInfoView.ais7FormIsso3D(CIsso))
                f.ShowDialog();
        }

        #region Описание модуля
        /// <summary>
        /// Gives "Сооружение №42" for CIsso 42, or just "Сооружение" when the parameter is missing.
        /// Open uses it, through ModuleDescription, as the ribbon page text.
        /// </summary>
        public override string ModuleName
        {
            get
            {
                aisModuleParam p = MParams[aisModuleParamKey.CIsso];
                string issoNum = "";
                if (p != null)
                    issoNum = " №" + p.Value.ToString();

                return "Сооружение" + issoNum;
            }
        }

        public override string ModuleDescription
        {
            get { return ModuleName; }
        }
        #endregion
        #endregion

        #region Закрытые методы
        /// <summary>
        /// Sub-modules opened through this view are terminated before the module itself.
        /// </summary>
        public override void Terminate()
        {
            modules.Terminate();
            base.Terminate();
        }

        /// <summary>
        /// Two parameter sets count as equal when their CIsso matches this module's, so a second
        /// request for the same structure matches this instance.
        /// </summary>
        public override bool Equals(aisModuleParams mParams)
        {
            return ((int)mParams[aisModuleParamKey.CIsso].Value == CIsso);
        }
        #endregion
    }
}
