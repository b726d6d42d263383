/*
 * Defines a serializable table shape, column names plus rows of object values, with a Select that
 * filters rows by column equality, and an abstract export item base whose Start runs the
 * subclass's StartExportTh on a separate STA thread.
 */
using AisDatabaseCore;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using Ais7ImportExportCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace Ais7ClientModuleImportExport.ExportItem
{
  /// <summary>
  /// Класс xml-представления (root-нода) таблицы для операции экспорта.
  /// </summary>
  public class XMLExportTable
  {
    /// <summary>
    /// Полное имя таблицы в БД.
    /// </summary>
    public string tableName { get; set; }

    /// <summary>
    /// Коллекция имен колонок.
    /// </summary>
    public string[] columns { get; set; }

    /// <summary>
    /// Коллекция значений колонок (строк таблицы).
    /// </summary>
    public XMLExportRow[] rows { get; set; }

    /// <summary>
    /// По аналогии с DataTable.Select().
    /// </summary>
    public XMLExportRow[] Select(string[] _columns, object[] value)
    {
      // Names and values pair by position, so both arrays must have the same length.
      if (_columns.Count() != value.Count())
        throw new ArgumentException("XMLExportTable.Select() : Количество колонок и количество значений не совпало.");

      List<int> columnIndex = new List<int>();
      List<object> valueCollection = new List<object>();
      // Requested columns absent from this table are ignored; if none are found the filter is
      // empty and every row matches.
      for (int n = 0; n < _columns.Count(); n++)
      {
        if (columns.Contains(_columns[n]))
        {
          columnIndex.Add(Array.IndexOf(columns, _columns[n]));
          valueCollection.Add(value[n]);
        }
      }
      List<XMLExportRow> res = new List<XMLExportRow>();
      foreach (var row in rows)
      {
        bool match = true;
        for (int n = 0; n < columnIndex.Count; n++)
        {
          // Object.Equals also compares the boxed type, so an int 5 does not match a long 5, and a
          // null cell here throws.
          if (!row.value[columnIndex[n]].Equals(valueCollection[n]))
          {
            match = false;
            break;
          }
        }
        if (match)
          res.Add(row);
      }
      return res.ToArray();
    }

  }

  /// <summary>
  /// Класс xml-представления (child-нода) строки таблицы для операции экспорта.
  /// </summary>
  [System.Xml.Serialization.XmlInclude(typeof(System.DBNull))]
  public class XMLExportRow
  {
    /// <summary>
    /// Cells follow the order of XMLExportTable.columns, and the XmlInclude on the class lets
    /// XmlSerializer write DBNull entries in this untyped array.
    /// </summary>
    public object[] value { get; set; }
  }


  /// <summary>
  /// Запись таблицы в XML.
  /// </summary>
  public abstract partial class ais7XMLExportTable : ais7BaseItem
  {
    protected abstract void StartExportTh();

    public ais7XMLExportTable(aisClientLogger logger, ais7IEOperationBase.DIsSkipped isSkipped, aisDbObject obj) : base(logger, isSkipped, obj)
    {
    }

    public override void Start(ais7OperationExport opParams)
    {
      // Parameters and the inProgress flag are set before the thread starts so StartExportTh sees
      // them; Start itself returns without waiting for the export.
      operationParams = opParams;
      inProgress = true;
      Thread th = new Thread(new ThreadStart(StartExportTh));
      th.SetApartmentState(ApartmentState.STA);
      th.Start();
    }

    private void WriteXML(XMLExportTable xmlTable, DataTable dt)
    {

    }
  }
}
