using System.Runtime.Serialization;

namespace IAis7Connect
{
  /// <summary>
  /// Сообщение сервера пользователю (забирается клиентом через KeepConnect)
  /// </summary>
  [DataContract]
  public class aisMessage4User
  {
    [DataMember]
    public int MessageId { get; set; }
    [DataMember]
    public string Message { get; set; }

    public aisMessage4User(int messageId, string message)
    {
      MessageId = messageId;
      Message = message;
    }
  }
}
