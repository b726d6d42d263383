/*
 * Stops and starts the local AIS server around an update. Normally it works as a Windows service
 * through ServiceController. When the controller throws NotImplementedException, as under Mono, it
 * treats the server as a mono process running AisServerService.exe instead. Stopping first warns
 * connected users through Program.adminClient, waits five minutes, warns again if anyone remains,
 * then stops or kills the server. Starting blocks until the service reports Running or the started
 * process answers a ServerVersion call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.ServiceProcess;
using System.Threading;
using Ais7Admin.WCF;
using Ais7Admin;
using AisConfig;
using AisModuleCore;
using AisLog;
using IAisConnect;
using IAis7Connect;

namespace AisUpdateClient
{
    class aisUpdateClientUtils
    {
        public static void StartServerService(ServiceController serviceController)
        {
            Console.Write("Запуск сервера...");
            try
            {
                serviceController.Start();
            }
            catch (NotImplementedException)
            {
                StartServerProcess();
                Console.Write("ок\n");
                return;
            }
            // Polls every 5 seconds with no overall timeout. Falling back to Stopped while polling
            // is treated as a failed start.
            while (serviceController.Status != ServiceControllerStatus.Running)
            {
                Thread.Sleep(new TimeSpan(0, 0, 5));
                serviceController.Refresh();
                if (serviceController.Status == ServiceControllerStatus.Stopped) throw new Exception("Error occured when starting server");
            }          
            Console.Write("ок\n");
        }

        // Mono: служб нет - сервер это процесс mono со сборкой AisServerService.exe каталога сервера (запуск из README)
        static string serverExe => Path.GetFullPath(Path.Combine(aisAppCoordinator.AppDir, "..", "AisServerService.exe"));

        static Process[] serverProcesses() => Process.GetProcesses().Where(p =>
        {
            // A process counts as the server when a line of its /proc maps file ends with a space
            // and the full exe path, meaning the assembly is mapped into it. Processes whose maps
            // cannot be read are skipped through the catch.
            try { return File.ReadLines($"/proc/{p.Id}/maps").Any(l => l.EndsWith(" " + serverExe)); }
            catch { return false; }
        }).ToArray();

        static void StartServerProcess()
        {
            // Standard input is redirected only so it can be closed on the next line.
            var server = Process.Start(new ProcessStartInfo("mono", "\"" + serverExe + "\"") { UseShellExecute = false, RedirectStandardInput = true, WorkingDirectory = Path.GetDirectoryName(serverExe) });
            server.StandardInput.Close(); // ввод закрыт: консольный сервер работает до остановки процесса
            // Retries until the admin channel on the configured aisport answers ServerVersion. The
            // loop ends in failure only if the started process has exited.
            while (true)
                try
                {
                    aisBinding.GetChannel<Iais7Admin>("localhost", Convert.ToInt32(aisConfig.keyValue("aisport"))).ServerVersion(false);
                    return;
                }
                catch
                {
                    if (server.HasExited) throw new Exception("Error occured when starting server");
                    Thread.Sleep(new TimeSpan(0, 0, 5));
                }
        }

        public static void KillProcess(string serviceName)
        {
            // Escapes backslashes and single quotes for the WMI object path. A null name becomes
            // an empty one.
            var wmiQueryString = "Win32_service.Name='" + (serviceName ?? "").Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            var moService = new ManagementObject(wmiQueryString);

            var pid = moService.GetPropertyValue("ProcessId");

            // ProcessId arrives as a boxed uint, so it must be unboxed as uint before the int
            // conversion. A direct int cast would throw InvalidCastException.
            int intpid = (int)((uint)pid);

            aisLogger.Write(String.Format("Идентификатор процесса сервера ({0}): {1}", serviceName, intpid), aisLogItemType.Information);

            System.Diagnostics.Process serverProcess = System.Diagnostics.Process.GetProcessById(intpid);
            serverProcess.Kill();
            // Kill does not wait for the process to exit, so a short pause follows.
            Thread.Sleep(500);
        }

        public static void StopServerService(ServiceController serviceController)
        {           
            // Becomes true when reading Status throws NotImplementedException. In that case the
            // processes found through /proc are stopped instead of the service.
            bool mono = false;
            try
            {
                if (serviceController.Status == ServiceControllerStatus.Stopped) return;
            }
            catch (NotImplementedException)
            {
                mono = true;
                if (serverProcesses().Length == 0) return;
            }
            List<ais7UserConnectedInfoShort> users = null;
            // With no admin client, users stays null and the warning step is skipped.
            users = Program.adminClient?.GetConnectedUsers();
            if (users?.Count > 0)
            {
                var modules = users.ConvertAll(item => item.moduleId);
                Program.adminClient.DoMessage(modules, new aisMessage4User((int)ais7MessageType.mtPrepareUpdate, "Подготавливается обновление"));
                // Blocks the calling thread for the full five-minute grace period.
                Thread.Sleep(new TimeSpan(0, 5, 0));
                users = Program.adminClient.GetConnectedUsers();
                // Users still connected get a second prompt only. The stop goes ahead regardless.
                if (users.Count > 0)
                {
                    modules = users.ConvertAll(item => item.moduleId);
                    Program.adminClient.DoMessage(modules, new aisMessage4User((int)ais7MessageType.mtPromptForUpdate, "Пожалуйста завершите работу приложения. Выполняется автоматическое обновление программного обеспечения."));
                }
            }
            
            if (mono)
            {
                foreach (var p in serverProcesses())
                    p.Kill();
                // Waits with no timeout until no matching process remains.
                while (serverProcesses().Length > 0)
                    Thread.Sleep(500);
            }
            else if (Boolean.Parse(aisConfig.keyValue("ForceKill")))
            {

                // Reached only when the ForceKill config value parses as true. Boolean.Parse
                // throws if the value is not "True" or "False" text.
                aisLogger.Write("Завершение процесса службы принудительно (ForceKill = true)...", aisLogItemType.Information);
                KillProcess(serviceController.ServiceName);
                serviceController.Refresh();
            }
            else
            {
                serviceController.Stop();
                try
                {                   
                    // Waits at most one minute. On timeout the service process is killed instead,
                    // and a failure there is logged and rethrown.
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 1, 0));
                }
                catch (System.ServiceProcess.TimeoutException)
                {
                    aisLogger.Write("Ошибка остановки службы. Остановка процесса в системе...", aisLogItemType.Information);
                    try
                    {
                        KillProcess(serviceController.ServiceName);
                    }
                    catch (Exception e)
                    {
                        aisLogger.Write(e);
                        throw e;
                    }
                }
            }
        }
    }
}
