using System;

namespace Ais7ImportExportCore
{
  /// <summary>
  /// событие о процессе выполнения операции
  /// </summary>
  public class OperationProgressEventArgs: EventArgs
  {
    /// <summary>
    /// Процесс выполнения операции
    /// </summary>
    public long Progress { get; protected set; }
    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="progress"></param>
    public OperationProgressEventArgs(long progress)
    {
      Progress = progress;
    }
  }
}
