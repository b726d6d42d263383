using System;
using System.Data;
using Ais7Database;
using AisDatabaseCore;
using Ais7IssoManagement.IssoContracts;
using AisModuleCore;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Задание IssoContract (010): сведения о контракте ложатся в I_SORG сооружения и обновляются при изменении
  /// </summary>
  public class IssoManagementTests
  {
    class noKey : aisModule, IaisSystemId { public long GetKey() => 0; }

    [Fact]
    public void ContractInfoWritesAndUpdatesIssoOrganisation()
    {
      if (aisAppCoordinator.Instance == null) aisAppCoordinator.Init();
      if (!aisAppCoordinator.Instance.IsModuleTypeLoaded(typeof(IaisSystemId))) aisAppCoordinator.Instance.AddModule(new noKey());
      var db = new aisDatabase462();
      var cid = new[] { new aisDbParam { PName = "cid", PType = aisDbDataType.db_integer, PValue = 9010 } };
      db.ExecSQL(null, "delete from i_sorg where cid = @cid", cid);
      var info = new ais7IssoContractInfo { Id = 9010, CIsso = new[] { 3, 999999 }, Kor = 1, CType = ais7IssoContractInfo.ContractType.Survey,
        DateStart = new DateTime(2024, 1, 1), DateEnd = new DateTime(2024, 12, 31), Info = "Контракт 'О-1'" };

      info.WriteToDB(db);
      info.Kor = 2;
      info.DateEnd = new DateTime(2025, 6, 30);
      info.WriteToDB(db);

      DataTable t = db.ExecSQLReader("select c_isso, c_typ_org, c_org, god_end, prim from i_sorg where cid = @cid", cid);
      db.ExecSQL(null, "delete from i_sorg where cid = @cid", cid);
      Assert.Equal(1, t.Rows.Count);
      Assert.Equal(3, (int)t.Rows[0]["c_isso"]);
      Assert.Equal((short)6, (short)t.Rows[0]["c_typ_org"]);
      Assert.Equal(2, (int)t.Rows[0]["c_org"]);
      Assert.Equal(new DateTime(2025, 6, 30), (DateTime)t.Rows[0]["god_end"]);
      Assert.Equal("Контракт 'О-1'", t.Rows[0]["prim"]);
    }
  }
}
