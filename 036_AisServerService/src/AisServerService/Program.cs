/*
 * Entry point: initializes the coordinator as a service application and loads native libraries. It
 * then either hands control to the service runtime or, when run interactively, starts the server
 * directly and passes each console line to the command manager.
 */
using System;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using Ais7Admin;
using System.Runtime.InteropServices;
using AisModuleCore;

namespace AisServerService
{
	internal static class Program
	{
		private const int STD_OUTPUT_HANDLE = -11;

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern IntPtr GetStdHandle(int nStdHandle);

		private static void Main(string[] args)
		{
            aisAppCoordinator.Init();
			aisAppCoordinator.Instance.AppType = aisApplicationType.Service;
			aisAppCoordinator.Instance.AppArgs = args;

			// вне Windows (kernel32 нет) службу запускает mono-service, он и является входной сборкой
			bool isService = Environment.OSVersion.Platform == PlatformID.Win32NT
				? GetStdHandle(STD_OUTPUT_HANDLE) == IntPtr.Zero
				: Assembly.GetEntryAssembly() != typeof(Program).Assembly;

			aisAppCoordinator.Instance.LoadNativeLibraries();
			// On Windows, a missing standard output handle is taken to mean the process runs under
			// the service control manager.
			if (isService)
			{
				ServiceBase[] ServicesToRun = new ServiceBase[] { new aisServerService() };
				ServiceBase.Run(ServicesToRun);
			}
			else
			{
                aisServerService.StartProcess();
				ais7CommandManager cm = aisAppCoordinator.Instance.GetModule<ais7CommandManager>();
				while (true)
				{
					string line = Console.ReadLine();
					if (line == null) // ввод закрыт: сервер работает до остановки процесса
						Thread.Sleep(Timeout.Infinite);
					cm.Process(line);
				}
			}
		}
	}
}
