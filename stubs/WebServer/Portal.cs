// Stand-in for the maker's portal sign-in service and its notes.
// PortalIntegration (053 aisPortalIntegrationAtServer): a file of made-up users, portal\users.json (fields of
// 053 ais7PortalUserInfo and a Password). PortalUsers lists them without passwords - all for a list request (id -1),
// else the one asked by id or guid; Authorize answers 1 for a known user (e-mail or login) with his password, else 0.
// notes (027 aisWebApiNotes): the notes of a structure kept as notes\<c_isso>\<id>.json, got, posted and deleted by a
// portal user who signs in with each call; a wrong name or password is refused (403).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace WebServer
{
  public class portalIntegration : controller
  {
    public portalIntegration(string folder) : base(Path.Combine(folder, "portal")) { }

    JObject[] users() => readArray(Path.Combine(folder, "users.json")).OfType<JObject>().ToArray();

    /// <summary>
    /// Пользователь с таким именем (e-mail или логин) и паролем, null - вход не выполнен
    /// </summary>
    public JObject SignIn(string name, string password) =>
      users().FirstOrDefault(u => name != null && (name.Equals((string)u["Email"], StringComparison.OrdinalIgnoreCase) || name.Equals((string)u["Login"], StringComparison.OrdinalIgnoreCase))
        && (string)u["Password"] == password);

    public override object Answer(request r)
    {
      var q = r.Json;
      switch (r.Action)
      {
        case "PortalUsers":
          Guid guid = (Guid?)q["guidId"] ?? Guid.Empty;
          int id = (int?)q["id"] ?? -1;
          return users().Where(u => guid != Guid.Empty ? (Guid?)u["GuidId"] == guid : id == -1 || (int)u["UserId"] == id)
            .Select(u => { var copy = (JObject)u.DeepClone(); copy.Remove("Password"); return copy; }).ToArray();
        case "Authorize":
          return (short)(SignIn((string)q["username"], (string)q["password"]) != null ? 1 : 0);
        default:
          return answer.NotFound;
      }
    }
  }

  public class notes : controller
  {
    readonly portalIntegration portal;

    public notes(string folder, portalIntegration portal) : base(Path.Combine(folder, "notes")) { this.portal = portal; }

    string file(JToken cIsso, Guid id) => Path.Combine(folder, ((int)cIsso).ToString(), id + ".json");

    public override object Answer(request r)
    {
      var q = r.Json;
      if (portal.SignIn((string)q["userName"], (string)q["userPassword"]) == null)
        return new answer { Status = 403, Text = "Пользователь портала не найден или пароль неверен" };
      var note = q["note"] as JObject;
      switch (r.Action)
      {
        case "GetNotes":
          string dir = Path.Combine(folder, ((int)q["cIsso"]).ToString());
          return (Directory.Exists(dir) ? Directory.GetFiles(dir, "*.json") : new string[0])
            .Select(f => JObject.Parse(File.ReadAllText(f))).OrderBy(n => (DateTime)n["CDate"]).ToArray();
        case "PostNote":
          Guid id = (Guid)note["Id"];
          if (id == Guid.Empty)
          {
            note["Id"] = id = Guid.NewGuid();
            note["CDate"] = DateTime.Now;
          }
          note["MDate"] = DateTime.Now;
          write(file(note["CIsso"], id), note);
          return id;
        case "DeleteNote":
          string f = file(note["CIsso"], (Guid)note["Id"]);
          if (!File.Exists(f))
            return false;
          File.Delete(f);
          return true;
        default:
          return answer.NotFound;
      }
    }
  }
}
