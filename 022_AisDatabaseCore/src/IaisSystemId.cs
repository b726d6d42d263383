namespace AisModuleCore
{
  /// <summary>
  /// Модуль, знающий ключ системы (идентификатор лицензии): на сервере - модуль ключа, у клиента - ais7AdminClient.
  /// Ключ уходит с каждым запросом к БД (aisDbSettings.KeyID); 0 - ключа нет.
  /// </summary>
  public interface IaisSystemId
  {
    long GetKey();
  }
}
