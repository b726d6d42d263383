using System;
using System.Collections.Generic;
using System.Management;
using System.ServiceProcess;
using System.Threading;
using Ais7Admin.WCF;
using Ais7Admin;
using AisConfig;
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
            serviceController.Start();
            while (serviceController.Status != ServiceControllerStatus.Running)
            {
                Thread.Sleep(new TimeSpan(0, 0, 5));
                serviceController.Refresh();
                if (serviceController.Status == ServiceControllerStatus.Stopped) throw new Exception("Error occured when starting server");
            }          
            Console.Write("ок\n");
        }

        public static void KillProcess(string serviceName)
        {
            var wmiQueryString = "Win32_service.Name='" + (serviceName ?? "").Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            var moService = new ManagementObject(wmiQueryString);

            var pid = moService.GetPropertyValue("ProcessId");

            int intpid = (int)((uint)pid);

            aisLogger.Write(String.Format("Идентификатор процесса сервера ({0}): {1}", serviceName, intpid), aisLogItemType.Information);

            System.Diagnostics.Process gpid = System.Diagnostics.Process.GetProcessById(intpid);
            gpid.Kill();
            Thread.Sleep(500);
        }

        public static void StopServerService(ServiceController serviceController)
        {           
            if (serviceController.Status == ServiceControllerStatus.Stopped) return;
            List<ais7UserConnectedInfoShort> users = null;
            users = Program.adminClient?.GetConnectedUsers();
            if (users?.Count > 0)
            {
                var modules = users.ConvertAll(item => item.moduleId);
                Program.adminClient.DoMessage(modules, new aisMessage4User((int)ais7MessageType.mtPrepareUpdate, "Подготавливается обновление"));
                Thread.Sleep(new TimeSpan(0, 5, 0));
                users = Program.adminClient.GetConnectedUsers();
                if (users.Count > 0)
                {
                    modules = users.ConvertAll(item => item.moduleId);
                    Program.adminClient.DoMessage(modules, new aisMessage4User((int)ais7MessageType.mtPromptForUpdate, "Пожалуйста завершите работу приложения. Выполняется автоматическое обновление программного обеспечения."));
                }
            }
            
            if (Boolean.Parse(aisConfig.keyValue("ForceKill")))
            {

                aisLogger.Write("Завершение процесса службы принудительно (ForceKill = true)...", aisLogItemType.Information);
                KillProcess(serviceController.ServiceName);
                serviceController.Refresh();
            }
            else
            {
                serviceController.Stop();
                try
                {                   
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
