using System.Windows.Forms;

namespace AisModuleCoreUI
{
  public static class aisFileDialogExtensions
  {
    /// <summary>
    /// Имя файла, выбранного в диалоге
    /// </summary>
    public static string GetFileName(this FileDialog dialog) => dialog.FileName;
  }
}
