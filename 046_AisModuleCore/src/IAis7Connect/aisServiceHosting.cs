using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using AisLog;

namespace IAis7Connect
{
  /// <summary>
  /// Размещение отдельного сервиса TSvc с контрактом TContract по адресу http://localhost:port/<полное имя контракта>
  /// </summary>
  public class aisServiceHosting<TSvc, TContract>
  {
    ServiceHost host;
    readonly bool withMetadata;

    /// <param name="withMetadata">публиковать метаданные (mex)</param>
    public aisServiceHosting(bool withMetadata)
    {
      this.withMetadata = withMetadata;
    }

    public bool StartService(int port, Binding binding)
    {
      try
      {
        host = new ServiceHost(typeof(TSvc), new Uri(string.Format("http://localhost:{0}/", port)));
        var debug = host.Description.Behaviors.Find<ServiceDebugBehavior>();
        if (debug == null)
          host.Description.Behaviors.Add(debug = new ServiceDebugBehavior());
        debug.IncludeExceptionDetailInFaults = true;
        debug.HttpHelpPageEnabled = false; // страница справки заняла бы корень общего порта
        host.AddServiceEndpoint(typeof(TContract), binding, typeof(TContract).ToString());
        if (withMetadata)
        {
          host.Description.Behaviors.Add(new ServiceMetadataBehavior { HttpGetEnabled = true });
          host.AddServiceEndpoint(typeof(IMetadataExchange), MetadataExchangeBindings.CreateMexHttpBinding(), typeof(TContract).ToString() + "/mex");
        }
        host.Open();
        aisLogger.Write(typeof(TContract).ToString() + " Ok");
        return true;
      }
      catch (Exception ex)
      {
        aisLogger.Write(ex);
        return false;
      }
    }

    public void StopService()
    {
      if (host != null && host.State == CommunicationState.Opened)
        host.Close();
      host = null;
    }
  }
}
