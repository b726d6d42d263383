// Stand-in for the maker's update service: the REST controller api/Update/* that 039 aisUpdateApiClient calls.
// It serves what the folder holds: files\ - the files of the server's folder (with subfolders such as ClnModules\),
// scripts\<version>.sql - database scripts (the newest version is the database version it offers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

namespace WebServer
{
  public class update : controller
  {
    readonly string filesDir, scriptsDir;

    public update(string folder) : base(folder)
    {
      filesDir = Path.Combine(folder, "files");
      scriptsDir = Path.Combine(folder, "scripts");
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

    public override object Answer(request r)
    {
      var q = r.Query;
      object result = null;
      switch (r.Action)
      {
        case "BeginUpdate":
          result = true;
          break;
        case "GetModulesEx":
          result = modules(r.Json["clientModules"].ToObject<List<module>>() ?? new List<module>());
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
          return answer.NotFound;
      }
      return result;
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
