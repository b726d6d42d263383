using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Ais7Database;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisDatabaseCore.WCF;
using AisModuleCore;
using IAis7Connect;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Модуль БД сервера (aisDatabase462) на базе db/load.sh: создается координатором, как на сервере,
  /// его контракт размещается здесь же; клиент - aisDatabaseClient
  /// </summary>
  public class DatabaseFixture : IDisposable
  {
    // ключа системы нет, как на сервере без ключа
    class noKey : aisModule, IaisSystemId { public long GetKey() => 0; }

    public aisDatabase462 Db { get; }
    public aisDatabaseClient Client { get; } = new aisDatabaseClient();
    readonly ServiceHost host;

    public DatabaseFixture()
    {
      if (aisAppCoordinator.Instance == null) aisAppCoordinator.Init();
      aisAppCoordinator.Instance.DatabaseId = 1;
      if (!aisAppCoordinator.Instance.IsModuleTypeLoaded(typeof(IaisSystemId))) aisAppCoordinator.Instance.AddModule(new noKey());
      aisAppCoordinator.Instance.LoadModuleTypes(typeof(IaisServerModule), new List<string> { typeof(aisDatabase462).Assembly.Location }, true);
      Db = aisAppCoordinator.Instance.GetModule<aisDatabase462>();
      for (int i = 0; i < 600 && !Db.InitComplete; i++) Thread.Sleep(100);

      host = new ServiceHost(Db, new Uri($"http://localhost:{aisAppCoordinator.Instance.Port}/"));
      var behavior = host.Description.Behaviors.Find<ServiceBehaviorAttribute>();
      behavior.InstanceContextMode = InstanceContextMode.Single;
      behavior.IncludeExceptionDetailInFaults = true;
      host.AddServiceEndpoint(Db.getWCFInterface(), aisBinding.GetBinding(true), Db.getWCFInterface().ToString());
      host.Open();
      Client.Start(new aisModuleParams());
    }

    public void Dispose() => host.Close();
  }

  public class DatabaseTests : IClassFixture<DatabaseFixture>
  {
    readonly DatabaseFixture f;
    public DatabaseTests(DatabaseFixture fixture) => f = fixture;

    [Fact]
    public void ClientReadsAndUpdatesIssoThroughModule()
    {
      var client = f.Client;
      Assert.Equal(new[] { 1, 2 }, client.ExecSQLReader("select c_isso from i_isso where c_database = 1 order by c_isso").Rows.Cast<DataRow>().Select(r => (int)r[0]));
      Assert.Throws<FaultException<ExceptionDetail>>(() => client.ExecSQLReader("select c_isso from no_such_table"));
      Assert.Equal("через р. Тестовую", client.ExecSQLReader("select name_isso from i_isso where c_isso = @c_isso",
        new[] { new aisDbParam { PName = "c_isso", PType = aisDbDataType.db_integer, PValue = 1 } }).Rows[0][0]);

      client.ExecSQL("delete from i_isso where c_isso = 900");
      try
      {
        DataTable table = client.GetTable("i_isso", "c_database = 1");
        Assert.Equal(2, table.Rows.Count);
        DataRow row = table.NewRow();
        row["c_isso"] = 900;
        row["c_database"] = 1;
        row["name_isso"] = "новое";
        table.Rows.Add(row);
        Assert.Equal(1, client.UpdateData(table));

        table = client.GetTable("i_isso", 900);
        table.Rows[0]["name_isso"] = "измененное";
        table.Rows[0]["w_isso"] = 7 * 65536 + 250;
        Assert.Equal(1, client.UpdateData(table));
        Assert.Equal("измененное", client.ExecSQLScalar("select name_isso from i_isso where c_isso = 900"));
        Assert.Equal(7 * 65536 + 250, client.ExecSQLScalar<int>("select w_isso from i_isso where c_isso = 900"));

        // запись по договору (как сохраняет карточка) при настройках пользователя: договор не остается в следующих запросах
        client.UseDbSettings(new aisDbSettings(0));
        try
        {
          Assert.Equal(1, client.ExecSQL("update i_isso set name_isso = 'по договору' where c_isso = 900", 5));
          Assert.Equal("0", client.ExecSQLScalar("select value from session where id = 21"));
        }
        finally
        {
          client.UseDbSettings(null);
        }
      }
      finally
      {
        client.ExecSQL("delete from i_isso where c_isso = 900");
      }
    }

    [Fact]
    public void SchemaDescribesTablesWithTheirComments()
    {
      var tables = f.Client.GetTablesList(aisDbObjectType.InformationTable);
      Assert.Equal("Искусственное сооружение", tables["i_isso"].Caption);
      Assert.DoesNotContain(tables, t => t.Name == "s_dor" || t.Name == "v_isso");
      Assert.Equal("Дороги", f.Client.GetTablesList(aisDbObjectType.ReferenceTable)["s_dor"].Caption);

      aisDbTable isso = f.Client.GetTableInfo("i_isso");
      Assert.Equal(new[] { "c_isso" }, isso.PrimaryKeys);
      Assert.Equal("Местоположение (км+м)", isso.Columns["w_isso"].Caption);
      Assert.Equal("s_dor", isso.References.Single(r => r.ColumnNames.Contains("c_dor")).RefTableName);

      var view = (aisDbView)f.Client.GetTableInfo("v_isso");
      Assert.Equal("Искусственное сооружение", view.Caption);
      Assert.Equal("Наименование дороги", view.Columns["n_dor"].Caption);
    }

    [Fact]
    public void InsertSqlLeavesMissingKeyColumnToItsDefault()
    {
      aisDbTable access = f.Client.GetTableInfo("sys_roleaccess");
      var data = new DataTable("sys_roleaccess");
      data.Columns.Add("c_role", typeof(int));
      data.Columns.Add("c_gr_constr", typeof(int));
      data.Columns.Add("c_access", typeof(short));
      data.Rows.Add(1, 2, (short)3);
      // поля n_field (ключ, not null default '') в данных нет: его значение дает база
      Assert.Equal("insert into sys_roleaccess (c_role,c_gr_constr,n_field,c_access) values (1,2,default,3);", access.GetInsertSQL(data.Rows[0]));
    }

    /// <summary>
    /// История изменений: триггеры, которые сервер создает за проверкой ключа (triggersThread; с ключом 0 он возвращается сразу),
    /// записывают изменения сооружения и новую оценку, Restore через контракт возвращает прежние значения
    /// </summary>
    [Fact]
    public void TriggersRecordChangesAndRestoreRollsThemBack()
    {
      aisDbTrigger.CreateTriggers(f.Db, true);
      // сеанс за ключом сервера: changes_trigger отказывает сеансу с ключом 0 (Restore пишет так же, с ключом -1)
      var behindKey = new aisDbSettings(-1);
      try
      {
        object name = f.Db.ExecSQLScalar("select name_isso from i_isso where c_isso = 2");
        DataTable isso = f.Db.GetTable("i_isso", 2);
        isso.Rows[0]["name_isso"] = "измененное";
        Assert.Equal(1, f.Db.UpdateData(behindKey, isso));
        DataTable otc = f.Db.GetTable("i_otc", 2);
        otc.Rows.Add(2, new DateTime(2025, 5, 1), 5);
        Assert.Equal(1, f.Db.UpdateData(behindKey, otc));
        Assert.Equal(5, f.Db.ExecSQLScalar<int>("select otc_exp from i_isso where c_isso = 2")); // последняя оценка

        var history = f.Db.ExecSQLReader("select id, tablename, op_id from history.v_history where c_isso = 2 order by id").Select();
        Assert.Equal(new[] { "i_isso 2", "i_otc 1", "i_isso 2" }, history.Select(r => $"{r["tablename"]} {r["op_id"]}"));
        f.Client.Restore(history.Select(r => (int)r["id"]), "ais7SyncLog.log");
        Assert.Equal(name, f.Db.ExecSQLScalar("select name_isso from i_isso where c_isso = 2"));
        Assert.Equal(0L, f.Db.ExecSQLScalar("select count(*) from i_otc where c_isso = 2"));
        Assert.Equal(DBNull.Value, f.Db.ExecSQLScalar("select otc_exp from i_isso where c_isso = 2"));
        Assert.Equal(0L, f.Db.ExecSQLScalar("select count(*) from history.v_history"));
      }
      finally
      {
        f.Db.ExecSQL(@"do $$ declare t record; begin for t in select distinct trigger_name, event_object_table from information_schema.triggers
          where trigger_schema = 'public' loop execute 'drop trigger ' || t.trigger_name || ' on ' || t.event_object_table; end loop; end $$"); // сеансы с ключом 0 (другие тесты) триггеры не пропускают
      }
    }

    [Fact]
    public void IssoRowsAreFilteredByUserRoles()
    {
      const string sql = "select c_isso from i_isso order by c_isso";
      // роль "Инженер первого района" в базе 1 видит только ИССО своего района
      var engineer = new aisDbSettings(0) { UserID = "S-1-5-21-1000000000-1000000000-1000000000-1001", DatabaseID = 1 };
      Assert.Equal(new[] { 1 }, f.Db.ExecSQLReader(engineer, sql).Rows.Cast<DataRow>().Select(r => (int)r[0]));
      // пользователь без ролей - без фильтра
      var stranger = new aisDbSettings(0) { UserID = "S-1-5-21-1", DatabaseID = 1 };
      Assert.Superset(new HashSet<int> { 1, 2, 3, 4 }, new HashSet<int>(f.Db.ExecSQLReader(stranger, sql).Rows.Cast<DataRow>().Select(r => (int)r[0])));
    }
  }
}
