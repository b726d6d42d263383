/*
 * Application-wide UI singleton that extends the core coordinator with the main form, its ribbon
 * and the shared splash manager. Init must run before Instance is used, because Instance casts the
 * base static instance. GetModule wraps module startup in a progress panel for types marked as
 * slow to start, then activates interface modules. Other members give the active module, its
 * object list and module buttons to the rest of the UI.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;
using AisModuleCore;
using AisConfig;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars;
using DevExpress.XtraSplashScreen;

namespace AisModuleCoreUI
{
    public class aisUICoordinator : aisAppCoordinator
    {
        public event EventHandler UserSettingsChanged;

        public void InvokeUserSettingsChanged(object sender)
        {
            if (UserSettingsChanged != null)
                UserSettingsChanged(sender, new EventArgs());
        }



        public static aisUICoordinator Instance 
        {
            get { return (aisUICoordinator)instance; } 
        }

        public static void Init()
        {
            if (instance == null)
                instance = new aisUICoordinator();
            instance.AddMouleType(typeof(aisShowProgressModule));
        }

        public Form ApplicationForm { get; set; }

        /// <summary>
        /// Looked up by control name, so the main form must hold a control named "ribbonControl";
        /// null when no form is set.
        /// </summary>
        public RibbonControl ApplicationRibbon { get { return (RibbonControl)ApplicationForm?.Controls["ribbonControl"]; } }

        public override aisApplicationType AppType
        {
            get
            {
                // A value other than OTHER is returned as set. Otherwise the "appType" config key
                // is parsed on every read, ignoring case; a missing or unknown value shows the
                // exception in a message box and yields OTHER.
                if (appType != aisApplicationType.OTHER)
                    return appType;
                else
                {
                    try
                    {
                        string appTypeName = aisConfig.keyValue("appType");
                        return (aisApplicationType)Enum.Parse(typeof(aisApplicationType), appTypeName, true);
                    }
                    catch (Exception e)
                    {
                        System.Windows.Forms.MessageBox.Show(e.ToString());
                        return aisApplicationType.OTHER;
                    }

                }
            }
            set
            {
                base.AppType = value;

                Application.EnableVisualStyles();

                // Applying the skin in the setter means each change of application type also
                // changes the look and feel.
                DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(AppTheme);
            }
        }

        public override T GetModule<T>(aisModuleParams mParams, bool noActive, bool withSubclass = false)
        {
            aisProgressPanel progressPanel = null;
            // Only an aisLongStartAttribute declared on T itself counts, since inherited
            // attributes are not searched. The wait form is started with a 5000 ms delay value.
            if (typeof(T).GetCustomAttributes(typeof(aisLongStartAttribute), false).Count() > 0)
                progressPanel = aisProgressPanel.Start("Инициализация модуля", "Выполняется инициализация модулей. Ожидайте...", false, -1, 5000);

            // When no attribute is present progressPanel stays null, and the using block then
            // disposes nothing.
            using (progressPanel)
            {

            IaisModule module = (IaisModule)base.GetModule<T>(mParams, noActive, withSubclass);

            // Passing noActive leaves the current module in front.
            if (!noActive && module is aisClientInterfaceModule)
                (module as aisClientInterfaceModule).Activate();

            return (T)module;
            }
        }

        public void RunHelp(ais7ClientModuleForm form)
        {
            Process.Start(String.Format("http://{0}/Help", PortalAddress));
        }

        public aisClientInterfaceModule ActiveModule
        {
            get { 
                // Null when no MDI child is active or the active child is not a module form.
                return ((ApplicationForm.ActiveMdiChild != null) && (ApplicationForm.ActiveMdiChild is ais7ClientModuleForm)) 
                    ? (aisClientInterfaceModule)((ApplicationForm.ActiveMdiChild as ais7ClientModuleForm).Module) 
                    : null; }
        }

        public int[] ActiveIssoList { get => ActiveModule != null ? ActiveModule.IssoList(aisGetIssoListType.PLANOBJ) : new int[0]; }

        public SplashScreenManager SSManager { get; set; }

        public BarButtonItem GetModuleButton(aisModuleEnum moduleType, aisModuleButtonType bType)
        {
            if (IsModuleTypeLoaded(moduleType))
            {
                // Creates a new, unstarted instance only to ask it for its button; any running
                // module of that type is not used.
                IaisModule module = ((IaisModule)Activator.CreateInstance(GetType(getEnumDescription(moduleType))));
                if (module is aisClientInterfaceModule)
                    return (module as aisClientInterfaceModule).GetModuleButton(bType);
            }
            return null;
        }

        public BarButtonItem GetModuleButton<T>(aisModuleButtonType bType)
        {
            // The lock keeps the type list from changing while it is checked and the instance is
            // created.
            lock (ModuleTypes)
            {
                if (ModuleTypes.IndexOf(typeof(T)) != -1)
                {
                    IaisModule module = ((IaisModule)Activator.CreateInstance(typeof(T)));
                    if (module is aisClientInterfaceModule)
                        return (module as aisClientInterfaceModule).GetModuleButton(bType);
                }
                return null;
            }
        }
    }
}
