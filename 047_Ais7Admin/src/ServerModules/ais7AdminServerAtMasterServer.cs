/*
 * Hosts the Iais7AdminAtMasterServer contract on the configured port and forwards each call to
 * MasterHost on port 9992. Change history, date periods and PDF conversion therefore reach the
 * master through this server. Init accepts only some application types.
 */
using AisModuleCore;
using AisConfig;
using IAis7Connect;
using System;
using System.Collections.Generic;
using System.ServiceModel;

using System.Security.Principal;
using AisLog;
using Ais7Admin.WCF;
using AisDatabaseCore;
using AisSysUtils;
using System.ServiceModel.Channels;

namespace Ais7Admin.ServerModules
{
	public class ais7AdminServerAtMasterServer : IaisServerModule, Iais7AdminAtMasterServer
	{
		private aisServiceHosting<ais7AdminServerAtMasterServer, Iais7AdminAtMasterServer> host = null;

		public Type getWCFInterface() => null;

		public aisStartOrder StartOrder()
		{
			return aisStartOrder.PlannerStart;
		}

		/// <summary>
		/// Each access opens a new channel, so every forwarded call uses its own connection.
		/// </summary>
		private Iais7AdminAtMasterServer proxy => aisBinding.Connect<Iais7AdminAtMasterServer>(aisBinding.GetBinding(true), aisConfig.keyValue("MasterHost"), 9992);

		public ais7UpdateVersionInfo[] GetChanges(int[] yearAndMonthList) => proxy.GetChanges(yearAndMonthList);

		public Dictionary<int, string> GetChangesList() => proxy.GetChangesList();

		public List<string> GetDatePeriods() => proxy.GetDatePeriods();

		public byte[] GetPdfByteArray(byte[] ms, bool inGrayScale) => proxy.GetPdfByteArray(ms, inGrayScale);

		public aisModuleInitResult Init()
		{
			// Workshop applications get initConstructor and main and server applications get OK.
			// Any other application type gets storeError.
			switch (aisAppCoordinator.Instance.AppType)
			{
				case aisApplicationType.workShop: return aisModuleInitResult.initConstructor;
				case aisApplicationType.main:
				case aisApplicationType.server: return aisModuleInitResult.OK;

			}
			return aisModuleInitResult.storeError;
		}

		public void UpdateParams(aisModuleParams mParams)
		{
		}

		public bool Start(aisModuleParams mParams)
		{
			int Port = Convert.ToInt32(aisConfig.keyValue("port"));
			host = new aisServiceHosting<ais7AdminServerAtMasterServer, Iais7AdminAtMasterServer>(false);
			return host.StartService(Port, aisBinding.GetBinding(true));
		}

		public void Terminate()
		{
			host?.StopService();
		}

		public void SendMessage(int MessageId, object MessageData)
		{
		}

		public bool Equals(aisModuleParams mParams) => true;

		public bool StoreItInCollection() => true;
	}
}
