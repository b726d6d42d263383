using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IAis7Connect;

namespace AisRCon
{
  /// <summary>
  /// Подключение консоли к серверу через Iais7RemoteConsole: команды уходят на сервер с ключом id,
  /// вывод сервера забирается опросом GetOutput и передается в ResponceRecieved
  /// </summary>
  abstract class aisRClient
  {
    protected readonly long id;
    protected readonly string name;
    Iais7RemoteConsole proxy;

    public event EventHandler<IEnumerable<string>> ResponceRecieved;

    public ConnectState ConnectState { get; protected set; } = ConnectState.NotConnected;

    /// <summary>
    /// Попытка подключения завершена (успешно или с ошибкой, см. ConnectState)
    /// </summary>
    public bool Connected => ConnectState == ConnectState.Connected || ConnectState == ConnectState.Error;

    protected aisRClient(long id, string name)
    {
      this.id = id;
      this.name = name;
    }

    protected abstract Iais7RemoteConsole open();

    public async Task Connect()
    {
      ConnectState = ConnectState.Connecting;
      try
      {
        await Task.Run(() =>
        {
          proxy = open();
          proxy.Connect(id);
        });
        ConnectState = ConnectState.Connected;
        write("[s] Подключено: " + name);
        new Thread(poll) { IsBackground = true }.Start();
      }
      catch (Exception ex)
      {
        error(ex);
      }
    }

    public void SendCommand(string cmd)
    {
      try
      {
        proxy.SendCommand(id, cmd);
      }
      catch (Exception ex)
      {
        error(ex);
      }
    }

    public void Disconnect()
    {
      if (ConnectState != ConnectState.Connected)
        return;
      ConnectState = ConnectState.NotConnected;
      try
      {
        proxy.Disconnect(id);
      }
      catch
      {
      }
    }

    void poll()
    {
      while (ConnectState == ConnectState.Connected)
        try
        {
          byte[] output = proxy.GetOutput(id);
          if (output != null && output.Length > 0)
            write(Encoding.UTF8.GetString(output));
          else
            Thread.Sleep(200);
        }
        catch (Exception ex)
        {
          if (ConnectState == ConnectState.Connected)
            error(ex);
        }
    }

    void error(Exception ex)
    {
      ConnectState = ConnectState.Error;
      write($"[e] Нет связи с сервером {name}: {(ex.InnerException ?? ex).Message}");
    }

    void write(string text) => ResponceRecieved?.Invoke(this, new[] { text });
  }
}
