/*
 * Server-side administration service hosted over WCF on the configured port. It answers key,
 * organisation, file, version, assembly and connected-user queries and keeps an in-memory
 * parameter table. Init renames matching module rows and clears the update lock. Start first
 * schedules replacement of the update client when a new aisupdateClient.exe is in the application
 * directory, then opens the host. Caller keys come from a portal lookup per Windows user, cached
 * for 120 minutes in a static list, with this system's own key as the fallback.
 */
using AisModuleCore;
using AisConfig;
using IAis7Connect;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Reflection;

using System.Security.Principal;
using System.Threading;
using System.IO;
using AisLog;
using Ais7Admin.WCF;
using System.Diagnostics;
using System.Linq;
using AisDatabaseCore;
using AisSysUtils;
using System.ComponentModel;

namespace Ais7Admin.ServerModules
{
	public class ais7AdminServer : IaisServerModule, Iais7Admin
	{
		private aisServiceHosting<ais7AdminServer, Iais7Admin> host;

		/// <summary>
		/// ServerUpdateLock and UpdateProcessLocked share one value, so both names address the same
		/// parameter slot.
		/// </summary>
		public enum ServerParamItem
		{
			[Description("Блокирование механизма автоматического обновления")]
			ServerUpdateLock,
			UpdateProcessLocked = ServerUpdateLock,
		}

		private Dictionary<ServerParamItem, Object> sParams = new Dictionary<ServerParamItem, object>();

		/// <summary>
		/// An unset parameter yields default(T). A stored value of another type makes the cast
		/// throw InvalidCastException.
		/// </summary>
		public T GetParam<T>(ServerParamItem spi)
		{
			return sParams.ContainsKey(spi) ? (T)sParams[spi] : default(T);			
		}

		/// <summary>
		/// Any earlier value is replaced, so each parameter has at most one entry.
		/// </summary>
		public T SetParam<T>(ServerParamItem spi, T value)
		{
			if (sParams.ContainsKey(spi)) sParams.Remove(spi);
			sParams.Add(spi, value);
			return (T)sParams[spi];
		}

		public void SendMessage(string message, string subject)
		{
			try
			{
				// Opens a new channel to MasterHost on port 9992 for each message and tags the
				// message with this server's key id. Any failure is logged and swallowed.
				var val = aisBinding.Connect<Iais7WCFUpdateConnect>(aisBinding.GetBinding(true), aisConfig.keyValue("MasterHost"), 9992, "IAis7WCFUpdateConnect.Iais7WCFUpdateConnect");
				val.SendAdminMessage(message, subject, GetKeyID());
			} catch (Exception e)
			{
				aisLogger.Write(e);
			}
		}

		public Type getWCFInterface() => null;

		public aisStartOrder StartOrder()
		{
			return aisStartOrder.PlannerStart;
		}

		public aisModuleInitResult Init()
		{
			// The case-insensitive ilike match no longer hits rows already renamed, so running
			// this on every Init changes nothing the second time.
			aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL("update sys_module set name ='AisClientModuleIssoView.aisClientModuleIssoView' where name ilike '%ais7ClientModuleIssoView%'");
			SetParam(ServerParamItem.ServerUpdateLock, false); // Разблокируем механизм обновления, даже если это было сделано ранее
			return aisModuleInitResult.OK;
		}

		public void UpdateParams(aisModuleParams mParams)
		{
		}

		[ServiceContract]
		private interface Iais7WCFUpdateConnect
		{
			[OperationContract]
			void SendAdminMessage(string message, string subject, long keyId);

			[OperationContract]
			Boolean IsSystemUpdated(Int64 keyID);
		}

