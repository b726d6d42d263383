using System.IO;
using System.Linq;

namespace Ais7ImportExportCore
{
  /// <summary>
  /// Файл рабочего списка ИССО: по одному коду ИССО в строке
  /// </summary>
  public static class ais7WorkListFile
  {
    public static int[] Load(string fileName)
    {
      return File.ReadAllLines(fileName).Where(i => i.Trim() != "").Select(i => int.Parse(i.Trim())).ToArray();
    }
  }
}
