/*
 * Thin client-side modules that reach the server through WCF channels from aisBinding.
 * aisConfigClient forwards configuration lookups through a channel opened once in Start.
 * aisWinServerClient opens a new channel for every preview call. ais7Admin caches, per key id, the
 * organisation number and the upr id. It takes them from an in-process Iais7Admin module when one
 * is registered and otherwise from the ais7AdminClient module. ais7CommandExecutor is the service
 * object behind the command pipe: it splits an incoming command line and hands it to the
 * registered ais7ClientCommandExecutor module.
 */
using AisConfig;
using AisDatabaseCore;
using AisLog;
using AisModuleCore;
using AisWinServer;
using IAis7Connect;
using System;
using System.Linq;

namespace Ais7Admin.ClientModules
{
	public class aisConfigClient : aisClientModule, IaisConfig
	{
		private IaisConfig proxy;
		/// <summary>
		/// Start must run before any KeyValue call, because the proxy is only assigned here, before
		/// the base start logic runs.
		/// </summary>
		public override bool Start(aisModuleParams mParams)
		{
			proxy = aisBinding.GetChannel<IaisConfig>();
			return base.Start(mParams);
		}
		public int KeyValueInt(string keyName) => proxy.KeyValueInt(keyName) ;

		public bool KeyValueBool(string keyName) => proxy.KeyValueBool(keyName);

		public string KeyValueString(string keyName) => proxy.KeyValueString(keyName);

		public int KeyValueInt(string keyName, int defValue) => proxy.KeyValueInt(keyName, defValue);

		public bool KeyValueBool(string keyName, bool defValue) => proxy.KeyValueBool(keyName,defValue);

		public string KeyValueString(string keyName, string defValue) => proxy.KeyValueString(keyName,defValue);
	}

	public class aisWinServerClient : aisClientModule, IaisWinServerCAD
	{
		/// <summary>
		/// Builds a new channel on every call. Host and port come from the WinServerHost and
		/// WinServerPort keys, with the coordinator's own server host and port as the default
		/// values.
		/// </summary>
		protected IaisWinServerCAD proxy()
		{
			string serverHost = aisConfig.KeyValue("WinServerHost", aisAppCoordinator.Instance.ServerHost);
			int Port = aisConfig.KeyValue("WinServerPort", aisAppCoordinator.Instance.Port);

			return aisBinding.GetChannel<IaisWinServerCAD>(serverHost, Port);
		}

		public void UpdatePreview(int cIsso, string fotoImage, string fotoTable) => proxy().UpdatePreview(cIsso, fotoImage, fotoTable);

		public void UpdateMainPreview(int cIsso) => proxy().UpdateMainPreview(cIsso);
	}

	public class ais7Admin : aisClientModule, IaisServerModule
	{
		/// <summary>
		/// Stores only the organisation number. The name is read from the S_SORG table on every
		/// access by matching KOR, and is empty when no row matches.
		/// </summary>
		private class orgKey
		{
			public int kor;
			public string orgName
			{
				get
				{
					var dt = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("S_SORG");
					var res = dt.Select("KOR=" + kor.ToString());
					return res.Length > 0 ? res[0]["SNAM"].ToString() : "";
				}
			}
		}
		/// <summary>
		/// Filled by both GetOrgByKeyID and GetOrgIdByKeyID and never emptied, so each key's
		/// organisation is fetched only once per instance.
		/// </summary>
		System.Collections.Generic.Dictionary<long, orgKey> orgKeys =
			new System.Collections.Generic.Dictionary<long, orgKey>();

		public string GetOrgByKeyID(long keyID)
		{
			
			if (!orgKeys.ContainsKey(keyID))
			{
				// Prefers an in-process Iais7Admin module when one is registered, otherwise asks
				// the ais7AdminClient module.
				var org = aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.Iais7Admin>() != null ? aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.Iais7Admin>().GetOrgByKeyID(keyID) : 
				                           aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.ais7AdminClient>().GetOrgByKeyID(keyID);
				orgKeys.Add(keyID, new orgKey() { kor = org });
			}
			return orgKeys[keyID].orgName;
		}
		public int GetOrgIdByKeyID(long keyID)
		{
			if (!orgKeys.ContainsKey(keyID))
			{
				var org = aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.Iais7Admin>() != null ? aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.Iais7Admin>().GetOrgByKeyID(keyID) : 
				                           aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.ais7AdminClient>().GetOrgByKeyID(keyID);
				orgKeys.Add(keyID, new orgKey() { kor = org});
			} 
			return orgKeys[keyID].kor;			
		}

		/// <summary>
		/// -1 marks the value as not yet computed.
		/// </summary>
		private int uprID = -1;
		public int UprID
		{
			get
			{
				if (uprID != -1) return uprID;

				// When i_isso holds exactly one distinct upr value, that value is used. With zero
				// or several values, the organisation of this system's own key is used instead.
				var res = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select distinct upr from i_isso");
				if (res.Rows.Count == 1)
				{
					uprID = Convert.ToInt32(res.Rows[0][0]);
					return uprID;
				}

                var module = aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.Iais7Admin>();
				if (module != null)
					uprID = module.GetOrgByKeyID(module.GetKeyID());
				else
				{
					var client = aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.ais7AdminClient>();
					uprID = client.GetOrgByKeyID(client.GetKeyID());
				}
				return uprID;
			}
		}

		public Type getWCFInterface()
		{
			return null;
		}

		public override aisStartOrder StartOrder()
		{
			return aisStartOrder.PlannerStart;
		}
	}

	public class ais7CommandExecutor : IaisCommandExecutor
	{
		public void Execute(string command)
		{
			ais7ClientCommandExecutor cce = aisAppCoordinator.Instance.GetModule<ais7ClientCommandExecutor>();
			// Splits on single spaces and drops empty tokens. The first token names the command
			// and the rest are rejoined with single spaces, so "  open  12  34" runs "open" with
			// args "12 34". Nothing happens when no executor module is registered.
			if (cce != null)
				cce.Execute(command.Split(' ').Where(item => item != "").First(), string.Join(" ", command.Split(' ').Where(item => item != "").Skip(1).ToArray()));
		}
	}
}
