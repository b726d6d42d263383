/*
 * Parser for version 1 of the binary exchange file. Init makes one pass over the stream and
 * records, in map, the offset of every element's tag together with the element class found there;
 * it then rewinds to offset 0. FetchNext uses that index to create and read the element at the
 * current position. Scheme elements update lastScheme, and Data elements need it to decode their
 * rows, so elements must be fetched in file order.
 */
using System;
using MimeBex;

namespace Ais7ImportExportCore.FileContents
{
    [VersionSupported(FileVersion = 1)]
    class BinaryParser1 : BinaryParserBase
    {
        public override void Init(aisBinaryIStream istream)
        {
            stream = istream;

            types.Add(typeof(BinaryElementVersion));
            // The version element is registered at offset 0 and the header at offset 4, ahead of
            // the tagged elements.
            map.Add(0, 0);
            types.Add(typeof(BinaryElementHeader));
            map.Add(4, 1);

            var hdr = new BinaryElementHeader();
            hdr.Read(stream);

            while (!stream.EOF)
            {
                var tag = stream.ReadInt16();

                switch ((BinaryElementTag)tag)
                {
                    case BinaryElementTag.Scheme:
                        {
                            types.Add(typeof(BinaryElementTableScheme));
                            // The key is the tag's own offset: a tag read at 120 leaves the stream
                            // at 122, so it is stored under 120, which is where FetchNext will
                            // later be positioned.
                            map.Add(stream.Position - sizeof(Int16), types.Count - 1);
                            int count;
                            lastScheme.scheme = stream.ReadDataTableSchema(out count);
                            break;
                        }
                    case BinaryElementTag.Data:
                        {
                            types.Add(typeof(BinaryElementRowCollection));
                            map.Add(stream.Position - sizeof(Int16), types.Count - 1);
                            var recCount = stream.ReadInt32();
                            // Rows are read only to move the stream past them; decoding each row
                            // needs the schema read just before.
                            for (int __cnt = 0; __cnt < recCount; __cnt++)
                            {
                                var row = stream.ReadDataRow(lastScheme.scheme);
                            }
                            // Empties the schema table and forces a garbage collection before the
                            // next element.
                            lastScheme.scheme.Clear();
                            GC.Collect();
                            break;
                        }
                    default:
                        // Any tag other than Scheme or Data stops the indexing pass.
                        throw new UnknownElementException("Неопознанный элемент с тегом " + tag.ToString());
                }
            }
            stream.Position = 0;
        }
        
        public override BinaryElementBase FetchNext()
        {
            if (stream.EOF)
                return null;

            // The current position must be an element start recorded by Init; otherwise the
            // dictionary lookup throws KeyNotFoundException.
            typeIndex = map[stream.Position];
            BinaryElementBase t = (BinaryElementBase)Activator.CreateInstance(types[typeIndex++]);
            if (t is BinaryElementTableScheme) lastScheme = t as BinaryElementTableScheme;
            // DataTable.Clone copies only the structure, so each row collection gets its own empty
            // table shaped like the latest schema.
            if (t is BinaryElementRowCollection) (t as BinaryElementRowCollection).Table = lastScheme.scheme.Clone();
            t.Read(stream);
            return t;
        }

        BinaryElementTableScheme lastScheme = new BinaryElementTableScheme();
    }
}
