/*
 * Opens a backup stream for a backup parser: rewinds the stream to the start, reads and discards
 * the leading 32-bit header without checking it, then hands the rest to a BinaryParserBackup.
 * InitBackupImport and InitBackupExport pass a file or directory name to that parser, and Close
 * and Dispose close the wrapped stream.
 */
using System;

using MimeBex;
using System.Xml.Serialization;
using Ais7ImportExportCore.FileContents;

namespace Ais7ImportExportCore
{
  public class ais7BackupBinaryDeserealizer : IDisposable
  {
    private readonly aisBinaryIStream stream;
    private BinaryParserBase _parser;

    public ais7BackupBinaryDeserealizer(aisBinaryIStream istream)
    {
      stream = istream;
      stream.Position = 0;
      initParser();
    }
    public void initParser()
    {
      stream.ReadInt32();
      _parser = new BinaryParserBackup();
      _parser.Init(stream);
    }
    public void InitBackupImport(string fileName)
    {
      ((BinaryParserBackup)_parser).DoImport(fileName);
    }
    public void InitBackupExport(string dirName)
    {
      ((BinaryParserBackup)_parser).DoExport(dirName);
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
