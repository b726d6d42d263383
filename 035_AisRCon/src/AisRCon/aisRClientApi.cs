using System;
using System.Collections.Generic;
using System.Linq;
using AisConfig;
using AisSysUtils;
using Ais7Admin.ServerModules;
using IAis7Connect;

namespace AisRCon
{
  /// <summary>
  /// Подключение к серверу АИС ИССО-Н через api портала (контроллер RControl, ключ Portal), сервер выбирается ключом
  /// </summary>
  class aisRClientApi : aisRClient
  {
    public aisRClientApi(Tuple<long, string> server) : base(server.Item1, server.Item2)
    {
    }

    protected override Iais7RemoteConsole open() => new rconApi();

    /// <summary>
    /// Серверы, подключенные к порталу: ключ и название организации
    /// </summary>
    public static List<Tuple<long, string>> GetConnected()
    {
      var keys = new keysInfo();
      return new rconApi().GetConnected().Select(i => new Tuple<long, string>(i, keys.getTitle(i))).ToList();
    }

    class rconApi : aisBaseApiClient, Iais7RemoteConsole
    {
      protected override string controllerName => "RControl";

      protected override string baseAddress => "http://" + aisConfig.keyValue("Portal") + "/api/";

      public void Connect(long keyId) => Get("Connect", new aisGetArg<long>(keyId));

      public void Disconnect(long keyId) => Get("Disconnect", new aisGetArg<long>(keyId));

      public void SendCommand(long id, string cmd) => Post("SendCommand", new rconRequest<string>() { keyId = id, value = cmd });

      public byte[] GetOutput(long id) => Get<byte[]>("GetOutput", new aisGetArg<long>(id));

      public List<long> GetConnected() => Get<List<long>>("GetConnected", null);

      public List<Tuple<long, string>> GetConnectedEx() => Get<List<Tuple<long, string>>>("GetConnectedEx", null);
    }
  }
}
