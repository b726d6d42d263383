using System.IO;

namespace Ais7ClientModuleReportCommon.Properties
{
    /// <summary>
    /// Ресурсы набора отчетов: title_empty - пустой титульный лист паспорта (DOCX, метки [название], [код], [дата])
    /// </summary>
    internal static class Resources
    {
        internal static byte[] title_empty
        {
            get
            {
                using (var s = typeof(Resources).Assembly.GetManifestResourceStream("title_empty.docx"))
                using (var ms = new MemoryStream())
                {
                    s.CopyTo(ms);
                    return ms.ToArray();
                }
            }
        }
    }
}
