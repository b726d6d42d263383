/*
 * Finds and builds the user-interface object for a check point. GetUiObject takes the source's
 * runtime type, and getObjectUiType scans an assembly for subclasses of aisCheckPointControl that
 * SourceDataType.IsTypeHasAttribute matches to that type. The match is then created through its
 * constructor that takes the source.
 */
using TorvoTra.CheckPoint;
using System;
using System.Linq;
using System.Reflection;

namespace AisPcUI.CheckPointControls
{
  /// <summary>
  /// Класс, фиксирующий расширения стандартной опоры расширением aisCheckPointControl 
  /// </summary>
  public static class aisCheckPointExtension
  {
    /// <summary>
    /// Метод, определяющий тип ассоциированный с расширением aisCheckPointControl для данного источника  
    /// </summary>
    /// <param name="sourceType">Тип данных, для которых необходимо определить расширение</param>
    /// <returns>Тип данных расширения</returns>
    private static Type getObjectUiType(Type sourceType)
    {
      // Only types in the assembly returned by GetCallingAssembly are searched, and with several
      // matches the first one in GetTypes order wins.
      var types = Assembly.GetCallingAssembly().GetTypes().Where(i =>
          i.IsSubclassOf(typeof(aisCheckPointControl))
        ).ToArray();
      types = types.ToList().Where(i => SourceDataType.IsTypeHasAttribute(i, sourceType)).ToArray();
      return types.FirstOrDefault();
    }

    /// <summary>
    /// Паблик-метод, возвращающий расширение aisCheckPoint для данного источника
    /// </summary>
    /// <param name="source">Источник</param>
    /// <returns>Целевое расширение</returns>
    public static aisCheckPointControl GetUiObject(this ais7CheckPoint source)
    {
      var type = getObjectUiType(source.GetType());
      // When no subclass matches, type is null and Activator.CreateInstance throws
      // ArgumentNullException.
      return (aisCheckPointControl)Activator.CreateInstance(type, source);
    }
  }
}
