/*
 * Reads binary element files: wraps a file path, a stream or an existing binary stream, picks a
 * parser from the leading header, then yields elements one at a time through GetNextElement. Only
 * the aisBinaryIStream constructor rewinds to position 0 before reading the header.
 */
using System;

using MimeBex;
using System.IO;
using System.Xml.Serialization;
using Ais7ImportExportCore.FileContents;

namespace Ais7ImportExportCore
{
  public class ais7BinaryDeserializer : IDisposable
  {
    private aisBinaryIStream stream;
    private BinaryParserBase parser;
    public int FileVersion { get; protected set; } = 0;
    public ais7BinaryDeserializer(string file)
    {
      stream = new aisBinaryIStream(new FileStream(file, FileMode.Open, FileAccess.Read));
      initParser();
    }
    public ais7BinaryDeserializer(Stream input)
    {
      stream = new aisBinaryIStream(input);
      initParser();
    }
    public ais7BinaryDeserializer(aisBinaryIStream istream)
    {
      stream = istream;
      stream.Position = 0;
      initParser();
    }
    private void initParser()
    {
      int x = stream.ReadInt32();
      // A top byte of 0xFF marks a versioned header whose low 24 bits become FileVersion, e.g.
      // 0xFF000002 selects version 2; any other first word means no header, so the stream is
      // rewound and parser version 0 is used while FileVersion stays 0.
      if ((x & 0xFF000000) >> 24 == 0xFF)
      {
        parser = BinaryParserProvider.Create(FileVersion = (x & 0x00FFFFFF));
      }
      else
      {
        stream.Position = 0;
        parser = BinaryParserProvider.Create(0);
      }
      parser.Init(stream);
    }

    public BinaryElementBase GetNextElement()
    {
      return parser.FetchNext();
    }

    public void Dispose()
    {
      Close();
    }
    public void Close()
    {
      stream.Close();
    }
  }
}
