using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AisConfig;
using AisModuleCore;
using IAis7Connect;

namespace Ais7Admin.ServerModules
{
	/// <summary>
	/// Удаленная консоль сервера (AisRCon): команды подключенных консолей выполняет менеджер команд,
	/// вывод консоли сервера за время команды копится для забравшей его консоли
	/// </summary>
	public class aisRemoteConsoleServer : IaisServerModule, Iais7RemoteConsole
	{
		static readonly Dictionary<long, StringBuilder> sessions = new Dictionary<long, StringBuilder>();
		static readonly object commandLock = new object();
		aisServiceHosting<aisRemoteConsoleServer, Iais7RemoteConsole> host;

		/// <summary>
		/// Вывод консоли сервера и в буфер сессии
		/// </summary>
		class teeWriter : TextWriter
		{
			readonly TextWriter console;
			readonly StringBuilder buffer;
			public teeWriter(TextWriter console, StringBuilder buffer) { this.console = console; this.buffer = buffer; }
			public override Encoding Encoding => Encoding.UTF8;
			public override void Write(char value)
			{
				console.Write(value);
				lock (sessions)
					buffer.Append(value);
			}
		}

		public void Connect(long keyId)
		{
			lock (sessions)
				if (!sessions.ContainsKey(keyId))
					sessions.Add(keyId, new StringBuilder());
		}

		public void Disconnect(long keyId)
		{
			lock (sessions)
				sessions.Remove(keyId);
		}

		public void SendCommand(long id, string cmd)
		{
			StringBuilder buffer;
			lock (sessions)
				if (!sessions.TryGetValue(id, out buffer))
					return;
			lock (commandLock)
			{
				TextWriter console = Console.Out;
				Console.SetOut(new teeWriter(console, buffer));
				try
				{
					aisAppCoordinator.Instance.GetModule<ais7CommandManager>().Process(cmd);
				}
				finally
				{
					Console.SetOut(console);
				}
			}
		}

		public byte[] GetOutput(long id)
		{
			lock (sessions)
			{
				if (!sessions.TryGetValue(id, out StringBuilder buffer) || buffer.Length == 0)
					return null;
				byte[] result = Encoding.UTF8.GetBytes(buffer.ToString());
				buffer.Clear();
				return result;
			}
		}

		public List<long> GetConnected()
		{
			lock (sessions)
				return sessions.Keys.ToList();
		}

		public List<Tuple<long, string>> GetConnectedEx() => GetConnected().Select(i => Tuple.Create(i, i.ToString())).ToList();

		public Type getWCFInterface() => null;

		public aisStartOrder StartOrder() => aisStartOrder.Normal;

		public aisModuleInitResult Init() => aisModuleInitResult.Success;

		public void UpdateParams(aisModuleParams mParams)
		{
		}

		public bool Start(aisModuleParams mParams)
		{
			host = new aisServiceHosting<aisRemoteConsoleServer, Iais7RemoteConsole>(false);
			return host.StartService(Convert.ToInt32(aisConfig.keyValue("port")), aisBinding.GetBinding(true));
		}

		public void Terminate() => host?.StopService();

		public void SendMessage(int MessageId, object MessageData)
		{
		}

		public bool Equals(aisModuleParams mParams) => true;

		public bool StoreItInCollection() => true;
	}
}
