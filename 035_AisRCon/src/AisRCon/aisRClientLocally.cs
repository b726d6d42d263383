using System;
using AisConfig;
using IAis7Connect;

namespace AisRCon
{
  /// <summary>
  /// Прямое подключение к серверу по адресу "хост[:порт]" (порт по умолчанию - ключ port)
  /// </summary>
  class aisRClientLocally : aisRClient
  {
    public aisRClientLocally(string address) : base(DateTime.Now.Ticks, address)
    {
    }

    protected override Iais7RemoteConsole open()
    {
      string[] parts = name.Trim().Split(':');
      int port = Convert.ToInt32(parts.Length > 1 ? parts[1] : aisConfig.keyValue("port"));
      return aisBinding.Connect<Iais7RemoteConsole>(aisBinding.GetBinding(true), parts[0], port);
    }
  }
}
