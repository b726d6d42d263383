/*
 * Отчет "по умолчанию": перечень записей (номер и текст) под заголовком - например, ошибок расчета. Данные - таблица
 * DataTableDefault типизированного набора ais7DataSetCommon, шаблон - ais7XtraReportDefault.
 */
using System;
using System.Data;
using System.Drawing;
using DevExpress.XtraReports.UI;

namespace Ais7ReportCore.Common
{
    public class ais7DataSetCommon : DataSet
    {
        public DataTableDefaultDataTable DataTableDefault { get; } = new DataTableDefaultDataTable();

        public ais7DataSetCommon()
        {
            DataSetName = "ais7DataSetCommon";
            Tables.Add(DataTableDefault);
        }

        public class DataTableDefaultDataTable : DataTable
        {
            public DataTableDefaultDataTable() : base("DataTableDefault")
            {
                Columns.Add("ReportName");
                Columns.Add("RecordId");
                Columns.Add("RecordText");
            }
            public DataTableDefaultRow NewDataTableDefaultRow() { return (DataTableDefaultRow)NewRow(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DataTableDefaultRow(builder); }
            protected override Type GetRowType() { return typeof(DataTableDefaultRow); }
        }

        public class DataTableDefaultRow : DataRow
        {
            internal DataTableDefaultRow(DataRowBuilder builder) : base(builder) { }
            public string ReportName { get { return this["ReportName"] as string; } set { this["ReportName"] = value; } }
            public string RecordId { get { return this["RecordId"] as string; } set { this["RecordId"] = value; } }
            public string RecordText { get { return this["RecordText"] as string; } set { this["RecordText"] = value; } }
        }
    }

    public class ais7ReportDefault : ais7ReportBase
    {
        protected override string myReportTypeName { get { return "Ais7ReportCore.Common.ais7XtraReportDefault"; } }
    }

    /// <summary>
    /// Шаблон: название отчета из первой записи, затем строка на каждую запись (номер, текст)
    /// </summary>
    public class ais7XtraReportDefault : XtraReport
    {
        public ais7XtraReportDefault()
        {
            var header = new ReportHeaderBand { HeightF = 24 };
            var title = new XRLabel { SizeF = new SizeF(650, 24) };
            title.DataBindings.Add("Text", null, "DataTableDefault.ReportName");
            header.Controls.Add(title);
            var detail = new DetailBand { HeightF = 18 };
            var id = new XRLabel { SizeF = new SizeF(50, 18) };
            id.DataBindings.Add("Text", null, "DataTableDefault.RecordId");
            var text = new XRLabel { LocationF = new PointF(50, 0), SizeF = new SizeF(600, 18) };
            text.DataBindings.Add("Text", null, "DataTableDefault.RecordText");
            detail.Controls.AddRange(new XRControl[] { id, text });
            Bands.AddRange(new Band[] { header, detail });
            DataMember = "DataTableDefault";
        }
    }
}
