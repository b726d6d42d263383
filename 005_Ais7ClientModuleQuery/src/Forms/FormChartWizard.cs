/*
 * Builds a chart from the DataTable passed in and lets the user style it across wizard pages that
 * all edit the one chartControl1. The constructor fills the editors. Chart type images go into the
 * gallery. Text columns become category choices, numeric columns become candidate series, and
 * enum-backed combo boxes get localized captions. Each editor's change handler then writes
 * straight to the chart's legend, series labels, titles or diagram axes. SelectedAxis decides
 * whether axis edits go to X or Y. SelectedAxisChanged reads the chosen axis back into the editors
 * and rebuilds the strip and constant-line tree, whose nodes hold the chart objects that the
 * in-place cell editors later change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraCharts;

using System.IO;
using System.Drawing.Imaging;

using AisSysUtils;
using System.ComponentModel;
using AisModuleCoreUI;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;


namespace Ais7ClientModuleQuery.Forms
{
    public partial class FormChartWizard : AisModuleCoreUI.ais7ClientModuleForm
    {
        /// <summary>
        /// The source rows, kept from the constructor. Its columns are split here into category (X)
        /// choices and numeric series candidates.
        /// </summary>
        private DataTable chartData;
        /// <summary>
        /// Axis indexes use the same 0 for X and 1 for Y encoding that SelectedAxis returns.
        /// </summary>
        private const int AXIS_X = 0;
        private const int AXIS_Y = 1;
        /// <summary>
        /// Numeric columns of chartData, in column order. This list is the data source of
        /// treeListSeries, where the user checks series and edits their names.
        /// </summary>
        private List<SeriesMeta> series = new List<SeriesMeta>();
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider errorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider();

        /// <summary>
        /// Everything is filled in during construction, so the DataTable must already have its
        /// final columns. The gallery must also get at least one item, because the first item is
        /// checked unconditionally below.
        /// </summary>
        public FormChartWizard(DataTable data)
        {
            InitializeComponent();
            
            chartData = data;

            var group = galleryControl1.Gallery.Groups[0];

            // Each chart view type gets a gallery item only if a resource image named with the
            // fixed prefix plus the enum value exists. The Tag keeps the enum value so the
            // selected item maps back to a view type.
            foreach (var v in AisSysUtils.aisEnum.GetList<ViewType>())
            {
                // Case-insensitive lookup lets the resource name differ in case from the enum
                // value text.
                Ais7ClientModuleQuery.Properties.Resources.ResourceManager.IgnoreCase = true;
                var image = (Image)Ais7ClientModuleQuery.Properties.Resources.ResourceManager.GetObject(@"DevExpress_XtraCharts_Design_Wizard_Images_" + v.Value);
                if (image != null)
                {
                    var item = new GalleryItem();
                    item.Image = image;
                    item.Tag = v.Value;
                    group.Items.Add(item);
                }
            }

            // Checks the first item so a chart type is always selected; with SingleRadio check
            // mode only one item can stay checked. This throws if no type had an image.
            group.Items[0].Checked = true;

            //combobox items
            foreach (DataColumn dc in chartData.Columns)
            {
                // Columns that fail the IsNumeric check can only serve as categories, so they go
                // to the X combo box. Numeric ones become series candidates, each wrapped in a
                // SeriesMeta.
                if (!ais7ClientModuleQuery.IsNumeric(dc))
                {
                    SeriesMeta item = new SeriesMeta(dc);
                    comboBoxEditAxisX.Properties.Items.Add(item);
                }
                else
                {
                    SeriesMeta item = new SeriesMeta(dc);
                    series.Add(item);
                }
            }

            // Binding after the loop shows every numeric column at once; the tree's columns read
            // the Caption and Name properties of SeriesMeta.
            treeListSeries.DataSource = series;

            // Each public static field of Palettes is read by reflection, and its value is added
            // as a combo item. ComboBoxEdit1_SelectedValueChanged later casts the selected item
            // back to Palette.
            foreach (FieldInfo fieldInfo in typeof(Palettes).GetFields())
                comboBoxEditPalette.Properties.Items.Add(fieldInfo.GetValue(null));

            // Each of these combo boxes holds list items of one enum type. The selection handlers
            // cast SelectedItem to the matching aisListItem of that type, so the types here and in
            // the handlers must stay in step.
            comboBoxEditAxisTitleAlingment.Properties.Items.AddRange(LocalizeList<StringAlignment>());
            comboBoxEditLegendPosition.Properties.Items.AddRange(LocalizeList<LegendDirection>());
            comboBoxEditLegendVAlignment.Properties.Items.AddRange(LocalizeList<LegendAlignmentVertical>());
            comboBoxEditLegendHAlignment.Properties.Items.AddRange(LocalizeList<LegendAlignmentHorizontal>());
            comboBoxEditLabelPosition.Properties.Items.AddRange(LocalizeList<BarSeriesLabelPosition>());
            comboBoxEditLabelOrientation.Properties.Items.AddRange(LocalizeList<TextOrientation>());

            // The label format list is not passed through LocalizeList, so its captions come from
            // the Description attributes on LabelFormat.
            comboBoxEditLabelTextTemplate.Properties.Items.AddRange(AisSysUtils.aisEnum.GetList<LabelFormat>());



            // The two root nodes are appended in this order, which gives them Ids 0 and 1. Strips
            // live under the first node and constant lines under the second, and the Add and
            // Remove handlers test the root's Id to tell which kind they deal with.
            treeListExtraElements.AppendNode(new string[] { "Полосы значений" }, null);
            treeListExtraElements.AppendNode(new string[] { "Линии уровня" }, null);


            // Gives the explode-mode choices for the exploded-points tab of the extra elements
            // page.
            comboBoxEditExplodedPts.Properties.Items.AddRange(LocalizeList<PieExplodeMode>());
            

            Ais7UI.ClientInterface.ais7ClientInterfaceControls.UpdateTreeListView(treeListExtraElements);
        }

        /// <summary>
        /// Pairs a source column with the user-editable series name and the chart Series made for
        /// it. ToString supplies the caption shown in the category combo box.
        /// </summary>
        private class SeriesMeta
        {
            /// <summary>
            /// The setter is protected, so outside code can read the column but never swap it.
            /// </summary>
            public DataColumn column { get; protected set; }

            /// <summary>
            /// Starts as the column caption. It is bound to the editable Name column of
            /// treeListSeries, so the user can rename the series there without touching the
            /// DataColumn.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Holds the chart Series built from this column. The constructor leaves it unset.
            /// </summary>
            public Series series { get; set; }

            public SeriesMeta(DataColumn col)
            {
                column = col;
                Name = Caption;
            }

            public string ColumnName => column.ColumnName;

            public string Caption => column.Caption;

            /// <summary>
            /// The category combo box shows items through ToString, so users see column captions,
            /// not column names.
            /// </summary>
            public override string ToString()
            {
                return Caption;
            }
        }

        /// <summary>
        /// Label number formats offered to the user.
        /// comboBoxEditLabelTextTemplate_SelectedIndexChanged turns each value into a pattern, a
        /// numeric format and a precision.
        /// </summary>
        private enum LabelFormat
        {
            [Description("Число с 1 знаком после запятой")]
            F1,

            [Description("Число с 2 знаками после запятой")]
            F2,

            [Description("Число с 3 знаками после запятой")]
            F3,

            [Description("Целое число")]
            N0,

            /// <summary>
            /// The percent variants only append a percent sign; they do not scale the value.
            /// </summary>
            [Description("Процент с 2 знаками после запятой")]
            F2p,

            [Description("Целочисленный процент")]
            N0p,

            [Description("Общий")]
            Default,
        }

        /// <summary>
        /// Returns the values of enum T as list items whose captions come from resources keyed
        /// "TypeName_Value", for example LegendDirection_TopToBottom. When a key has no string, the
        /// key itself is shown in a message box. That item's caption is then left null or empty,
        /// and the item is still returned.
        /// </summary>
        private System.Collections.ICollection LocalizeList<T>()
        {
            List<AisSysUtils.aisListItem<T>> fields = AisSysUtils.aisEnum.GetList<T>();
            fields.ForEach(item =>
            {
                item.Description = 
                    Ais7ClientModuleQuery.Properties.Resources.ResourceManager.GetString(typeof(T).Name + @"_"+item.Value);
                if (String.IsNullOrEmpty(item.Description))
                MessageBox.Show(typeof(T).Name + @"_" + item.Value);
            });
            return fields;
        }

        /// <summary>
        /// Applies the palette by name. The selected item must be a Palette, as the constructor
        /// fills this box with Palettes field values.
        /// </summary>
        private void ComboBoxEdit1_SelectedValueChanged(object sender, EventArgs e)
        {
            chartControl1.PaletteName = ((DevExpress.XtraCharts.Palette)comboBoxEditPalette.SelectedItem).Name;
        }

        /// <summary>
        /// Renders the chart to PNG in memory and places the decoded bitmap on the clipboard. The
        /// stream is closed in finally, so it is released even if the export or the clipboard call
        /// throws.
        /// </summary>
        private void simpleButtonCopyToClpbrd_Click(object sender, EventArgs e)
        {
            MemoryStream stream = new MemoryStream();
            try
            {
                chartControl1.ExportToImage(stream, ImageFormat.Png);
                // ExportToImage leaves the position at the end of the written data, so it must be
                // rewound before Bitmap can read it.
                stream.Seek(0, SeekOrigin.Begin);
                using (Bitmap bitmap = new Bitmap(stream))
                    Clipboard.SetImage(bitmap);
            }
            finally
            {
                stream.Close();
            }
        }

        /// <summary>
        /// Returns 0 for the X axis and 1 for Y. On the appearance page it follows the axis tabs
        /// there. On any other page it follows the extra-elements tabs, where the exploded-points
        /// tab also counts as 1.
        /// </summary>
        private int SelectedAxis => wizardControl1.SelectedPage == wizardPageSettings ?
            (xtraTabControlSelectAxisMain.SelectedTabPage == xtraTabPageAxisXMain ? 0 : 1)
            : (xtraTabControlXtra.SelectedTabPage == xtraTabPageAxisX ? 0 : 1) ;


        /// <summary>
        /// Writes the typed title to the chosen axis and shows the title only when the text is not
        /// empty. Only XYDiagram axes are changed; other diagram types are left alone.
        /// </summary>
        private void textEditAxisTitleText_EditValueChanged(object sender, EventArgs e)
        {
            if (SelectedAxis == 0)
            {
                if (chartControl1.Diagram is XYDiagram)
                {
                    (chartControl1.Diagram as XYDiagram).AxisX.Title.Text = textEditAxisTitleText.Text;
                    (chartControl1.Diagram as XYDiagram).AxisX.Title.Visibility = String.IsNullOrEmpty(textEditAxisTitleText.Text) ? DevExpress.Utils.DefaultBoolean.False : DevExpress.Utils.DefaultBoolean.True;
                }
            }
            else
            {
                if (chartControl1.Diagram is XYDiagram)
                {
                    (chartControl1.Diagram as XYDiagram).AxisY.Title.Text = textEditAxisTitleText.Text;
                    (chartControl1.Diagram as XYDiagram).AxisY.Title.Visibility = String.IsNullOrEmpty(textEditAxisTitleText.Text) ? DevExpress.Utils.DefaultBoolean.False : DevExpress.Utils.DefaultBoolean.True;
                }
            }
        }

        /// <summary>
        /// Manages only the first chart title. Empty text removes it, other text updates it, and if
        /// no title exists yet one is created. Typing "Sales" into an empty memo adds one title;
        /// clearing the memo removes it again.
        /// </summary>
        private void memoEditTitleText_EditValueChanged(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(memoEditTitleText.Text))
            {
                if (chartControl1.Titles.Count>0)
                    chartControl1.Titles.RemoveAt(0);
            }
            else
            {
                if (chartControl1.Titles.Count > 0)
                {
                    ChartTitle title = chartControl1.Titles[0];
                    title.Text = memoEditTitleText.Text;
                }
                else
                { 
                    ChartTitle title1 = new ChartTitle();
                    title1.Text = memoEditTitleText.Text;
                    chartControl1.Titles.Add(title1);
                }

            }
        }

        /// <summary>
        /// Copies the state of the chosen axis into the shared axis editors and, for 2D XY charts,
        /// rebuilds the strip and constant-line tree from that axis. Any editor whose value changes
        /// raises its handler, which writes the value back to the same axis, since SelectedAxis
        /// already points at it.
        /// </summary>
        private void SelectedAxisChanged()
        {
            if (SelectedAxis == 0)
            {
                if (chartControl1.Diagram is XYDiagram)
                {
                    AxisX axix = (chartControl1.Diagram as XYDiagram).AxisX;
                    // Only a visibility of exactly True counts as shown, so Default reads as
                    // unchecked.
                    checkEditDisplayAxis.Checked = axix.Visibility == DevExpress.Utils.DefaultBoolean.True;
                    checkEditFlipAxis.Checked = axix.Reverse;
                    checkEditLogScale.Checked = axix.Logarithmic;
                    checkEditAlternateColorAxis.Checked = axix.Interlaced;
                    checkEditDisplayMarks.Checked = axix.Label.Visible;
                    checkEditStepMarksAxis.Checked = axix.Label.Staggered;

                    spinEditMarksAngleAxis.Value = (decimal)axix.Label.Angle;
                    textEditAxisTitleText.Text = axix.Title.Text;
                    comboBoxEditAxisTitleAlingment.SelectedItem = FindAlignmentItem(axix.Title.Alignment);
                    checkEditShowLines.Checked = axix.GridLines.Visible;

                    // Clearing the children first makes the list mirror this axis alone. Add
                    // numbers entries from the current child count, so after the clear they
                    // restart at 1.
                    treeListExtraElements.Nodes[0].Nodes.Clear();
                    foreach (Strip strip in axix.Strips)
                        Add(strip, axix);

                    treeListExtraElements.Nodes[1].Nodes.Clear();
                    foreach (ConstantLine line in axix.ConstantLines)
                        Add(line, axix);
                }
                // For 3D and radar diagrams only the scale, interlace and label editors are
                // refreshed. Display, flip, title, alignment and grid-line editors keep whatever
                // values they last held.
                if (chartControl1.Diagram is XYDiagram3D)
                {
                    AxisX3D axis = (chartControl1.Diagram as XYDiagram3D).AxisX;
                    checkEditLogScale.Checked = axis.Logarithmic;
                    checkEditAlternateColorAxis.Checked = axis.Interlaced;
                    checkEditDisplayMarks.Checked = axis.Label.Visible;
                    checkEditStepMarksAxis.Checked = axis.Label.Staggered;



                    spinEditMarksAngleAxis.Value = (decimal)axis.Label.Angle;
                }
                if (chartControl1.Diagram is RadarDiagram)
                {
                    RadarAxisX axis = (chartControl1.Diagram as RadarDiagram).AxisX;
                    checkEditLogScale.Checked = axis.Logarithmic;
                    checkEditAlternateColorAxis.Checked = axis.Interlaced;
                    checkEditDisplayMarks.Checked = axis.Label.Visible;
                    checkEditStepMarksAxis.Checked = axis.Label.Staggered;

                    spinEditMarksAngleAxis.Value = (decimal)axis.Label.Angle;
                }
            }
            else
            {
                if (chartControl1.Diagram is XYDiagram)
                {
                    AxisY axix = (chartControl1.Diagram as XYDiagram).AxisY;
                    checkEditDisplayAxis.Checked = axix.Visibility == DevExpress.Utils.DefaultBoolean.True;
                    checkEditFlipAxis.Checked = axix.Reverse;
                    checkEditLogScale.Checked = axix.Logarithmic;
                    checkEditAlternateColorAxis.Checked = axix.Interlaced;
                    checkEditDisplayMarks.Checked = axix.Label.Visible;
                    checkEditStepMarksAxis.Checked = axix.Label.Staggered;

                    spinEditMarksAngleAxis.Value = (decimal)axix.Label.Angle;
                    textEditAxisTitleText.Text = axix.Title.Text;
                    comboBoxEditAxisTitleAlingment.SelectedItem = FindAlignmentItem(axix.Title.Alignment);
                    checkEditShowLines.Checked = axix.GridLines.Visible;

                    treeListExtraElements.Nodes[0].Nodes.Clear();
                    foreach (Strip strip in axix.Strips)
                        Add(strip, axix);

                    treeListExtraElements.Nodes[1].Nodes.Clear();
                    foreach (ConstantLine line in axix.ConstantLines)
                        Add(line, axix);
                }
                if (chartControl1.Diagram is XYDiagram3D)
                {
                    AxisY3D axis = (chartControl1.Diagram as XYDiagram3D).AxisY;
                    checkEditLogScale.Checked = axis.Logarithmic;
                    checkEditAlternateColorAxis.Checked = axis.Interlaced;
                    checkEditDisplayMarks.Checked = axis.Label.Visible;
                    checkEditStepMarksAxis.Checked = axis.Label.Staggered;



                    spinEditMarksAngleAxis.Value = (decimal)axis.Label.Angle;
                }
                if (chartControl1.Diagram is RadarDiagram)
                {
                    RadarAxisY axis = (chartControl1.Diagram as RadarDiagram).AxisY;
                    checkEditLogScale.Checked = axis.Logarithmic;
                    checkEditAlternateColorAxis.Checked = axis.Interlaced;
                    checkEditDisplayMarks.Checked = axis.Label.Visible;
                    checkEditStepMarksAxis.Checked = axis.Label.Staggered;

                    spinEditMarksAngleAxis.Value = (decimal)axis.Label.Angle;
                }
            }
        }

        private object FindAlignmentItem(StringAlignment alignment)
        {
            foreach (object item in comboBoxEditAxisTitleAlingment.Properties.Items)
            {
                AisSysUtils.aisListItem<StringAlignment> listItem = item as AisSysUtils.aisListItem<StringAlignment>;
                if (listItem != null && listItem.Value.Equals(alignment))
                    return listItem;
            }
            return null;
        }

        /// <summary>
        /// Exports the chart in the format picked by the file extension, compared in lowercase
        /// without its dot, so "Report.PDF" exports as PDF.
        /// </summary>
        private void simpleButtonSaveImg_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "PDF-документ (*.pdf)|*.pdf" + "|" + "Документ RTF (*.rtf)|*.rtf" + "|" + "Веб-страница (*.html)|*.html" + "|" + "Веб-страница полностью (*.mht)|*.mht" + "|" + "Документ Excel 2003 (*.xls)|*.xls" + "|" + "Документ Excel 2007 (*.xlsx)|*.xlsx" + "|" + "Изображение" + "|*.png";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                switch (Path.GetExtension(dialog.FileName).ToLower().Trim('.'))
                {
                    case "pdf":
                        chartControl1.ExportToPdf(dialog.FileName); break;
                    case "rtf":
                        chartControl1.ExportToRtf(dialog.FileName); break;
                    case "html":
                        chartControl1.ExportToHtml(dialog.FileName); break;
                    case "mht":
                        chartControl1.ExportToMht(dialog.FileName); break;
                    case "xls":
                        chartControl1.ExportToXls(dialog.FileName); break;
                    case "xlsx":
                        chartControl1.ExportToXlsx(dialog.FileName); break;
                    // Every extension not listed above, including png, is written as a PNG image.
                    default:
                        chartControl1.ExportToImage(dialog.FileName, System.Drawing.Imaging.ImageFormat.Png); break;
                }
            }
        }

        /// <summary>
        /// Lets the user pick chart elements on the preview and switches the settings tabs to
        /// match. Selection is allowed by default only on the appearance page; diagram and series
        /// picks are always cancelled, and axis picks are always allowed.
        /// </summary>
        private void chartControl1_ObjectSelected(object sender, HotTrackEventArgs e)
        {
            if (wizardControl1.SelectedPage == wizardPageSettings)
                e.Cancel = false;
            else
                e.Cancel = true;

            if (e.Object is Diagram)
                e.Cancel = true;

            if (e.Object is Series)
                e.Cancel = true;

            if (e.Object is SeriesLabelBase)
                xtraTabControlMain.SelectedTabPage = xtraTabPageMarks;

            if (e.Object is ChartControl)
                xtraTabControlMain.SelectedTabPage = xtraTabPageDiagram;

            // An axis click opens the axis tab and chooses the X or Y sub-tab of whichever page is
            // shown. Changing that tab raises its SelectedPageChanged handler, which reloads the
            // editors for the new axis.
            if (e.Object is 
                AxisBase)
            {
                e.Cancel = false;
                xtraTabControlMain.SelectedTabPage = xtraTabPageAxis;

                // Only AxisX goes to the X tab. Every other axis type, including 3D and radar X
                // axes, goes to the Y tab.
                if (e.Object is AxisX)
                    if (wizardControl1.SelectedPage == wizardPageSettings)
                        xtraTabControlSelectAxisMain.SelectedTabPage = xtraTabPageAxisXMain;
                    else
                        xtraTabControlXtra.SelectedTabPage = xtraTabPageAxisX;
                else
                    if (wizardControl1.SelectedPage == wizardPageSettings)
                        xtraTabControlSelectAxisMain.SelectedTabPage = xtraTabPageAxisYMain;
                    else
                        xtraTabControlXtra.SelectedTabPage = xtraTabPageAxisY;
            }

            if (e.Object is Legend)
                xtraTabControlMain.SelectedTabPage = xtraTabPageLegend;
        }

        /// <summary>
        /// Grid lines are switched only on XYDiagram axes; other diagram types ignore this editor.
        /// </summary>
        private void checkEditShowLines_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedAxis == 0)
            {
                if (chartControl1.Diagram is XYDiagram)
                    (chartControl1.Diagram as XYDiagram).AxisX.GridLines.Visible = checkEditShowLines.Checked;
            }
            else
            {

                if (chartControl1.Diagram is XYDiagram)
                    (chartControl1.Diagram as XYDiagram).AxisY.GridLines.Visible = checkEditShowLines.Checked;
            }
        }

        private void checkEditShowLegend_CheckedChanged(object sender, EventArgs e)
        {
            chartControl1.Legend.Visibility = checkEditShowLegend.Checked ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
        }

        /// <summary>
        /// The three legend combo boxes hold localized list items of their enum type. The selected
        /// item is unwrapped to the enum value and assigned directly.
        /// </summary>
        private void comboBoxEditLegendPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            chartControl1.Legend.Direction = (comboBoxEditLegendPosition.SelectedItem as AisSysUtils.aisListItem<LegendDirection>).Value;
        }

        private void comboBoxEditLegendVAlignment_SelectedIndexChanged(object sender, EventArgs e)
        {
            chartControl1.Legend.AlignmentVertical = (comboBoxEditLegendVAlignment.SelectedItem as AisSysUtils.aisListItem<LegendAlignmentVertical>).Value;
        }

        private void comboBoxEditLegendHAlignment_SelectedIndexChanged(object sender, EventArgs e)
        {
            chartControl1.Legend.AlignmentHorizontal = (comboBoxEditLegendHAlignment.SelectedItem as AisSysUtils.aisListItem<LegendAlignmentHorizontal>).Value;
        }

        /// <summary>
        /// Applies to every series already on the chart. Series added later keep their own setting
        /// until this editor changes again.
        /// </summary>
        private void checkEditLabelsShow_CheckedChanged(object sender, EventArgs e)
        {
            foreach (Series series in chartControl1.Series)
            {
                series.LabelsVisibility = checkEditLabelsShow.Checked ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            }
        }

        /// <summary>
        /// Each series label is cast to SideBySideBarSeriesLabel, so this and the orientation
        /// handler assume bar-type series.
        /// </summary>
        private void comboBoxEditLabelPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (Series series in chartControl1.Series)
            {
                if (series.Label is SideBySideBarSeriesLabel)
                    ((series.Label as SideBySideBarSeriesLabel)).Position = ((comboBoxEditLabelPosition.SelectedItem as AisSysUtils.aisListItem<BarSeriesLabelPosition>).Value);
            }
        }

        private void comboBoxEditLabelOrientation_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (Series series in chartControl1.Series)
            {
                if (series.Label is SideBySideBarSeriesLabel)
                    ((series.Label as SideBySideBarSeriesLabel)).TextOrientation = (comboBoxEditLabelOrientation.SelectedItem as AisSysUtils.aisListItem<TextOrientation>).Value;
            }
        }

        /// <summary>
        /// Controls which chart elements highlight under the mouse. On the extra-elements page only
        /// axes highlight, and only the Y axis when the chosen category column is numeric.
        /// Elsewhere the diagram, series and chart titles never highlight.
        /// </summary>
        private void chartControl1_ObjectHotTracked(object sender, HotTrackEventArgs e)
        {
            if (wizardControl1.SelectedPage == wizardPageExtraElements)
            {
                e.Cancel = !(e.Object is DevExpress.XtraCharts.AxisBase);
                // Needs a category chosen in comboBoxEditAxisX; the selected item is read as a
                // SeriesMeta.
                if (ais7ClientModuleQuery.IsNumeric((comboBoxEditAxisX.SelectedItem as SeriesMeta).column))
                    e.Cancel = !(e.Object is DevExpress.XtraCharts.AxisY);
            }
            else
                e.Cancel = (e.Object is Diagram) || (e.Object is Series) || (e.Object is DevExpress.XtraCharts.ChartTitle);
        }


        /// <summary>
        /// Index 0 lets the user rotate with the mouse, and index 1 uses the angles from the three
        /// track bars. The chart must have a 3D diagram for this to work.
        /// </summary>
        private void radioGroupRotation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (radioGroupRotation.SelectedIndex == 0)
                (chartControl1.Diagram as Diagram3D).RotationType = RotationType.UseMouseAdvanced;
            else
                (chartControl1.Diagram as Diagram3D).RotationType = RotationType.UseAngles;
        }

        /// <summary>
        /// The X, Y and Z track bars run up to 360 and write their angle straight to the 3D
        /// diagram. The angle takes effect when rotation is set to use angles.
        /// </summary>
        private void trackBarControlX_EditValueChanged(object sender, EventArgs e)
        {
            (chartControl1.Diagram as Diagram3D).RotationAngleX = trackBarControlX.Value;
        }

        private void trackBarControlY_EditValueChanged(object sender, EventArgs e)
        {
            (chartControl1.Diagram as Diagram3D).RotationAngleY = trackBarControlY.Value;
        }

        private void trackBarControlZ_EditValueChanged(object sender, EventArgs e)
        {
            (chartControl1.Diagram as Diagram3D).RotationAngleZ = trackBarControlZ.Value;
        }

        /// <summary>
        /// Keeps the pane's current alpha and takes only the RGB from the picker. With an opaque
        /// pane, picking red gives opaque red; with alpha 128 it gives half-transparent red. The
        /// chart must use an XYDiagram.
        /// </summary>
        private void colorEditBackground_EditValueChanged(object sender, EventArgs e)
        {
            ((chartControl1.Diagram as XYDiagram).DefaultPane as XYDiagramPaneBase).BackColor = Color.FromArgb(((chartControl1.Diagram as XYDiagram).DefaultPane as XYDiagramPaneBase).BackColor.A, colorEditBackgroundPane.Color);
        }
        
        /// <summary>
        /// Adds a strip or a constant line to the chosen axis of the XYDiagram. The kind depends on
        /// which root group holds the focused node, and a tree entry is built for the new element
        /// before it joins the axis.
        /// </summary>
        private void simpleButtonAdd_Click(object sender, EventArgs e)
        {
            TreeListNode node = treeListExtraElements.FocusedNode;
            // The root node of any focused row tells which group it belongs to, so the user can
            // add from a group, an element or a property row.
            node = node.RootNode;

            XYDiagram diagram = chartControl1.Diagram as XYDiagram;

            if (node.Id == 0)
            {
                Strip strip = new Strip();
                if (SelectedAxis==0)
                {
                    Add(strip, diagram.AxisX);
                    diagram.AxisX.Strips.Add(strip);
                }
                else
                {
                    Add(strip, diagram.AxisY);
                    diagram.AxisY.Strips.Add(strip);
                }
            }
            else
            {
                ConstantLine line = new ConstantLine();
                if (SelectedAxis == 0)
                {
                    Add(line, diagram.AxisX);
                    diagram.AxisX.ConstantLines.Add(line);
                }
                else
                {
                    Add(line, diagram.AxisY);
                    diagram.AxisY.ConstantLines.Add(line);
                }
            }
        }

        /// <summary>
        /// Appends a numbered strip entry under the first root. Its second column holds the Strip
        /// itself, and one child row per property holds its current value and the editor used for
        /// it. The editor handlers rely on this layout: element at level 1 with its object in
        /// column 1, properties at level 2 with the editor in column 2.
        /// </summary>
        private void Add(Strip strip, Axis2D axis)
        {
            // The number is the existing child count plus one, so with two strips listed the new
            // entry is named as the third.
            TreeListNode node = treeListExtraElements.AppendNode(new object[] { $"Полоса значений {treeListExtraElements.Nodes[0].Nodes.Count + 1}", strip }, treeListExtraElements.Nodes[0]);
            treeListExtraElements.AppendNode(new object[] { "Название", strip.AxisLabelText, repositoryItemTextEditTitle }, node);
            treeListExtraElements.AppendNode(new object[] { "Отобразить название", strip.ShowAxisLabel, repositoryItemCheckEditShowLabel }, node);
            treeListExtraElements.AppendNode(new object[] { "Отобразить в легенде", strip.ShowInLegend, repositoryItemCheckEditLegend }, node);
            treeListExtraElements.AppendNode(new object[] { "Начало интервала", strip.MinLimit.AxisValue, repositoryItemTextEditValue }, node);
            treeListExtraElements.AppendNode(new object[] { "Конец интервала", strip.MaxLimit.AxisValue, repositoryItemTextEditEndValue }, node);
            treeListExtraElements.AppendNode(new object[] { "Цвет", strip.Color, repositoryItemColorEdit1 }, node);

            node.ExpandAll();
        }

        /// <summary>
        /// Builds the same layout as the strip overload under the second root. Constant lines have
        /// a single value instead of a start and end, plus a row for drawing behind the series.
        /// </summary>
        private void Add(ConstantLine line, Axis2D axis)
        {
            TreeListNode node = treeListExtraElements.AppendNode(new object[] { $"Линия уровня {treeListExtraElements.Nodes[1].Nodes.Count + 1}", line }, treeListExtraElements.Nodes[1]);
            treeListExtraElements.AppendNode(new object[] { "Название", line.Title.Text, repositoryItemTextEditTitle }, node);
            treeListExtraElements.AppendNode(new object[] { "Отобразить название", line.Title.Visible, repositoryItemCheckEditShowLabel }, node);
            treeListExtraElements.AppendNode(new object[] { "Отобразить в легенде", line.ShowInLegend, repositoryItemCheckEditLegend }, node);
            treeListExtraElements.AppendNode(new object[] { "Значение", line.AxisValue, repositoryItemTextEditValue }, node);
            treeListExtraElements.AppendNode(new object[] { "Цвет", line.Color, repositoryItemColorEdit1 }, node);
            treeListExtraElements.AppendNode(new object[] { "На задний план", line.ShowBehind, repositoryItemCheckEditBehind }, node);

            node.ExpandAll();
        }

        /// <summary>
        /// Removes the element that owns the focused row from the chosen axis and from the tree. If
        /// a property row is focused, its parent element node is used. The root row cannot be
        /// focused here, because the Remove button is disabled there.
        /// </summary>
        private void simpleButtonRemove_Click(object sender, EventArgs e)
        {
            TreeListNode node = treeListExtraElements.FocusedNode.RootNode;

            XYDiagram diagram = chartControl1.Diagram as XYDiagram;

            if (node.Id == 0)
            {
                // Level 2 is a property row, so its parent holds the chart object; a level-1 row
                // is the element itself.
                node = treeListExtraElements.FocusedNode.Level == 2 ? treeListExtraElements.FocusedNode.ParentNode : treeListExtraElements.FocusedNode;
                if (SelectedAxis == 0)
                    diagram.AxisX.Strips.Remove(node.GetValue(1) as Strip);
                else
                    diagram.AxisY.Strips.Remove(node.GetValue(1) as Strip);
                // The axis and the tree are changed together so the tree keeps mirroring the axis.
                node.ParentNode.Nodes.Remove(node);
            }
            else
            {
                node = treeListExtraElements.FocusedNode.Level == 2 ? treeListExtraElements.FocusedNode.ParentNode : treeListExtraElements.FocusedNode;
                if (SelectedAxis == 0)
                    diagram.AxisX.ConstantLines.Remove(node.GetValue(1) as ConstantLine);
                else
                    diagram.AxisY.ConstantLines.Remove(node.GetValue(1) as ConstantLine);

                node.ParentNode.Nodes.Remove(node);
            }
        }

        /// <summary>
        /// Root group rows are at level 0, so Remove is enabled only for element or property rows.
        /// </summary>
        private void treeListExtraElements_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            if (e.Node != null)
                simpleButtonRemove.Enabled = e.Node.Level > 0;
        }

        /// <summary>
        /// Each property row carries its own editor in column 2, so the value column gets a text,
        /// check or color editor per row. Rows without an editor in column 2 keep the default
        /// editor.
        /// </summary>
        private void treeListExtraElements_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            if (e.Column == treeListColumnValue)
                e.RepositoryItem = e.Node.GetValue(2) as DevExpress.XtraEditors.Repository.RepositoryItem;
        }
        
        /// <summary>
        /// Only property rows at level 2 can be edited. Group and element rows stay read-only,
        /// which protects the chart objects stored in their cells.
        /// </summary>
        private void treeListExtraElements_ShowingEditor(object sender, CancelEventArgs e)
        {
            e.Cancel = !(treeListExtraElements.FocusedNode.Level == 2);
        }
        
        /// <summary>
        /// Each in-place editor handler below follows the same steps. PostEditor commits the edit
        /// into the node, the new value is read from column 1 of the focused row, and the chart
        /// object is taken from column 1 of the parent row.
        /// </summary>
        private void repositoryItemTextEditTitle_EditValueChanged(object sender, EventArgs e)
        {
            treeListExtraElements.PostEditor();
            object value = treeListExtraElements.FocusedNode.ParentNode.GetValue(1);
            if (value is Strip)
            {
                Strip strip = value as Strip;
                // A strip's title is used both as its legend text and as its axis label. A
                // constant line's title also becomes its name and legend text.
                strip.LegendText = strip.AxisLabelText = treeListExtraElements.FocusedNode.GetValue(1).ToString();
            }
            else
            {
                ConstantLine line = value as ConstantLine;
                line.Name = line.LegendText =  line.Title.Text = treeListExtraElements.FocusedNode.GetValue(1).ToString();
            }
        }
        
        /// <summary>
        /// The check value is cast to bool after posting, so the property row must hold a boolean.
        /// </summary>
        private void repositoryItemCheckEditShowLabel_CheckedChanged(object sender, EventArgs e)
        {
            treeListExtraElements.PostEditor();
            object value = treeListExtraElements.FocusedNode.ParentNode.GetValue(1);
            bool val = (bool)treeListExtraElements.FocusedNode.GetValue(1);
            if (value is Strip)
            {
                (value as Strip).ShowAxisLabel = val;
            }
            else
            {
                (value as ConstantLine).Title.Visible = val;
            }
        }
        
        private void repositoryItemCheckEditLegend_CheckedChanged(object sender, EventArgs e)
        {
            treeListExtraElements.PostEditor();
            object value = treeListExtraElements.FocusedNode.ParentNode.GetValue(1);
            bool val = (bool)treeListExtraElements.FocusedNode.GetValue(1);
            if (value is Strip)
            {
                (value as Strip).ShowInLegend = val;
            }
            else
            {
                (value as ConstantLine).ShowInLegend = val;
            }
        }
        
        /// <summary>
        /// Sets a strip's start or a constant line's value from the text typed. The axis value is
        /// assigned as a string.
        /// </summary>
        private void repositoryItemTextEditValue_EditValueChanged(object sender, EventArgs e)
        {
            treeListExtraElements.PostEditor();
            object value = treeListExtraElements.FocusedNode.ParentNode.GetValue(1);
            string val = treeListExtraElements.FocusedNode.GetValue(1).ToString();
            if (value is Strip)
            {
                // An exception while setting the strip start is ignored, so the strip keeps its
                // previous start. The constant-line assignment is not guarded this way.
                try
                {
                    (value as Strip).MinLimit.AxisValue = val;
                }
                catch {
                }
            }
            else
            {
                (value as ConstantLine).AxisValue = val;
            }
        }
        
        /// <summary>
        /// Only strips have an end value; for constant lines this handler changes nothing.
        /// </summary>
        private void repositoryItemTextEditEndValue_EditValueChanged(object sender, EventArgs e)
        {
            treeListExtraElements.PostEditor();
            object value = treeListExtraElements.FocusedNode.ParentNode.GetValue(1);
            string val = treeListExtraElements.FocusedNode.GetValue(1).ToString();
            if (value is Strip)
            {
                (value as Strip).MaxLimit.AxisValue = val;
            }
        }
        
        /// <summary>
        /// The posted cell value is cast to Color, so the property row must hold a Color as Add
        /// stores it.
        /// </summary>
        private void repositoryItemColorEdit1_ColorChanged(object sender, EventArgs e)
        {
            treeListExtraElements.PostEditor();
            object value = treeListExtraElements.FocusedNode.ParentNode.GetValue(1);
            Color val = (Color)treeListExtraElements.FocusedNode.GetValue(1);
            if (value is Strip)
            {
                (value as Strip).Color = val;
            }
            else
            {
                (value as ConstantLine).Color = val;
            }
        }
        
        /// <summary>
        /// Only constant lines can be drawn behind the series, so strips are skipped here.
        /// </summary>
        private void repositoryItemCheckEditBehind_EditValueChanged(object sender, EventArgs e)
        {
            treeListExtraElements.PostEditor();
            object value = treeListExtraElements.FocusedNode.ParentNode.GetValue(1);
            bool val = (bool)treeListExtraElements.FocusedNode.GetValue(1);
            if (value is ConstantLine)
            {
                (value as ConstantLine).ShowBehind = val;
            }
        }



        /// <summary>
        /// Applies the shadow switch to the legend and to the labels of every current series.
        /// </summary>
        private void checkEditShowShadow_CheckedChanged(object sender, EventArgs e)
        {
            chartControl1.Legend.Shadow.Visible = checkEditShowShadow.Checked;
            foreach (Series series in chartControl1.Series)
            {
                series.Label.Shadow.Visible = checkEditShowShadow.Checked;
            }
        }

        /// <summary>
        /// Changes only the font family and keeps each element's own size. With the legend at 8 pt
        /// and Arial chosen, the legend becomes Arial 8 pt. Axis labels and titles change only on
        /// XYDiagram charts.
        /// </summary>
        private void fontEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            chartControl1.Legend.Font = new Font(fontEdit.EditValue.ToString(), chartControl1.Legend.Font.Size);
            foreach (Series series in chartControl1.Series)
            {
                series.Label.Font = new Font(fontEdit.EditValue.ToString(), series.Label.Font.Size);
            }

            if (chartControl1.Diagram is XYDiagram)
            {
                XYDiagram diagram = chartControl1.Diagram as XYDiagram;
                diagram.AxisX.Label.Font = new Font(fontEdit.EditValue.ToString(), diagram.AxisX.Label.Font.Size);
                diagram.AxisX.Title.Font = new Font(fontEdit.EditValue.ToString(), diagram.AxisX.Title.Font.Size);
                diagram.AxisY.Label.Font = new Font(fontEdit.EditValue.ToString(), diagram.AxisY.Label.Font.Size);
                diagram.AxisY.Title.Font = new Font(fontEdit.EditValue.ToString(), diagram.AxisY.Title.Font.Size);
            }
        }
        
        /// <summary>
        /// Sets antialiasing on the legend, the series labels and, for XYDiagram charts, both axes'
        /// labels and titles. All of them take the same True or False.
        /// </summary>
        private void checkEditFontAntialiasing_CheckedChanged(object sender, EventArgs e)
        {
            chartControl1.Legend.EnableAntialiasing = checkEditFontAntialiasing.Checked ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            foreach (Series series in chartControl1.Series)
            {
                series.Label.EnableAntialiasing = checkEditFontAntialiasing.Checked ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            }

            if (chartControl1.Diagram is XYDiagram)
            {
                XYDiagram diagram = chartControl1.Diagram as XYDiagram;
                diagram.AxisX.Label.EnableAntialiasing = checkEditFontAntialiasing.Checked ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                diagram.AxisX.Title.EnableAntialiasing = checkEditFontAntialiasing.Checked ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                diagram.AxisY.Label.EnableAntialiasing = checkEditFontAntialiasing.Checked ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                diagram.AxisY.Title.EnableAntialiasing = checkEditFontAntialiasing.Checked ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            }
        }
        
        /// <summary>
        /// The designer keeps the spin value within 2 to 1000, and it is truncated to int for the
        /// legend and every series label.
        /// </summary>
        private void spinEditShadow_EditValueChanged(object sender, EventArgs e)
        {
            chartControl1.Legend.Shadow.Size = (int)spinEditShadow.Value;
            foreach (Series series in chartControl1.Series)
            {
                series.Label.Shadow.Size = (int)spinEditShadow.Value;
            }
        }
        
        /// <summary>
        /// On the last page the Finish button is hidden and Cancel gets a close caption, so the
        /// wizard is left through that one button.
        /// </summary>
        private void wizardControl1_CustomizeCommandButtons(object sender, DevExpress.XtraWizard.CustomizeCommandButtonsEventArgs e)
        {
            if (e.Page == completionWizardPage1)
            {
                e.FinishButton.Visible = false;
                e.CancelButton.Text = "Закрыть";
            }
        }

        /// <summary>
        /// Sets the background of the whole chart control; the plot pane color is handled by the
        /// other color handler.
        /// </summary>
        private void colorEditBackground_EditValueChanged_1(object sender, EventArgs e)
        {
            chartControl1.BackColor = colorEditBackground.Color;
        }

        /// <summary>
        /// Reloads the editors for the newly chosen axis. The one shared editor panel is then moved
        /// onto that tab, so X and Y use the same controls.
        /// </summary>
        private void xtraTabControlSelectAxisMain_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            SelectedAxisChanged();
            e.Page.Controls.Add(panelAxisMain);
        }

        /// <summary>
        /// On the X or Y tab, the shared strip and line panel is moved onto the tab and the tree is
        /// rebuilt for that axis. The exploded-points tab has its own controls and triggers
        /// nothing.
        /// </summary>
        private void xtraTabControlXtra_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            if (e.Page == xtraTabPageAxisX || e.Page == xtraTabPageAxisY)
            {
                e.Page.Controls.Add(panelAxis);
                SelectedAxisChanged();
            }
        }

        /// <summary>
        /// Turns the chosen label format into a pattern, a numeric format and a precision, and
        /// applies them to all current series labels.
        /// </summary>
        private void comboBoxEditLabelTextTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            LabelFormat label = (comboBoxEditLabelTextTemplate.SelectedItem as AisSysUtils.aisListItem<LabelFormat>).Value;

            // The default "{V}" shows the value alone with general formatting; the cases below
            // adjust these three settings.
            string template = @"{V}";
            int precission = 0;
            NumericFormat format = NumericFormat.General;

            switch (label)
            {
                case LabelFormat.Default:
                    format = NumericFormat.General;
                    break;
                case LabelFormat.F1:
                    format = NumericFormat.FixedPoint;
                    precission = 1;
                    break;
                case LabelFormat.F2:
                    format = NumericFormat.FixedPoint;
                    precission = 2;
                    break;
                case LabelFormat.F3:
                    format = NumericFormat.FixedPoint;
                    precission = 3;
                    break;
                // The value is not scaled: with precision 2 and the template "{V} %", a value of
                // 12.3 shows as "12.30 %".
                case LabelFormat.F2p:
                    format = NumericFormat.FixedPoint;
                    template = @"{V} %";
                    precission = 2;
                    break;
                case LabelFormat.N0:
                    format = NumericFormat.Number;
                    precission = 0;
                    break;
                case LabelFormat.N0p:
                    format = NumericFormat.Number;
                    template = @"{V} %";
                    precission = 0;
                    break;
            }

            // Every current series gets the same pattern, format and precision.
            foreach (Series series in chartControl1.Series)
            {
                series.Label.PointOptions.Pattern = template;
                series.Label.PointOptions.ValueNumericOptions.Format = format;
                series.Label.PointOptions.ValueNumericOptions.Precision = precission;
            }
        }

        /// <summary>
        /// The axis the axis editors work on: X or Y (SelectedAxis) of whichever diagram the chart has.
        /// </summary>
        private AxisBase SelectedAxisObject
        {
            get
            {
                if (chartControl1.Diagram is XYDiagram xy) return SelectedAxis == AXIS_X ? (AxisBase)xy.AxisX : xy.AxisY;
                if (chartControl1.Diagram is XYDiagram3D xy3) return SelectedAxis == AXIS_X ? (AxisBase)xy3.AxisX : xy3.AxisY;
                if (chartControl1.Diagram is RadarDiagram radar) return SelectedAxis == AXIS_X ? (AxisBase)radar.AxisX : radar.AxisY;
                return null;
            }
        }

        /// <summary>
        /// Leaving the data page forward builds the chart: one series per checked numeric column, of the type checked in
        /// the gallery, its points taken row by row with the chosen category column as the argument (the row number when
        /// none is chosen). Without a checked column the page is not left. The rotation page is only for 3D diagrams.
        /// </summary>
        private void wizardControl1_SelectedPageChanging(object sender, DevExpress.XtraWizard.WizardPageChangingEventArgs e)
        {
            if (e.Direction != DevExpress.XtraWizard.Direction.Forward)
                return;
            if (e.PrevPage == wizardPageData)
            {
                var checkedSeries = treeListSeries.Nodes.Where(n => n.Checked).Select(n => series[treeListSeries.Nodes.ToList().IndexOf(n)]).ToList();
                if (checkedSeries.Count == 0)
                {
                    errorProvider.SetError(treeListSeries, "Отметьте хотя бы один ряд значений");
                    e.Cancel = true;
                    return;
                }
                errorProvider.SetError(treeListSeries, "");
                var viewType = (ViewType)galleryControl1.Gallery.Groups[0].Items.First(i => i.Checked).Tag;
                var argument = comboBoxEditAxisX.SelectedItem as SeriesMeta;
                chartControl1.Series.Clear();
                foreach (var meta in checkedSeries)
                {
                    meta.series = new Series(meta.Name, viewType);
                    for (int i = 0; i < chartData.Rows.Count; i++)
                    {
                        object value = chartData.Rows[i][meta.column];
                        meta.series.Points.Add(new SeriesPoint(argument != null ? chartData.Rows[i][argument.column] : i + 1,
                            value == DBNull.Value ? 0 : Convert.ToDouble(value)));
                    }
                    chartControl1.Series.Add(meta.series);
                }
                SelectedAxisChanged();
            }
            if (e.Page == wizardPageRotation && !(chartControl1.Diagram is Diagram3D))
                e.Page = completionWizardPage1;
        }

        private void checkEditDisplayAxis_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedAxisObject is Axis2D axis)
                axis.Visibility = checkEditDisplayAxis.Checked ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
        }

        private void checkEditFlipAxis_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedAxisObject is Axis2D axis)
                axis.Reverse = checkEditFlipAxis.Checked;
        }

        private void checkEditLogScale_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedAxisObject != null)
                SelectedAxisObject.Logarithmic = checkEditLogScale.Checked;
        }

        private void checkEditAlternateColorAxis_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedAxisObject != null)
                SelectedAxisObject.Interlaced = checkEditAlternateColorAxis.Checked;
        }

        private void checkEditDisplayMarks_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedAxisObject != null)
                SelectedAxisObject.Label.Visible = checkEditDisplayMarks.Checked;
        }

        private void checkEditStepMarksAxis_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedAxisObject != null)
                SelectedAxisObject.Label.Staggered = checkEditStepMarksAxis.Checked;
        }

        private void spinEditMarksAngleAxis_EditValueChanged(object sender, EventArgs e)
        {
            if (SelectedAxisObject != null)
                SelectedAxisObject.Label.Angle = (int)spinEditMarksAngleAxis.Value;
        }

        private void comboBoxEditAxisTitleAlingment_EditValueChanged(object sender, EventArgs e)
        {
            if (SelectedAxisObject is Axis2D axis && comboBoxEditAxisTitleAlingment.SelectedItem is AisSysUtils.aisListItem<StringAlignment> item)
                axis.Title.Alignment = item.Value;
        }

        /// <summary>
        /// Exploded points and their distance apply to pie series only.
        /// </summary>
        private void comboBoxEditExplodedPts_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (Series series in chartControl1.Series)
                if (series.View is PieSeriesView view && comboBoxEditExplodedPts.SelectedItem is AisSysUtils.aisListItem<PieExplodeMode> item)
                    view.ExplodeMode = item.Value;
        }

        private void spinEditExplodedDist_EditValueChanged(object sender, EventArgs e)
        {
            foreach (Series series in chartControl1.Series)
                if (series.View is PieSeriesView view)
                    view.ExplodedDistancePercentage = (double)spinEditExplodedDist.Value;
        }
    }
}
