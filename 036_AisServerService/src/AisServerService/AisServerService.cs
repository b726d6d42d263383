/*
 * Starts the server: loads server modules from the application directory and exposes the
 * client-start contract and each module's WCF contract over HTTP on the coordinator's port. On
 * stop it terminates the modules. StartProcess and StopProcess are static so that Program can call
 * them from the console without a ServiceBase, while OnStart and OnStop wrap them and keep the
 * returned host in a field. When a user disconnects, the handler may launch the planner's update
 * task, limited by a static timestamp and several configuration checks.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceProcess;
using System.Data;
using System.IO;
using System.Configuration.Install;

using AisLog;
using Ais7Admin;
using Ais7Admin.ServerModules;
using AisModuleCore;
using MimeBex;
using AisConfig;
using AisSysUtils;

using IAis7Connect;
using Ais7Sequrity;
using Ais7ServerCore;
using Ais7Utils;

namespace AisServerService
{
    public class aisServerService : ServiceBase
    {
        /// <summary>
        /// Set by OnStart and closed in OnStop; it stays null when the server runs from the
        /// console, because StartProcess's result is not stored there.
        /// </summary>
        private System.ServiceModel.ServiceHost host = null;
        System.ComponentModel.IContainer components = null;

        public aisServerService()
        {
            InitializeComponent();
        }


        public static ServiceHost StartProcess()
        {
            var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            aisLogger.Write(string.Format("Запуск службы АИС ИССО-Н {0}.{1}", version.Major, version.Minor));
            aisLogger.Write("Порт сервера " + aisAppCoordinator.Instance.Port.ToString());

            aisWindows.AddUrlAcl(aisAppCoordinator.Instance.Port);

            bool serverStatus = false;
            // Candidates are every Ais*.dll in the application directory, the two named key
            // assemblies only if their files exist, and the entry assembly itself.
            try
            {
                // модули ключа (LannoVan, PriraLio) лежат не в Ais*.dll
                serverStatus = aisAppCoordinator.Instance.LoadModuleTypes(typeof(IaisServerModule), Directory.GetFiles(aisAppCoordinator.AppDir, "Ais*.dll").Concat(new[] { "LannoVan.dll", "PriraLio.dll" }.Select(f => Path.Combine(aisAppCoordinator.AppDir, f)).Where(File.Exists)).Append(Assembly.GetEntryAssembly().Location).ToList(), true);
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Each loader exception is logged separately so the log shows every type that
                // failed before startup is aborted.
                foreach (Exception item in ex.LoaderExceptions)
                    aisLogger.Write(item);
                throw new Exception("Загрузка серверных модулей не удалась");
            }

            aisLogger.Write(ais7Version.GetDBVersion());
            aisLogger.Write("Версия сервера: " + ais7Version.GetModuleVersion(ais7VersionType.SERVER)[0]);

            // The disconnect handler is attached before the load status is checked; if the module
            // is absent, no update checks ever run.
            ais7ConnectedUsersData users = aisAppCoordinator.Instance.GetModule<ais7ConnectedUsersData>();
            if (users != null)
                users.UserDisconnect += new EventHandler(Ais7ServerService_UserDisconnect);

            if (!serverStatus)
                throw new Exception("Загрузка серверных модулей не удалась");

            ServiceHost host = new ServiceHost(
                typeof(ais7WCFServerObject), 
                new Uri[] { new Uri(string.Format("http://localhost:{0}/", aisAppCoordinator.Instance.Port)) });


            BasicHttpBinding binding = aisBinding.GetBinding(true);

            // Exception details are put into faults whether or not a debug behavior already
            // exists, so clients receive server-side error text.
            ServiceDebugBehavior debugBehavior = host.Description.Behaviors.Find<ServiceDebugBehavior>();
            if (debugBehavior != null)
                debugBehavior.IncludeExceptionDetailInFaults = true;
            else
                host.Description.Behaviors.Add(new ServiceDebugBehavior {IncludeExceptionDetailInFaults = true});

            ServiceBehaviorAttribute attribute = host.Description.Behaviors.Find<ServiceBehaviorAttribute>();
            if (attribute != null)
                attribute.MaxItemsInObjectGraph = int.MaxValue;

            // These limits are set on the binding used for the client-start endpoint before that
            // endpoint is added; module endpoints get their bindings from separate GetBinding
            // calls below.
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReceiveTimeout = TimeSpan.FromMinutes(10);
            binding.SendTimeout = TimeSpan.FromMinutes(10);

            // Publishes service metadata over HTTP GET on the base address.
            ServiceMetadataBehavior smb = new ServiceMetadataBehavior();
            smb.HttpGetEnabled = true;
            host.Description.Behaviors.Add(smb);

            // собственный контракт сервера: подключение клиента
            host.AddServiceEndpoint(typeof(IaisClientStart), binding, typeof(IaisClientStart).ToString());

            // Modules returning null from getWCFInterface get no endpoint. For an interface named
            // A.IFoo the service endpoint is at A.IFoo and its metadata exchange endpoint at
            // A.IFoo/mex.
            foreach (IaisServerModule module in aisAppCoordinator.Instance.Modules)
                if (module.getWCFInterface() != null)
                {
                    BasicHttpBinding bind = IAis7Connect.aisBinding.GetBinding(true);
                    Type interfc = module.getWCFInterface();
                    host.AddServiceEndpoint(module.getWCFInterface(), bind, interfc.ToString());
                    aisLogger.Write(module.getWCFInterface().ToString() + " Ok", aisLogItemType.Default, aisLogVerbosity.Normal);

                    Binding mexBinding = MetadataExchangeBindings.CreateMexHttpBinding();
                    host.AddServiceEndpoint(typeof(IMetadataExchange), mexBinding, module.getWCFInterface().ToString() + "/mex");
                }

            try
            {
                // An open failure is logged and rethrown, so OnStart fails and the service does
                // not start.
                host.Open();
                aisLogger.Write("Сервер запущен..  Ok", aisLogItemType.Default, aisLogVerbosity.Normal);
            }
            catch (Exception ex)
            {
                aisLogger.Write(ex);
                throw ex;
            }

            return host;
        }

        protected override void OnStart(string[] args)
        {
            host = StartProcess();
        }

        /// <summary>
        /// Starts at MinValue so the first qualifying disconnect always passes the interval test;
        /// it changes only when the planner is invoked.
        /// </summary>
        private static DateTime lastCheckUpdateTime = DateTime.MinValue;

        private static void Ais7ServerService_UserDisconnect(object sender, EventArgs e)
        {
            // Interval in minutes: a missing, empty or non-numeric updateTimeout gives 720 (12
            // hours), while "30" gives 30.
            string tmStr = aisConfig.keyValue("updateTimeout");
            int tm;
            tm = (tmStr != "") && tmStr != null && Int32.TryParse(tmStr, out tm) ? tm : 720; 

            // Подсистема автоматического обновления заблокирована запущенным процессом. Вывод сообщения в лог и выход из метода.
            if (aisAppCoordinator.Instance.GetModule<ais7AdminServer>().GetParam<bool>(ais7AdminServer.ServerParamItem.UpdateProcessLocked))
            {
                aisLogger.Write("Запуск подсистемы обновления заблокирован запущенным процессом", aisLogItemType.Warning, aisLogVerbosity.Normal);
                return;
            }

            // Проверяем наличие ключа системы: вывод сообщения об отсутствии ключа независимо от результатов проверки обновлений.
            if (aisAppCoordinator.Instance.GetModule<IaisSystemId>().GetKey() == 0)
                aisLogger.Write("Возможны проблемы в работе подсистемы обновления в связи с отсутствием ключа системы", aisLogItemType.Warning, aisLogVerbosity.Normal);

            // A missing or unparsable skipUpdate parses as false, so updates stay enabled by
            // default.
            bool skipUpdate;
            // Every condition below must hold; thanks to short-circuiting, the process scan runs
            // only after the cheaper checks pass.
            Boolean.TryParse(aisConfig.keyValue("skipUpdate"), out skipUpdate);
            // Если подключено 0 пользователей и написано обновлять, то
            if ((sender as ais7ConnectedUsersData).ConnectedUsersCount == 0 
                && !skipUpdate
                && File.Exists(Path.Combine(aisAppCoordinator.AppDir, "UpdateClient", "AisUpdateClient.exe"))
                && (DateTime.Now - lastCheckUpdateTime > new TimeSpan(0, tm, 0))
                && Process.GetProcesses().Where(isUpdateClient).Count() == 0)
            {
                aisLogger.Write("Запуск подсистемы обновления");
                // Stamped before the planner runs, so even a failed launch waits the full interval
                // before the next attempt.
                lastCheckUpdateTime = DateTime.Now;

                if (!aisAppCoordinator.Instance.GetModule<aisServerModulePlanner>().runPlanner("update"))
                    aisLogger.Write ("Не удалось запустить автоматическое обновление: задача не зарегистрирована", aisLogItemType.Warning, aisLogVerbosity.Normal);
            }
            else if (skipUpdate)
                aisLogger.Write("Подсистема автоматического обновления отключена параметром skipUpdate");
        }

        // под Mono имя процесса - имя среды выполнения, сборка видна в командной строке; процесс, уже завершившийся, - не клиент обновления
        private static bool isUpdateClient(Process item)
        {
            // Either test suffices; any error, such as a missing /proc on Windows or an exited
            // process, counts as not an update client.
            try { return item.ProcessName == "AisUpdateClient" || File.ReadAllText($"/proc/{item.Id}/cmdline").Contains("AisUpdateClient.exe"); }
            catch { return false; }
        }

        protected override void OnStop()
        {
            // The host is closed first so no new requests arrive while modules terminate.
            if (host != null)
                host.Close();
            StopProcess();
        }


        public static void StopProcess()
        {
            // Each module is terminated inside its own try, so one failure is logged and the
            // remaining modules still terminate.
            foreach (IaisModule module in aisAppCoordinator.Instance.Modules.OfType<IaisModule>())
            {
                try
                {
                    module.Terminate();
                }
                catch (Exception ex)
                {
                    aisLogger.Write(string.Format("Ошибка завершения модуля {0}: {1}", module.GetType().ToString(), ex.Message),
                        aisLogItemType.Error, aisLogVerbosity.Normal);            
                }
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The service name matches the one ProjectInstaller registers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "AbdmServer";
        }
    }
}
