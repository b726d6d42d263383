/*
 * Two WCF contracts. The first is an administration contract, sent with ProtectionLevel.None,
 * covering connected users, messages, key and organisation lookups, version and assembly info, and
 * raw file reads and writes. The second is a remote-console contract where LogIn returns a Guid
 * that the other three operations take.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using AisWinServer;
using IAis7Connect;
using AisConfig;
using AisLog;

namespace Ais7Admin.WCF
{
	//интерфейс сервера администрирования
	[ServiceContract(ProtectionLevel = System.Net.Security.ProtectionLevel.None)]
	public interface Iais7Admin
	{
		[OperationContract]
		List<ais7UserConnectedInfoShort> GetConnectedUsers();
		[OperationContract]
		void DoMessage(List<Guid> mList, aisMessage4User message);
		[OperationContract]
		long GetKeyID();
		[OperationContract]
		long ReadKeyId();
		[OperationContract]
		int GetOrgByKeyID(long keyID);
		[OperationContract]
		string GetConnectionString();
		[OperationContract]
		String[] ServerVersion(bool full);
		[OperationContract]
		ais7AssemblyList GetAssemblyes(string directory);
		[OperationContract]
		List<string> GetClientModules();
		[OperationContract]
		bool AmIAdmin();
		// записывает в файл
		[OperationContract]
		void WriteFile(String fileName, byte[] content);
		[OperationContract]
		byte[] ReadFile(String fileName);
	}

	/// <summary>
	/// No ProtectionLevel is declared here, so the binding's default protection applies.
	/// </summary>
	[ServiceContract]
	public interface Iais7RCon
	{
		[OperationContract]
		Guid LogIn(string pass);
		[OperationContract]
		void Process(string input, Guid id);
		[OperationContract]
		byte[] Ping(Guid id);
		[OperationContract]
		void Disconnect(Guid id);
	}
}
