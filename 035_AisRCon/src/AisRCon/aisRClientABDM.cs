using System;
using System.Collections.Generic;
using AisConfig;
using IAis7Connect;

namespace AisRCon
{
  /// <summary>
  /// Подключение к серверу АБДМ через мастер-сервер (MasterHost:MasterPort), сервер выбирается ключом
  /// </summary>
  class aisRClientABDM : aisRClient
  {
    public aisRClientABDM(Tuple<long, string> server) : base(server.Item1, server.Item2)
    {
    }

    static Iais7RemoteConsole master() =>
      aisBinding.Connect<Iais7RemoteConsole>(aisBinding.GetBinding(true), aisConfig.keyValue("MasterHost"), Convert.ToInt32(aisConfig.keyValue("MasterPort")));

    protected override Iais7RemoteConsole open() => master();

    /// <summary>
    /// Серверы, подключенные к мастер-серверу: ключ и название
    /// </summary>
    public static List<Tuple<long, string>> GetConnected() => master().GetConnectedEx();
  }
}
