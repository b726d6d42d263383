/*
 * Client-side command channel. Modules register named actions here. Init hosts ais7CommandExecutor
 * on the ABDMpipe named pipe, and each received command line is passed to this module's Execute
 * through the coordinator. Command names are matched in upper case.
 */
using AisModuleCore;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using AisLog;
using IAis7Connect;

namespace Ais7Admin.ClientModules
{
	/// <summary>
	/// Контракт канала команд клиента (net.pipe://localhost/ABDMpipe)
	/// </summary>
	[ServiceContract]
	public interface IaisCommandExecutor
	{
		[OperationContract]
		void Execute(string command);
	}


	public class ais7ClientCommandExecutor : aisClientModule
	{
		Dictionary<string, Action<string>> commands = new Dictionary<string, Action<string>>();
		/// <summary>
		/// Upper-casing makes names case-insensitive. A second registration under the same name is
		/// refused with false, and the first action stays.
		/// </summary>
		public bool Register(string name, Action<string> cmd)
		{
			name = name.ToUpper();
			if (commands.ContainsKey(name))
				return false;
			commands.Add(name, cmd);
			return true;
		}

		/// <summary>
		/// Unknown names are ignored silently. An exception from the action is logged and not
		/// rethrown, so it never reaches the pipe caller.
		/// </summary>
		public void Execute(string name, string args)
		{
			name = name.ToUpper();
			if (commands.ContainsKey(name))
			{
				try 
				{
					commands[name].Invoke(args);
				}
				catch (Exception e) 
				{
					aisLogger.Write(String.Format ("Вызов команды {0} завершился с ошибкой {1}", name, e));
				}
			}
		}

		public override bool Start(aisModuleParams mParams) => true;

		/// <summary>
		/// Канал команд открывается раньше модулей, регистрирующих в нем свои команды при инициализации (рабочий список - First)
		/// </summary>
		public override aisStartOrder StartOrder() => aisStartOrder.Critical_III;

		public override aisModuleInitResult Init()
		{
			try
			{
				// Any failure while creating or opening the host is logged and reported as
				// storeError.
				ServiceHost serviceHost = new ServiceHost(typeof(ais7CommandExecutor), new Uri("net.pipe://localhost"));
				serviceHost.AddServiceEndpoint(typeof(IaisCommandExecutor), new NetNamedPipeBinding(), "ABDMpipe");
				serviceHost.Open();
			}
			catch (Exception e)
			{
				aisLogger.Write(String.Format("Не удалось создать канал {0} {1}", e, e.StackTrace));
				return aisModuleInitResult.storeError;
			}
			return aisModuleInitResult.OK;
		}

		public override bool StoreItInCollection() => true;
	}
}
