/*
 * Parser for version 0 files, which hold a header followed by table-name strings, each followed by
 * data tables of that name. Init reads the header, then indexes every name and data element by
 * offset. After each element it peeks at the next string and rewinds, to see whether another table
 * with the same name follows. It ends by rewinding to 0.
 */
using MimeBex;

namespace Ais7ImportExportCore.FileContents
{
    [VersionSupported(FileVersion = 0)]
    class BinaryParserDefault : BinaryParserBase
    {
        public override void Init(aisBinaryIStream istream)
        {
            stream = istream;

            var hdr = new BinaryElementHeader();
            hdr.Read(stream);

            types.Add(typeof(BinaryElementHeader));
            // Only the header is registered at offset 0 in this format.
            map.Add(0, 0);

            while (!stream.EOF)
            {
                var pos = stream.Position;
                var nxtTableName = stream.ReadString();
                types.Add(typeof(BinaryElementTableName));
                map.Add(pos, types.Count - 1);

                if (!stream.EOF)
                {
                    pos = stream.Position;
                    var curTableName = stream.ReadString();
                    // Rewinds so ReadDataTable starts at the name string, since each data table
                    // begins with its own copy of the name.
                    stream.Position = pos;
                    while (nxtTableName == curTableName && !stream.EOF)
                    {
                        stream.ReadDataTable();
                        types.Add(typeof(BinaryElementTable));
                        map.Add(pos, types.Count - 1);
                        pos = stream.Position;
                        curTableName = stream.ReadString();
                        stream.Position = pos;
                    }
                }
            }
            stream.Position = 0;
        }
    }
}
