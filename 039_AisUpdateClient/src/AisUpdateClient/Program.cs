/*
 * Runs one automatic update pass for an application server installed in the parent of the
 * updater's directory. The pass finds the server's Windows service and a system key, sends the
 * versions of the local assemblies to the update service, and downloads the changed modules into
 * an "update" folder. It then stops the service, backs up the server files, runs database scripts
 * and copies the modules into place. Finally it restarts the service and restores the backup if
 * copying or restarting fails. LaunchUpdate fills the shared statics keyID, ConnectString and
 * inter, which log, ClearModules and InstallModules read afterwards, so inter must be set before
 * those are called.
 */
using System;
using System.IO;
using System.ServiceProcess;
using System.IO.Compression;
using System.Reflection;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Ais7Admin.WCF;
using Ais7Database;
using AisDatabaseCore;
using AisModuleCore;
using AisSystemID;
using AisLog;
using AisConfig;
using AisSysUtils;
using IAis7Connect;
using IAis7WCFUpdateConnect;
using System.Security.Cryptography;

namespace AisUpdateClient
{
    class Program
    {
        /// <summary>
        /// Connection string obtained from the local admin client in LaunchUpdate and reused by
        /// RunScripts for the database updates.
        /// </summary>
        static string ConnectString = null;
        /// <summary>
        /// Zero means no key was found; LaunchUpdate stops with an error if it is still zero after
        /// both the server and the syskey file were tried.
        /// </summary>
        internal static long keyID = 0;
        internal static ais7AdminClient adminClient = new ais7AdminClient();
        /// <summary>
        /// Stays null until the update service connection succeeds; Main only synchronises
        /// ClnModules and ends the update session when it is non-null.
        /// </summary>
        internal static aisUpdateApiClient inter = null;
        /// <summary>
        /// Files with these extensions, compared in lower case, are never deleted by the cleanup
        /// loops in ClearModules and InstallModules.
        /// </summary>
        static string[] skipExtList = new string[] { ".config", ".log" };
        private class aisSystemKeyId2 : aisSystemKeyId
        {
            /// <summary>
            /// Looks for the key file in the server directory (one level above AppDir) and takes
            /// the first match, or null when there is none.
            /// </summary>
            protected override string getFile() => Directory.GetFiles(Path.Combine(aisAppCoordinator.AppDir, ".."), "syskey*.dat").FirstOrDefault();
        }
        private static void killRCon()
        {
            // Runs before the server service is stopped, and ends every process with this name,
            // not just one.
            foreach (var item in Process.GetProcessesByName("AisRCon"))
                item.Kill();
        }
        [STAThread]
        [LoaderOptimization(LoaderOptimization.SingleDomain)]
        static void Main(string[] args)
        {
            try
            {
                // The module registered here must be in place before LaunchUpdate asks for the
                // system key.
                aisAppCoordinator.Init();
                aisAppCoordinator.Instance.AppArgs = args;
                aisAppCoordinator.Instance.AddModule(new AisSystemID.aisSystemID());

                // Turns off the HTTP 100-Continue handshake for ServicePointManager-based
                // requests, so request bodies are sent at once.
                System.Net.ServicePointManager.Expect100Continue = false;
                var result = LaunchUpdate();
                // Error results are written as errors; NotNeeded and Success are written as system
                // messages.
                aisLogger.Write(aisEnum.GetEnumDescription(result), result == UpdateResult.Error ? aisLogItemType.Error : aisLogItemType.SysMessage, aisLogVerbosity.Alert);
                if (inter != null)
                {
                    try
                    {
                        // ClnModules is synchronised with the server's file list before EndUpdate
                        // closes the session, even when the update failed.
                        ClearModules();
                        inter.EndUpdate();
                    }
                    catch (Exception ex)
                    {
                        log("Ошибка удаления модулей: " + ex.Message, aisLogItemType.Error);
                    }
                }

            }
            catch (Exception ex)
            {
                aisLogger.Write("Ошибка в работе подсистемы автоматического обновления: " + ex.Message + ex.StackTrace, aisLogItemType.Error, aisLogVerbosity.Alert);
            }

        }
        static void ClearBackUps()
        {
            aisLogger.Write("Очистка директории резервных копий", aisLogItemType.SysMessage, aisLogVerbosity.Alert);
            // This resolves to an UpdateClient\backup folder beside the server files.
            DirectoryInfo d = new DirectoryInfo(aisAppCoordinator.AppDir + "\\..\\UpdateClient\\backup\\");
            FileSystemInfo[] listFiles = d.GetFileSystemInfos().OrderBy(f => f.CreationTime).ToArray();
            // Удаляем все кроме последних 14 записей
            for (int i = 0; i < listFiles.Length - 14; i++)
                File.Delete(listFiles[i].FullName);
        }

