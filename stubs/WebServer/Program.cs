// Stand-in for the maker's web server: the portal and its REST api that the programs call through 038 aisBaseApiClient
// ({Portal}api/{controller}/{action}; the map page at {Portal}Maps/Home/...). It answers on 127.0.0.1 the controllers
// that the code calls, each in its own file, serving and storing data in one folder.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebServer
{
  public class Program
  {
    static void Main(string[] args)
    {
      string folder = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["folder"]);
      new webServer(folder).Start(int.Parse(ConfigurationManager.AppSettings["port"]));
      Thread.Sleep(Timeout.Infinite);
    }
  }

  /// <summary>
  /// Запрос к действию контроллера: сегменты адреса после действия, строка запроса, тело (JSON)
  /// </summary>
  public class request
  {
    public string Action;
    public string[] Rest;
    public NameValueCollection Query;
    public string Body;

    public JObject Json => JObject.Parse(Body);
  }

  /// <summary>
  /// Ответ не в JSON: код состояния и текст (страница html или сообщение об ошибке)
  /// </summary>
  public class answer
  {
    public int Status = 200;
    public string ContentType = "text/plain";
    public string Text;

    public static answer NotFound => new answer { Status = 404, Text = "Не найдено" };
  }

  public abstract class controller
  {
    protected readonly string folder;

    protected controller(string folder) { this.folder = folder; }

    /// <summary>
    /// Ответ на действие: answer или объект, который передается в JSON
    /// </summary>
    public abstract object Answer(request r);

    protected static JArray readArray(string file) => File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();

    protected static void write(string file, JToken value)
    {
      Directory.CreateDirectory(Path.GetDirectoryName(file));
      File.WriteAllText(file, value.ToString());
    }
  }

  public class webServer
  {
    readonly string folder;
    readonly Dictionary<string, controller> controllers;
    HttpListener listener;
    Thread thread;

    public webServer(string folder)
    {
      this.folder = Path.GetFullPath(folder);
      var portal = new portalIntegration(this.folder);
      controllers = new Dictionary<string, controller>(StringComparer.OrdinalIgnoreCase)
      {
        ["api/Update"] = new update(this.folder),
        ["api/Master"] = new master(this.folder),
        ["api/License"] = new license(),
        ["api/PortalIntegration"] = portal,
        ["api/notes"] = new notes(this.folder, portal),
        ["api/IssoRequest"] = new issoRequest(this.folder),
        ["Maps/Home"] = new maps(this.folder),
      };
    }

    public void Start(int port)
    {
      listener = new HttpListener();
      listener.Prefixes.Add($"http://127.0.0.1:{port}/");
      listener.Start();
      Console.WriteLine($"Веб-сервер http://127.0.0.1:{port}/ ({string.Join(", ", controllers.Keys)}), папка {folder}");
      thread = new Thread(() =>
      {
        HttpListenerContext ctx;
        while ((ctx = next()) != null)
          handle(ctx);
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

    void handle(HttpListenerContext ctx)
    {
      string[] path = ctx.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
      string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
      Console.WriteLine($"{ctx.Request.HttpMethod} {Uri.UnescapeDataString(ctx.Request.Url.PathAndQuery)} {body}");
      object result;
      try
      {
        result = path.Length >= 3 && controllers.TryGetValue(path[0] + "/" + path[1], out controller c)
          ? c.Answer(new request { Action = path[2], Rest = path.Skip(3).ToArray(), Query = ctx.Request.QueryString, Body = body })
          : answer.NotFound;
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
        result = new answer { Status = 500, Text = ex.Message };
      }
      var a = result as answer;
      ctx.Response.StatusCode = a?.Status ?? 200;
      ctx.Response.ContentType = (a?.ContentType ?? "application/json") + "; charset=utf-8";
      byte[] data = Encoding.UTF8.GetBytes(a != null ? a.Text : JsonConvert.SerializeObject(result));
      ctx.Response.OutputStream.Write(data, 0, data.Length);
      ctx.Response.Close();
    }
  }
}
