using System;
using System.IO;
using System.Linq;
using Ais7Database;
using System.Threading;
using AisDatabaseCore;
using AisDatabaseCore.WCF;
using AisModuleCore;
using IAis7Connect;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Сбои, замеченные при запуске сервера из bin/ (как в README)
  /// </summary>
  public class ServerFaultTests
  {
    [Fact]
    public void ModulesStartInOrderWithTheirTables()
    {
      using (var server = new monoProcess("AisServerService.exe"))
      {
        Assert.True(server.WaitFor("Сервер запущен"), server.Output);
        Assert.DoesNotContain("Работа с модулем AisConfig.IaisConfig невозможна", server.Output);
        Assert.DoesNotContain("Invalid URI", server.Output);
        Assert.DoesNotContain("Ошибка инициализации модуля Ais7Price.aisPriceModule", server.Output);
      }
    }

    [Fact]
    public void ClientDatabaseCallWorksOutRoleFilterAndPassesNull()
    {
      using (var server = new monoProcess("AisServerService.exe"))
      {
        Assert.True(server.WaitFor("Сервер запущен"), server.Output);
        var db = aisBinding.Connect<Iais7WcfDatabase>("127.0.0.1", monoProcess.Port("AisServerService.exe"));
        if (aisAppCoordinator.Instance == null) aisAppCoordinator.Init();
        var settings = new aisDbSettings(0) { UserID = Guid.NewGuid().ToString(), DatabaseID = 1 };
        Assert.Null(db.ExecSQLScalar(settings, "select null"));
        Thread.Sleep(500);
        Assert.DoesNotContain("Ошибка prepareSQL", server.Output);
      }
    }

    [Fact]
    public void CalculationParametersAndViewsAreRebuiltAtStart()
    {
      var db = WebServerTests.database();
      var settings = new aisDbSettings(0);
      db.ExecSQL(settings, "update s_clcparam set n_clcparam = null");
      db.ExecSQL(settings, "drop view if exists v_otcmiit_wonormworks");
      using (var server = new monoProcess("AisServerService.exe"))
      {
        Assert.True(server.WaitFor("Представления расчетного модуля \"Оценка состояния по ОДМ\" обновлены"), server.Output);
        Assert.DoesNotContain("ais7IssoCalculate.Update", server.Output);
      }
      Assert.Equal("Общая оценка (категория) технического состояния", db.ExecSQLScalar(settings, "select n_clcparam from s_clcparam where prop_name = 'IssoKat'"));
      Assert.Equal("V_OtcMIIT_WoNormWorks", db.ExecSQLScalar(settings, "select viewname from sys_views where viewid = 4023"));
      Assert.NotEqual(DBNull.Value, db.ExecSQLScalar(settings, "select object_id('v_otcmiit_wonormworks')"));
    }

    [Fact]
    public void ExportDeleteImportRestoresEveryTableOfTwoStructures()
    {
      var db = WebServerTests.database();
      var settings = new aisDbSettings(0);
      var issoList = new[] { 1, 2 };
      // таблицы обмена - как их читает экспорт (v_gr_constr_main)
      var tables = db.ExecSQLReader(settings, "select vtoi(n_gr_constr) from v_gr_constr_main where object_id(vtoi(n_gr_constr)) is not null order by c_gr_constr").Select().Select(r => r[0].ToString()).ToList();
      Func<string, string[]> rows = t => db.ExecSQLReader(settings, "select * from " + t).Select()
        .Where(r => issoList.Contains(Convert.ToInt32(r["c_isso"]))).Select(r => string.Join("|", r.ItemArray)).OrderBy(r => r).ToArray();
      var before = tables.ToDictionary(t => t, rows);
      string data = Path.GetTempFileName(), list = Path.GetTempFileName();
      File.WriteAllLines(list, issoList.Select(i => i.ToString()));
      using (var server = new monoProcess("AisServerService.exe"))
      {
        Assert.True(server.WaitFor("Сервер запущен"), server.Output);
        server.WriteLine($"EXPORT {data} {list}");
        Assert.True(server.WaitFor($"Экспорт данных в {data} завершен"), server.Output);
        foreach (var t in tables.Where(t => t != "i_isso").Reverse())
          foreach (var cIsso in issoList)
            db.ExecSQL(settings, $"delete from {t} where c_isso = @c_isso", new[] { new aisDbParam { PName = "c_isso", PType = aisDbDataType.db_integer, PValue = cIsso } });
        server.WriteLine($"IMPORT {data}");
        Assert.True(server.WaitFor($"Импорт файла {Path.GetFileName(data)} завершен"), server.Output);
      }
      foreach (var t in tables)
        Assert.Equal(before[t], rows(t));
      // каждая таблица частей ИССО - в своей группе
      Assert.Empty(db.ExecSQLReader(settings, "select c.table_name from information_schema.columns c join information_schema.tables t using (table_schema, table_name) " +
        "where c.column_name = 'c_isso' and t.table_type = 'BASE TABLE' and c.table_name like 'i\\_%'").Select().Select(r => r[0].ToString()).Except(tables));
      File.Delete(data);
      File.Delete(list);
    }
  }
}
