using System;

namespace Ais7ImportExportCore
{
  /// <summary>
  /// событие об окончании операци
  /// </summary>
  public class OperationEventArgs: EventArgs
  {
    /// <summary>
    /// Результат операции
    /// </summary>
    public OperationResultBase result { get; protected set; }
    /// <summary>
    /// Количество обработанных записей
    /// </summary>
    public long processedRecords { get; internal set; }
    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="result"></param>
    public OperationEventArgs(OperationResultBase result, long processed)
    {
      this.result = result;
      processedRecords = processed;
    }
  }
}
