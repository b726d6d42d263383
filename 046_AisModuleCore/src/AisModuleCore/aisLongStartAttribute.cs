using System;

namespace AisModuleCore
{
  /// <summary>
  /// Атрибут для модуля, требующего много времени при запуске
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class aisLongStartAttribute : Attribute
  {
  }
}
