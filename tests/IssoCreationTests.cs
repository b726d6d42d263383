using System;
using System.Data;
using System.Linq;
using Ais7IssoManagement.ServerModules;
using Ais7IssoManagement.WCF;
using Ais7Sequrity;
using AisDatabaseCore;
using AisModuleCore;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Создание сооружения (010 aisIssoCreationServer). Код нового сооружения выдает ключ системы (GetNewIssoID), без ключа
  /// его нет: тесты начинают за этой проверкой - с того, что NewIsso/NewIssoAs делают с выданным кодом
  /// </summary>
  public class IssoCreationTests : IClassFixture<DatabaseFixture>
  {
    readonly DatabaseFixture f;

    public IssoCreationTests(DatabaseFixture fixture)
    {
      f = fixture;
      var app = aisAppCoordinator.Instance;
      if (!app.IsModuleStarted<Ais7Admin.ais7CommandManager>()) app.AddModule(new Ais7Admin.ais7CommandManager());
      if (!app.IsModuleStarted<ais7ConnectedUsersData>())
      {
        var users = new ais7ConnectedUsersData();
        app.AddModule(users);
        users.Start(new aisModuleParams());
      }
      if (!app.IsModuleTypeLoaded(typeof(IaisSequrity))) app.AddModule(new aisSequrityServerModule());
    }

    static readonly string[] tables = { "i_adp", "i_ps", "i_mp_proezd", "i_mp", "i_proezd", "i_checkpoint", "i_defect" };

    void delete(int cIsso)
    {
      foreach (string t in tables.Concat(new[] { "i_isso" }))
        f.Db.ExecSQL(null, $"delete from {t} where c_isso = {cIsso}");
    }

    int count(string table, int cIsso) => Convert.ToInt32(f.Db.ExecSQLScalar($"select count(*) from {table} where c_isso = {cIsso}"));

    /// <summary>
    /// Пустое сооружение: строка I_ISSO с данными базой, дорогой, км, типом и строка таблицы группы его типа (I_ADP у моста)
    /// </summary>
    [Fact]
    public void NewIssoCreatesRowWithGivenPlaceAndType()
    {
      delete(99001);
      try
      {
        Assert.Equal(99001, new aisIssoCreationServer().NewIssoWithId(99001, 2, 2, 1, 3, 2, 12 * 65536 + 300));
        DataRow row = f.Db.ExecSQLReader("select c_database, upr, c_typisso, kra, c_dor, w_isso from i_isso where c_isso = 99001").Rows[0];
        Assert.Equal(new object[] { 2, 2, 1, 3, 2, 12 * 65536 + 300 }, row.ItemArray);
        Assert.Equal(1, count("i_adp", 99001));
      }
      finally
      {
        delete(99001);
      }
    }

    /// <summary>
    /// Копия сооружения 5 (db/16_calc.sql): его строки в таблицах групп под новым кодом, на новом месте; дефекты не копируются
    /// </summary>
    [Fact]
    public void NewIssoAsCopiesChildRowsUnderNewId()
    {
      delete(99002);
      try
      {
        Assert.Equal(99002, new aisIssoCreationServer().NewIssoAsWithId(99002, 5, 1, 16, 1, 1, 7 * 65536 + 5));
        DataRow row = f.Db.ExecSQLReader("select name_isso, c_database, upr, kra, c_dor, w_isso from i_isso where c_isso = 99002").Rows[0];
        Assert.Equal(new object[] { "через р. Расчетную", 2, 1, 1, 1, 7 * 65536 + 5 }, row.ItemArray);
        foreach (string t in tables.Take(6))
        {
          Assert.True(count(t, 5) > 0, t);
          Assert.Equal(count(t, 5), count(t, 99002));
        }
        Assert.True(count("i_defect", 5) > 0);
        Assert.Equal(0, count("i_defect", 99002));
      }
      finally
      {
        delete(99002);
      }
    }
  }

  /// <summary>
  /// Создание сооружения из клиента: модуль aisIssoCreationClient, зарегистрированный при запуске (Program.Open), передает
  /// вызов серверу; без ключа системы код нового сооружения не выдается (-1), и ничего не создается
  /// </summary>
  public class IssoCreationWindowTests : IClassFixture<RunningServer>
  {
    [Fact]
    public void ClientModuleReachesServerWhichRefusesWithoutKey()
    {
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        object before = db.ExecSQLScalar("select count(*) from i_isso");
        var creation = aisAppCoordinator.Instance.GetModule<aisIssoCreationClient>();
        Assert.Equal(-1, creation.NewIsso(2, 2, 16, 3, 2, 12 * 65536 + 300));
        Assert.Equal(-1, creation.NewIssoAs(5, 2, 16, 3, 2, 12 * 65536 + 300));
        Assert.Equal(before, db.ExecSQLScalar("select count(*) from i_isso"));
      }));
    }
  }
}
