/*
 * Attaches operation Types to run before a class, e.g. ais7BeforeExportBin.
 */
using System;

namespace Ais7ImportExportCore
{

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public class ImportExportBeforeOperationAttribute: Attribute
  {
    public Type OperationType  { get; set; }
  }
}
