/*
 * Shows a print preview of a caller-supplied PrintDocument next to a tree of settings (printer,
 * margins in centimetres, paper format, orientation, copies), and prints it on request. The
 * constructor fills the tree and wires its events. Each edit of a child node goes through
 * CellValueChanged, which updates this form's properties or the document's orientation, pushes the
 * margins and paper size into the document and redraws the preview. The Print button applies the
 * chosen printer and copy count and prints. Margins are remembered per orientation in static
 * fields when the form closes, and the last printer name is remembered on printing, so later
 * instances start from those values.
 */
using AisModuleCoreUI;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZaldeVex.Forms
{
    public partial class ais7FormImagePrint : ais7ClientModuleForm
    {
        /// <summary>
        /// Root nodes of the settings tree, compared by reference in the editor events to choose an
        /// editor for their children.
        /// </summary>
        TreeListNode nPrinter;
        TreeListNode nMargins;
        TreeListNode nCopy;
        TreeListNode nPage;
        /// <summary>
        /// Shared by every instance; when null, the constructor preselects the system default
        /// printer instead.
        /// </summary>
        static string LastPrinterName = null;
        /// <summary>
        /// The four margins are held in centimetres; they are converted to hundredths of an inch
        /// only when written into the document.
        /// </summary>
        public double TopMargin { set; get; }
        public double LeftMargin { set; get; }
        public double RightMargin { set; get; }
        public double BottomMargin { set; get; }
        /// <summary>
        /// Public so the reflection in CellValueChanged can find it through the node tag "copies";
        /// the tag must match this name exactly.
        /// </summary>
        public Int32 copies { set; get; }
        /// <summary>
        /// Holds the paper size chosen in the tree; CellValueChanged copies it into the document on
        /// every edit.
        /// </summary>
        public PaperSize Format { set; get; }
        /// <summary>
        /// Editors shared by all matching cells; the editor events hand these same instances out on
        /// every call.
        /// </summary>
        RepositoryItemComboBox cbPrinter = new RepositoryItemComboBox();
        RepositoryItemComboBox cbPaperKind = new RepositoryItemComboBox();
        RepositoryItemComboBox cbLandscape = new RepositoryItemComboBox();
        RepositoryItemSpinEdit spMargins = new RepositoryItemSpinEdit() { IsFloatValue = true };
        RepositoryItemSpinEdit spCopy = new RepositoryItemSpinEdit() { IsFloatValue = false };
        /// <summary>
        /// A plain holder for the four margins of one orientation, in centimetres.
        /// </summary>
        class lastBounds
        {
            public double Left { get; set; }
            public double Right { get; set; }
            public double Top { get; set; }
            public double Bottom { get; set; }
        }
        /// <summary>
        /// Starting margins for each orientation before any form has closed; FormClosed overwrites
        /// them. The same numbers are hard-coded again in DoPrinterSettings.
        /// </summary>
        static lastBounds lastLandscape = new lastBounds() { Top = 2.0, Left = 1.0, Bottom = 1.0, Right = 1.0 };
        static lastBounds lastPortrait = new lastBounds() { Top = 1.5, Left = 2.0, Right = 1.0, Bottom = 1.0 };
        /// <summary>
        /// The document is edited in place, so page-setting changes made here stay on the caller's
        /// object after the form closes.
        /// </summary>
        public ais7FormImagePrint(PrintDocument prdoc)
        {
            InitializeComponent();
            copies = 1;
            // Seeds the property from the document so that the first edit of any other cell does
            // not write a null paper size back into it.
            Format = prdoc.DefaultPageSettings.PaperSize;

            spMargins.EditMask = "F2";

            cbPrinter.TextEditStyle = TextEditStyles.HideTextEditor;


            // Picks the remembered margins of the document's current orientation.
            if (prdoc.DefaultPageSettings.Landscape)
            {
                LeftMargin = lastLandscape.Left;
                RightMargin = lastLandscape.Right;
                BottomMargin = lastLandscape.Bottom;
                TopMargin = lastLandscape.Top;
            }
            else
            {
                LeftMargin = lastPortrait.Left;
                RightMargin = lastPortrait.Right;
                BottomMargin = lastPortrait.Bottom;
                TopMargin = lastPortrait.Top;
            }

            String PrinterDefault = ""; //Object to save the default printer in the system
            List<PaperSizeItem> lPaperSize;


            // Adds each installed printer to the combo. A separate PrinterSettings is built per
            // name only to ask whether it is the system default.
            foreach (String strPrinter in PrinterSettings.InstalledPrinters)
            {
                cbPrinter.Items.Add(strPrinter);
                var psPrint = new PrinterSettings();
                psPrint.PrinterName = strPrinter;
                if (psPrint.IsDefaultPrinter == true)
                    PrinterDefault = strPrinter;
            }

            // The paper sizes come from the document's current printer, not from the printer
            // selected in the tree, so the list does not change when another printer is picked.
            lPaperSize = new List<PaperSizeItem>();
            for (int i = 0; i < prdoc.PrinterSettings.PaperSizes.Count; i++)
            {
                var t0 = prdoc.PrinterSettings.PaperSizes[i];
                lPaperSize.Add(new PaperSizeItem() { size = t0 });
            }
            // Sorted alphabetically by paper name, because PaperSizeItem.ToString returns
            // PaperName.
            lPaperSize.Sort((p1, p2) => p1.ToString().CompareTo(p2.ToString()));
            cbPaperKind.Items.AddRange(lPaperSize);

            cbLandscape.Items.Add(new LandscapeItem() { landscape = true });
            cbLandscape.Items.Add(new LandscapeItem() { landscape = false });

            Ais7UI.ClientInterface.ais7ClientInterfaceControls.UpdateTreeListView(treeListParams);

            // Column 0 holds the captions and column 1 the values; the editor events and
            // GetValue(1) rely on this layout.
            treeListParams.Columns[0].OptionsColumn.ReadOnly = true;
            // Root nodes have a null parent, so CellValueChanged ignores edits to them; the
            // printer is read from this cell only when Print is clicked.
            nPrinter = treeListParams.AppendNode(new object[] { "Принтер", LastPrinterName != null ? LastPrinterName : PrinterDefault }, null);
            nMargins = treeListParams.AppendNode(new object[] { "Поля, см", null }, null);

            nPage = treeListParams.AppendNode(new object[] { "Параметры страницы", null }, null);
            nCopy = treeListParams.AppendNode(new object[] { "Прочее", null }, null);

            // Each child's Tag names the public property, or the switch case, that
            // CellValueChanged updates. The four margin nodes are added in the order Left, Right,
            // Top, Bottom, which DoPrinterSettings relies on when it indexes nMargins.Nodes[0..3].
            TreeListNode n = treeListParams.AppendNode(new object[] { "Слева", LeftMargin }, nMargins);
            n.Tag = "LeftMargin";

            n = treeListParams.AppendNode(new object[] { "Справа", RightMargin }, nMargins);
            n.Tag = "RightMargin";

            n = treeListParams.AppendNode(new object[] { "Сверху", TopMargin }, nMargins);
            n.Tag = "TopMargin";

            n = treeListParams.AppendNode(new object[] { "Снизу", BottomMargin }, nMargins);
            n.Tag = "BottomMargin";

            nMargins.Expanded = true;

            n = treeListParams.AppendNode(new object[] { "Формат", new PaperSizeItem() { size = prdoc.DefaultPageSettings.PaperSize } }, nPage);
            n.Tag = "Format";

            n = treeListParams.AppendNode(new object[] { "Ориентация", new LandscapeItem() { landscape = prdoc.DefaultPageSettings.Landscape } }, nPage);
            n.Tag = "Landscape";
            nPage.Expanded = true;



            n = treeListParams.AppendNode(new object[] { "Копий", copies }, nCopy);
            n.Tag = "copies";
            nCopy.Expanded = true;

            // Removing the buttons leaves the spin editors as plain numeric text boxes.
            spMargins.Buttons.Clear();
            spCopy.Buttons.Clear();

            // Handles every committed edit: it updates the model, then copies the paper size and
            // all four margins into the document and redraws the preview.
            treeListParams.CellValueChanged += (sender, e) =>
             {
                 var propi_arr = GetType().GetProperties().ToList();
                 // Root nodes carry no setting, including the printer node, so they return before
                 // anything is written.
                 if (e.Node.ParentNode == null)
                     return;
                 // Spin editors yield decimal values. A decimal is applied through reflection only
                 // when exactly one public property has the tag's name. Any other value (the combo
                 // items) falls through to the switch.
                 if (e.Value is decimal && propi_arr.Where((item) => item.Name == e.Node.Tag.ToString()).Count() == 1)
                 {
                     // Convert.ToInt16 throws OverflowException above 32767, so a copy count
                     // larger than that never reaches the property.
                     if (e.Node.Tag.ToString() == "copies")
                         GetType().GetProperty(e.Node.Tag.ToString()).SetValue(this, Convert.ToInt16(e.Value), null);
                     else
                         GetType().GetProperty(e.Node.Tag.ToString()).SetValue(this, Convert.ToDouble(e.Value), null);
                 }
                 else
                 {
                     // Tags that match no case, such as a root's, leave the model unchanged, but
                     // the margins below are still rewritten.
                     switch (e.Node.Tag.ToString())
                     {
                         case "Format":
                             Format = (e.Value as PaperSizeItem).size;
                             break;
                         case "Landscape":
                             // Orientation is written straight into the document rather than into
                             // a property of this form. FormClosed reads it back to decide which
                             // static margin set to save.
                             prdoc.DefaultPageSettings.Landscape = (e.Value as LandscapeItem).landscape;
                             break;
                     }
                 }
                 printPreviewControl.Document.DefaultPageSettings.PaperSize = Format;
                 // Centimetres are converted to the hundredths of an inch that Margins uses,
                 // truncated: 2.0 cm gives 78.74, stored as 78; 1.5 cm gives 59.
                 printPreviewControl.Document.DefaultPageSettings.Margins.Top = (int)(TopMargin / 2.54 * 100.0);
                 printPreviewControl.Document.DefaultPageSettings.Margins.Bottom = (int)(BottomMargin / 2.54 * 100.0);
                 printPreviewControl.Document.DefaultPageSettings.Margins.Left = (int)(LeftMargin / 2.54 * 100.0);
                 printPreviewControl.Document.DefaultPageSettings.Margins.Right = (int)(RightMargin / 2.54 * 100.0);
                 printPreviewControl.InvalidatePreview();
             };

            // Chooses the editor used to display a cell. It gives the value column no editors for
            // Format and Landscape; those are added only in CustomNodeCellEditForEditing.
            treeListParams.CustomNodeCellEdit += (sender, e) =>
            {
                if (e.Column.VisibleIndex > 0)
                {
                    if (e.Node == nPrinter) e.RepositoryItem = cbPrinter;
                    if (e.Node.Level == 1 && e.Node.ParentNode == nMargins) e.RepositoryItem = spMargins;
                    if (e.Node.Level == 1 && e.Node.ParentNode == nCopy) e.RepositoryItem = spCopy;
                }
                else
                {
                    // Every caption cell gets a new read-only text editor, so captions cannot be
                    // changed.
                    e.RepositoryItem = new RepositoryItemTextEdit() { ReadOnly = true };
                }
            };

            // Margin values are drawn with two decimals when their text parses as a double; other
            // cells keep their default text.
            treeListParams.CustomDrawNodeCell += (sender, e) =>
           {
               double t;
               if (e.Column.VisibleIndex > 0)
               {
                   if (e.Node.Level == 1 && e.Node.ParentNode == nMargins)
                       if (double.TryParse(e.CellValue.ToString(), out t))
                           e.CellText = String.Format("{0:f2}", e.CellValue);
               }
           };

            // Chooses the editor used while a cell is being edited. It mirrors CustomNodeCellEdit
            // and adds the paper-format and orientation combos, which are matched by tag.
            treeListParams.CustomNodeCellEditForEditing += (sender, e) =>
            {
                if (e.Column.VisibleIndex > 0)
                {
                    if (e.Node == nPrinter) e.RepositoryItem = cbPrinter;
                    if (e.Node.Level == 1 && e.Node.ParentNode == nMargins) e.RepositoryItem = spMargins;
                    if (e.Node.Level == 1 && e.Node.ParentNode == nCopy) e.RepositoryItem = spCopy;
                    if (e.Node.Tag != null && e.Node.Tag.ToString() == "Format") e.RepositoryItem = cbPaperKind;
                    if (e.Node.Tag != null && e.Node.Tag.ToString() == "Landscape") e.RepositoryItem = cbLandscape;
                }
                else
                {
                    e.RepositoryItem = new RepositoryItemTextEdit() { ReadOnly = true };
                }
            };
            // Once assigned, printPreviewControl.Document and prdoc are the same object, so writes
            // through either affect both.
            printPreviewControl.Document = prdoc;
            printPreviewControl.Document.DefaultPageSettings.Margins.Top = (int)(TopMargin / 2.54 * 100.0);
            printPreviewControl.Document.DefaultPageSettings.Margins.Bottom = (int)(BottomMargin / 2.54 * 100.0);
            printPreviewControl.Document.DefaultPageSettings.Margins.Left = (int)(LeftMargin / 2.54 * 100.0);
            printPreviewControl.Document.DefaultPageSettings.Margins.Right = (int)(RightMargin / 2.54 * 100.0);
            // Setting StandardPrintController replaces the default controller.
            printPreviewControl.Document.PrintController = new StandardPrintController();
            buttonCancel.Click += (sender, e) => { Close(); };
            // Applies the printer name and copy count only at print time. The name is also stored
            // statically so later forms preselect it.
            buttonPrint.Click += (sender, e) =>
           {
               LastPrinterName = nPrinter.GetValue(1).ToString();
               printPreviewControl.Document.PrinterSettings.PrinterName = nPrinter.GetValue(1).ToString(); ;
               // copies is an Int32 but PrinterSettings.Copies is a short, hence the conversion.
               printPreviewControl.Document.PrinterSettings.Copies = Convert.ToInt16(copies);
               printPreviewControl.Document.Print();
               Close();
           };
            // Saves the margins under the document's orientation at close time. If the orientation
            // was changed in the tree, the current margins go to the new orientation's set.
            FormClosed += (sender, e) =>
            {
                if (prdoc.DefaultPageSettings.Landscape)
                {
                    lastLandscape.Left = LeftMargin;
                    lastLandscape.Right = RightMargin;
                    lastLandscape.Bottom = BottomMargin;
                    lastLandscape.Top = TopMargin;
                }
                else
                {
                    lastPortrait.Left = LeftMargin;
                    lastPortrait.Right = RightMargin;
                    lastPortrait.Bottom = BottomMargin;
                    lastPortrait.Top = TopMargin;
                }
            };

        }
        /// <summary>
        /// Builds a PrinterSettings from the tree's printer and the document's page settings, then
        /// runs it through DocumentProperties. On success it copies the copy count, paper size and
        /// orientation back into the document and tree.
        /// </summary>
        void DoPrinterSettings()
        {
            try
            {
                PrinterSettings ps = new PrinterSettings();
                ps.PrinterName = nPrinter.GetValue(1).ToString(); ;
                ps.Copies = (short)copies;
                ps.DefaultPageSettings.Landscape = printPreviewControl.Document.DefaultPageSettings.Landscape;
                ps.DefaultPageSettings.PaperSize = printPreviewControl.Document.DefaultPageSettings.PaperSize;
                PrinterMode printer = new PrinterMode();
                printer.ChangePrinterSetting(ps.PrinterName, ps);


                // GetHdevmode returns a global memory handle for the DEVMODE, which must be locked
                // before its pointer is passed to native code.
                IntPtr PrinterDevmode = ps.GetHdevmode();
                IntPtr pPrinterDevmode = GlobalLock(PrinterDevmode);

                IntPtr PageDevmode = printPreviewControl.Document.PrinterSettings.GetHdevmode(printPreviewControl.Document.DefaultPageSettings);

                // Mode 0 with no output buffer returns the size the DEVMODE buffer needs, which
                // sizes the allocation below.
                int PrinterSize = DocumentProperties(Handle, IntPtr.Zero, ps.PrinterName.ToString(), IntPtr.Zero, ref PrinterDevmode, 0);

                IntPtr Devmode = Marshal.AllocHGlobal(PrinterSize);
                // The second call reads the locked printer DEVMODE and writes the result into
                // Devmode; only a status of 1 leads to the refresh below.
                int Status = DocumentProperties(Handle, IntPtr.Zero, ps.PrinterName, Devmode, pPrinterDevmode, 14);
                GlobalUnlock(PageDevmode);
                GlobalUnlock(PrinterDevmode);

                //передать все необходимые параметры
                ps.DefaultPageSettings.Margins = printPreviewControl.Document.DefaultPageSettings.Margins;

                // The new DEVMODE is applied to both the printer settings and the page settings
                // before Devmode is freed.
                ps.SetHdevmode(Devmode);   // это параметры принтера
                ps.DefaultPageSettings.SetHdevmode(Devmode); // это параметры страницы

                // GetHdevmode handles are released with GlobalFree, while the buffer from
                // AllocHGlobal is released with FreeHGlobal.
                GlobalFree(PageDevmode);
                GlobalFree(PrinterDevmode);
                Marshal.FreeHGlobal(Devmode);
                if (Status == 1)
                {
                    //Всё Ок. Можно перерисовать страницу
                    copies = ps.Copies;
                    // nCopy has one child, the copy count, so index 0 addresses it.
                    nCopy.Nodes[0].SetValue(1, copies);
                    var first_landscape = ps.DefaultPageSettings.Landscape;
                    printPreviewControl.Document.DefaultPageSettings.PaperSize = ps.DefaultPageSettings.PaperSize;

                    // первый раз landscape меняем принудительно, чтобы заставить свойство margin выдать корректные числа
                    if (printPreviewControl.Document.DefaultPageSettings.Landscape != first_landscape)
                    {
                        // When the orientation changes, the margins are reset to the same starting
                        // numbers as the static sets rather than kept, e.g. landscape becomes top
                        // 2, others 1.
                        printPreviewControl.Document.DefaultPageSettings.Landscape = first_landscape;
                        if (printPreviewControl.Document.DefaultPageSettings.Landscape)
                        {
                            RightMargin = BottomMargin = 1;
                            LeftMargin = 1;
                            TopMargin = 2;
                        }
                        else
                        {
                            LeftMargin = 2;
                            BottomMargin = 1;
                            RightMargin = 1;
                            TopMargin = 1.5;
                        }
                    }
                    // Indices follow the order the margin nodes were appended: Left, Right, Top,
                    // Bottom.
                    nMargins.Nodes[0].SetValue(1, LeftMargin);
                    nMargins.Nodes[1].SetValue(1, RightMargin);
                    nMargins.Nodes[2].SetValue(1, TopMargin);
                    nMargins.Nodes[3].SetValue(1, BottomMargin);
                    printPreviewControl.InvalidatePreview();
                }
            }
            catch (Exception e)
            {
                // Any failure from the native calls or from settings access is shown as a message,
                // and the preview is left unchanged.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Shared Click handler for all three zoom menu items, told apart by sender.
        /// </summary>
        private void MenuZoom_Click(object sender, EventArgs e)
        {
            // Because 1.25 × 0.8 = 1, one zoom in followed by one zoom out returns to the previous
            // zoom.
            if (sender == MenuZoomIn) printPreviewControl.Zoom *= 1.25;
            if (sender == MenuZoomOut) printPreviewControl.Zoom *= 0.8;
            // Switching AutoZoom on makes the control fit the page to its size again.
            if (sender == MenuZoomFit) printPreviewControl.AutoZoom = true;
        }


        /// <summary>
        /// This overload takes the input DEVMODE by reference; the size query uses it.
        /// </summary>
        [DllImport("winspool.Drv", EntryPoint = "DocumentPropertiesW", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        static extern Int32 DocumentProperties(IntPtr hwnd, IntPtr hPrinter,
        [MarshalAs(UnmanagedType.LPWStr)] string pDeviceName,
        IntPtr pDevModeOutput, ref IntPtr pDevModeInput,
        int fMode);

        /// <summary>
        /// This overload takes the input DEVMODE as a plain pointer, such as the locked pointer
        /// from GlobalLock.
        /// </summary>
        [DllImport("winspool.Drv", EntryPoint = "DocumentPropertiesW", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        static extern Int32 DocumentProperties(IntPtr hwnd, IntPtr hPrinter,
        [MarshalAs(UnmanagedType.LPWStr)] string pDeviceName,
        IntPtr pDevModeOutput, IntPtr pDevModeInput,
        int fMode);

        /// <summary>
        /// Win32 global memory functions, used for the DEVMODE handles that GetHdevmode returns.
        /// </summary>
        [DllImport("kernel32.dll", ExactSpelling = true)]
        public static extern IntPtr GlobalFree(IntPtr handle);
        [DllImport("kernel32.dll", ExactSpelling = true)]
        public static extern IntPtr GlobalLock(IntPtr handle);

        [DllImport("kernel32.dll", ExactSpelling = true)]
        public static extern IntPtr GlobalUnlock(IntPtr handle);

        /// <summary>
        /// Wraps a PaperSize so the combo and the tree cell show its name.
        /// </summary>
        private class PaperSizeItem
        {
            public PaperSize size { get; set; }
            /// <summary>
            /// Also serves as the sort key for the paper-size list.
            /// </summary>
            public override string ToString()
            {
                return size.PaperName;
            }
        }
        /// <summary>
        /// Wraps the orientation flag so the combo shows a readable word for each of the two
        /// values.
        /// </summary>
        private class LandscapeItem
        {
            public bool landscape { get; set; }
            public override string ToString()
            {
                if (landscape) return "Альбомная"; else return "Портретная";
            }
        }
    }



}
