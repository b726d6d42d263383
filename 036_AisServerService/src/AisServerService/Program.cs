using System;
using System.ServiceProcess;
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

			IntPtr console = GetStdHandle(STD_OUTPUT_HANDLE);
			bool isService = (console == IntPtr.Zero);

			aisAppCoordinator.Instance.LoadNativeLibraries();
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
					cm.Process(Console.ReadLine());
			}
		}
	}
}
