/*
 * Writes binary element files: each constructor wraps its target in an aisBinaryOStream and
 * immediately writes a BinaryElementVersion element, so every output begins with that element.
 * WriteElement writes one element and flushes after each, and Dispose closes the stream.
 */
using System;

using MimeBex;
using System.IO;
using Ais7ImportExportCore.FileContents;

namespace Ais7ImportExportCore
{
  public class ais7BinarySerializer: IDisposable
  {
    /// <summary>
    /// writing stream
    /// </summary>
    private aisBinaryOStream stream;
    public ais7BinarySerializer(string file)
    {
      // FileMode.Create overwrites an existing file of the same name.
      stream = new aisBinaryOStream(new FileStream(file, FileMode.Create));
      BinaryElementVersion ver = new BinaryElementVersion();
      WriteElement(ver);
    }
    public ais7BinarySerializer(Stream input)
    {
      stream = new aisBinaryOStream(input);
      BinaryElementVersion el = new BinaryElementVersion();
      WriteElement(el);
    }
    public ais7BinarySerializer(aisBinaryOStream istream)
    {
        stream = istream;
        BinaryElementVersion el = new BinaryElementVersion();
        WriteElement(el);
    }
    public void WriteElement(BinaryElementBase element)
    {
      element.Write(stream);
      stream.Flush();
    }

    public void Dispose()
    {
      stream.Close();
    }
  }
}
