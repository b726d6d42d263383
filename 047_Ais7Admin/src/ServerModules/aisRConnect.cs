/*
 * A client for the RControl API controller that registers and unregisters this key with a master
 * server, pings it and posts console output, with keyId in every request. Failures never
 * propagate: Register and Leave log a warning, Ping returns null and SendOutput drops the error.
 */
using System;
using AisSysUtils;
using System.Threading.Tasks;

namespace Ais7Admin.ServerModules
{
	/// <summary>
	/// Request body for SendOutput, pairing the key with the payload.
	/// </summary>
	public class rconRequest<T> {
		public long keyId { get; set; }
		public T value { get; set; }
	}
	
	class aisRConnect : aisBaseApiClient
	{
		long keyId = 0;
		protected override string controllerName => "RControl";
		protected override int timeout => 3500;

		protected override TimeSpan lockInterval => TimeSpan.FromMinutes(1);

		public aisRConnect(long keyId)
		{
			this.keyId = keyId;
		}

		public void Leave()
		{
			try
			{
				Get("Leave", new aisGetArg<long>(keyId));
			}
			catch (Exception)
			{
				AisLog.aisLogger.Write("Ошибка отключения от мастер сервера...", AisLog.aisLogItemType.warning);
			}
		}

		public async Task<string> Ping() {
			try {
				return await GetAsync<string>("Ping", new aisGetArg<long>(keyId));
			}
			catch {
				return null;
			}
		}

		public void Register() {
			try
			{
				Get("Register", new aisGetArg<long>(keyId));
				AisLog.aisLogger.Write("Подключение к мастер-серверу успешно", AisLog.aisLogItemType.good);
			}
			catch (Exception)
			{
				AisLog.aisLogger.Write("Ошибка подключения к мастер серверу...", AisLog.aisLogItemType.warning);
			}
		}

		public void SendOutput(byte[] ms) {
			try
			{
				Post("SendOutput", new rconRequest<byte[]>() { keyId = keyId, value = ms});
			}
			catch
			{
			}
		}
	}
}
