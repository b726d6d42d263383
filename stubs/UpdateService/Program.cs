// Stand-in for the maker's update service: the REST controller api/Update/* that 039 aisUpdateApiClient calls.
// It serves what a folder holds: files\ - the files of the server's folder (with subfolders such as ClnModules\),
// scripts\<version>.sql - database scripts (the newest version is the database version it offers).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UpdateService
{
  public class Program
  {
    static void Main(string[] args)
    {
      new updateService(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["folder"]).Start(int.Parse(ConfigurationManager.AppSettings["port"]));
      Thread.Sleep(Timeout.Infinite);
    }
  }

  public class updateService
  {
    readonly string filesDir, scriptsDir;
    HttpListener listener;
    Thread thread;

    public updateService(string folder)
    {
      filesDir = Path.Combine(Path.GetFullPath(folder), "files");
      scriptsDir = Path.Combine(Path.GetFullPath(folder), "scripts");
    }

    public void Start(int port)
    {
      listener = new HttpListener();
      listener.Prefixes.Add($"http://127.0.0.1:{port}/api/Update/");
      listener.Start();
      var version = scripts(new Version()).Select(i => new Version(i.Version)).DefaultIfEmpty(new Version()).Max();
      Console.WriteLine($"Сервис обновлений http://127.0.0.1:{port}/api/Update/, файлы {filesDir}, версия БД {version}");
      thread = new Thread(() =>
      {
        HttpListenerContext ctx;
        while ((ctx = next()) != null)
          try { handle(ctx); }
          catch (Exception ex) { Console.WriteLine(ex.Message); }
      }) { IsBackground = true };
      thread.Start();
    }

    // null - слушатель закрыт
    HttpListenerContext next()
    {
      try { return listener.GetContext(); }
      catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException) { return null; }
    }

    public void Stop()
    {
      listener.Close();
      thread.Join();
    }

    class module
    {
      public string Name { get; set; }
      public string VersionStr { get; set; }
      public string SubDirectory { get; set; }
      public byte[] Hash { get; set; }
    }

    class script
    {
      public string PgBody { get; set; }
      public string Version { get; set; }
      public bool NeedRestart { get; set; }
    }

    void handle(HttpListenerContext ctx)
    {
      var q = ctx.Request.QueryString;
      string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
      string action = ctx.Request.Url.Segments.Last();
      Console.WriteLine($"{action} {Uri.UnescapeDataString(ctx.Request.Url.Query)} {body}");
      object result = null;
      switch (action)
      {
        case "BeginUpdate":
          result = true;
          break;
        case "GetModulesEx":
          result = modules(JObject.Parse(body)["clientModules"].ToObject<List<module>>() ?? new List<module>());
          break;
        case "LoadModuleEx":
          string file = files().FirstOrDefault(i => Path.GetFileName(i).Equals(q["moduleName"], StringComparison.OrdinalIgnoreCase));
          result = file == null ? null : File.ReadAllBytes(file);
          break;
        case "FileListEx":
          string dir = Path.Combine(filesDir, q["directory"].Replace('\\', '/').Trim('/'));
          result = Directory.Exists(dir) ? Directory.GetFiles(dir).Select(Path.GetFileName).ToArray() : null;
          break;
        case "LoadScriptsEx":
          result = scripts(new Version(q["dbVersion"]));
          break;
        case "LogEx":
        case "CommitScriptEx":
        case "CommitUpdateEx":
        case "EndUpdate":
          break;
        default:
          ctx.Response.StatusCode = 404;
          break;
      }
      byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result));
      ctx.Response.ContentType = "application/json";
      ctx.Response.OutputStream.Write(data, 0, data.Length);
      ctx.Response.Close();
    }

    IEnumerable<string> files() => Directory.Exists(filesDir) ? Directory.GetFiles(filesDir, "*", SearchOption.AllDirectories) : new string[0];

    // сборки новее, чем у клиента (или которых у него нет), и все прочие файлы с хешем (одинаковые клиент пропускает)
    List<module> modules(List<module> client)
    {
      var result = new List<module>();
      foreach (string file in files())
      {
        string name = Path.GetFileName(file);
        string subDir = Path.GetDirectoryName(file).Substring(filesDir.Length).Replace('/', '\\');
        Version version = null;
        try { version = AssemblyName.GetAssemblyName(file).Version; }
        catch (BadImageFormatException) { }
        if (version == null)
          using (var md5 = MD5.Create())
            result.Add(new module { Name = name, SubDirectory = subDir, Hash = md5.ComputeHash(File.ReadAllBytes(file)) });
        else
        {
          var have = client.FirstOrDefault(i => name.Equals(i.Name, StringComparison.OrdinalIgnoreCase));
          if (have == null || string.IsNullOrEmpty(have.VersionStr) || new Version(have.VersionStr) < version)
            result.Add(new module { Name = name, VersionStr = version.ToString(), SubDirectory = subDir });
        }
      }
      return result;
    }

    // скрипты scripts\<версия>.sql новее версии БД, по возрастанию версии
    List<script> scripts(Version dbVersion) =>
      (Directory.Exists(scriptsDir) ? Directory.GetFiles(scriptsDir, "*.sql") : new string[0])
        .Select(i => new { file = i, version = Version.TryParse(Path.GetFileNameWithoutExtension(i), out Version v) ? v : null })
        .Where(i => i.version != null && i.version > dbVersion)
        .OrderBy(i => i.version)
        .Select(i => new script { PgBody = File.ReadAllText(i.file), Version = i.version.ToString() })
        .ToList();
  }
}
