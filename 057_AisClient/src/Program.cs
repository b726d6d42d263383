using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Ais7Admin;
using Ais7ClientModuleCallback;
using AisConfig;
using AisLog;
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraSplashScreen;
using IAis7Connect;

namespace AisClient
{
    public static class Program
    {
        /// <summary>
        /// Период опроса сервера (KeepConnect), мс
        /// </summary>
        const int keepConnectPeriod = 5000;

        [STAThread]
        public static int Main(string[] args)
        {
            WindowsFormsSynchronizationContext.AutoInstall = false;
            // UI-координатор создается первым: aisAppCoordinator.Instance - приведение общего экземпляра
            aisUICoordinator.Init();
            var app = aisUICoordinator.Instance;
            app.AppArgs = args;
            app.AppType = aisApplicationType.ABDM;
            app.ServerHost = aisConfig.KeyValue("ServerHost", app.ServerHost);

            var server = aisBinding.GetChannel<IaisClientStart>();
            aisDbSet db;
            try
            {
                db = ChooseDatabase(server.GetConnectList(out string message), message);
                if (db == null)
                    return 1;
                if (server.CheckUser(db.Id) == Guid.Empty)
                    return Fail("Пользователь не допущен к базе данных " + db.Name);
                if (!server.CheckUserEx(db.Id, MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)), Environment.MachineName, Environment.UserName).IsSuccess)
                    return Fail(string.Format("Слот лицензии для ПК {0} и пользователя {1} не получен", Environment.MachineName, Environment.UserName));
            }
            catch (FaultException ex)
            {
                return Fail(ex.Message);
            }
            catch (CommunicationException ex)
            {
                return Fail(string.Format("Сервер {0}:{1} недоступен: {2}", app.ServerHost, app.Port, ex.GetBaseException().Message));
            }

            var form = Open(db);
            new Thread(() => KeepConnect(db.Id)) { IsBackground = true }.Start();
            Application.Run(form);

            foreach (var module in app.Modules.ToArray())
                module.Terminate();
            server.Disconnect(db.Id);
            return 0;
        }

        /// <summary>
        /// Главное окно для выбранной базы: лента и заставка назначаются до загрузки модулей (их Init добавляет кнопки).
        /// Поток окна работает без контекста синхронизации WinForms: под Mono завершение запроса WCF, отправленное в этот
        /// контекст, ждет сам поток окна, занятый запросом, и вызов стоит до своего тайм-аута (10 минут)
        /// </summary>
        public static aisMainForm Open(aisDbSet db)
        {
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(null);
            var app = aisUICoordinator.Instance;
            app.DatabaseId = db.Id;
            app.DatabaseName = db.Name;
            var form = new aisMainForm();
            app.ApplicationForm = form;
            app.SSManager = new SplashScreenManager(form, typeof(aisWaitFormInt), true, true);
            // не в Ais*.dll лежат модули просмотрщика изображений (ZaldeVex), расчета пропускной способности (TorvoTra)
            // и плагин расчета классов нагрузки для карточки сооружения (DGCalcClasses)
            app.LoadModuleTypes(typeof(aisClientModule), Directory.GetFiles(aisAppCoordinator.AppDir, "Ais*.dll")
                .Concat(new[] { "ZaldeVex.dll", "TorvoTra.dll", "DGCalcClasses.dll" }.Select(f => Path.Combine(aisAppCoordinator.AppDir, f)))
                .Where(File.Exists).Append(typeof(Program).Assembly.Location).ToList(), false);
            return form;
        }

        /// <summary>
        /// Опрос сервера: сообщения пользователю передаются модулю обратного вызова
        /// </summary>
        public static void Poll(IaisClientStart server, int dbId)
        {
            foreach (var message in server.KeepConnect(dbId))
                aisAppCoordinator.Instance.GetModule<ais7ClientModuleCallback>().doMessage(message);
        }

        static void KeepConnect(int dbId)
        {
            var server = aisBinding.GetChannel<IaisClientStart>();
            while (true)
            {
                Thread.Sleep(keepConnectPeriod);
                try
                {
                    Poll(server, dbId);
                }
                catch (Exception ex)
                {
                    aisLogger.Write(ex);
                    server = aisBinding.GetChannel<IaisClientStart>();
                }
            }
        }

        static aisDbSet ChooseDatabase(aisDbSet[] list, string message)
        {
            if (list.Length <= 1)
                return list.FirstOrDefault() ?? throw new FaultException("Нет доступных баз данных. " + message);

            var box = new ListBox { Dock = DockStyle.Fill, DataSource = list, DisplayMember = "Name" };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            using (var form = new Form { Text = "Выбор базы данных", StartPosition = FormStartPosition.CenterScreen, AcceptButton = ok, CancelButton = cancel })
            {
                form.Controls.Add(box);
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                box.DoubleClick += (s, e) => form.DialogResult = DialogResult.OK;
                return form.ShowDialog() == DialogResult.OK ? (aisDbSet)box.SelectedItem : null;
            }
        }

        static int Fail(string message)
        {
            aisLogger.Write(message, aisLogItemType.Error, aisLogVerbosity.Normal);
            MessageBox.Show(message, aisAppCoordinator.Instance.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return 1;
        }
    }
}
