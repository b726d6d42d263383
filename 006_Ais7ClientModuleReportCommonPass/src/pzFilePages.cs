/*
 * A book item whose document bytes come straight from an external file, with its type taken from
 * the file's extension.
 */
using System.IO;

namespace Ais7ClientModuleReportCommon.Passport 
{
    //класс обозначающий страницу из внешнего файла
    internal class pzFilePages : AisKniga.aisKnigaItem
    {
        public string FileName { get; protected set; }

        public pzFilePages(int cIsso,string fielName): base(cIsso, -1)
        {
            FileName = fielName;
            // The dot is dropped, so "a.pdf" gives "pdf", and a name without an extension gives
            // "".
            filetype = Path.GetExtension(fielName).TrimStart('.');
        }

        /// <summary>
        /// The whole file is read again on each call.
        /// </summary>
        public override byte[] UnzippedDocData() => File.ReadAllBytes(FileName);

        public override string ToString() => "Файл \"" + FileName + "\"";
    }
}
