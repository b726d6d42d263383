using System.Data;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace Ais7ReportCore.Common
{
    /// <summary>
    /// Содержание отчетного документа: закладки его страниц с номерами страниц
    /// </summary>
    public class ais7ReportContents
    {
        public PageList Execute(XtraReport report, ais7ReportParams rParams)
        {
            var table = new DataTable("Contents");
            table.Columns.Add("Title");
            table.Columns.Add("Page", typeof(int));
            foreach (var node in report.PrintingSystem.Document.BookmarkNodes)
                table.Rows.Add(node.Text, node.PageIndex + 1);

            var contents = new XtraReport { DataSource = table };
            var header = new ReportHeaderBand { HeightF = 40 };
            header.Controls.Add(new XRLabel { Text = "Содержание", SizeF = new System.Drawing.SizeF(650, 30) });
            var detail = new DetailBand { HeightF = 18 };
            var title = new XRLabel { SizeF = new System.Drawing.SizeF(580, 18) };
            title.DataBindings.Add("Text", null, "Contents.Title");
            var page = new XRLabel { LocationF = new System.Drawing.PointF(600, 0), SizeF = new System.Drawing.SizeF(50, 18) };
            page.DataBindings.Add("Text", null, "Contents.Page");
            detail.Controls.AddRange(new XRControl[] { title, page });
            contents.Bands.AddRange(new Band[] { header, detail });
            contents.CreateDocument();
            return contents.Pages;
        }
    }
}
