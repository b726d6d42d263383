/*
 * Stream helpers for reading a stream byte by byte. EOF compares Position with Length. GetChar
 * returns '\0' at the end of the stream, and otherwise one byte widened to a char.
 */
using System.IO;

namespace Ais7ClientModuleImportExport.ImportItem
{
    static class StreamExtensions
    {
        public static bool EOF(this Stream stream)
        {
            return stream.Position == stream.Length;
        }

        public static char GetChar(this Stream stream)
        {
            if (EOF(stream)) return '\0';
            return (char)stream.ReadByte();
        }
    }
}
