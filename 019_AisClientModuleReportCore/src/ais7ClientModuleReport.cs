/*
 * Runs the report preview module. StartReport executes a report, once or once per selected ISSO,
 * titles each result and hands it to AddReport. AddReport opens the result as a tab in the preview
 * form and hooks its print events. Start builds the hidden preview form and the ribbon groups, and
 * every ribbon action then works on the selected tab, reached through getCurrentDocument or the
 * tab's PrintControl. While a printing system prints, a bar code watermark with today's date and
 * the user name goes on every page whenever the admin module returns a nonzero key ID, and it is
 * removed when printing ends. AddReport and the handlers reach the preview form through
 * ModuleForm, cast to the ais7FormReportPreview type that Start creates and passes to base.Start.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraPrinting.Control;
using DevExpress.XtraPrinting.BarCode;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;

using AisModuleCore;
using Ais7UI;
using Ais7UI.ClientInterface;
using Ais7Admin.WCF;
using Ais7UserConfig;
using Ais7PortalIntegration;
using Ais7ReportCore;
using AisModuleCoreUI;
using AisClientModuleReportCore.Forms;

namespace AisClientModuleReportCore
{
    /// <summary>
    /// Serves both as the client module that owns the preview ribbon and as the IaisReportWizard
    /// that exposes the selected document, export, closing and wizard launching. Its static members
    /// let report code add and print documents without holding the module instance.
    /// </summary>
    public class ais7ClientModuleReport : aisClientInterfaceModule, IaisReportWizard
    {
        //кнопки для вызова форм отчетов
        private BarButtonItem bReports = ais7ClientInterfaceControls.CreateButton("Отчеты", "Формирование отчетных документов", null, Properties.Resources.reports, null);
        /// <summary>
        /// Same caption as bReports, but the image goes in the third argument instead of the
        /// fourth. The zoom and navigation buttons follow the same split, with the resources named
        /// Big in the fourth position.
        /// </summary>
        private BarButtonItem bReportsSmall = ais7ClientInterfaceControls.CreateButton("Отчеты", "Формирование отчетных документов", Properties.Resources.report1, null, null);
        
        //кнопки получения информации
        private BarButtonItem bPrint = ais7ClientInterfaceControls.CreateButton("Печать документа", "Печать текущего отчетного документа с параметрами по умолчанию", null, Properties.Resources.printBig, null);
        /// <summary>
        /// Start sets its Tag to PDF and attaches bExport_ItemClick, so a click on the button body
        /// exports PDF while its drop-down arrow opens the format menu.
        /// </summary>
        private BarButtonItem bExport = ais7ClientInterfaceControls.CreateButton("Экспорт документа в файл", "Экспорт текущего отчетного документа в различные форматы", null, Properties.Resources.reportExport, null);
        private BarButtonItem bMail = ais7ClientInterfaceControls.CreateButton("Отправить по E-mail", "Отправить текущий отчетный документ по электронной почте", null, Properties.Resources.reportMail, null);
                
        //кнопки, оперирующие документом (листами, масштабом)
        private BarButtonItem bZoom = ais7ClientInterfaceControls.CreateButton("Масштаб по умолчанию", null, null, Properties.Resources.zoomBig, null);
        private BarButtonItem bZoomIn = ais7ClientInterfaceControls.CreateButton("Увеличить масштаб", null, Properties.Resources.zoomIn, null, null);
        private BarButtonItem bZoomOut = ais7ClientInterfaceControls.CreateButton("Уменьшить масштаб", null, Properties.Resources.zoomOut, null, null);
        private BarButtonItem bPagesSetup = ais7ClientInterfaceControls.CreateButton("Страницы", null, null, Properties.Resources.pagesSetup, null);
        /// <summary>
        /// The four navigation buttons get no click handlers in this class; Start passes them to
        /// the preview form constructor and also places them in the view group.
        /// </summary>
        private BarButtonItem bNavFirst = ais7ClientInterfaceControls.CreateButton("Первая страница", null, null, Properties.Resources.navFirstBig, null);
        private BarButtonItem bNavPrev = ais7ClientInterfaceControls.CreateButton("Предыдущая страница", null, Properties.Resources.navPrev, null, null);
        private BarButtonItem bNavNext = ais7ClientInterfaceControls.CreateButton("Следующая страница", null, Properties.Resources.navNext, null, null);
        private BarButtonItem bNavLast = ais7ClientInterfaceControls.CreateButton("Последняя страница", null, Properties.Resources.navLast, null, null);

        //закрытие документа
        private BarButtonItem bClose = ais7ClientInterfaceControls.CreateButton("Закрыть документ", "Закрыть текущий отчетный документ", null,  Properties.Resources.close, null);

        //нижние кнопки для выбора типа экспорта
        private BarButtonItem bExportXlsx = ais7ClientInterfaceControls.CreateButton("В формате Xlsx", null, null, null, null);
        /// <summary>
        /// Each export variant receives its format in Tag during Start and shares
        /// bExport_ItemClick. No variant exists for xls, although ExportDocument handles that
        /// format.
        /// </summary>
        private BarButtonItem bExportHtml = ais7ClientInterfaceControls.CreateButton("В формате Web страницы", null, null, null, null);
        private BarButtonItem bExportPdf = ais7ClientInterfaceControls.CreateButton("В формате Adobe Reader", null, null, null, null);
        private BarButtonItem bExportRtf = ais7ClientInterfaceControls.CreateButton("В формате Rtf", null, null, null, null);

        //нижние кнопки для выбора типа печати
        private BarButtonItem bPrintExt = ais7ClientInterfaceControls.CreateButton("Печать...", null, null, null, null);
        private BarButtonItem bPrintAll = ais7ClientInterfaceControls.CreateButton("Печать всех открытых документов", null, null, null, null);
        
        //***********************************

        /// <summary>
        /// Переопределенный метод для указания порядкового номера модуля в общем порядке
        /// </summary>
        /// <returns></returns>
        public override aisStartOrder StartOrder()
        {
            return aisStartOrder.reportModule;
        }

        /// <summary>
        /// Метод для открытия формы для выбора и запуска отчетов
        /// </summary>
        private void ShowReportsForm()
        {
            // If checkIfAisIssoOnly throws AisIssoOnlyException, the reports form is not shown and
            // nothing is reported. A user cancel inside the form ends quietly, and any other
            // exception goes back to the caller.
            try
            {
                checkIfAisIssoOnly();
                ais7FormReports.ShowForm();
            }
            catch (AisIssoOnlyException) { }
            catch (aisReportUserCanceledException) { return; }
            catch (Exception err) { throw err; }
        }

        private void bReports_ItemClick(object sender, ItemClickEventArgs e) { ShowReportsForm(); }

        /// <summary>
        /// Кнопка "Отчеты" в группе основных подсистем главной страницы ленты
        /// </summary>
        public override aisModuleInitResult Init()
        {
            ais7ClientInterfaceControls.GetPageGroup("Главная", "Основные подсистемы").ItemLinks.Add(bReports);
            bReports.ItemClick += bReports_ItemClick;
            return aisModuleInitResult.Success;
        }

        private void bReportsSmall_ItemClick(object sender, ItemClickEventArgs e) { ShowReportsForm(); }

        /// <summary>
        /// Переопределенный метод для получения кнопки модуля
        /// </summary>
        /// <param name="bType"></param>
        /// <returns></returns>
        public override BarButtonItem GetModuleButton(aisModuleButtonType bType)
        {
            // Each call creates a new button instead of returning bReports or bReportsSmall, so
            // the returned items carry no click handler from this class. Any other button type
            // yields null.
            switch (bType)
            {
                case aisModuleButtonType.SmallButton:
                    return ais7ClientInterfaceControls.CreateButton("Отчеты", "Формирование отчетных документов", null, Properties.Resources.reports, null);
                case aisModuleButtonType.DefaultButton:
                    return ais7ClientInterfaceControls.CreateButton("Отчеты", "Формирование отчетных документов", Properties.Resources.report1, null, null);
            }
            return null;
        }

        /// <summary>
        /// Переопределенный объект для запуска, который запускает окно предварительного просмотра
        /// </summary>
        /// <param name="mParams"></param>
        /// <returns></returns>
        public override bool Start(aisModuleParams mParams)
        {
            //сразу проверяем, если этот ИССО является зарегистрированным как ИССО для печати отчетов, то нет смысла работать с модулем вообще
            checkIfAisIssoOnly();

            // The preview form is created hidden with the navigation buttons it controls and takes
            // the module description as its title.
            ais7FormReportPreview mForm = new ais7FormReportPreview(this, new BarButtonItem[] { bNavFirst, bNavPrev, bNavNext, bNavLast });
            mForm.Visible = false;
            mForm.Text = ModuleDescription;

            // The ribbon setup below adds groups to ModulePage, and the handlers cast ModuleForm
            // back to the preview form created above.
            base.Start(mParams, mForm);
            
            //добавляем группу операций с документом
            RibbonPageGroup lpg_doc = new RibbonPageGroup("Операции с отчетом") { ShowCaptionButton = false };
            ModulePage.Groups.Add(lpg_doc);
            lpg_doc.ItemLinks.AddRange(new BarItem[] { bPrint, bExport });
            // The second argument starts a new link group, so bClose is set apart from print and
            // export.
            lpg_doc.ItemLinks.Add(bClose, true);
            
            //формируем кнопки для выбора типов экспорта
            PopupMenu export_menu = new PopupMenu();
            export_menu.ItemLinks.AddRange(new BarItem[] { bExportXlsx, bExportHtml, bExportPdf, bExportRtf});
            // The format buttons appear only inside the popup, so they are registered through
            // AddBarItem separately from the ribbon groups; the print variants below are handled
            // the same way.
            AddBarItem(new BarItem[] { bExportXlsx, bExportHtml, bExportPdf, bExportRtf});

            bExport.DropDownControl = export_menu;
            bExport.ButtonStyle = BarButtonStyle.DropDown;

            bExportXlsx.Tag = ais7ExportFormat.xlsx;
            bExportRtf.Tag = ais7ExportFormat.rtf;
            bExportPdf.Tag = ais7ExportFormat.pdf;
            bExportHtml.Tag = ais7ExportFormat.html;
            // The main export button defaults to PDF; bExport_ItemClick reads this Tag just as it
            // does for the menu items.
            bExport.Tag = ais7ExportFormat.pdf;

            bExportXlsx.ItemClick += new ItemClickEventHandler(bExport_ItemClick);
            bExportRtf.ItemClick += new ItemClickEventHandler(bExport_ItemClick);
            bExportPdf.ItemClick += new ItemClickEventHandler(bExport_ItemClick);
            bExportHtml.ItemClick += new ItemClickEventHandler(bExport_ItemClick);
            bExport.ItemClick += new ItemClickEventHandler(bExport_ItemClick);

            bMail.ItemClick += new ItemClickEventHandler(bMail_ItemClick);

            //формируем кнопки для выбора типов печати
            PopupMenu print_menu = new PopupMenu();
            print_menu.ItemLinks.Add(bPrintExt);
            print_menu.ItemLinks.Add(bPrintAll);
            AddBarItem(bPrintExt);
            AddBarItem(bPrintAll);
            
            bPrint.ButtonStyle = BarButtonStyle.DropDown;
            // A click on the body of bPrint prints the selected document to the default printer
            // after a yes/no prompt, while the arrow opens the menu holding bPrintExt and
            // bPrintAll.
            bPrint.DropDownControl = print_menu;
            
            bPrint.ItemClick += new ItemClickEventHandler(delegate(object sender, ItemClickEventArgs e)
            {
                if (MessageBox.Show("Будет напечатан один документ. Продолжить?", "Печать документа", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    printDocument(getCurrentDocument(), false);
            });

            bPrintExt.ItemClick += new ItemClickEventHandler(delegate(object sender, ItemClickEventArgs e) { printDocument(getCurrentDocument(), true); });
            bPrintAll.ItemClick += new ItemClickEventHandler(printAll_ItemClick);

            // закрываем документ
            bClose.ItemClick += new ItemClickEventHandler(delegate(object sender, ItemClickEventArgs e)
            {
                // Closing removes the tab and its generated data, so the user confirms first.
                // CloseDocument also closes the whole form when this was the last tab.
                if (MessageBox.Show(string.Format("Закрытие отчетного документа \"{0}\" приведет к потере его данных. Продолжить?", (ModuleForm as ais7FormReportPreview).ActiveReportName),
                    ModuleDescription, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    CloseDocument();
            });

            //добавляем группу операций с документом - представление
            RibbonPageGroup lpg_view = new RibbonPageGroup("Представление") { ShowCaptionButton = false };
            ModulePage.Groups.Add(lpg_view);

            lpg_view.ItemLinks.AddRange(new BarItem[] { bPagesSetup, bZoom, bZoomIn, bZoomOut });
            // Zoom 1f is 100 percent. These handlers take the first control of the selected tab
            // page as its PrintControl.
            bZoom.ItemClick += new ItemClickEventHandler(delegate(object sender, ItemClickEventArgs e)
            {
                (((ModuleForm as ais7FormReportPreview).xtraTabControl.SelectedTabPage.Controls[0]) as PrintControl).Zoom = 1f;
            });
            bZoomIn.ItemClick += new ItemClickEventHandler(delegate(object sender, ItemClickEventArgs e)
            {
                (((ModuleForm as ais7FormReportPreview).xtraTabControl.SelectedTabPage.Controls[0]) as PrintControl).ZoomIn();
            });
            bZoomOut.ItemClick += new ItemClickEventHandler(delegate(object sender, ItemClickEventArgs e)
            {
                (((ModuleForm as ais7FormReportPreview).xtraTabControl.SelectedTabPage.Controls[0]) as PrintControl).ZoomOut();
            });

            // A plain click on the pages button returns to a single page per view, one column by
            // one row.
            bPagesSetup.ItemClick += new ItemClickEventHandler(delegate(object sender, ItemClickEventArgs e)
            {
                (((ModuleForm as ais7FormReportPreview).xtraTabControl.SelectedTabPage.Controls[0]) as PrintControl).SetPageView(1, 1);
            });
            // Choosing a cell in the selector raises OnSelect, handled by selector_OnSelect, which
            // sets a multi-page layout.
            ais7PagesCountSelector selector = new ais7PagesCountSelector(5, 3);
            selector.OnSelect += new EventHandler(selector_OnSelect);

            bPagesSetup.ButtonStyle = BarButtonStyle.DropDown;
            bPagesSetup.DropDownControl = selector.Container;

            // Passing true starts a new link group, so the navigation buttons sit apart from the
            // zoom buttons.
            lpg_view.ItemLinks.Add(bNavFirst,true);
            lpg_view.ItemLinks.AddRange(new BarItem[] { bNavPrev, bNavNext, bNavLast});

            return true;
        }

        private void printAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The count in the prompt is the number of tab pages, meaning every document open in
            // the preview.
            if (MessageBox.Show(String.Format("Будут напечатаны все открытые документы ({0} шт.). Продолжить?", (ModuleForm as ais7FormReportPreview).xtraTabControl.TabPages.Count),
                "Печать документа", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                PrintDialog dialog = new PrintDialog();
                dialog.AllowCurrentPage = false;
                dialog.AllowSelection = false;
                // Current page, selection and page ranges are turned off because the same settings
                // would apply to every report.
                dialog.AllowSomePages = false;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Only the chosen printer name is passed to each report's Print call, one
                    // report per tab.
                    foreach (ais7FormReportPreview.reportPage page in (ModuleForm as ais7FormReportPreview).xtraTabControl.TabPages)
                        page.Report.ResultReport.Print(dialog.PrinterSettings.PrinterName);
                }
            }
        }

        /// <summary>
        /// ColCount and RowCount are shifted by one before use, so a selector reporting 0 and 0
        /// gives one page, and 2 and 1 gives three columns by two rows. The PrintControl is reached
        /// through reportPage.PControl.
        /// </summary>
        private void selector_OnSelect(object sender, EventArgs e) { ((((ModuleForm as ais7FormReportPreview).xtraTabControl.SelectedTabPage as ais7FormReportPreview.reportPage).PControl) as PrintControl).SetPageView((sender as ais7PagesCountSelector).ColCount + 1, (sender as ais7PagesCountSelector).RowCount + 1); }


        private void bMail_ItemClick(object sender, ItemClickEventArgs e)
        {
            string s = string.Format("mailto:name@domain.com?Subject={0}&Attachment={1}", "тема", @"d:\tmp\44.pdf");
            Process.Start(s);
        }

        #region IaisReportWizard Members

        /// <summary>
        /// Свойство для получения текущего объекта отчета
        /// </summary>
        public XtraReport CurrentDocument { get { return getCurrentDocument().ResultReport; } }

        /// <summary>
        /// Метод для экспорта текущего отчетного документа
        /// </summary>
        /// <param name="format">Формат экспорта</param>
        /// <param name="fileName">Имя файла, в который нужно экспортировать</param>
        public void  ExportDocument(ais7ExportFormat format, string fileName)
        {
            // Every case exports the report of the currently selected tab. A format without a
            // case, such as none, writes no file and raises no error.
            switch (format)
            {
                case ais7ExportFormat.pdf:
                    getCurrentDocument().ResultReport.ExportToPdf(fileName);
                    break;
                case ais7ExportFormat.xlsx:
                    getCurrentDocument().ResultReport.ExportToXlsx(fileName);
                    break;
                case ais7ExportFormat.xls:
                    getCurrentDocument().ResultReport.ExportToXls(fileName);
                    break;
                case ais7ExportFormat.rtf:
                    getCurrentDocument().ResultReport.ExportToRtf(fileName);
                    break;
                case ais7ExportFormat.html:
                    getCurrentDocument().ResultReport.ExportToHtml(fileName);
                    break;
            }
        }

        /// <summary>
        /// Метод для удаления текущего отчетного документа
        /// </summary>
        public void CloseDocument()
        {
            (ModuleForm as ais7FormReportPreview).RemoveActiveReport();
            // When the last tab has been removed, the preview form itself is closed.
            if ((ModuleForm as ais7FormReportPreview).ReportCount <= 0)
                ModuleForm.Close();
        }
        
        /// <summary>
        /// Метод для события нажатия на кнопку экспорта
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Every button wired to this handler has an ais7ExportFormat in Tag set during Start,
            // so the cast follows that setup.
            ais7ExportFormat format = (ais7ExportFormat)e.Item.Tag;
            
            SaveFileDialog dialog = new SaveFileDialog();
            
            //разделитель расширений должен быть ";"
            dialog.Filter = AisSysUtils.aisEnum.GetEnumDescription(format);

            // The save dialog is owned by the main application form, so it stays modal over it.
            if (dialog.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
            {
                try
                {
                    ExportDocument(format, dialog.FileName);

                    // After a successful export the user can open the file, which Process.Start
                    // opens with the program associated with its extension.
                    if (MessageBox.Show("Открыть экспортированный отчетный документ?", ModuleDescription, MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                        DialogResult.Yes)
                        System.Diagnostics.Process.Start(dialog.FileName);
                }
                catch (Exception err)
                {
                    // Failures in exporting or in opening the file both end here as a message box
                    // and are not rethrown.
                    MessageBox.Show("Невозможно выполнить экспорт: " + err.Message, ModuleDescription);
                }
            }
        }

        #endregion

        /// <summary>
        /// Метод для получения выбранного отчетного документа
        /// </summary>        
        /// <returns></returns>
        private ais7ReportBase getCurrentDocument()
        {
            // Every action on the current document goes through the selected tab, taken as a
            // reportPage, and its Report.
            return ((ModuleForm as ais7FormReportPreview).xtraTabControl.SelectedTabPage as ais7FormReportPreview.reportPage).Report;
        }

        /// <summary>
        /// Метод для печати запущенного документа
        /// </summary>
        /// <param name="withDialog">выводить ли на печать диалоговое окно</param>
        internal static void printDocument(ais7ReportBase report, bool withDialog)
        {
            // Without a dialog the report goes straight to the default printer; with a dialog the
            // user picks the printer and settings.
            XtraReport currentDoc = report.ResultReport;
            if (withDialog)
            {
                currentDoc.PrintDialog();

                // After dialog printing, the watermark is hidden and detached from every page
                // again when the key ID is nonzero, matching the EndPrint handler set in
                // AddReport.
                if (aisAppCoordinator.Instance.GetModule<Iais7Admin>().GetKeyID() != 0)
                {
                    // A transparency of 255 makes the watermark image fully transparent, so the
                    // preview no longer shows the bar code.
                    report.ResultReport.PrintingSystem.Watermark.ImageTransparency = 255;

                    foreach (DevExpress.XtraPrinting.Page page in report.ResultReport.PrintingSystem.Pages)
                        page.AssignWatermark(null);
                }
            }
            else
                currentDoc.Print();
        }

        /// <summary>
        /// Метод для конвертации строки в формате, необходимом для штрих-кодирования
        /// </summary>
        /// <param name="source"></param>
        private static string convertText(string source)
        {
            string result = "";
            for (int i = 0; i < source.Length; i++)
            {
                char c = source[i];
                // Digits are kept as they are; any other character becomes its character code with
                // a space on each side.
                if ("0123456789".IndexOf(c) == -1) result += " " + Convert.ToInt32(c).ToString() + " ";
                else result += c.ToString();
            }
            // For example, "12.05" gives "12 46 05". "a-" first gives " 97  45 ", which the
            // Replace turns into " 97 45 " and Trim into "97 45". Two codes in a row leave exactly
            // two spaces, so a single Replace pass is enough.
            return (result).Replace("  ", " ").Trim();
        }

        /// <summary>
        /// Метод для генерации штрих-кода c параметрами по умолчанию
        /// </summary>
        private static Bitmap makeBarCode()
        {
            // The bar code is Code 128 with a module of 1, 1000 wide and 25 high, and its text is
            // not printed under the bars.
            XRBarCode barCode = new XRBarCode();
            barCode.Width = 1000;
            barCode.Height = 25;
            barCode.Module = 1;
            barCode.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 10, 0, 0, 100f);
            barCode.Symbology = new Code128Generator();
            // The encoded text is today's short date in the current culture, passed through
            // convertText so separators become numeric codes.
            barCode.Text = convertText(DateTime.Today.ToShortDateString());
            barCode.ShowText = false;
            XtraReport report = new XtraReport();
            report.Bands.Add(new DetailBand());
            report.Bands[0].Controls.Add(barCode);
            // The bar code is placed in the detail band of a new report before ToImage renders it
            // to an image.
            Image img = barCode.ToImage();
            int wdt = 0;

            Graphics imgGraph = Graphics.FromImage(img);

            //здесь определяем длину, на которую можно сдвигать изображение, чтобы не обрезать белый фон
            int n = 0;
            // Scanning the middle row from x = 10, n counts consecutive pixels equal to fully
            // transparent black, and any other pixel resets it. For example, if the last bar ends
            // at x = 600 and all pixels after it are transparent, n reaches 9 at x = 609 and the
            // scan stops there.
            for (int i = 10; i < img.Width; i++)
            {
                //ищем позицию справа первой черной полосы
                if (!(img as Bitmap).GetPixel(i, barCode.Height / 2).Equals(Color.FromArgb(0, 0, 0, 0)))
                    n = 0;
                else
                    n++;

                // Nine transparent pixels in a row mark where the cut is made; wdt takes that
                // position.
                if (n > 8)
                {
                    wdt = i;
                    break;
                }
            }

            // If no such run is found, wdt stays 0 and the canvas below is only 30 pixels wide.
            wdt = wdt + 10;

            //создаем битмэп с расширением и сдвигаем на посчитанную длину (сдвигать не медленно! требуется некоторое время)

            Bitmap imgStretched = new Bitmap(img, new Size(wdt + 20, img.Height + 20));

            Graphics stretchedGraph = Graphics.FromImage(imgStretched);
            // The Bitmap constructor scales img into the new size. That content is then painted
            // over in white, and img is drawn again unscaled 20 pixels down, cut off at the canvas
            // width; with wdt 619 the canvas is 639 pixels wide and 20 pixels taller than img.
            stretchedGraph.FillRectangle(Brushes.White, new Rectangle(0, 0, imgStretched.Width, imgStretched.Height));
            stretchedGraph.DrawImage(img, new Point(0, 20));

            //сначала достаем текущего пользователя
            string userName = "";
            // An unset pUSID setting falls back to the Windows account name of the current
            // process. Otherwise the setting is cast to int and looked up as a portal user.
            object settingValue = aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings[ais7UserSettings.Param.PortalUserId];
            if (settingValue == null)
                userName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            else
                userName = aisAppCoordinator.Instance.GetModule<IaisPortalIntegration>().PortalUserInfo((int)settingValue, UserSource.Portal).Name;

            // The caption combines today's date and the user name between asterisks and is drawn
            // in 6-point Courier New.
            string s = String.Format("*{0} {1}*", DateTime.Today.ToShortDateString(), userName);
            Font font = new Font("Courier New", 6);
            int wdt1 = (int)stretchedGraph.MeasureString(s, font).Width;
            // s1 centres the caption within wdt. A caption wider than wdt gives a negative s1, so
            // its start falls left of the image.
            int s1 = (wdt - wdt1) / 2;

            //рисуем дату, в которой генерировались данные, по центру штрих-кода
            int hgt1 = 20 + barCode.Height - (int)stretchedGraph.MeasureString(s, font).Height;
            // A white box 5 pixels wider on each side and 20 high blanks the bars behind the
            // caption so the text stays readable.
            stretchedGraph.FillRectangle(Brushes.White, new Rectangle(s1 - 5, hgt1, wdt1 + 10, 20));
            stretchedGraph.DrawString(s, font, Brushes.Black, new PointF(s1, hgt1)); //hgt - через 20 пунктов ниже от шапки листа 

            font.Dispose();
            stretchedGraph.Dispose();
            imgGraph.Dispose();
            img.Dispose();
            report.Dispose();

            return imgStretched;
        }

        /// <summary>
        /// Свойство для получения формы водяных знаков, содержащей штрих-код и дату
        /// </summary>
        private static XRWatermark WaterMark
        {
            get
            {
                //вывод штриход-кода по умолчанию
                XRWatermark w = new XRWatermark();
                // Each read of WaterMark builds a new bar code, so the date and user name are
                // taken at the moment of printing. The image sits top right, untiled, behind the
                // page content.
                w.Image = makeBarCode();
                w.ImageAlign = System.Drawing.ContentAlignment.TopRight;
                w.ImageTiling = false;
                w.ShowBehind = true;
                return w;
            }
        }

        /// <summary>
        /// Метод для добавление отчета для предварительного просмотра
        /// </summary>
        /// <param name="report"></param>
        internal static void AddReport(ais7ReportBase reportInfo)
        {
            if (reportInfo.ResultReport == null) return; // отчета без результата (паспорт сооружения группы без страниц паспорта) в просмотре нет
            // AddReport is static, so it finds the running module through the coordinator and uses
            // that instance's preview form.
            ais7ClientModuleReport module = aisAppCoordinator.Instance.GetModule<ais7ClientModuleReport>();

            XtraReport report = reportInfo.ResultReport;
            (module.ModuleForm as ais7FormReportPreview).AddReport(reportInfo);

            //здесь перехватываем событие печати документа и перенаправляем его на наш метод printDocument, который спрашивает у пользователя необходимость печати документа
            report.BeforePrint += new System.Drawing.Printing.PrintEventHandler(delegate(object sender, System.Drawing.Printing.PrintEventArgs e)
            {
                //отменяем действие штатного метода BeforePrint
                printDocument(reportInfo, false);
                e.Cancel = true;
            });

            #region REPORT_WATER_MARK
            // StartPrint copies a new watermark into the printing system and assigns it to every
            // page, but only when the key ID is nonzero.
            report.PrintingSystem.StartPrint += new PrintDocumentEventHandler(delegate(object sender, PrintDocumentEventArgs e)
            {
                //если нет защиты, то водяные знаки не печатаем
                if (aisAppCoordinator.Instance.GetModule<Iais7Admin>().GetKeyID() != 0)
                {
                    (sender as PrintingSystemBase).Watermark.CopyFrom(WaterMark);
                    foreach (DevExpress.XtraPrinting.Page page in (sender as PrintingSystemBase).Pages)
                    {
                        page.AssignWatermark((sender as PrintingSystemBase).Watermark);
                    }
                }
            });

            // EndPrint undoes this: the watermark becomes fully transparent and is detached from
            // every page, so the preview shows the pages without it.
            report.PrintingSystem.EndPrint += new EventHandler(delegate(object sender, EventArgs e)
            {
                if (aisAppCoordinator.Instance.GetModule<Iais7Admin>().GetKeyID() != 0)
                {
                    (sender as PrintingSystemBase).Watermark.ImageTransparency = 255;

                    foreach (DevExpress.XtraPrinting.Page page in (sender as PrintingSystemBase).Pages)
                        page.AssignWatermark(null);
                }
            });

            #endregion

            // Activate brings the preview form to the front after each added report.
            module.ModuleForm.Activate();
        }

        /// <summary>
        /// Метод для установки типов экспорта в зависимости от переданных типов
        /// </summary>
        /// <param name="formats"></param>
        public void SetExportTypes(ais7ExportFormat[] formats)
        {
            // A list containing none turns on all four format buttons and bExport. Otherwise each
            // button is on only if its format is listed, and bExport is on if any of them is. For
            // example, {pdf} leaves only PDF and bExport on, while {xls} turns all of them off. The
            // ribbon is refreshed in both branches.
            if (formats.Contains(ais7ExportFormat.none))
            {
                bExportHtml.Enabled = true;
                bExportPdf.Enabled = true;
                bExportRtf.Enabled = true;
                bExportXlsx.Enabled = true;
                bExport.Enabled = true;

                aisUICoordinator.Instance.ApplicationRibbon.Refresh();
            }
            else
            {
                bool enable = false;
                // The assignment comes before the || so that every button gets its state even
                // after enable is already true.
                enable = (bExportHtml.Enabled = formats.Contains(ais7ExportFormat.html)) || enable;
                enable = (bExportPdf.Enabled = formats.Contains(ais7ExportFormat.pdf)) || enable;
                enable = (bExportRtf.Enabled = formats.Contains(ais7ExportFormat.rtf)) || enable;
                enable = (bExportXlsx.Enabled = formats.Contains(ais7ExportFormat.xlsx)) || enable;
                bExport.Enabled = enable;

                aisUICoordinator.Instance.ApplicationRibbon.Refresh();
            }
        }

        /// <summary>
        /// Переопределенное свойство для получения описания модуля, который используется ответственным за этот модуль
        /// в случаях, когда модуль не запущен или не зарегистрирован
        /// </summary>
        public override string ModuleDescription
        {
            get
            {
                return "Предварительный просмотр";
            }
        }

        /// <summary>
        /// Переопределенное свойство для получения имени проекта, который используется ответственным за этот модуль
        /// в случаях, когда модуль не запущен или не зарегистрирован
        /// </summary>
        public override string ModuleName
        {
            get
            {
                return ModuleDescription;
            }
        }

        /// <summary>
        /// Метод для запуска интерфейса мастера для конкретного формата T для отчета, указанного в wizardName
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="wizardName">Имя мастера в формате aServerModuleWcf.mgp7Wizard_XtraReportsList</param>
        /// <param name="report">Объект, для которого нужно запустить мастер</param>
        /// <returns></returns>
        public T RunWizard<T>(string wizardName, ais7ReportBase report) where T : aisExParams
        {
            // The wizard type is resolved by name and constructed with the report as its only
            // constructor argument; it must be an aisReportWizardForm.
            Type wizardType = aisAppCoordinator.GetType(wizardName);
            var wizard = Activator.CreateInstance(wizardType, report);
            
            // Any result other than OK is reported as aisReportUserCanceledException, which
            // StartReport and ShowReportsForm treat as a quiet cancel.
            if ((wizard as aisReportWizardForm).ShowDialog() != DialogResult.OK)
                throw new aisReportUserCanceledException();
            
            return (wizard as aisReportWizardForm).GetExParams<T>();
        }

        /// <summary>
        /// Метод для запуска отчета по объекту report и параметрам startParams 
        /// </summary>
        /// <param name="report"></param>
        /// <param name="startParams"></param>
        /// <returns></returns>
        public static bool StartReport(ais7ReportBase report, ais7ReportParams startParams)
        {
            try
            {
                // Without a DataSet the report takes its own ReportParameters. A report for a list
                // of ISSOs then runs once per ISSO, each on a new instance of the same runtime
                // type built with its parameterless constructor, so the passed report object is
                // neither executed nor added on that path.
                if (startParams.DataSet == null)
                {
                    startParams.Parameters = report.ReportParameters;

                    //случай использования отчета для множества ИССО
                    if (report.IssoGroup == ais7ReportGroup.IssosList)
                    {
                        foreach (int Isso in startParams.IssoList)
                        {
                            //создаем экземпляр для конкретного ИССО
                            ais7ReportBase current_report = (ais7ReportBase)Activator.CreateInstance(report.GetType());

                            //указываем параметр для конкретного ИССО
                            ais7ReportParams cloneParams = startParams.Clone(Isso);

                            //запускаем и генерируем отчетный документ
                            current_report.Execute(cloneParams);

                            //указываем заголовок для этого документа
                            if (cloneParams[ais7ReportExParam.DocName] == null)
                                current_report.Title = String.Format("{0} (Код ИССО: {1})", current_report.Name, Isso);
                            else
                                current_report.Title = cloneParams[ais7ReportExParam.DocName].ToString();

                            //заносим созданный документ
                            AddReport(current_report);
                        }
                    }
                    else
                    {
                        // The default title is the report name. In the per-ISSO loop it also
                        // carries the ISSO code: a report named X for ISSO 42 is titled "X (Код
                        // ИССО: 42)". A DocName parameter overrides both.
                        report.Execute(startParams);
                        
                        //указываем заголовок для этого документа
                        if (startParams[ais7ReportExParam.DocName] == null)
                            report.Title = report.Name;
                        else
                            report.Title = startParams[ais7ReportExParam.DocName].ToString();
                        
                        AddReport(report);
                    }
                }
                else
                {
                    // With a DataSet the report runs once. The ISSO code enters the title only for
                    // a list report that carries a nonzero SingleIsso.
                    report.Execute(startParams);

                    //указываем заголовок для этого документа
                    if (startParams[ais7ReportExParam.DocName] == null)
                    {
                        if (report.IssoGroup == ais7ReportGroup.IssosList && startParams.SingleIsso != 0)
                            report.Title = string.Format("{0} (Код ИССО: {1})", report.Name, startParams.SingleIsso);
                        else
                            report.Title = report.Name;
                    }
                    else
                        report.Title = startParams[ais7ReportExParam.DocName].ToString();
                    
                    AddReport(report);
                }

                // An empty IssoList adds nothing and still returns true. On a user cancel the
                // method returns false, and documents already added by earlier loop passes stay
                // open; other exceptions reach the caller.
                return true;
            }
            catch (aisReportUserCanceledException) { return false; }                        
        }

        /// <summary>
        /// Перегруженный метод для запуска без параметров указанного отчета. Добавляет отчет в предварительный просмотр
        /// </summary>
        /// <param name="report"></param>
        public static void StartReport(ais7ReportBase report, DataSet dataSet)
        {
            // This overload wraps the data set in new parameters, sets no title and does not catch
            // a user cancel.
            report.Execute(new ais7ReportParams(dataSet));
            AddReport(report);
        }
    }
}
