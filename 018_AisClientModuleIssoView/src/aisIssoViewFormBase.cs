/*
 * Common base for the full and short views of one structure. The constructor builds a read-only
 * title box at the top and a main panel that derived forms fill, and closing the form removes the
 * module from aisAppCoordinator. Derived forms override the empty virtual hooks (Init, Modified,
 * RefreshWarnings, ShowAllMessages, UpdateClipboardButtons, AccessString). InitRibbonControls adds
 * a button that closes this form and reopens the structure through a new module request.
 */
using System.Linq;
using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraPrinting;
using AisModuleCore;
using AisModuleCoreUI;
using AisIssoManagementUI.IssoTree;
using AisIssoManagementUI.IssoCheck;
using AisIssoCore.IssoTree;
using AisDatabaseCore;
using AisDatabaseUI;
using Ais7Sequrity;
using AisSysUtils;
using AisConfig;
using AisLog;
using AisClientModuleReportCore;
using DevExpress.XtraEditors;
using AisClientModules;
using AisIssoEnum;
using Ais7UI.ClientInterface;
using System.Drawing;
using Ais7ClientModuleClipboard;
using Ais7ReportCore;
using System.ComponentModel;
using Ais7IssoManagement.IssoCheck;

namespace AisClientModuleIssoView
{
    public abstract class aisIssoViewFormBase : ais7ClientModuleForm
    {
        protected TextEdit labelIssoInfo = new TextEdit() { Dock = DockStyle.Top };
        protected Panel panelMain = new Panel() { Dock = DockStyle.Fill };
        protected Panel panelTop = new Panel() { Dock = DockStyle.Top, Padding = new Padding(2) };
        protected Ais7Sequrity.IaisSequrity securityClient;
        internal virtual aisLegend Legend => null;
        public virtual string IssoName => labelIssoInfo.Text;
        /// <summary>
        /// A direct cast, so a Module of another type throws InvalidCastException. cIsso reads the
        /// structure code through it.
        /// </summary>
        internal aisClientModuleIssoView IssoModule => (aisClientModuleIssoView)Module;
        internal int cIsso => IssoModule.CIsso;
        private IContainer components = null;

        public aisIssoViewFormBase(aisModule module) : base(module)
        {
            InitializeComponent();
            //Обработчик для события закрытия формы
            FormClosed += (sender, e) => aisAppCoordinator.Instance.RemoveModule(IssoModule);

            // Starts with the module description; the full view may later add a read-only suffix
            // to it.
            this.Text = IssoModule.ModuleDescription;

            //Получение модуля отвечающего за секурити
            securityClient = aisAppCoordinator.Instance.GetModule<IaisSequrity>();

            Icon = Properties.Resources.issoView;

            labelIssoInfo.Properties.ReadOnly = true;
            labelIssoInfo.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            labelIssoInfo.BackColor = ais7ClientInterfaceControls.BackColor;
            labelIssoInfo.Margin = new Padding(3);
            labelIssoInfo.Properties.AutoHeight = true;
            // Stays disabled until a derived Init has finished filling the form.
            labelIssoInfo.Enabled = false;


            //Компонуем форму вида
            panelTop.AutoSize = true;
            panelTop.Padding = new Padding(5);
            panelTop.Controls.Add(labelIssoInfo);

            panelMain.Dock = DockStyle.Fill;

            // The control added last docks first, so panelTop takes the top edge and panelMain
            // fills the space below it.
            Controls.Add(panelMain);
            Controls.Add(panelTop);
        }
        internal virtual void Init() { }
        internal virtual bool Modified => false;

        /// <summary>
        /// Инициализация кнопок, выводимых на ленту для вида
        /// </summary>
        /// <param name="page"></param>
        internal virtual void InitRibbonControls(RibbonPage page)
        {
            // Assumes the page already has a group; First() throws InvalidOperationException on an
            // empty group list.
            RibbonPageGroup mainGroup = page.Groups.First();

            //Переключение в режим просмотра сооружения в другом представлении
            BarButtonItem bChangeView = ais7ClientInterfaceControls.CreateButton($"Вид{Environment.NewLine}представления", "Открыть сооружение в другом представлении", null, Properties.Resources.changeView, null);
            mainGroup.ItemLinks.Add(bChangeView);
            bChangeView.ItemClick += (s, e) =>
            {
                // Closing first removes the current module through the FormClosed handler. The new
                // request then passes the same cIsso and the module's current ShortView value.
                this.Close();
                aisModuleParams parameters = new aisModuleParams(aisModuleParamKey.Isso, cIsso);
                parameters.Add(new aisModuleParam(aisModuleParamKey.IssoShortView, IssoModule.ShortView));
                aisAppCoordinator.Instance.GetModule<aisClientModuleIssoView>(parameters, false, false);
            };
        }

        #region Handlers
        /// <summary>
        /// Asks the database for IssoDescrUser(cIsso) and shows the result followed by the
        /// structure code in parentheses; a null result leaves only the code part.
        /// </summary>
        public virtual void RefreshIssoTitle()
        {
            // обновление информации об ИССО ( изменения ) *  
            string sql = string.Format("SELECT IssoDescrUser({0})", cIsso);
            labelIssoInfo.Text = string.Format("{0} (Код ИССО: {1})", IssoModule.dbClient.ExecSQLScalar<string>(sql), cIsso);
        }

        public virtual void RefreshWarnings() { }
        public virtual void ShowAllMessages(string nodeName) { }
        #endregion

        internal virtual void UpdateClipboardButtons() { }
        /// <summary>
        /// Plain storage here; the full view overrides it to drive its status bar.
        /// </summary>
        internal virtual string AccessString { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            this.Text = "aisIssoViewFormBase";
        }
    }
}
