/*
 * WCF service contract for typed configuration lookup by key name, with overloads that take a
 * default returned when the key is missing.
 */
using System.ServiceModel;
using System.Net.Security;

namespace AisConfig
{
	/// <summary>
	/// ProtectionLevel.None means messages for this contract are neither signed nor encrypted.
	/// </summary>
	[ServiceContract(ProtectionLevel = ProtectionLevel.None)]
	public interface IaisConfig
	{

		[OperationContract]
		int KeyValueInt(string keyName);

		[OperationContract]
		bool KeyValueBool(string keyName);

		[OperationContract]
		string KeyValueString(string keyName);


		/// <summary>
		/// WCF needs a unique name for each operation, so each overload with a default gets its own
		/// Name ("KeyValueInt2" and so on).
		/// </summary>
		[OperationContract(Name = "KeyValueInt2")]
		int KeyValueInt(string keyName, int defValue);

		[OperationContract(Name = "KeyValueBool2")]
		bool KeyValueBool(string keyName, bool defValue);

		[OperationContract(Name = "KeyValueString2")]
		string KeyValueString(string keyName, string defValue); 
	}
}
