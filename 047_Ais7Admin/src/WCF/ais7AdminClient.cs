/*
 * Client-side module that forwards the admin contract to the server and the master-server contract
 * through a second channel, both opened in Start. It also acts as the system-id source by
 * returning the key. The key is cached in the coordinator's KeyID after the first non-zero answer.
 * ais7UserConnectedInfoShort carries one connected client's details over WCF.
 */
using AisLog;
using AisModuleCore;
using IAis7Connect;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ais7Admin.WCF
{
	public class ais7AdminClient : aisClientModule, Iais7Admin, Iais7AdminAtMasterServer, IaisSystemId
	{
		public long GetKey() => GetKeyID();

		// ключ системы (IaisSystemId) нужен настройкам пользователя раньше модулей интерфейса
		public override aisStartOrder StartOrder() => aisStartOrder.Critical_III;

		/// <summary>
		/// Always returns the empty string.
		/// </summary>
		public string GetId() => string.Empty;
		private Iais7Admin proxy = null;

		//для связи с MasterServer
		private Iais7AdminAtMasterServer proxyToMasterServer = null;


		/// <summary>
		/// On any failure the error is logged and false is returned, leaving unassigned proxies
		/// null.
		/// </summary>
		public override bool Start(aisModuleParams mParams)
		{
			try
			{
				proxy = aisBinding.GetChannel<Iais7Admin>();
				proxyToMasterServer = aisBinding.GetChannel<Iais7AdminAtMasterServer>();
				return true;
			}
			catch (Exception ex)
			{
				aisLogger.Write(ex);
				return false;
			}
		}

		/// <summary>
		/// Connects only the admin channel, to an explicit host and port. The master-server channel
		/// is left as it was, so the master-server methods need the other Start.
		/// </summary>
		public bool Start(String ServerHost, int Port)
		{
			try
			{
				proxy = aisBinding.GetChannel<Iais7Admin>(ServerHost, Port);
				return true;
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				return false;
			}
		}

		public List<ais7UserConnectedInfoShort> GetConnectedUsers()
		{
			return proxy.GetConnectedUsers();
		}

		public void DoMessage(List<Guid> mList, aisMessage4User message)
		{
			proxy.DoMessage(mList, message);
		}

		/// <summary>
		/// Zero in the coordinator means not yet fetched: the first call asks the server and stores
		/// the result, and later calls reuse it. If the server answers zero, the next call asks
		/// again.
		/// </summary>
		public long GetKeyID()
		{
			return aisAppCoordinator.Instance.KeyID == 0 ? 
				aisAppCoordinator.Instance.KeyID = proxy.GetKeyID() : 
				aisAppCoordinator.Instance.KeyID;
		}

		public bool AmIAdmin()
		{
			return proxy.AmIAdmin();
		}

		public void WriteFile(string fileName, byte[] content) => proxy.WriteFile(fileName, content);
		public byte[] ReadFile(string fileName) => proxy.ReadFile(fileName);

		public int GetOrgByKeyID(long keyID) => proxy.GetOrgByKeyID(keyID);

		public string GetConnectionString() => proxy.GetConnectionString();

		public ais7AssemblyList GetAssemblyes(string directory) => proxy.GetAssemblyes(directory);

		public string[] ServerVersion(bool full) => proxy.ServerVersion(full);

		public ais7UpdateVersionInfo[] GetChanges(int[] yearAndMonthList) => proxyToMasterServer.GetChanges(yearAndMonthList);

		public System.Collections.Generic.Dictionary<int, string> GetChangesList() => proxyToMasterServer.GetChangesList();

		public byte[] GetPdfByteArray(byte[] ms, bool inGrayScale) => proxyToMasterServer.GetPdfByteArray(ms, inGrayScale);
		public System.Collections.Generic.List<string> GetDatePeriods() => proxyToMasterServer.GetDatePeriods();

		public long ReadKeyId() => proxy.ReadKeyId();

		public List<string> GetClientModules() => proxy.GetClientModules();
	}

	/// <summary>
	/// Identity is moduleId alone: Equals and GetHashCode ignore the other fields. Two entries for
	/// the same module therefore compare equal even when their activity times differ.
	/// </summary>
	[DataContract]
	public class ais7UserConnectedInfoShort
	{
		[DataMember]
		public Guid moduleId { get; protected set; }

		[DataMember]
		public string userName { get; protected set; }

		[DataMember]
		public string ipAddress { get; protected set; }

		[DataMember]
		public DateTime connected { get; protected set; }

		[DataMember]
		public DateTime lastActivity { get; protected set; }

		public ais7UserConnectedInfoShort(Guid moduleId, string userName, string ipAddress, DateTime connected, DateTime lastActivity)
		{
			this.moduleId = moduleId;
			this.userName = userName;
			this.ipAddress = ipAddress;
			this.connected = connected;
			this.lastActivity = lastActivity;
		}

		public override bool Equals(object obj)
		{
			var other = obj as ais7UserConnectedInfoShort;
			return other != null && other.moduleId == moduleId;
		}

		public override int GetHashCode()
		{
			return moduleId.GetHashCode();
		}

		public override string ToString()
		{
			return userName;
		}
	}
}
