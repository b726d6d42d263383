// Stand-in for the central server that takes structure exports from the servers (Iais7ExportIsso_serverContract):
// PrepareExport opens an attempt, SendFile stores the file's parts in a folder, PassError marks the attempt failed,
// GetAttempts lists the attempts of a key, CreateReport writes a one-page PDF about a delivered attempt.
// Members the servers never call are not supported. Listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Ais7IssoManagement.Requests;
using Ais7Utils;
using IAis7Connect;

namespace ExportCentral
{
  public class Program
  {
    static void Main(string[] args)
    {
      new exportCentral(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["folder"]).Start(int.Parse(ConfigurationManager.AppSettings["port"]));
      Thread.Sleep(Timeout.Infinite);
    }
  }

  [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
  public class exportCentral : Iais7ExportIsso_serverContract
  {
    readonly string folder;
    readonly List<ais7RemoteExport> attempts = new List<ais7RemoteExport>();
    ServiceHost host;

    public exportCentral(string folder)
    {
      this.folder = Path.GetFullPath(folder);
      Directory.CreateDirectory(this.folder);
    }

    public void Start(int port)
    {
      host = new ServiceHost(this, new Uri($"http://127.0.0.1:{port}/"));
      host.AddServiceEndpoint(typeof(Iais7ExportIsso_serverContract), aisBinding.GetBinding(true), typeof(Iais7ExportIsso_serverContract).ToString());
      host.Open();
      Console.WriteLine($"Центральный сервер экспорта http://127.0.0.1:{port}/, файлы {folder}");
    }

    public void Stop() => host.Close();

    /// <summary>
    /// Принятый файл задания
    /// </summary>
    public string FileOf(int id) => Path.Combine(folder, id + ".bin");

    ais7RemoteExport find(int id) => attempts.Single(a => a.Id == id);

    public ais7RemoteExport[] GetAttempts(long key) => attempts.Where(a => a.KeyID == key).ToArray();

    public int PrepareExport(ais7RemoteExport header)
    {
      header.Id = attempts.Count + 1;
      header.RequestStatus = ais7ExportStatus.Processed;
      attempts.Add(header);
      File.WriteAllBytes(FileOf(header.Id), new byte[0]);
      return header.Id;
    }

    public void PassError(int g, string errMsg)
    {
      find(g).RequestStatus = ais7ExportStatus.Error;
      find(g).RejectReason = errMsg;
    }

    public bool SendFile(int id, string file, long size, long offset, byte[] data)
    {
      using (var stream = new FileStream(FileOf(id), FileMode.OpenOrCreate))
      {
        stream.Position = offset;
        stream.Write(data, 0, data.Length);
      }
      if (offset + data.Length >= size) find(id).RequestStatus = ais7ExportStatus.Delivered;
      return true;
    }

    /// <summary>
    /// Отчетный документ: одна страница PDF о задании (номер передается в первых 4 байтах id)
    /// </summary>
    public Stream CreateReport(Guid id)
    {
      var a = find(BitConverter.ToInt32(id.ToByteArray(), 0));
      string text = $"Export {a.Id}: {a.IssoCount} structure(s), {new FileInfo(FileOf(a.Id)).Length} bytes, {a.DatePost:dd.MM.yyyy}, status {a.RequestStatus}";
      string content = $"BT /F1 12 Tf 50 780 Td ({text}) Tj ET";
      var objects = new[]
      {
        "<</Type/Catalog/Pages 2 0 R>>",
        "<</Type/Pages/Kids[3 0 R]/Count 1>>",
        "<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]/Resources<</Font<</F1 4 0 R>>>>/Contents 5 0 R>>",
        "<</Type/Font/Subtype/Type1/BaseFont/Helvetica>>",
        $"<</Length {content.Length}>>\nstream\n{content}\nendstream",
      };
      var pdf = new StringBuilder("%PDF-1.4\n");
      var offsets = new List<int>();
      for (int i = 0; i < objects.Length; i++)
      {
        offsets.Add(pdf.Length);
        pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
      }
      int xref = pdf.Length;
      pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
      foreach (int o in offsets) pdf.Append($"{o:D10} 00000 n \n");
      pdf.Append($"trailer\n<</Size {objects.Length + 1}/Root 1 0 R>>\nstartxref\n{xref}\n%%EOF\n");
      return new MemoryStream(Encoding.ASCII.GetBytes(pdf.ToString()));
    }

    public bool SendData(int id, string file, long size, byte[] data) => throw new NotSupportedException();
    public string UpdateIssoListField(int id) => throw new NotSupportedException();
    public void Remove(int id) => throw new NotSupportedException();
    public bool IsFileExists(int id) => File.Exists(FileOf(id));
    public Guid DoImport(int iD, int userId, string targetDb, string issoList) => throw new NotSupportedException();
    public Guid RunCheckFileAsync(string filename, string targetDb) => throw new NotSupportedException();
    public Tuple<List<ais7ListItem>, string> GetCheckFileResults(Guid id) => throw new NotSupportedException();
  }
}
