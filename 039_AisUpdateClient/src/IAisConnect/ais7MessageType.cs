namespace IAisConnect
{
  /// <summary>
  /// Сообщения клиентам о предстоящем обновлении (номер - код ais7ModuleMessageId клиента)
  /// </summary>
  public enum ais7MessageType
  {
    /// <summary>
    /// Текст сообщения показывается пользователю
    /// </summary>
    mtPrepareUpdate = 0,
    /// <summary>
    /// Просьба закрыть приложение
    /// </summary>
    mtPromptForUpdate = 1,
  }
}
