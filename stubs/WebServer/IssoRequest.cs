// Stand-in for the portal's register of change requests (api/IssoRequest, 010 aisRequestClient): a request sent
// through the portal (IssoModify - structures to add, change or delete; NewRemontExec - repairs done) is stored as
// IssoRequest\<number>.json with its date and answered with its number; GetChanges lists back, for a database and a
// year, the structures that the stored requests add (ToNew) or remove (ToDelete).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace WebServer
{
  public class issoRequest : controller
  {
    public issoRequest(string folder) : base(Path.Combine(folder, "IssoRequest")) { }

    JObject[] stored() => (Directory.Exists(folder) ? Directory.GetFiles(folder, "*.json") : new string[0]).Select(f => JObject.Parse(File.ReadAllText(f))).ToArray();

    public override object Answer(request r)
    {
      switch (r.Action)
      {
        case "IssoModify":
        case "NewRemontExec":
          var request = r.Json;
          int id = stored().Select(i => (int)i["Id"]).DefaultIfEmpty(0).Max() + 1;
          request["Id"] = id;
          request["DatePost"] = DateTime.Now;
          write(Path.Combine(folder, id + ".json"), request);
          return new { Result = 0, Value = id, Message = (string)null };
        case "GetChanges":
          int cDatabase = int.Parse(r.Query["value1"]), year = int.Parse(r.Query["value2"]);
          return stored().Where(i => (int?)i["DatabaseId"] == cDatabase && ((DateTime)i["DatePost"]).Year == year)
            .SelectMany(i => new[] { new { list = "ToNew", sign = 1 }, new { list = "ToDelete", sign = -1 } }
              .SelectMany(l => (i[l.list] as JArray ?? new JArray()).Select(item => new
              {
                CIsso = (int?)item["CIsso"] ?? 0,
                MDate = (DateTime)i["DatePost"],
                AddOrRemove = (short)l.sign,
                Reason = (short?)i["ModifyReason"] ?? 0,
              })))
            .ToArray();
        default:
          return answer.NotFound;
      }
    }
  }
}