        /// <summary>
        /// Polls until the server has released Ais7Database.dll, trying once a second for up to 200
        /// attempts (about 200 seconds).
        /// </summary>
        static bool Wait4ServerClosed()
        {
            string fileName = aisAppCoordinator.AppDir + "\\..\\Ais7Database.dll";
            int i = 0;
            while (i < 200)
                try
                {
                    // Opening the file for writing succeeds only once no process holds it locked,
                    // which shows that the server process has exited.
                    var f = File.OpenWrite(fileName);

                    f.Close();
                    return true;
                }
                catch
                {
                    i++;
                    Thread.Sleep(1000);
                    continue;
                }
            return false;
        }
        /// <summary>
        /// Returns the first installed service whose name appears in the semicolon-separated
        /// ServiceName setting, or null if none is installed.
        /// </summary>
        private static ServiceController getService()
        {
            string serviceName = aisConfig.keyValue("ServiceName");
            // For example, "SrvA;SrvB" matches either name; Mono receives a controller for SrvA
            // only.
            string[] srvList = serviceName.Split(';');
            ServiceController[] services;
            try
            {
                services = ServiceController.GetServices(".").Where(item => srvList.Contains(item.ServiceName)).ToArray();
            }
            catch (NotImplementedException)
            {
                // Mono: списка служб нет - служба сервера считается установленной, ее состояние читается при остановке
                return new ServiceController(srvList[0]);
            }
            return services.FirstOrDefault();
        }
        /// <summary>
        /// Resolves path to an absolute path and throws IOException unless it lies under baseDir.
        /// The trailing separator stops "C:\app2\x" from passing for a base of "C:\app".
        /// </summary>
        private static string fullPathWithin(string baseDir, string path)
        {
            string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new IOException("Путь " + path + " выходит за пределы каталога " + root);
            return full;
        }
        /// <summary>
        /// Returns the MD5 of the file content, which LaunchUpdate compares with the hash the
        /// update service reports for a module.
        /// </summary>
        private static byte[] fileHash(string path)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(path))
                {
                    return md5.ComputeHash(stream);
                }
            }
        }
        /// <summary>
        /// Returns NotNeeded when the service is missing, updates are refused or nothing changed.
        /// It returns Success only when both the scripts and the file installs succeed; every other
        /// path returns Error.
        /// </summary>
        static UpdateResult LaunchUpdate()
        {
            aisLogger.Write("Запуск подсистемы обновления");
            if (getService() == null)
            {
                aisLogger.Write("Служба сервера АБДМ не найдена. Выход из процедуры обновления.");
                return UpdateResult.NotNeeded;
            }

            adminClient.Start("localhost", Convert.ToInt32(aisConfig.keyValue("aisport")));
            try
            {
                // A failure here is only logged; the syskey file is the fallback.
                keyID = adminClient.GetKeyID();
            }
            catch (Exception e) { aisLogger.Write(e); }
            if (keyID == 0)
                keyID = new aisSystemKeyId2().KeyId;
            if (keyID == 0)
            {
                aisLogger.Write("Ключ системы не найден ни на сервере, ни в файле syskey*.dat: обновление без ключа невозможно", aisLogItemType.Error, aisLogVerbosity.Alert);
                return UpdateResult.Error;
            }

            ConnectString = adminClient.GetConnectionString();
            // Holds the assemblies the local server reports for its root and its ClnModules
            // directory.
            var initAssembyes = new ais7AssemblyData(adminClient.GetAssemblyes(""), adminClient.GetAssemblyes(@"\ClnModules"));


            // The updater adds its own version so that the update service can also offer a newer
            // updater.
            initAssembyes.ServerData.AddItem(new IAis7Connect.ais7Assembly(aisAppCoordinator.AppDir, "AisUpdateClient.exe", Assembly.GetEntryAssembly().GetName().Version));
            List<aisUpdateAssembly> newModuleInfo = null;
            string backupArchive = null;
            aisLogger.Write("Подключение к серверу обновлений...");
            try
            {
                try
                {
                    // If this constructor throws, inter stays null and the call below throws. The
                    // outer catch then sees inter == null and logs the "cannot connect" message.
                    inter = new aisUpdateApiClient(keyID);
                    log("Начало автоматического обновления", aisLogItemType.SysMessage);
                }
                catch (AggregateException e)
                {
                    foreach (var i in e.InnerExceptions)
                        aisLogger.Write("Ошибка подключения к серверу обновлений: " + i.Message, aisLogItemType.Error, aisLogVerbosity.Alert);
                }
                catch (Exception e)
                {
                    aisLogger.Write("Ошибка подключения к серверу обновлений: " + e.Message, aisLogItemType.Error, aisLogVerbosity.Alert);
                }
               
                // A null reply from the service means updates are refused for this key, which is
                // different from an empty list.
                newModuleInfo = inter.GetModulesEx(initAssembyes == null ? null : initAssembyes.JoinedList.AList.Select(i => new aisUpdateAssembly { Name = i.name, VersionStr = i.versionStr }))?.ToList();
                if (newModuleInfo == null)
                {
                    log("Обновления запрещены!", aisLogItemType.Warning);
                    return UpdateResult.NotNeeded;
                }
                // Drops modules marked Another that the service sent with a hash when the local
                // file in the server directory already has that same MD5, so unchanged files are
                // not downloaded.
                newModuleInfo.RemoveAll(i => ( i.Hash != null && i.Another && (File.Exists(Path.Combine(aisAppCoordinator.AppDir, "..", i.Name)) && fileHash(Path.Combine(aisAppCoordinator.AppDir, "..", i.Name)).SequenceEqual(i.Hash))));
                log(newModuleInfo.Count() > 0 ? "Список обновлений: " + String.Join(", ", newModuleInfo) : "Список обновлений пуст", aisLogItemType.SysMessage);
            }
            catch (Exception ex)
            {
                if (inter == null)
                    aisLogger.Write("Невозможно соединиться с сервером обновлений\n", aisLogItemType.Error, aisLogVerbosity.Alert);
                else
                    aisLogger.Write(String.Format("Соединение с сервером не удалось : {0}, {1}{2}", ex.Message, System.Environment.NewLine, ex.StackTrace), aisLogItemType.Error, aisLogVerbosity.Alert);
                return UpdateResult.Error;
            }

            var db = aisDatabase462.FromConnectionString(ConnectString);
            object versionValue = db.ExecSQLScalar(new aisDbSettings(keyID), "select value from sys_param where id = " + 1.ToString());
            // A missing row or a NULL value yields new Version(), which is 0.0, so every script
            // offered counts as newer.
            Version startVersion = (versionValue != DBNull.Value && versionValue != null) ? new Version(versionValue.ToString()) : new Version();
            log("Текущая версия БД: " + startVersion.ToString(), aisLogItemType.SysMessage);
            var scriptInfos = inter.LoadScriptsEx(startVersion);
            if (newModuleInfo.Count() > 0 || scriptInfos.Count() > 0)
            {

                log("Начало обновления модулей", aisLogItemType.SysMessage);

                List<aisUpdateAssembly> modulesToLoad = new List<aisUpdateAssembly>();
                modulesToLoad.AddRange(newModuleInfo.ToArray());
                try
                {
                    if (newModuleInfo.Count() > 0)
                    {

                        // DownloadModules returns only the modules that failed. The loop gives the
                        // first attempt plus up to 10 retries, one minute apart.
                        modulesToLoad = DownloadModules(modulesToLoad, inter).ToList();
                        // Повторные попытки загрузить
                        for (int i = 0; i < 10 && modulesToLoad.Count > 0; i++)
                        {
                            log(String.Format("Не удалось загрузить {0} модулей. Следующая попытка через 1 мин", modulesToLoad.Count), aisLogItemType.Error);
                            Thread.Sleep(new TimeSpan(0, 1, 0));
                            modulesToLoad = DownloadModules(modulesToLoad, inter).ToList();
                        }
                        if (modulesToLoad.Count > 0)
                        {
                            log(String.Format("Не удалось загрузить {0} модулей. Прекращаю.", modulesToLoad.Count), aisLogItemType.Error);
                            foreach (var i in modulesToLoad)
                                log("Не удалось получить модуль " + i.Name, aisLogItemType.Error);
                            return UpdateResult.Error;
                        }
                    }
                }
                catch (Exception ex)
                {
                    aisLogger.Write("Ошибка загрузки модулей: " + ex.Message, aisLogItemType.Error, aisLogVerbosity.Alert);
                    return UpdateResult.Error;
                }

                if (modulesToLoad.Count == 0)
                    log("Загрузка модулей выполнена", aisLogItemType.SysMessage);
                // When no Main module is pending, the Another modules are copied while the server
                // still runs, and errors are ignored. InstallOtherModules removes each copied
                // module from newModuleInfo itself, which can empty the list checked below.
                if (newModuleInfo.Count() > 0 && newModuleInfo.Count(i => i.Main) == 0)
                    InstallOtherModules(newModuleInfo, true);
                ServiceController service = null;
                // The service is stopped and a backup made only if modules are still pending or
                // some script needs a restart. Otherwise scripts run against the live server
                // without a backup.
                if (newModuleInfo.Count > 0 || scriptInfos.Any(i => i.NeedRestart))
                {
                    killRCon();
                    service = getService();
                    if (service != null)
                    {
                        try
                        {
                            aisLogger.Write("Остановка сервера приложений");
                            aisUpdateClientUtils.StopServerService(service);
                            aisLogger.Write("Сервер приложений остановлен");
                        }
                        catch (Exception ex)
                        {
                            log("Не удалось остановить сервер : " + ex.Message, aisLogItemType.Error);
                            return UpdateResult.Error;
                        }
                    }
                    else
                    {
                        // Reached when no service is found; the update waits for the operator to
                        // close a console-run server by hand.
                        Console.Write("Судя по всему приложение запущено в режиме консольного. Закройте его и нажмите клавишу Enter...");
                        Console.ReadLine();
                    }

                    try
                    {
                        bool skipBack = false;
                        // A skipBackup value of true also skips the wait for the server to release
                        // its files.
                        if (aisConfig.keyValue("skipBackup") != null && Boolean.TryParse(aisConfig.keyValue("skipBackup"), out skipBack) && skipBack)
                            log("Резервное копирование пропущено!", aisLogItemType.Warning);
                        else
                        {
                            if (!Wait4ServerClosed())
                            {
                                log("Сервер не завершил свою работу. Выполнение обновления невозможно", aisLogItemType.Error);
                                return UpdateResult.Error;
                            }
                            backupArchive = CreateBackUp();
                            log(String.Format("Файл резервной копии \"{0}\" создан", backupArchive), aisLogItemType.SysMessage);
                        }
                    }
                    catch (Exception ex)
                    {
                        log(String.Format("Не удалось сделать резервную копию : {0}", ex.Message), aisLogItemType.Error);
                        // Restarts the service stopped above so the server is not left down after
                        // a failed backup.
                        try
                        {
                            if (service != null)
                                aisUpdateClientUtils.StartServerService(service);
                        }
                        catch (Exception ex2)
                        {
                            log(String.Format("Ошибка запуска службы сервера : {0}", ex2.Message), aisLogItemType.Error);
                        }
                        return UpdateResult.Error;
                    }
                }
                bool scriptSuccess = true;
                try
                {
                    if (scriptInfos.Count() > 0)
                    {
                        // Only after the scripts have run is the new version reported to the
                        // update service; on failure scriptSuccess becomes false and the Main
                        // files are not copied.
                        Version recentDbVersion = RunScripts(startVersion, ConnectString, keyID, scriptInfos);
                        inter.CommitScriptEx(recentDbVersion);
                    }
                    else
                        log("Скриптов для выполненния не найдено", aisLogItemType.SysMessage);
                }
                catch (Exception ex)
                {
                    log("Не удалось выполнить скрипты: " + ex.Message + ", " + ex.StackTrace, aisLogItemType.Error);
                    scriptSuccess = false;
                }
                // Runs after the scripts even if they failed. It copies the remaining Another
                // modules, and its result decides installSuccess.
                bool installSuccess = InstallOtherModules(newModuleInfo, false);
                if (scriptSuccess && newModuleInfo.Count(i => i.Main) > 0)
                {
                    
                    // Waits for the service to release the server's files before they are
                    // overwritten.
                    Wait4ServerClosed();
                    bool fail = false;
                    try
                    {
                        List<string> fileNs = new List<string>();
                        // The server root is processed first, then ClnModules; both return the
                        // names of files they deleted.
                        fileNs.AddRange(InstallModules(@"\"));
                        fileNs.AddRange(InstallModules(@"\ClnModules\"));
                        log(fileNs.Count > 0 ? "Удаление файлов: " + String.Join(", ", fileNs.ToArray()) : "Файлов для удаления нет", aisLogItemType.SysMessage);
                    }
                    catch (IOException e)
                    {
                        fail = true;
                        log("Ошибка копирования файлов сервера в целевую директорию: " + e.Message, aisLogItemType.Error);
                    }
                    catch (Exception e)
                    {
                        fail = true;
                        log("Ошибка копирования файлов сервера в целевую директорию: " + e.Message, aisLogItemType.Error);
                    }
                    if (fail)
                        installSuccess = false;
                    // A restore is only possible when a backup was made this run, meaning
                    // skipBackup was not set.
                    if (fail && backupArchive != null)
                    {
                        try
                        {
                            RestoreFromBackup(backupArchive);
                            log("Сервер восстановлен из резервной копии", aisLogItemType.SysMessage);
                        }
                        catch (Exception ex)
                        {
                            log(String.Format("Не удалось восстановить резервную копию : {0}", ex.Message), aisLogItemType.Error);
                        }
                    }
                    try
                    {
                        // The downloaded files are removed only on this path; the other paths
                        // leave the update folder in place.
                        DirectoryInfo updateDir = new DirectoryInfo(aisAppCoordinator.AppDir + @"\update");
                        updateDir.Delete(true);
                    }
                    catch (Exception ex)
                    {
                        aisLogger.Write("Невозможно удалить временную директорию : " + ex.Message, aisLogItemType.Error, aisLogVerbosity.Alert);
                    }
                }
                if (service != null)
                {
                    try
                    {
                        // The controller is fetched again before the restart. Any start failure
                        // triggers a restore and one more start attempt, and the result is Error
                        // whatever their outcome.
                        service = getService();
                        if (service != null) aisUpdateClientUtils.StartServerService(service);
                    }
                    catch (Exception ex)
                    {
                        log("Ошибка при запуске службы АБДМ: " + ex.Message + "\nВосстановление...", aisLogItemType.Warning);

                        try
                        {
                            if (backupArchive != null)
                            {
                                RestoreFromBackup(backupArchive);
                                log("Сервер восстановлен из резервной копии", aisLogItemType.SysMessage);
                            }
                            else
                            {
                                log("Резервное копирование было пропущено! Восстановление невозможно!", aisLogItemType.Error);
                            }
                            try
                            {
                                aisUpdateClientUtils.StartServerService(service);
                            }
                            catch (Exception ex2)
                            {
                                log(String.Format("Ошибка при запуске службы АБДМ: {0}\nСервер временно недоступен", ex2.Message), aisLogItemType.Error);
                            }
                        }
                        catch (Exception ex2)
                        {
                            log(String.Format("Не удалось восстановить резервную копию : {0}", ex2.Message), aisLogItemType.Error);
                        }
                        return UpdateResult.Error;
                    }
                }
                // Committing the update, pruning ClnModules and trimming old backups happen only
                // when both the scripts and the file installs succeeded.
                if (scriptSuccess && installSuccess)
                {
                    log("Обновление успешно завершено", aisLogItemType.SysMessage);
                    inter.CommitUpdateEx();
                    ClearModules();
                    bool skipBackup;
                    // Backups are trimmed unless skipBackup parses as true; a missing or invalid
                    // value counts as false.
                    if (!Boolean.TryParse(aisConfig.keyValue("skipBackup"), out skipBackup) || !skipBackup)
                        ClearBackUps();
                    return UpdateResult.Success;
                }
                else
                    return UpdateResult.Error;
            }
            else
            {
                return UpdateResult.NotNeeded;
            }
        }

        /// <summary>
        /// Writes to the local log and forwards to the update service. Forwarding errors, including
        /// a null inter, are swallowed so logging never ends the update.
        /// </summary>
        private static void log(string message, aisLogItemType ltype)
        {
            aisLogger.Write(message, ltype, aisLogVerbosity.Alert);
            try
            {
                inter.LogEx(message, ltype);
            }
            catch
            { }
        }

        private static void addDirectoryFiles(ZipArchive zipout, string path)
        {
            // The UpdateClient subfolder is never backed up; the path check ignores case.
            if (path.ToLower() == @"updateclient\")
                return;
            foreach (string pattern in new string[] { "*.dll", "*.exe", "*.log" })
            {
                // Only the named folder is searched, not its subfolders, so the backup covers the
                // server root and its direct subfolders only.
                foreach (string file in Directory.GetFiles(aisAppCoordinator.AppDir + @"\..\" + path, pattern))
                {
                    // Only .dll and .exe files reach the archive. Entry names keep the folder
                    // prefix, for example "ClnModules\X.dll", so RestoreFromBackup can rebuild the
                    // layout.
                    if (Path.GetExtension(file) != ".log")
                        zipout.CreateEntryFromFile(file, path + Path.GetFileName(file));
                }
            }
        }
        /// <summary>
        /// Builds a zip of the server's binaries in a backup folder next to the running executable
        /// and returns the archive path.
        /// </summary>
        static string CreateBackUp()
        {
            aisLogger.Write("Создание точки восстановления");
            DateTime timestamp = DateTime.Now;
            // The yyyyMMdd_HHmmss form makes archive names sort in time order.
            string dirName = timestamp.Year.ToString() + timestamp.Month.ToString("00") + timestamp.Day.ToString("00") + "_" + timestamp.Hour.ToString("00") + timestamp.Minute.ToString("00") + timestamp.Second.ToString("00");
            if (!Directory.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName) + @"\backup\"))
                Directory.CreateDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName) + @"\backup\");
            string archivepath = String.Format(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName) + @"\backup\{0}.zip", dirName);
            using (ZipArchive zipout = ZipFile.Open(archivepath, ZipArchiveMode.Create))
            {
                addDirectoryFiles(zipout, "");
                foreach (string directory in Directory.GetDirectories(aisAppCoordinator.AppDir + @"\.."))
                    addDirectoryFiles(zipout, directory.Split(Path.DirectorySeparatorChar).Last() + @"\");
            }
            return archivepath;
        }


        /// <summary>
        /// Extracts every entry of the archive over the server directory and overwrites existing
        /// files. With a null or empty argument it uses the last file returned for the backup
        /// folder.
        /// </summary>
        static void RestoreFromBackup(string backupArchive)
        {
            string[] skipList = { "aisLog.log" };
            string mainDir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            if (String.IsNullOrEmpty(backupArchive))
                backupArchive = new DirectoryInfo(mainDir + @"\backup").GetFiles().Last().FullName;
            aisLogger.Write("Восстановление сервера из файла " + Path.GetFileName(backupArchive));
            string dest = mainDir + @"\\..\\";
            try
            {
                using (ZipArchive zipout = ZipFile.Open(backupArchive, ZipArchiveMode.Read))
                {
                    foreach (var file in zipout.Entries)
                    {
                        // The log file is left alone so the current log is not replaced by the
                        // archived one.
                        if (skipList.Any(i => i.Equals(Path.GetFileName(file.FullName), StringComparison.OrdinalIgnoreCase)))
                            continue;

                        string extr = Path.Combine(dest, file.FullName);
                        // An empty entry name marks a directory entry, which only needs to be
                        // created.
                        if (file.Name == "")
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(extr));
                            continue;
                        }
                        file.ExtractToFile(extr, true);
                    }
                }
            }
            catch (Exception ex)
            {
                aisLogger.Write(ex);
                // The error is logged here and rethrown so each caller can report the failed
                // restore in its own words.
                throw;
            }
        }
        private static IEnumerable<aisUpdateAssembly> DownloadModules(List<aisUpdateAssembly> newModuleInfo, aisUpdateApiClient inter)
        {
            var fails = new List<aisUpdateAssembly>();
            var tempDirectory = aisAppCoordinator.AppDir + "\\update";
            if (!Directory.Exists(tempDirectory))
                Directory.CreateDirectory(tempDirectory);
            foreach (var module in newModuleInfo)
            {
                try
                {
                    var moduleData = inter.LoadModuleEx(module.Name);
                    using (var filestream = moduleData == null ? null : new MemoryStream(moduleData))
                    {
                        if (filestream == null)
                        {
                            aisLogger.Write("Модуль " + module.Name + " не получен, пропуск...", aisLogItemType.Warning, aisLogVerbosity.Alert);
                            continue;

                        }
                        // SubDirectory is used only for version 0.0.0.0. For example, Name "X.dll"
                        // with SubDirectory "\Sub" goes to update\Sub\X.dll, and any other version
                        // goes to update\X.dll.
                        FileInfo newFile = new FileInfo(fullPathWithin(tempDirectory, tempDirectory + (module.Version == new Version("0.0.0.0") ? module.SubDirectory : "") + "\\" + module.Name));
                        Directory.CreateDirectory(Path.GetDirectoryName(newFile.FullName));
                        File.WriteAllBytes(newFile.FullName, filestream.ToArray());
                        aisLogger.Write("Модуль " + module.Name + " получен", aisLogItemType.OK, aisLogVerbosity.Alert);
                    }
                }
                catch (Exception ex)
                {
                    aisLogger.Write(String.Format("Не удалось загрузить {0}: {1}\n", module.Name, ex.Message), aisLogItemType.Warning, aisLogVerbosity.Alert);
                    fails.Add(module);
                }
            }
            return fails;
        }

        /// <summary>
        /// Makes the local ClnModules folder match the server's list. It deletes unlisted
        /// application files and copies listed files that are missing there from the server root.
        /// </summary>
        static void ClearModules()
        {
            string dir = @"\ClnModules\";
            List<string> clnModules = inter.FileListEx(dir)?.ToList();
            if (clnModules == null)
            {
                aisLogger.Write("[ClearModules] С сервера на пришел список файлов.. Пропускаем.", aisLogItemType.Warning, aisLogVerbosity.Alert);
                return;
            }
            // The update UI executable is added to the kept names so it is never deleted here.
            clnModules.Add("Ais7ClientUpdateUI.exe");
            // List.IndexOf compares names case-sensitively, so "X.DLL" on disk does not match
            // "X.dll" in the list and is deleted if IsAisFile accepts it.
            foreach (string f in Directory.GetFiles(aisAppCoordinator.AppDir + @"\.." + dir))
                if (clnModules.IndexOf(Path.GetFileName(f)) == -1 && ais7Assembly.IsAisFile(f) && !skipExtList.ToList().Contains(Path.GetExtension(f).ToLower()))
                    File.Delete(f);
            // An existing target is never overwritten here; only missing files are filled in from
            // the server root.
            foreach (string f in clnModules)
            {
                string target = fullPathWithin(aisAppCoordinator.AppDir + @"\.." + dir, aisAppCoordinator.AppDir + @"\.." + dir + "\\" + f);
                string source = fullPathWithin(aisAppCoordinator.AppDir + @"\..", aisAppCoordinator.AppDir + @"\..\" + f);
                if (!File.Exists(target))
                    if (File.Exists(source))
                        File.Copy(source, target);
            }
        }

        /// <summary>
        /// Copies each file named in the server's list for this directory from the update folder
        /// into the matching server directory. It then deletes unlisted application files there and
        /// returns their names with the directory prefix.
        /// </summary>
        static string[] InstallModules(string directory)
        {
            List<string> deleted = new List<string>();
            List<string> updateFiles = inter.FileListEx(directory)?.ToList();
            if (updateFiles == null)
            {
                aisLogger.Write("[InstallModules] С сервера на пришел список файлов.. Пропускаем.", aisLogItemType.Warning, aisLogVerbosity.Alert);
                return new string[0];
            }
            foreach (string f in updateFiles)
            {
                // The source is looked up by the listed name directly under update, not under the
                // directory given; listed files that were not downloaded are skipped.
                string source = fullPathWithin(aisAppCoordinator.AppDir + @"\update", aisAppCoordinator.AppDir + @"\update\" + f);
                string target = fullPathWithin(aisAppCoordinator.AppDir + @"\.." + directory, aisAppCoordinator.AppDir + @"\.." + directory + f);
                if (File.Exists(source))
                    File.Copy(source, target, true);
            }
            foreach (string f in Directory.GetFiles(aisAppCoordinator.AppDir + @"\.." + directory))
                if (updateFiles.IndexOf(Path.GetFileName(f)) == -1 && ais7Assembly.IsAisFile(f) && !skipExtList.ToList().Contains(Path.GetExtension(f).ToLower()))
                {
                    File.Delete(f);
                    deleted.Add(directory + Path.GetFileName(f));
                }
            // The update UI executable is copied into ClnModules only on the ClnModules pass, and
            // only if it was downloaded.
            if (File.Exists(aisAppCoordinator.AppDir + @"\update\Ais7ClientUpdateUI.exe") && directory == "\\ClnModules\\")
                File.Copy(aisAppCoordinator.AppDir + @"\update\Ais7ClientUpdateUI.exe", aisAppCoordinator.AppDir + @"\.." + directory + "Ais7ClientUpdateUI.exe", true);
            return deleted.ToArray();
        }

        /// <summary>
        /// Copies modules marked Another from the update folder to the same SubDirectory under the
        /// server root and removes them from mToInstall. Returns true when none are left.
        /// </summary>
        static bool InstallOtherModules(List<aisUpdateAssembly> mToInstall, bool skipErrors)
        {

            List<aisUpdateAssembly> installed = new List<aisUpdateAssembly>();
            string aisDir = aisAppCoordinator.AppDir + @"\..\";
            foreach (var i in mToInstall.Where(i => i.Another))
            {
                try
                {
                    string scrF = fullPathWithin(aisAppCoordinator.AppDir + @"\update", aisAppCoordinator.AppDir + @"\update" + i.SubDirectory + "\\" + i.Name);
                    string destF = fullPathWithin(aisDir, aisAppCoordinator.AppDir + @"\.." + i.SubDirectory + "\\" + i.Name);
                    Directory.CreateDirectory(Path.GetDirectoryName(destF));
                    if (File.Exists(scrF))
                        File.Copy(scrF, destF, true);

                    // Counted as installed even when no downloaded file existed, so it is dropped
                    // from the list.
                    installed.Add(i);
                }
                catch (Exception e)
                {
                    if (!skipErrors)
                    {
                        aisLogger.Write(e);
                        return false;
                    }
                }
            }
            // This edits the caller's list; with skipErrors, failed modules stay in it for the
            // later call.
            mToInstall.RemoveAll(i => installed.Contains(i));
            return !mToInstall.Any(m => m.Another);
        }
        private static Version RunScripts(Version startV, string connectString, long keyID, IEnumerable<ais7ScriptInfo> scripts)
        {
            log("Запуск выполнения скриптов", aisLogItemType.SysMessage);
            // Подключаемся к базе данных
            var dbp = aisDatabase462.FromConnectionString(connectString);
                                                                         // Выбираем скрипты, 
            var newScripts = scripts.Where(i => i.Version > startV).OrderBy(i => i.Version);
            var pgSQL = newScripts.Select(i => i.PgBody).ToList();
            // If no script is newer than startV, Max throws InvalidOperationException, which the
            // caller's catch records as a script failure.
            var maxVersion = newScripts.Max(i => i.Version);
            // Boolean.Parse throws when SkipDbUpdate is missing or not a boolean; a key of zero is
            // passed as -1.
            AisDatabaseCore.aisDbSettings sett = new AisDatabaseCore.aisDbSettings() { KeyID = keyID == 0 ? -1 : keyID, SkipTriggers = Boolean.Parse(aisConfig.keyValue("SkipDbUpdate")) ? 1 : 0 };
            try
            {
                dbp.ExecSQLTransaction(sett, pgSQL);
            }
            catch (Exception e)
            {
                throw new Exception("Не удалось закончить транзакцию: " + e.Message);
            }
            int updatedRows;
            try
            {
                // When no row was updated, the version row does not exist yet, so it is inserted
                // instead.
                updatedRows = dbp.ExecSQL(sett, String.Format(@"update sys_param set value='{0}' where id = {1}", maxVersion.ToString(), 1));
                if (updatedRows == 0)
                {
                    dbp.ExecSQL(sett, String.Format(@"insert into sys_param (id, value) values ({1}, '{0}')", maxVersion.ToString(), 1));
                }

            }
            catch (Exception e)
            {
                throw new Exception("Не удалось записать сведения о результатах выполнения скриптов: " + e.Message);
            }

            log("Скрипты выполнены успешно. Версия БД: " + maxVersion.ToString(), aisLogItemType.SysMessage);
            return maxVersion;
        }
    }
}