		public bool Start(aisModuleParams mParams)
		{
			// The file name is compared ignoring case. The replacement runs on its own thread, so
			// the host starts without waiting for it.
			if (
				(new DirectoryInfo(aisAppCoordinator.AppDir).GetFiles().FirstOrDefault(item => item.Name.ToLower() == "aisupdateClient.exe".ToLower())) != null
				)
			{
				aisLogger.Write("Обнаружено обновление для клиента обновления", AisLog.aisLogItemType.trace, AisLog.aisLogVerbosity.Debug);
				new Thread(updateUpdateClient).Start();
			}
			int Port = Convert.ToInt32(aisConfig.keyValue("port"));
			host = new aisServiceHosting<ais7AdminServer, Iais7Admin>(false);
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

		/// <summary>
		/// Replaces the update client under UpdateClient. It waits until that exe can be opened for
		/// writing, kills running instances, and copies the new exe's listed assemblies plus the
		/// extra libraries. It then deletes the source exe so the next Start does not repeat the
		/// work.
		/// </summary>
		private void updateUpdateClient()
		{
			try
			{
				int level = 0;
				// Up to 300 tries 2 seconds apart, about 10 minutes in all. After the last failed
				// try the loop ends and copying goes ahead.
				while (level < 300)
				{
					try
					{
						var fs = File.OpenWrite(aisAppCoordinator.AppDir + "\\UpdateClient\\aisupdateClient.exe");
						fs.Close();
						break;
					}
					catch
					{
						level++;
						Thread.Sleep(2 * 1000);
					}
				}
				foreach (var p in Process.GetProcessesByName("aisupdateClient")) p.Kill();
				ais7AssemblyList res = new ais7AssemblyList();
				// Fills res with the assembly list read from the new exe. Each listed name is
				// copied from the application directory, overwriting any existing copy.
				aisAssemblyInfoLoader.LoadAssembly(aisAppCoordinator.AppDir + "\\aisupdateClient.exe", res);
				foreach (var item in res.AList)
					File.Copy(aisAppCoordinator.AppDir + "\\" + item.name, aisAppCoordinator.AppDir + "\\UpdateClient\\" + item.name, true);
				// Libraries absent from the application directory are skipped.
				string[] libs = new string[] { "Newtonsoft.Json.dll", "Npgsql.dll", "System.Runtime.CompilerServices.Unsafe.dll", "System.Threading.Tasks.Extensions.dll", "System.ValueTuple.dll" };
				foreach (var item in libs)
					if (File.Exists(aisAppCoordinator.AppDir + "\\" + item))
						File.Copy(aisAppCoordinator.AppDir + "\\" + item, aisAppCoordinator.AppDir + "\\UpdateClient\\" + item, true);
				File.Delete(aisAppCoordinator.AppDir + "\\aisupdateClient.exe");
			}
			catch (Exception e)
			{
				aisLogger.Write(e);
			}
		}

		public List<ais7UserConnectedInfoShort> GetConnectedUsers()
		{
			var wcfModule = aisAppCoordinator.Instance.GetModule(aisModuleEnum.WCFHost);
			// The WCFHost module must expose a ConnectedUsers property of this list type, or the
			// reflection call or the cast fails.
			return (List<ais7UserConnectedInfoShort>)wcfModule.GetType().GetProperty("ConnectedUsers").GetValue(wcfModule);
		}

		public bool AmIAdmin()
		{
			// вызов без удостоверения Windows - не администратора (под Mono ServiceSecurityContext без свойства Security падает)
			var identity = OperationContext.Current.IncomingMessageProperties?.Security?.ServiceSecurityContext?.WindowsIdentity;
			// A call with no Windows identity is treated as not coming from an administrator.
			if (identity == null) return false;
			var winPrincipal = new WindowsPrincipal(identity);
			return winPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
		}

		public void WriteFile(string fileName, byte[] content) => File.WriteAllBytes(resolveAppDirPath(fileName), content);

		public byte[] ReadFile(string fileName)
		{
			var path = resolveAppDirPath(fileName);
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}

		/// <summary>
		/// Confines a caller-supplied file name to the application directory. The base gets a
		/// trailing separator before the prefix test, so for base C:\App a sibling such as
		/// C:\AppX\a is rejected, and "..\x.txt" resolves to C:\x.txt and throws. An empty name
		/// resolves to the base itself without the separator and is rejected as well. An empty
		/// AppDir means the current directory.
		/// </summary>
		private static string resolveAppDirPath(string fileName)
		{
			var baseDir = Path.GetFullPath(string.IsNullOrEmpty(aisAppCoordinator.AppDir) ? "." : aisAppCoordinator.AppDir);
			var fullPath = Path.GetFullPath(Path.Combine(baseDir, fileName));
			var prefix = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseDir : baseDir + Path.DirectorySeparatorChar;
			if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
				throw new UnauthorizedAccessException("Путь выходит за пределы каталога приложения: " + fileName);
			return fullPath;
		}

		public void DoMessage(List<Guid> mList, aisMessage4User message)
		{
			var wcfModule = aisAppCoordinator.Instance.GetModule(aisModuleEnum.WCFHost);
			var method = wcfModule.GetType().GetMethod("DoMessage");
			method.Invoke(wcfModule, new object[] { mList, message });
		}

		/// <summary>
		/// Resolves a key for the calling Windows user. With a security context, the user's SID is
		/// looked up in virtualKeys. A missing or expired entry triggers a portal request carrying
		/// the user name, SID and group names and SIDs, and the answer replaces the cached entry. A
		/// non-zero key is returned; otherwise, or without a security context, the result falls
		/// back to this system's key from IaisSystemId.
		/// </summary>
		public long GetKeyID()
		{
			var virtualKey = false;
			try
			{
				if (OperationContext.Current != null && OperationContext.Current.IncomingMessageProperties?.Security?.ServiceSecurityContext != null) // под Mono свойство ServiceSecurityContext без Security падает
				{
					var winPrincipal = new WindowsPrincipal(OperationContext.Current.ServiceSecurityContext.WindowsIdentity);
					var winIdentity = winPrincipal.Identity as WindowsIdentity;
					var sid = winIdentity.User.ToString().ToUpper();
					virtualKeyCash cash;
					lock (virtualKeys) cash = virtualKeys.FirstOrDefault(item => item.userSid == sid);

					if (cash == null || !cash.IsActual)
					{
						var request = new userKeyRequest()
						{
							userName = winIdentity.Name,
							userSID = sid,
							groups = winIdentity.Groups
								.Select(ir =>
								{
									var gp = new userGroup();
									gp.name = ir.Translate(typeof(NTAccount)).ToString();
									gp.sid = new SecurityIdentifier(ir.Value).ToString().ToUpper();
									return gp;
								})
								.ToArray()
						};

						try
						{
							var newKeyID = new keyPortalInfo().GetUserKeyId(request);
							lock (virtualKeys)
							{
								virtualKeys.RemoveAll(i => i.userSid == sid);
								virtualKeys.Add(new virtualKeyCash() { keyId = newKeyID, userSid = sid });
								// A zero answer is cached too, so for the next 120 minutes that
								// user goes straight to the fallback without asking the portal.
								if (newKeyID != 0) return newKeyID;
							}
						}
						catch { virtualKey = true; }
					}
					else if (cash.keyId != 0) return cash.keyId;
				}
			}
			catch (Exception e)
			{
				// Errors while reading the identity are only written to the console before the
				// fallback.
				Console.WriteLine(e.Message);
			}
			return aisAppCoordinator.Instance.GetModule<IaisSystemId>().GetKey();
		}

		public int GetOrgByKeyID(long keyID) => new aisKeyInfoClient().GetKeyOrg(keyID);

		public string GetConnectionString()
		{
			return aisAppCoordinator.Instance.GetModule<IaisDatabaseAtServer>().connectStr();
		}

		public string KeyValue(string key)
		{
			return aisConfig.keyValue(key);
		}

		public string[] ServerVersion(bool full) => ais7Version.GetModuleVersion(full ? ais7VersionType.full : ais7VersionType.shell);

		public ais7AssemblyList GetAssemblyes(string directory)
		{
			// directory is appended to AppDir as given, with no separator added.
			ais7AssemblyList res = ais7AssemblyList.ScanDirectory(aisAppCoordinator.AppDir + directory, ais7Assembly.ExtList);
			res.Filter(aisAppCoordinator.AppDir + directory);
			return res;
		}

		internal void DisplayHelp()
		{
			Console.WriteLine("Для перевода сервера в режим, требуется указать новый режим сервера");
			Console.WriteLine("Список доступных режимов : ");
			foreach (var item in aisEnum.GetList<ais7ServerState>())
			{
				ais7Console.Write("\t" + item.Value.ToString(), ConsoleColor.Blue);
				Console.WriteLine(" - " + item.Description);
			}
		}

		/// <summary>
		/// Static, so every instance of this class shares one cache; all reads and writes lock on
		/// the list.
		/// </summary>
		static List<virtualKeyCash> virtualKeys = new List<virtualKeyCash>();

		private class virtualKeyCash
		{
			public string userSid { get; set; }
			public long keyId { get; set; }
			/// <summary>
			/// An entry expires 120 minutes after createDate, which defaults to construction time.
			/// </summary>
			public bool IsActual => (DateTime.Now - createDate).TotalMinutes < 120;
			public DateTime createDate { get; set; } = DateTime.Now;
		}

		public long ReadKeyId() => aisAppCoordinator.Instance.GetModule<IaisSystemId>().GetKey();

        public List<string> GetClientModules()
        {
			List<string> res = new List<string>();
			if (!Directory.Exists(aisAppCoordinator.AppDir + "\\ClnModules\\")) return res; // клиентских модулей нет (как GetClientUpdates)
			// A file that matches several prefixes is added once per matching prefix.
			foreach (var item in ais7Assembly.PrefList)
			{
                res.AddRange(Directory.GetFiles(aisAppCoordinator.AppDir + "\\ClnModules\\", "*.dll").Where(f => Path.GetFileName(f).ToLower().StartsWith(item))); // имена без учета регистра, как в Windows
            }
			return res;
        }

		public class userGroup
		{
			public string name { get; set; }
			public string sid { get; set; }
			/// <summary>
			/// Builds JSON by hand, escaping backslashes and quotes in the name; the SID is
			/// inserted without escaping.
			/// </summary>
			public string Json { get => "{ \"name\":\"" + name.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\", \"sid\":\"" + sid + "\" }"; }
		}
		public class userKeyRequest
		{
			public string userName { get; set; }
			public string userSID { get; set; }
			public userGroup[] groups;
			public string Json
			{
				get
				{
					// groups must be non-null, because Select is called on it.
					var jsg = string.Join(",", groups.Select(i => i.Json));
					return "{ \"username\":\"" + userName.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\", " +
						"\"usersid\":\"" + userSID + "\", " +
						"\"groups\":[ " + jsg + " ] }";
				}
			}
		}

        /// <summary>
        /// Posts the request to the GetUserKeyID action of the Master controller and reads back a
        /// long. Timeout and error reporting follow aisBaseApiClient, here with timeout 3500 and
        /// silent off.
        /// </summary>
        internal class keyPortalInfo : aisBaseApiClient
        {
            protected override string controllerName => "Master";
            protected override int timeout => 3500;
            protected override bool silent => false;

            public long GetUserKeyId(userKeyRequest request) => Post<userKeyRequest, long>("GetUserKeyID", request);
		}
	}
}
