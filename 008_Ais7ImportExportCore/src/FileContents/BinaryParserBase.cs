/*
 * Base for the versioned binary parsers. Init must fill map, which links each element's start
 * offset to an index in types. FetchNext then creates the element type recorded for the current
 * stream position, lets it read itself and returns it, or returns null at end of stream.
 */
using System;
using System.Collections.Generic;
using MimeBex;

namespace Ais7ImportExportCore.FileContents
{
    abstract class BinaryParserBase
    {
        protected aisBinaryIStream stream;

        protected List<Type> types = new List<Type>();
        protected Dictionary<long, int> map = new Dictionary<long, int>();
        protected int typeIndex;

        public abstract void Init(aisBinaryIStream istream);

        public virtual BinaryElementBase FetchNext()
        {
            if (stream.EOF)
                return null;

            typeIndex = map[stream.Position];
            BinaryElementBase t = (BinaryElementBase)Activator.CreateInstance(types[typeIndex++]);
            t.Read(stream);
            return t;
        }
    }
}
