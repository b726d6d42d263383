/*
 * A server module that hosts itself as a WCF service and answers configuration lookups by passing
 * every IaisConfig call to the static aisConfig store. Start reads the listening port from the
 * "port" key, creates the hosting object and starts it with the binding from
 * aisBinding.GetBinding(true). The other lifecycle hooks do nothing. StartOrder reports the
 * configuration stage, and StoreItInCollection returns true.
 */
using System;
using System.ServiceModel;
using AisConfig;
using AisDatabaseCore;
using AisModuleCore;
using AisSysUtils;
using IAis7Connect;

namespace Ais7Admin.ServerModules
{
	/// <summary>
	/// Модуль конфигурации
	/// </summary>
	/// <remarks>Предоставляет доступ к конфигурации для клиентов</remarks>
	public class aisConfigServer : IaisServerModule, IaisConfig
	{
		protected aisServiceHosting<aisConfigServer, IaisConfig> host; //хост для этого сервиса
		public bool Equals(aisModuleParams mParams)
		{
			//всегда возвращаем true, т.к. характеристики этого модуля регулируются конфигом
			return true;
		}

		public Type getWCFInterface()
		{ 
			return null;
		}

		public aisModuleInitResult Init()
		{ 
			return aisModuleInitResult.success;
		}

		public void SendMessage(int MessageId, Object MessageData)
		{ }

		public bool Start(aisModuleParams mParams)
		{
			// Convert.ToInt32 throws on non-numeric text and gives 0 for null, so a missing port
			// key passes port 0 to StartService.
			int port = Convert.ToInt32(AisConfig.aisConfig.keyValue("port"));
			host = new aisServiceHosting<aisConfigServer, IaisConfig>(false);
			return host.StartService(port, aisBinding.GetBinding(true));
		}

		public aisStartOrder StartOrder()
		{
			return aisStartOrder.configuration;
		}

		public bool StoreItInCollection()
		{ 
			return true;
		}

		public void Terminate()
		{ }

		public void UpdateParams(aisModuleParams mParams)
		{ }

		#region Реализация IaisConfig

		public T KeyValue<T>(string keyName) where T : IComparable
		{
			return AisConfig.aisConfig.KeyValue<T>(keyName);
		}

		public int KeyValueInt(string keyName)
		{
			return KeyValue<int>(keyName);
		}

		public bool KeyValueBool(string keyName)
		{
			return KeyValue<bool>(keyName);
		}

		public String KeyValueString(string keyName)
		{
			return KeyValue<string>(keyName);
		}

		/// <summary>
		/// The overloads that take defValue hand the default to the store instead of going through
		/// KeyValue&lt;T&gt;.
		/// </summary>
		public int KeyValueInt(string keyName, int defValue)
		{
			return AisConfig.aisConfig.KeyValue<int>(keyName, defValue);
		}

		public bool KeyValueBool(string keyName, bool defValue)
		{
			return AisConfig.aisConfig.KeyValue<bool>(keyName, defValue);
		}

		public String KeyValueString(string keyName, string defValue)
		{
			return AisConfig.aisConfig.KeyValue<string>(keyName, defValue);
		}

		#endregion
	}
}
