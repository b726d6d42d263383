// The plainest report template: the structure's code at the top of every page with the page number, a title, and the
// rows of the report's table as labels bound to its columns; further tables and subreports follow it.
using System;
using System.Drawing;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace Ais7ClientModuleReportCommon
{
  public class ais7XtraReportPlain : XtraReport
  {
    const float Width = 650, LineHeight = 18;
    const int PerLine = 6;

    public TopMarginBand TopMargin = new TopMarginBand { Name = "TopMargin", HeightF = LineHeight };
    public PageHeaderBand PageHeader = new PageHeaderBand { Name = "PageHeader", HeightF = LineHeight };
    public ReportHeaderBand ReportHeader = new ReportHeaderBand { Name = "ReportHeader", HeightF = LineHeight };
    public DetailBand Detail = new DetailBand { Name = "Detail", HeightF = 0 };
    public XRPageInfo IssoInfo = new XRPageInfo { Name = "IssoInfo", PageInfo = PageInfo.None, SizeF = new SizeF(Width - 60, LineHeight) };
    public XRPageInfo xrPageInfo1 = new XRPageInfo { Name = "xrPageInfo1", LocationF = new PointF(Width - 50, 0), SizeF = new SizeF(50, LineHeight) };
    public XRLabel xrLabelTitle = new XRLabel { Name = "xrLabelTitle", SizeF = new SizeF(Width, LineHeight) };
    public XRLabel xrLabel1 = new XRLabel { Name = "xrLabel1", SizeF = new SizeF(Width, 0) };

    /// <param name="table">the DataSet table whose rows the detail band shows (null: none)</param>
    /// <param name="columns">its columns, one label each</param>
    protected ais7XtraReportPlain(string table, params string[] columns)
    {
      Bands.AddRange(new Band[] { TopMargin, PageHeader, ReportHeader, Detail });
      TopMargin.Controls.Add(IssoInfo);
      PageHeader.Controls.Add(xrPageInfo1);
      ReportHeader.Controls.AddRange(new XRControl[] { xrLabelTitle, xrLabel1 });
      DataMember = table;
      if (table != null) Bind(Detail, table, columns);
    }

    /// <summary>Labels bound to the columns, PerLine of them side by side on each line of the band.</summary>
    static void Bind(Band band, string table, string[] columns)
    {
      float width = Width / PerLine;
      for (int i = 0; i < columns.Length; i++)
      {
        var label = new XRLabel { Name = columns[i], LocationF = new PointF(i % PerLine * width, i / PerLine * LineHeight), SizeF = new SizeF(width, LineHeight) };
        label.DataBindings.Add("Text", null, table + "." + columns[i]);
        band.Controls.Add(label);
      }
      band.HeightF = Math.Max(1, (columns.Length + PerLine - 1) / PerLine) * LineHeight;
    }

    /// <summary>A further table: a detail report band of its rows.</summary>
    protected void Table(string table, params string[] columns)
    {
      var detail = new DetailBand();
      Bind(detail, table, columns);
      var band = new DetailReportBand { Name = table, DataMember = table };
      band.Bands.Add(detail);
      Bands.Add(band);
    }

    /// <summary>Subreports one under another in the report footer, each laid out with its own report's data.</summary>
    protected void Subreports(params XRSubreport[] subreports)
    {
      var footer = (Band)Bands[BandKind.ReportFooter] ?? new ReportFooterBand { Name = "ReportFooter" };
      if (!Bands.Contains(footer)) Bands.Add(footer);
      foreach (var sub in subreports)
      {
        sub.LocationF = new PointF(0, footer.Controls.Count * LineHeight);
        sub.SizeF = new SizeF(Width, LineHeight);
        footer.Controls.Add(sub);
      }
    }

    /// <summary>Parameters that the report fills, each shown on a line of the report header.</summary>
    protected void Params(params string[] names)
    {
      foreach (string name in names)
      {
        Parameters.Add(new Parameter { Name = name, Visible = false });
        var label = new XRLabel { Name = name, LocationF = new PointF(0, ReportHeader.HeightF), SizeF = new SizeF(Width, LineHeight) };
        label.DataBindings.Add("Text", null, "Parameters." + name);
        ReportHeader.Controls.Add(label);
        ReportHeader.HeightF += LineHeight;
      }
    }
  }

  public static class ais7XtraReportExtensions
  {
    public static bool IsNotEmpty(this XtraReport report) => !Ais7ReportCore.ais7ReportExtensions.IsEmpty(report);
  }
}
