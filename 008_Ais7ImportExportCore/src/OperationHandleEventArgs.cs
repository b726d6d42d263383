/*
 * Carries a logger to OperationHandle subscribers, who can set the HasErrors and HasWarnings flags
 * on the same object.
 */
using AisLog;
using System;

namespace Ais7ImportExportCore
{
  public class OperationHandleEventArgs: EventArgs
  {
    public bool HasErrors { get; set; }
    public bool HasWarnings { get; set; }
    public IaisLogger Logger { get; protected set; }
    public OperationHandleEventArgs(IaisLogger log)
    {
      Logger = log;
    }
  }
}
