using System.IO;
using System.IO.Compression;
using System.Linq;

namespace AisSysUtils
{
    /// <summary>
    /// Упаковка одного документа в zip-архив (так документы хранятся в базе) и распаковка первого файла архива
    /// </summary>
    public static class aisZip
    {
        public static byte[] ZipFile(string fileName) => ZipFile(Path.GetFileName(fileName), fileName);

        /// <summary>
        /// Архив из файла fileName, записанного под именем entryName
        /// </summary>
        public static byte[] ZipFile(string entryName, string fileName) => ZipFile(File.ReadAllBytes(fileName), entryName);

        public static byte[] ZipFile(byte[] data, string entryName)
        {
            using (var ms = new MemoryStream())
            {
                using (var archive = new ZipArchive(ms, ZipArchiveMode.Create, true))
                using (var entry = archive.CreateEntry(entryName).Open())
                    entry.Write(data, 0, data.Length);
                return ms.ToArray();
            }
        }

        public static MemoryStream UnzipFileToStream(this Stream stream)
        {
            var result = new MemoryStream();
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Read, true))
            using (var entry = archive.Entries.First().Open())
                entry.CopyTo(result);
            result.Position = 0;
            return result;
        }

        public static void UnzipFile(this Stream stream, string fileName)
        {
            using (var ms = stream.UnzipFileToStream())
                File.WriteAllBytes(fileName, ms.ToArray());
        }
    }
}
