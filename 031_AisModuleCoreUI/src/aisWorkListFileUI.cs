using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace AisUI
{
  /// <summary>
  /// Рабочий список ИССО в файле (по одному коду ИССО в строке, как читает ais7WorkListFile): выбор файла пользователем
  /// </summary>
  public static class aisWorkListFileUI
  {
    const string filter = "Список ИССО (*.txt)|*.txt|Все файлы|*.*";

    public static void Save(int[] issoList)
    {
      using (var dialog = new SaveFileDialog { Filter = filter })
        if (dialog.ShowDialog() == DialogResult.OK)
          File.WriteAllLines(dialog.FileName, issoList.Select(i => i.ToString()));
    }

    public static int[] Load()
    {
      using (var dialog = new OpenFileDialog { Filter = filter })
        return dialog.ShowDialog() == DialogResult.OK
          ? File.ReadAllLines(dialog.FileName).Where(i => i.Trim() != "").Select(i => int.Parse(i.Trim())).ToArray()
          : null;
    }
  }
}
