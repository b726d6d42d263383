using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Ais7ImportExportCore;
using Ais7ImportExportCore.FileContents;
using Ais7ImportExportCore.Targets;
using AisLog;
using Xunit;

namespace AisTests
{
  public class ImportExportTests
  {
    static DataTable Table(string name, params (string, Type)[] columns)
    {
      var dt = new DataTable(name);
      foreach (var c in columns) dt.Columns.Add(c.Item1, c.Item2);
      return dt;
    }

    [Fact]
    public void TwoStructuresRoundTripThroughBinaryFile()
    {
      string file = Path.GetTempFileName();
      var isso = Table("i_isso", ("c_isso", typeof(int)), ("name_isso", typeof(string)));
      isso.Rows.Add(1, "через р. Тестовую");
      isso.Rows.Add(2, DBNull.Value);
      var opora = Table("i_opora", ("c_isso", typeof(int)), ("n", typeof(int)), ("h_opora", typeof(decimal)), ("dat_osm", typeof(DateTime)));
      opora.Rows.Add(1, 1, 6.5m, new DateTime(2024, 5, 14));
      opora.Rows.Add(1, 2, 7.25m, new DateTime(2024, 5, 14));
      opora.Rows.Add(2, 1, DBNull.Value, DBNull.Value);

      // как ais7ExportBin: начало операций, схема и строки каждой таблицы (опоры - блоками по ИССО), завершение
      var operation = new ais7OperationExport();
      operation.SetTarget(new aisTargetFile(new[] { 1, 2 }, file));
      new ais7BeforeExportBin(null, null).Start(operation);
      foreach (var t in new[] { isso, opora })
      {
        operation.Target.WriteItemHeader(t.Clone());
        foreach (var block in t.Select().GroupBy(r => r["c_isso"]))
          operation.Target.WriteItemData(block.CopyToDataTable());
      }
      new ais7AfterExportBin(null, null).Start(operation);

      using (var contents = new BinaryFileContents(file))
      {
        Assert.Equal(new[] { 1, 2 }, contents.header.issolist);
        Assert.Equal(new[] { "i_isso", "i_opora" }, contents.TableNames);
        foreach (var t in new[] { opora, isso })
        {
          DataTable back = contents.GetData(t.TableName.ToUpper());
          Assert.Equal(t.Columns.Cast<DataColumn>().Select(c => c.ColumnName + ":" + c.DataType), back.Columns.Cast<DataColumn>().Select(c => c.ColumnName + ":" + c.DataType));
          Assert.Equal(t.Select().Select(r => r.ItemArray), back.Select().Select(r => r.ItemArray));
        }
      }
      File.Delete(file);
    }

    [Fact]
    public void XmlExportWritesTablesTheXmlReaderReads()
    {
      string file = Path.GetTempFileName();
      var opora = Table("i_opora", ("c_isso", typeof(int)), ("n", typeof(int)), ("nazv", typeof(string)));
      opora.Rows.Add(1, 1, "О-1");
      opora.Rows.Add(2, 1, DBNull.Value);

      var operation = new ais7OperationExport();
      operation.SetTarget(new aisTargetXML(new[] { 1, 2 }, file));
      new ais7BeforeExportBin(null, null).Start(operation);
      operation.Target.WriteItemHeader(opora.Clone());
      operation.Target.WriteItemData(opora.Copy());
      new ais7AfterExportBin(null, null).Start(operation);

      var contents = new XmlFileContents(file);
      Assert.True(contents.FindTable("i_opora"));
      Assert.Equal(opora.Select().Select(r => r.ItemArray), contents.GetData("i_opora").Select().Select(r => r.ItemArray));
      Assert.Equal(opora.Select().Select(r => r.ItemArray), contents.GetData("I_OPORA").Select().Select(r => r.ItemArray));
      File.Delete(file);
    }
  }

  public class ImportCheckTests : IClassFixture<DatabaseFixture>
  {
    readonly DatabaseFixture f;
    public ImportCheckTests(DatabaseFixture fixture) => f = fixture;

    [Fact]
    public void CheckPassReportsSchemaMismatch()
    {
      // в файле у опор нет обязательного поля n, зато есть поле, которого нет в базе
      string file = Path.GetTempFileName();
      var opora = new DataTable("i_opora");
      opora.Columns.Add("c_isso", typeof(int));
      opora.Columns.Add("nazv", typeof(string));
      opora.Columns.Add("n_old", typeof(int));
      opora.Rows.Add(1, "О-1", 5);
      var target = new aisTargetFile(new[] { 1 }, file);
      var export = new ais7OperationExport();
      export.SetTarget(target);
      new ais7BeforeExportBin(null, null).Start(export);
      target.WriteItemHeader(opora.Clone());
      target.WriteItemData(opora);
      new ais7AfterExportBin(null, null).Start(export);

      using (var contents = new BinaryFileContents(file))
      {
        var check = new ais7OperationImportDataBin(new ais7IssoToImportList(), contents) { OpType = ais7OperationType.ImportCheck, dbImport = f.Db };
        var logger = new aisClientLogger();
        var item = new ais7ImportBin(logger, () => false, f.Db.GetTableInfo("i_opora"));
        OperationResultBase result = null;
        item.OperationFinished += (s, e) => result = e.result;
        item.Start(check);
        for (int i = 0; i < 300 && result == null; i++) Thread.Sleep(100);

        var log = Assert.IsType<OperationResult>(result).Log;
        Assert.True(((OperationResult)result).loggerPart.HasError, log);
        Assert.Contains("Отсутствует колонка 'Номер опоры'", log);
        Assert.Contains("'n_old', которой не существует", log);
      }
      File.Delete(file);
    }

    [Fact]
    public void ExportWriteErrorIsReportedAsError()
    {
      // файл экспорта закрыт до записи таблицы: ошибка на потоке экспорта приходит результатом операции, сервер не падает
      string file = Path.GetTempFileName();
      var target = new aisTargetFile(new[] { 1 }, file);
      var export = new ais7OperationExport();
      export.SetTarget(target);
      new ais7BeforeExportBin(null, null).Start(export);
      target.Dispose();
      var item = new ais7ExportBin(null, () => false, f.Db.GetTableInfo("i_opora"));
      OperationResultBase result = null;
      item.OperationFinished += (s, e) => result = e.result;
      item.Start(export);
      for (int i = 0; i < 300 && result == null; i++) Thread.Sleep(100);
      Assert.IsType<OperationResultError>(result);
      File.Delete(file);
    }
  }
}
