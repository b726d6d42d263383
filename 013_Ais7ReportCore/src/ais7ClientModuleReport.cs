/*
 * Adds a report preview module to a ribbon application. Start creates a hidden preview form and
 * builds ribbon groups for printing, export, closing, zoom, page layout and navigation. Their
 * click handlers act on the report in the form's selected tab. The static StartReport overloads
 * run a report, set its title and pass it to AddReport, which opens it as a tab in the module's
 * form and hooks print events that stamp a barcode-and-user watermark. Almost every handler reads
 * ModuleForm as an ais7FormReportPreview, so Start must have run before any of them is used.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraReports.UI;
using AisModuleCoreUI;
using DevExpress.XtraReports;
using System.IO;
using System.Drawing.Printing;
using System.Drawing;
using AisSysUtils;
using DevExpress.DocumentView;
using DevExpress.XtraPrinting.Export;
using AisModuleCore;
using System.Diagnostics;
using Ais7PortalIntegration;
using Ais7UserConfig;
using System.Security.Principal;
using Ais7Admin.WCF;
using DevExpress.XtraPrinting.BarCode;
using Ais7UI;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using System.Drawing.Imaging;
using Ais7UI.ClientInterface;
using Ais7ReportCore.Forms;

namespace Ais7ReportCore
{
	public class ais7ClientModuleReport : aisClientInterfaceModule
	{
		/// <summary>
		/// Button for the large report menu icon
		/// </summary>
		private BarButtonItem bReports = ais7ClientInterfaceControls.CreateButton(
			"Отчеты",
			"Формирование отчетных документов",
			null,
			Properties.Resources.reports,
			null
		);

		/// <summary>
		/// Button for the small report menu icon
		/// </summary>
		private BarButtonItem bReportsSmall = ais7ClientInterfaceControls.CreateButton(
			"Отчеты",
			"Формирование отчетных документов",
			Properties.Resources.report1,
			null,
			null
		);

		/// <summary>
		/// Main print button; Start turns it into a drop-down whose menu holds bPrintExt and
		/// bPrintAll.
		/// </summary>
		private BarButtonItem bPrint = ais7ClientInterfaceControls.CreateButton(
			"Печать документа",
			"Печать текущего отчетного документа с параметрами по умолчанию",
			null,
			Properties.Resources.printBig,
			null
		);

		/// <summary>
		/// Main export button; Start gives it the Pdf tag, so clicking its main part exports to PDF
		/// while the drop-down items pick other formats.
		/// </summary>
		private BarButtonItem bExport = ais7ClientInterfaceControls.CreateButton(
			"Экспорт документа в файл",
			"Экспорт текущего отчетного документа в различные форматы",
			null,
			Properties.Resources.reportExport,
			null
		);

		private BarButtonItem bMail = ais7ClientInterfaceControls.CreateButton(
			"Отправить по E-mail",
			"Отправить текущий отчетный документ по электронной почте",
			null,
			Properties.Resources.reportMail,
			null
		);

		/// <summary>
		/// Resets the zoom of the selected preview to 1.0.
		/// </summary>
		private BarButtonItem bZoom = ais7ClientInterfaceControls.CreateButton(
			"Масштаб по умолчанию",
			null,
			null,
			Properties.Resources.zoomBig,
			null
		);

		private BarButtonItem bZoomIn = ais7ClientInterfaceControls.CreateButton(
			"Увеличить масштаб",
			null,
			Properties.Resources.zoomIn,
			null,
			null
		);

		private BarButtonItem bZoomOut = ais7ClientInterfaceControls.CreateButton(
			"Уменьшить масштаб",
			null,
			Properties.Resources.zoomOut,
			null,
			null
		);

		/// <summary>
		/// Clicking this sets a single-page view; its drop-down holds an ais7PagesCountSelector
		/// that picks a multi-page grid.
		/// </summary>
		private BarButtonItem bPagesSetup = ais7ClientInterfaceControls.CreateButton(
			"Страницы",
			null,
			null,
			Properties.Resources.pagesSetup,
			null
		);

		private BarButtonItem bNavFirst = ais7ClientInterfaceControls.CreateButton(
			"Первая страница",
			null,
			null,
			Properties.Resources.navFirstBig,
			null
		);

		private BarButtonItem bNavPrev = ais7ClientInterfaceControls.CreateButton(
			"Предыдущая страница",
			null,
			Properties.Resources.navPrev,
			null,
			null
		);

		private BarButtonItem bNavNext = ais7ClientInterfaceControls.CreateButton(
			"Следующая страница",
			null,
			Properties.Resources.navNext,
			null,
			null
		);

		private BarButtonItem bNavLast = ais7ClientInterfaceControls.CreateButton(
			"Последняя страница",
			null,
			Properties.Resources.navLast,
			null,
			null
		);

		private BarButtonItem bClose = ais7ClientInterfaceControls.CreateButton(
			"Закрыть документ",
			"Закрыть текущий отчетный документ",
			null,
			Properties.Resources.close,
			null
		);

		/// <summary>
		/// The four export items below get their ais7ExportFormat in the Tag set by Start, which
		/// bExport_ItemClick reads back.
		/// </summary>
		private BarButtonItem bExportXlsx = ais7ClientInterfaceControls.CreateButton("В формате Xlsx", null, null, null, null);

		private BarButtonItem bExportHtml = ais7ClientInterfaceControls.CreateButton("В формате Web страницы", null, null, null, null);

		private BarButtonItem bExportPdf = ais7ClientInterfaceControls.CreateButton("В формате Adobe Reader", null, null, null, null);

		private BarButtonItem bExportRtf = ais7ClientInterfaceControls.CreateButton("В формате Rtf", null, null, null, null);

		/// <summary>
		/// Prints the current report through the print dialog, see printDocument.
		/// </summary>
		private BarButtonItem bPrintExt = ais7ClientInterfaceControls.CreateButton("Печать...", null, null, null, null);

		/// <summary>
		/// Prints every open tab to one printer chosen in a dialog, see printAll_ItemClick.
		/// </summary>
		private BarButtonItem bPrintAll = ais7ClientInterfaceControls.CreateButton("Печать всех открытых документов", null, null, null, null);


		/// <summary>
		/// Module start order
		/// </summary>
		/// <returns>aisStartOrder</returns>
		public override aisStartOrder StartOrder()
		{
			return aisStartOrder.After;
		}

		/// <summary>
		/// Show the report form
		/// </summary>
		private void ShowReportsForm()
		{
			try
			{
				// A UserCanceledException from the form means the user backed out, so it is
				// swallowed and the method returns quietly; any other exception propagates to the
				// caller.
				ais7FormReports.ShowForm();
			}
			catch (UserCanceledException) { }
			catch (Exception e) 
			{
				throw e;
			}
		}

		private void bReports_ItemClick(object sender, ItemClickEventArgs e)
		{
			ShowReportsForm();
		}

		private void bReportsSmall_ItemClick(object sender, ItemClickEventArgs e)
		{
			ShowReportsForm();
		}

		/// <summary>
		/// Get a module's button
		/// </summary>
		/// <param name="bType">aisModuleButtonType</param>
		/// <returns>BarButtonItem</returns>
		public override BarButtonItem GetModuleButton(aisModuleButtonType bType)
		{
			// Each call builds a new button rather than returning the bReports or bReportsSmall
			// fields, so callers get independent instances; any other button type yields null.
			switch (bType)
			{
				case aisModuleButtonType.Big:
					return ais7ClientInterfaceControls.CreateButton(
						"Отчеты",
						"Формирование отчетных документов",
						null,
						Properties.Resources.reports,
						null
					);
				case aisModuleButtonType.Small:
					return ais7ClientInterfaceControls.CreateButton(
						"Отчеты",
						"Формирование отчетных документов",
						Properties.Resources.report1,
						null,
						null
					);
			}
			return null;
		}

        /// <summary>
        /// Module start
        /// </summary>
        public override bool Start(aisModuleParams mParams)
        {
			// The four navigation buttons are handed to the preview form, which is kept hidden
			// until a report is added.
			ais7FormReportPreview ReportPreviewForm = new ais7FormReportPreview(
			this, new BarButtonItem[] {
				bNavFirst, bNavPrev, bNavNext, bNavLast
			});
			ReportPreviewForm.Visible = false;
			ReportPreviewForm.Text = this.ModuleDescription;

            // ModulePage is read only after this call, which is given the preview form.
            base.Start(mParams, ReportPreviewForm);
			
			RibbonPageGroup group1 = new RibbonPageGroup("Операции с отчетом") { ShowCaptionButton = false };
			this.ModulePage.Groups.Add(group1);
			group1.ItemLinks.AddRange(new BarItem[] { bPrint, bExport });
			// Passing true starts a new link group, so Close is visually separated from Print and
			// Export.
			group1.ItemLinks.Add(this.bClose, true);

			PopupMenu menu1 = new PopupMenu();
			menu1.ItemLinks.AddRange(new BarItem[] { bExportXlsx, bExportHtml, bExportPdf, bExportRtf });
			// Items that appear only in the popup menu are also passed to AddBarItem, as are
			// bPrintExt and bPrintAll below.
			AddBarItem(new BarItem[] { bExportXlsx, bExportHtml, bExportPdf, bExportRtf });
			bExport.DropDownControl = menu1;
			bExport.ButtonStyle = BarButtonStyle.DropDown;

			bExportXlsx.Tag = ais7ExportFormat.Xlsx;
			bExportRtf.Tag = ais7ExportFormat.Rtf;
			bExportPdf.Tag = ais7ExportFormat.Pdf;
			bExportHtml.Tag = ais7ExportFormat.Html;
			bExport.Tag = ais7ExportFormat.Pdf;

			// All five export buttons share one handler; the format comes from each button's Tag.
			bExportXlsx.ItemClick += new ItemClickEventHandler(bExport_ItemClick);
			bExportRtf.ItemClick += new ItemClickEventHandler(bExport_ItemClick);
			bExportPdf.ItemClick += new ItemClickEventHandler(bExport_ItemClick);
			bExportHtml.ItemClick += new ItemClickEventHandler(bExport_ItemClick);
			bExport.ItemClick += new ItemClickEventHandler(bExport_ItemClick);

			bMail.ItemClick += new ItemClickEventHandler(bMail_ItemClick);

			PopupMenu pMenu = new PopupMenu();
			pMenu.ItemLinks.Add(bPrintExt);
			pMenu.ItemLinks.Add(bPrintAll);
			AddBarItem(bPrintExt);
			AddBarItem(bPrintAll);
			bPrint.ButtonStyle = BarButtonStyle.DropDown;
			bPrint.DropDownControl = pMenu;

			bPrint.ItemClick += delegate(object sender, ItemClickEventArgs e)
			{
				// The plain Print click asks for confirmation, then prints to the default printer
				// with no dialog.
				if (MessageBox.Show("Будет напечатан один документ. Продолжить?", "Печать документа", MessageBoxButtons.YesNo) == DialogResult.Yes)
					printDocument(getCurrentDocument(), false);
			};

			bPrintExt.ItemClick += delegate(object sender, ItemClickEventArgs e)
			{
				printDocument(getCurrentDocument(), true);
			};

			bPrintAll.ItemClick += new ItemClickEventHandler(printAll_ItemClick);

			bClose.ItemClick += delegate(object sender, ItemClickEventArgs e)
			{
				// The prompt names the active report, because closing it discards its generated
				// data.
				if (MessageBox.Show(String.Format("Закрытие отчетного документа \"{0}\" приведет к потере его данных. Продолжить?", (ModuleForm as ais7FormReportPreview).ActiveReportName), this.ModuleDescription, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
					CloseDocument();
			};

			RibbonPageGroup group2 = new RibbonPageGroup("Представление") { ShowCaptionButton = false };
			this.ModulePage.Groups.Add(group2);
			group2.ItemLinks.AddRange(new BarItem[] { bPagesSetup, bZoom, bZoomIn, bZoomOut });

			// The zoom handlers expect the first control on the selected tab page to be a
			// PrintControl; with no tab selected the cast chain throws.
			bZoom.ItemClick += delegate(object sender, ItemClickEventArgs e)
			{
				(((ModuleForm as ais7FormReportPreview).xtraTabControl.SelectedTabPage).Controls[0] as DevExpress.XtraPrinting.Control.PrintControl).Zoom = 1.0f;
			};

			bZoomIn.ItemClick += delegate(object sender, ItemClickEventArgs e)
			{
				(((ModuleForm as ais7FormReportPreview).xtraTabControl.SelectedTabPage).Controls[0] as DevExpress.XtraPrinting.Control.PrintControl).ZoomIn();
			};

			bZoomOut.ItemClick += delegate(object sender, ItemClickEventArgs e)
			{
				(((ModuleForm as ais7FormReportPreview).xtraTabControl.SelectedTabPage).Controls[0] as DevExpress.XtraPrinting.Control.PrintControl).ZoomOut();
			};


			bPagesSetup.ItemClick += delegate(object sender, ItemClickEventArgs e)
			{
				(((ModuleForm as ais7FormReportPreview).xtraTabControl.SelectedTabPage).Controls[0] as DevExpress.XtraPrinting.Control.PrintControl).SetPageView(1, 1);
			};  

			// Selecting a cell in this selector raises OnSelect, handled by selector_OnSelect to
			// set the page grid.
			ais7PagesCountSelector helper = new ais7PagesCountSelector(5, 3);
			helper.OnSelect += new EventHandler(selector_OnSelect);

			bPagesSetup.ButtonStyle = BarButtonStyle.DropDown;
			bPagesSetup.DropDownControl = helper.Container;         

			group2.ItemLinks.Add(bNavFirst, true);
			group2.ItemLinks.AddRange(new BarItem[] { bNavPrev, bNavNext, bNavLast });
            return true;
        }

        private void printAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The prompt shows the number of open tabs. The PrintDialog offers printer choice
            // only, and only its printer name is passed to each report's Print call.
            if (MessageBox.Show(String.Format("Будут напечатаны все открытые документы ({0} шт.). Продолжить?", (this.ModuleForm as ais7FormReportPreview).xtraTabControl.TabPages.Count), "Печать документа", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                PrintDialog pd = new PrintDialog();
                pd.AllowCurrentPage = false;
                pd.AllowSelection = false;
                pd.AllowSomePages = false;
                if (pd.ShowDialog() == DialogResult.OK)
                {
                    // Every tab page is treated as a reportPage; each report is printed separately
                    // in tab order.
                    foreach (ais7FormReportPreview.reportPage p in (this.ModuleForm as ais7FormReportPreview).xtraTabControl.TabPages)
                        p.Report.ResultReport.Print(pd.PrinterSettings.PrinterName);
                }
            }
        }
		

		/// <summary>
		/// The selector's ColCount and RowCount are each increased by one before being used as the
		/// page grid, so zero values give a one-by-one view.
		/// </summary>
		private void selector_OnSelect(object sender, EventArgs e)
		{
			(((ModuleForm as ais7FormReportPreview).xtraTabControl.SelectedTabPage as ais7FormReportPreview.reportPage).PControl).SetPageView((sender as ais7PagesCountSelector).ColCount + 1, (sender as ais7PagesCountSelector).RowCount + 1);
		}

		/// <summary>
		/// Starts a mailto URI through the shell, which opens whatever mail client is registered.
		/// </summary>
		private void bMail_ItemClick(object sender, ItemClickEventArgs e)
		{
			string mailBody = String.Format("mailto:name@domain.com?Subject={0}&Attachment={1}", "тема", @"d:\tmp\44.pdf");
			System.Diagnostics.Process.Start(mailBody);
		}

		/// <summary>
		/// Currently displayed report document
		/// </summary>
		public XtraReport CurrentDocument
		{
			get
			{
				// Throws if no tab is selected, because getCurrentDocument dereferences the
				// selected page.
				return getCurrentDocument().ResultReport;
			}
		}

		/// <summary>
		/// Export currently displayed report document
		/// </summary>
		/// <param name="format">Export format</param>
		/// <param name="fileName">File name</param>
		public void ExportDocument(ais7ExportFormat format, string fileName)
		{
			// Xls is handled here though no ribbon button carries it; Any or any other unlisted
			// format writes nothing and returns without error.
			switch (format)
			{
				case ais7ExportFormat.Pdf : getCurrentDocument().ResultReport.ExportToPdf(fileName); break;			
				case ais7ExportFormat.Xlsx : getCurrentDocument().ResultReport.ExportToXlsx(fileName); break;
				case ais7ExportFormat.Xls : getCurrentDocument().ResultReport.ExportToXls(fileName); break;
				case ais7ExportFormat.Rtf : getCurrentDocument().ResultReport.ExportToRtf(fileName); break;
				case ais7ExportFormat.Html : getCurrentDocument().ResultReport.ExportToHtml(fileName); break;
			}
		}

		/// <summary>
		/// Close currently displayed report document
		/// </summary>
		public void CloseDocument()
		{
			(this.ModuleForm as ais7FormReportPreview).RemoveActiveReport();
			// When the last report is removed the whole preview form is closed.
			if ((this.ModuleForm as ais7FormReportPreview).ReportCount <= 0)
                this.ModuleForm.Close();
		}

        /// <summary>
        /// Export the active report
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void bExport_ItemClick(object sender, ItemClickEventArgs e)
		{
			// The Tag must hold an ais7ExportFormat, which Start guarantees for the five export
			// buttons.
			ais7ExportFormat exportType = (ais7ExportFormat)e.Item.Tag;
            
			SaveFileDialog sFile = new SaveFileDialog();
			// The save dialog filter is the enum value's description text, so each format must
			// carry a description in valid filter syntax.
			sFile.Filter = aisEnum.GetEnumDescription(exportType);
			if (sFile.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
            {
                // Export errors and errors from opening the file are shown to the user instead of
                // propagating.
                try
                {
				    ExportDocument(exportType, sFile.GetFileName());
				    // After a successful export the user may open the file with the shell's
				    // default application.
				    if (MessageBox.Show("Открыть экспортированный отчетный документ?", this.ModuleDescription, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					    Process.Start(sFile.GetFileName());
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Невозможно выполнить экспорт: " + ex.Message, this.ModuleDescription);
                }
            }
		}

		/// <summary>
		/// Requires a selected tab page of type reportPage; the report object stored on that page
		/// is returned.
		/// </summary>
		private ais7ReportBase getCurrentDocument()
		{
			return (((ModuleForm as ais7FormReportPreview).xtraTabControl.SelectedTabPage as ais7FormReportPreview.reportPage).Report);
		}

		/// <summary>
		/// With a dialog, ClearBarCode runs on the report after the dialog returns; without one,
		/// the report goes straight to the default printer.
		/// </summary>
		internal static void printDocument(ais7ReportBase report, bool withDialog)
		{
			XtraReport rep = report.ResultReport;
			if (withDialog)
			{
				rep.PrintDialog();
				report.ClearBarCode();
			}
			else
				rep.Print();
		}

		/// <summary>
		/// Keeps digits as they are and replaces every other character with its character code
		/// surrounded by spaces, then collapses double spaces and trims. For example "1.2" gives
		/// "1" then "1 46 " then "1 46 2".
		/// </summary>
		private static string convertText(string source)
		{
			String retValue = "";

			foreach (char c in source)
				if ("0123456789".IndexOf(c) == -1)
					retValue = retValue + " " + Convert.ToInt32(c).ToString() + " ";
				else
					retValue = retValue + c.ToString();

			return (retValue.Replace("  ", " ").Trim());
		}

		/// <summary>
		/// Renders a Code128 barcode of today's date, crops it to the drawn bars and prints a
		/// "*date user*" line across its lower part, returning a new Bitmap the caller owns.
		/// </summary>
		private static Bitmap makeBarCode()
		{
			XRBarCode BarCodeControl = new XRBarCode();
			BarCodeControl.Width = 1000;
			BarCodeControl.Height = 25;
			BarCodeControl.Module = 1F;
			BarCodeControl.Padding = new PaddingInfo(10, 10, 0, 0, 100);
			BarCodeControl.Symbology = new Code128Generator();
			BarCodeControl.Text = convertText(DateTime.Today.ToShortDateString());
			BarCodeControl.ShowText = false;

			// The barcode control is placed in a temporary report's detail band before ToImage is
			// called; the report is disposed at the end.
			XtraReport tmpReport = new XtraReport();
			tmpReport.Bands.Add(new DetailBand());
			tmpReport.Bands[0].Controls.Add(BarCodeControl);

			Image im = BarCodeControl.ToImage();
			int barCodeWidth = 0;
			Graphics gr = Graphics.FromImage(im);

			int csum = 0;
			
			// определение размера самого штрих-кода
			for (int x = 10; x < im.Width; x++)
			{
				// Scans the middle row from x = 10 and counts consecutive fully transparent
				// pixels; any drawn pixel resets the count.
				if (!(im as Bitmap).GetPixel(x, BarCodeControl.Height / 2).Equals(Color.FromArgb(0, 0, 0, 0)))
					csum = 0; 
				else
					csum++;
				// More than 8 transparent pixels in a row mark the end of the bars, so x there is
				// taken as the barcode width; if no such run exists the width stays 0.
				if (csum > 8)
				{
					barCodeWidth = x;
					break;
				}
			}

			// Adds a 10-pixel margin; a width of 0 becomes 10.
			barCodeWidth = barCodeWidth + 10;

			// заготовка для вставки штрих-кода в рабочую форму
			Bitmap bmp = new Bitmap(im, new Size(barCodeWidth + 20, im.Height + 20));
			Graphics g = Graphics.FromImage(bmp);
			SolidBrush whiteBrush = new SolidBrush(Color.White);
			g.FillRectangle(whiteBrush, new Rectangle(0, 0, bmp.Width, bmp.Height));
			g.DrawImage(im, new Point(0, 20));

			// текст отметки о печати документов
			string whom = "";
			// With no user id in the settings, the Windows account name is used; otherwise the
			// name comes from the portal integration module.
			object userID = AisModuleCore.aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings[ais7UserSettings.Param.id_usr];
			if (userID == null)
				whom = WindowsIdentity.GetCurrent().Name;
			else
				whom = AisModuleCore.aisAppCoordinator.Instance.GetModule<Iais7PortalIntegration>().PortalUserInfo((int)userID).Name;
			string text = String.Format("*{0} {1}*", DateTime.Today.ToShortDateString(), whom);
			
			// размер текста
			Font textFont = new Font("Courier New", 6);
			int sizeText = (int)g.MeasureString(text, textFont).Width;
			// смещение для размещения в центре
			int startS = (barCodeWidth - sizeText) / 2;
			// высота текста
			int heightText = 20 + BarCodeControl.Height - (int)g.MeasureString(text, textFont).Height;


			// A white box 5 pixels wider on each side clears the bars behind the text.
			g.FillRectangle(whiteBrush, new Rectangle(startS - 5, heightText, sizeText + 10, 20));
			using (SolidBrush blackBrush = new SolidBrush(Color.Black))
				g.DrawString(text, textFont, blackBrush, startS, heightText);

			textFont.Dispose();
			whiteBrush.Dispose();
			g.Dispose();
			gr.Dispose();
			im.Dispose();
			tmpReport.Dispose();

			return bmp;
		}

		/// <summary>
		/// Each read builds a new watermark and renders a new barcode, so the user lookup runs
		/// every time it is used.
		/// </summary>
		private static XRWatermark WaterMark
		{
			get
			{
				XRWatermark WaterMarks = new XRWatermark();
				WaterMarks.Image = makeBarCode();
				WaterMarks.ImageAlign = ContentAlignment.TopRight;
				WaterMarks.ImageTiling = false;
				WaterMarks.ShowBehind = true;
				return WaterMarks;
			}
		}


		/// <summary>
		/// Add the report to the report list
		/// </summary>
		/// <param name="reportInfo"></param>
		internal static void AddReport(ais7ReportBase reportInfo)
		{
			// Works on the single module instance held by the application coordinator, so it can
			// be called from static code.
			ais7ClientModuleReport reportModule = AisModuleCore.aisAppCoordinator.Instance.GetModule<ais7ClientModuleReport>();
			XtraReport tmpReport = reportInfo.ResultReport;
			
			(reportModule.ModuleForm as ais7FormReportPreview).AddReport(reportInfo);

			// Before printing, the report is handed to printDocument without a dialog and the
			// event is cancelled.
			tmpReport.BeforePrint += delegate(object sender, PrintEventArgs e)
			{
				printDocument(reportInfo, false);
				e.Cancel = true;
			};

			/* Устанавливаем водяной знак на распечатываемом документе */
			tmpReport.PrintingSystem.StartPrint += (sender, e) =>
			{
                // The watermark is applied only when the admin module returns a non-zero key id;
                // it is copied into the printing system and assigned to every page.
                if (aisAppCoordinator.Instance.GetModule<Iais7Admin>().GetKeyID() != 0)
                {
                    (sender as PrintingSystemBase).Watermark.CopyFrom(WaterMark);
                    foreach (Page p in (sender as PrintingSystemBase).Pages)
                    {
                        p.AssignWatermark((sender as PrintingSystemBase).Watermark as PageWatermark);
                    }
                }
			};

			/* Прозрачный водяной знак на предварительном просмотре */
			tmpReport.PrintingSystem.EndPrint += (sender, e) =>
			{
                // After printing, the same key check makes the watermark fully transparent and
                // removes it from every page, so the on-screen preview does not show it.
                if (aisAppCoordinator.Instance.GetModule<Iais7Admin>().GetKeyID() != 0)
				{
					(sender as PrintingSystemBase).Watermark.ImageTransparency = 255;
					foreach (Page p in (sender as PrintingSystemBase).Pages)
					{
						p.AssignWatermark(null);
					}
				}
			};

			// Brings the preview form to the front after the new tab is added.
			reportModule.ModuleForm.Activate();
		}

		public void SetExportTypes(ais7ExportFormat[] formats)
		{
			// Если нужны все форматы - не заморачиваемся
			if (formats.Contains(ais7ExportFormat.Any))
			{
				this.bExportHtml.Enabled = true;
				this.bExportPdf.Enabled = true;
				this.bExportRtf.Enabled = true;
				this.bExportXlsx.Enabled = true;
				this.bExport.Enabled = true;

				AisModuleCoreUI.aisUICoordinator.Instance.ApplicationRibbon.Refresh();
			}
			else
			{
				bool enable = false;
				// Each assignment both sets a button and ORs its value into enable, so bExport
				// stays usable only if at least one format button is enabled. An array holding
				// only Xls disables it, since no button carries Xls.
				enable |= this.bExportHtml.Enabled = formats.Contains(ais7ExportFormat.Html);
				enable |= this.bExportPdf.Enabled = formats.Contains(ais7ExportFormat.Pdf);
				enable |= this.bExportRtf.Enabled = formats.Contains(ais7ExportFormat.Rtf);
				enable |= this.bExportXlsx.Enabled = formats.Contains(ais7ExportFormat.Xlsx);

				this.bExport.Enabled = enable;

				AisModuleCoreUI.aisUICoordinator.Instance.ApplicationRibbon.Refresh();
			}
		}

		/// <summary>
		/// Module description
		/// </summary>
		public override string ModuleDescription
		{
			get
			{
				// The same text serves as module name, preview form title and message box caption.
				return "Предварительный просмотр";
			}
		}

		/// <summary>
		/// Module title
		/// </summary>
		public override string ModuleName
		{
			get
			{
				return this.ModuleDescription;
			}
		}

		/// <summary>
		/// Module to start new reports
		/// </summary>
		/// <param name="report">Report template</param>
		/// <param name="startParams">Report params</param>
		/// <returns>Operation result</returns>
		public static bool StartReport(ais7ReportBase report, ais7ReportParams startParams)
		{
			try
			{
				// Without a prepared DataSet the report builds its data itself, starting from the
				// report's own parameter values.
				if (startParams.DataSet == null)
				{
					startParams.Parameters = report.ReportParameters;

					// For single-object reports, one new report of the same type is created per
					// code in IssoList, so the type needs a parameterless constructor. Each runs
					// with a cloned parameter set and opens in its own tab; an empty list opens
					// nothing yet still returns true.
					if (report.IssoGroup == ais7ReportGroup.SingleIsso)
					{
						foreach (int issoCode in startParams.IssoList)
						{
							ais7ReportBase tr = (ais7ReportBase)Activator.CreateInstance(report.GetType());
							ais7ReportParams cp = startParams.Clone(issoCode);

							tr.Execute(cp);

							// A DisplayName parameter overrides the title; otherwise the report
							// name is followed by the object code.
							tr.Title = cp[ais7ReportExParam.DisplayName] == null ?
								String.Format("{0} (Код ИССО: {1})", tr.Name, issoCode) :
								cp[ais7ReportExParam.DisplayName].ToString();

							AddReport(tr);
						}
					}
					else
					{
						report.Execute(startParams);
						report.Title = startParams[ais7ReportExParam.DisplayName] == null ?
							report.Name :
							startParams[ais7ReportExParam.DisplayName].ToString();

						AddReport(report);
					}
				}
				else
				{
					// With a supplied DataSet the report runs once. Its title includes SingleIsso
					// only for single-object reports where that value is non-zero.
					report.Execute(startParams);
					report.Title = startParams[ais7ReportExParam.DisplayName] == null ?
						(report.IssoGroup == ais7ReportGroup.SingleIsso && startParams.SingleIsso != 0 ?
							String.Format("{0} (Код ИССО: {1})", report.Name, startParams.SingleIsso) :
							report.Name) :
						startParams[ais7ReportExParam.DisplayName].ToString();

					AddReport(report);
				}
				return true;
			}
			catch (UserCanceledException)
			{
				// Cancellation is reported as false; any other exception propagates to the caller.
				return false;
			}
		}

		/// <summary>
		/// Module to start new reports
		/// </summary>
		/// <param name="report">Report template</param>
		/// <param name="dataSet">Report dataset</param>
		public static void StartReport(ais7ReportBase report, System.Data.DataSet dataSet)
		{
			// This overload sets no title and does not catch UserCanceledException.
			report.Execute(new ais7ReportParams(dataSet));
			AddReport(report);
		}

		/// <summary>
		/// Caught by ShowReportsForm and by StartReport, where it turns into a quiet return or a
		/// false result.
		/// </summary>
		public class UserCanceledException : Exception
		{
			public UserCanceledException() { }
		}
	}
}
