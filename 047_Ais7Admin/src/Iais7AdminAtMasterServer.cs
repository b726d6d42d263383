/*
 * Defines a version-format enum, an empty version-change data contract and a master-server WCF
 * contract whose ProtectionLevel.None leaves its messages unsigned and unencrypted.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Net.Security;

namespace Ais7Admin
{	//интерфейс сервера администрирования

	// формат версии сервера
	public enum ais7VersionType
	{
		// краткий
		Short,
		// полный
		Full,
		/// <summary>
		/// Aliases reuse values: shell and SERVER equal Short, and full equals Full.
		/// </summary>
		shell = Short,
		full = Full,
		SERVER = Short
	}

	// сведения об изменениях версии (мастер-сервер)
	[System.Runtime.Serialization.DataContract]
	public class ais7UpdateVersionInfo
	{
	}

		[ServiceContract(ProtectionLevel = ProtectionLevel.None)]
	public interface Iais7AdminAtMasterServer
	{
		[OperationContract]
		List<string> GetDatePeriods();
		[OperationContract]
		Dictionary<int, string> GetChangesList();
		[OperationContract]
		ais7UpdateVersionInfo [] GetChanges(int[] yearAndMonthList);
		[OperationContract]
		byte[] GetPdfByteArray(byte[] ms, bool inGrayScale);

	}
}
