/*
 * Tags a class, at most once, with the OperationType it performs.
 */
using System;

namespace Ais7ImportExportCore
{
  [AttributeUsage(AttributeTargets.Class)]
  public class ImportExportAttribute: Attribute
  {
    public OperationType OpType { get; set; }
  }
}
