using System;
using AisDatabaseCore;
using AisLog;
using Ais7Sequrity;
using AisModuleCore;

namespace Ais7ImportExportCore
{
  public abstract class ais7IEOperationBase
  {
    /// <summary>
    /// сообщает название данной операции
    /// </summary>
    public abstract string Caption { get; }
    /// <summary>
    /// стартует операцию
    /// </summary>
    public abstract void Start(ais7OperationExport opParams);
    /// <summary>
    /// сообщает о завершении операции
    /// </summary>
    public event EventHandler<OperationEventArgs> OperationFinished;
    /// <summary>
    /// сообщает о процессе выполнения операции
    /// </summary>
    public event EventHandler<OperationProgressEventArgs> OperationProgress;
    /// <summary>
    /// сообщить о событии бекапа
    /// </summary>
    public event EventHandler<OperationHandleEventArgs> OperationHandle;
    public delegate bool DIsSkipped();
    protected DIsSkipped isSkipped;
    protected ais7OperationExport operationParams;
    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="logger">Объект ведения журнала</param>
    /// <param name="isSkipped">Delegate, который проверяет допустимость продолжения работы</param>
    /// <param name="tableInfo">Описание операции</param>
    public ais7IEOperationBase(IaisLogger logger, DIsSkipped isSkipped, aisDbObject tableInfo)
    {
    }
    public ais7IEOperationBase(IaisLogger logger, DIsSkipped isSkipped)
    {
    }
    /// <summary>
    /// запустить события OperationFinished
    /// </summary>
    protected void DoOperationFinished(OperationResultBase result, long processed)
    {
      if (OperationFinished != null)
      {
        OperationFinished(this, new OperationEventArgs(result, processed));
      }
    }
    /// <summary>
    /// запустить события OperationProgress
    /// </summary>
    protected void DoOperationProgress(long progress)
    {
      if (OperationProgress != null)
      {
        OperationProgress(this, new OperationProgressEventArgs(progress));
      }
    }
    protected void DoOperationHandle(OperationHandleEventArgs e)
    {
      if (OperationHandle != null)
      {
        OperationHandle(this,e);
      }
    }
    public override string ToString()
    {
      return this.Caption;
    }
  }
}
