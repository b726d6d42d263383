// Stand-in for the maker's master service (api/Master) and licence service (api/License).
// Master: the structures' contracts that 010's IssoContract job and typed command pull into I_SORG, served from
// master\contracts.json (objects of 010 ais7IssoContractInfo: Id, CIsso, DateStart, DateEnd, CType, Info, Kor, Parent);
// its key calls belong to licensing and always answer that there is no key (organisation 0, no key info, no virtual key).
// License: always refuses - no licence slot (GetLicense), no licensed databases (CheckDatabases).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace WebServer
{
  public class master : controller
  {
    public master(string folder) : base(Path.Combine(folder, "master")) { }

    public override object Answer(request r)
    {
      switch (r.Action)
      {
        case "ContractsInfo":
          var contracts = readArray(Path.Combine(folder, "contracts.json"));
          if (!bool.Parse(r.Query["activeOnly"] ?? "false"))
            return contracts;
          // действующие: начаты и не окончены (без даты окончания - бессрочные)
          return new JArray(contracts.Where(c => (DateTime)c["DateStart"] <= DateTime.Now && (c["DateEnd"] == null || (DateTime)c["DateEnd"] >= DateTime.Now)));
        case "GetKeyOrg":
          return 0;
        case "GetKeyInfoEx":
          return null;
        case "GetUserKeyID":
          return 0L;
        default:
          return answer.NotFound;
      }
    }
  }

  public class license : controller
  {
    public license() : base(null) { }

    public override object Answer(request r)
    {
      switch (r.Action)
      {
        case "GetLicense":
          return new { Id = (Guid)r.Json["Id"], Slots = new object[0], IsSuccess = false, BestBefore = DateTime.MinValue };
        case "CheckDatabases":
          return new object[0];
        default:
          return answer.NotFound;
      }
    }
  }
}
