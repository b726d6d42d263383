using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using AisModuleCore;

namespace IAis7Connect
{
  /// <summary>
  /// Привязка и каналы WCF: адрес сервиса http://host:port/<полное имя контракта>, BasicHttpBinding
  /// </summary>
  public static class aisBinding
  {
    /// <summary>
    /// Привязка сервиса; bigData - большие сообщения и долгие тайм-ауты
    /// </summary>
    public static BasicHttpBinding GetBinding(bool bigData)
    {
      var binding = new noKeepAliveBinding();
      if (bigData)
      {
        binding.MaxReceivedMessageSize = int.MaxValue;
        binding.MaxBufferSize = int.MaxValue;
        binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
        binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
        binding.SendTimeout = binding.ReceiveTimeout = TimeSpan.FromMinutes(10);
      }
      return binding;
    }

    /// <summary>
    /// Без keep-alive: клиент под Mono иначе шлет запрос в соединение, уже закрытое сервером, и ждет ответа вечно
    /// </summary>
    class noKeepAliveBinding : BasicHttpBinding
    {
      public override BindingElementCollection CreateBindingElements()
      {
        var elements = base.CreateBindingElements();
        elements.Find<HttpTransportBindingElement>().KeepAliveEnabled = false;
        return elements;
      }
    }

    public static EndpointAddress GetAddress(string host, int port, string contract) =>
      new EndpointAddress(string.Format("http://{0}:{1}/{2}", host, port, contract));

    public static T Connect<T>(Binding binding, string host, int port, string contract) =>
      new ChannelFactory<T>(binding, GetAddress(host, port, contract)).CreateChannel();

    public static T Connect<T>(Binding binding, string host, int port) => Connect<T>(binding, host, port, typeof(T).ToString());

    /// <summary>
    /// Подключение; open - сразу открыть канал
    /// </summary>
    public static T Connect<T>(Binding binding, string host, int port, bool open)
    {
      T channel = Connect<T>(binding, host, port);
      if (open)
        ((ICommunicationObject)channel).Open();
      return channel;
    }

    public static T Connect<T>(string host, int port) => Connect<T>(GetBinding(true), host, port);

    public static T GetChannel<T>(Binding binding, string host, int port) => Connect<T>(binding, host, port);

    public static T GetChannel<T>(string host, int port) => Connect<T>(GetBinding(true), host, port);

    public static T GetChannel<T>() => GetChannel<T>(aisAppCoordinator.Instance.ServerHost, aisAppCoordinator.Instance.Port);

    public static T GetChannel<T>(ClientCredentials credentials)
    {
      var factory = new ChannelFactory<T>(GetBinding(true), GetAddress(aisAppCoordinator.Instance.ServerHost, aisAppCoordinator.Instance.Port, typeof(T).ToString()));
      factory.Endpoint.Behaviors.Remove(typeof(ClientCredentials));
      factory.Endpoint.Behaviors.Add(credentials);
      return factory.CreateChannel();
    }
  }
}
