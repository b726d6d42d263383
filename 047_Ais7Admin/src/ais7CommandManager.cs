using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using AisLog;
using AisModuleCore;
using AisSysUtils;

namespace Ais7Admin
{
	/// <summary>
	/// Консольная команда сервера
	/// </summary>
	public class ais7CCMD
	{
		/// <summary>
		/// Обработчик, получает аргументы команды
		/// </summary>
		public Action<string[]> cmd { get; set; }
		public string description { get; set; }
	}

	/// <summary>
	/// Менеджер консольных команд сервера: модули регистрируют команды, строки консоли передаются в Process
	/// </summary>
	public class ais7CommandManager : IaisServerModule
	{
		private Dictionary<string, ais7CCMD> commands = new Dictionary<string, ais7CCMD>(StringComparer.OrdinalIgnoreCase);

		public bool Register(string name, ais7CCMD command)
		{
			lock (commands)
			{
				if (commands.ContainsKey(name))
					return false;
				commands.Add(name, command);
				return true;
			}
		}

		/// <summary>
		/// Выполнение строки консоли: имя команды и аргументы (аргумент в кавычках может содержать пробелы)
		/// </summary>
		public void Process(string line)
		{
			string[] args = Regex.Matches(line ?? "", "\"[^\"]*\"|\\S+").Cast<Match>().Select(i => i.Value.Trim('"')).ToArray();
			if (args.Length == 0)
				return;
			ais7CCMD command;
			lock (commands)
				commands.TryGetValue(args[0], out command);
			if (command == null)
			{
				ais7Console.WriteLine($"Команда {args[0]} не найдена. Доступные команды:", ConsoleColor.Yellow);
				lock (commands)
					foreach (var item in commands.OrderBy(i => i.Key))
						Console.WriteLine(item.Key + "\t" + item.Value.description);
				return;
			}
			try
			{
				command.cmd(args.Skip(1).ToArray());
			}
			catch (Exception ex)
			{
				aisLogger.Write(ex);
			}
		}

		public Type getWCFInterface() => null;

		// команды регистрируются модулями при их инициализации и запуске, поэтому менеджер загружается первым
		public aisStartOrder StartOrder() => aisStartOrder.Critical;

		public aisModuleInitResult Init() => aisModuleInitResult.Success;

		public void UpdateParams(aisModuleParams mParams)
		{
		}

		public bool Start(aisModuleParams mParams) => true;

		public void Terminate()
		{
		}

		public void SendMessage(int MessageId, object MessageData)
		{
		}

		public bool Equals(aisModuleParams mParams) => true;

		public bool StoreItInCollection() => true;
	}
}
