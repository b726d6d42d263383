using AisDatabaseCore.dbObjects;
using AisLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace AisDatabaseCore
{
  public abstract partial class aisDatabase
  {
    /// <summary>
    /// Чтение схемы БД: таблицы, представления, функции; затем поток обновления триггеров
    /// </summary>
    void initDb()
    {
      try
      {
        aisLogger.Write($"Инициализация БД. Сервер: {DbHost}, БД: {DbName}");
        var startInfo = GetStartInfo();
        foreach (DataRow row in startInfo.dbTables.Rows)
          addObject(new aisDbTable(this, row["table_schema"].ToString(), row["table_name"].ToString(), tableDesc(startInfo, tableName(row))));

        foreach (DataRow row in ExecSQLReader("select table_schema, table_name from information_schema.views where table_schema not in ('pg_catalog', 'information_schema')").Rows)
          addObject(new aisDbView(this, row["table_schema"].ToString(), row["table_name"].ToString(), tableDesc(startInfo, tableName(row))));

        foreach (DataRow row in ExecSQLReader(@"select distinct n.nspname, p.proname from pg_proc p
                                                  inner join pg_namespace n on n.oid = p.pronamespace
                                                where p.prokind = 'f' and n.nspname not in ('pg_catalog', 'information_schema')").Rows)
        {
          var function = new aisDbFunction(this, row[0].ToString(), row[1].ToString());
          if (!DbObjects.ContainsKey(function.FullName))
            DbObjects.Add(function.FullName, function);
        }

        initDepends();
        aisLogger.Write($"Инициализация БД завершена: {Tables.Count} таблиц и представлений");
      }
      catch (Exception ex)
      {
        aisLogger.Write(ex);
      }
      InitComplete = true;

      updateTriggersThread = new Thread(triggersThread);
      updateTriggersThread.Start();
    }

    static string tableName(DataRow row) => row["table_schema"].ToString() == "public" ? row["table_name"].ToString() : $"{row["table_schema"]}.{row["table_name"]}";

    void addObject(aisDbTable table)
    {
      try
      {
        if (!table.Init())
        {
          aisLogger.Write($"Объект БД {table.Name} пропущен: нет типа по префиксу имени или описания полей", aisLogItemType.Warning);
          return;
        }
        DbObjects[table.FullName] = table;
        Tables[table.FullName] = table;
      }
      catch (Exception ex)
      {
        aisLogger.Write($"Ошибка инициализации {table.Name}: {ex.Message}", aisLogItemType.Error);
      }
    }

    public string DDL() => string.Join(Environment.NewLine, DbObjects.Values.Select(i => i.DDL()).Where(i => !string.IsNullOrEmpty(i)));

    /// <summary>
    /// Откат изменений по записям истории (history.sys_history.id), от последней к первой
    /// </summary>
    public void Restore(IEnumerable<int> history, string logFile = @"ais7SyncLog.log")
    {
      if (history == null || !history.Any())
        return;
      aisLogger.Write(logFile, "Откат истории изменений", aisLogItemType.Warning);
      var settings = new aisDbSettings(-1) { SkipTriggers = 1 };
      Func<string, aisDbDataType, object, aisDbParam> param = (name, type, value) => new aisDbParam { PName = name, PType = type, PValue = value };
      var rows = history.OrderByDescending(i => i).SelectMany(i => ExecSQLReader(null, "select * from history.v_history where id = @id", new[] { param("id", aisDbDataType.db_integer, i) }).Select());
      foreach (DataRow row in rows)
      {
        var id = new[] { param("id", aisDbDataType.db_integer, Convert.ToInt32(row["id"])) };
        try
        {
          var table = this[row["schemaname"].ToString() + "." + row["tablename"]];
          var keys = string.IsNullOrEmpty(row["keys"].ToString()) ? new List<string>() : row["keys"].ToString().Split(';').ToList();
          keys.Insert(0, row["c_isso"].ToString());
          var keyColumns = table.Columns.OfType<aisDbColumn>().Where(c => c.PrimaryKey).ToList();
          var keyParams = keyColumns.Select((c, i) => param(c.Name, c.DataType, aisDbDataTypeEnumerator.ParseJSON(keys[i], c.DataType))).ToArray();
          string whereStr = string.Join(" and ", keyColumns.Select(c => $"{c.Name} = @{c.Name}"));

          if (Convert.ToInt32(row["op_id"]) == 1)
            ExecSQL(settings, $"delete from {table.Name} where {whereStr}", keyParams);
          else
          {
            var data = ExecSQLReader(null, $"select * from {table.Name} where {whereStr}", keyParams);
            var dataRow = data.Rows.Count == 0 ? data.NewRow() : data.Rows[0];
            foreach (DataRow value in ExecSQLReader(null, "select * from history.old_val(@id)", id).Rows)
              dataRow[value["key"].ToString()] = value["value"] == DBNull.Value ? DBNull.Value
                : aisDbDataTypeEnumerator.ParseJSON(value["value"].ToString(), table[value["key"].ToString()].DataType);
            if (data.Rows.Count == 0)
              data.Rows.Add(dataRow);
            table.Update(settings, data);
          }
          ExecSQL(settings, "delete from history.sys_history where id = @id", id);
        }
        catch (Exception ex)
        {
          aisLogger.Write(logFile, $"Ошибка восстановления данных: TableName = {row["tablename"]}, C_ISSO = {row["c_isso"]} ({row["keys"]}), OpId = {row["op_id"]}: {ex.Message}", aisLogItemType.Error);
          throw;
        }
      }
      aisLogger.Write(logFile, "Откат истории завершен", aisLogItemType.Info);
    }
  }
}
