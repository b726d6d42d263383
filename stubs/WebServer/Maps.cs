// Stand-in for the portal's map page (Maps/Home, opened in a browser by 020 aisGeo.ShowOnMap): ShowStage1 keeps the
// posted structures as maps\<token>.json and answers the token; ShowStage2/<token> is a plain page that names each
// structure and the coordinates it was given (no map is drawn).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace WebServer
{
  public class maps : controller
  {
    public maps(string folder) : base(Path.Combine(folder, "maps")) { }

    static string point(JToken item, string n) =>
      string.Format(CultureInfo.InvariantCulture, "{0}, {1}", (double)item[n + "Latitude"], (double)item[n + "Longitude"]);

    public override object Answer(request r)
    {
      switch (r.Action)
      {
        case "ShowStage1":
          Guid token = Guid.NewGuid();
          write(Path.Combine(folder, token + ".json"), r.Json);
          return token;
        case "ShowStage2":
          string file = Path.Combine(folder, (Guid.TryParse(r.Rest.FirstOrDefault(), out Guid t) ? t : Guid.Empty) + ".json");
          if (!File.Exists(file))
            return answer.NotFound;
          var rows = JObject.Parse(File.ReadAllText(file))["Items"].Select(i =>
            $"<tr><td>{(int)i["CIsso"]}</td><td>{WebUtility.HtmlEncode((string)i["Description"])}</td><td>{point(i, "p1")}</td><td>{point(i, "p2")}</td></tr>");
          return new answer
          {
            ContentType = "text/html",
            Text = "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Сооружения на карте</title></head><body><h1>Сооружения на карте</h1>" +
              "<table border=\"1\"><tr><th>Код ИССО</th><th>Сооружение</th><th>Начало (широта, долгота)</th><th>Конец (широта, долгота)</th></tr>" +
              string.Concat(rows) + "</table></body></html>"
          };
        default:
          return answer.NotFound;
      }
    }
  }
}
