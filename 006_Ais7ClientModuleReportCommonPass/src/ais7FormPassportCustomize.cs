using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using Ais7ReportCore;
using AisDatabaseCore;
using AisKniga;
using AisLog;
using AisModuleCore;
using ZaldeVex;
using Ais7ClientModuleReportCommon.Passport.mainPages;
using Ais7ClientModuleReportCommon.SingleIsso;

namespace Ais7ClientModuleReportCommon.Passport
{
    /// <summary>
    /// Мастер расширенного паспорта ИССО: пользователь выбирает части отчетного документа (титульный лист, фотографии,
    /// фотографии дефектов, документы книги ИССО и файлы, карту, чертежи), по ним собирается отчет (ExecuteNoWizard)
    /// </summary>
    public class ais7FormPassportCustomize : Form
    {
        /// <summary>
        /// Разделы организационной и исполнительной документации (в отчете - в порядке членов)
        /// </summary>
        public enum ItemType
        {
            [Description("Документы оценки технического состояния")]
            OTC,
            [Description("Документы книги ИССО")]
            KNIGA,
            [Description("Прочие документы")]
            OTHER,
        }

        public int cIsso;
        public aisReportPassportCustom passport;
        public XtraReport FinalReport { get; private set; }

        readonly ais7ReportDefFoto defFoto;
        readonly DataTable photo, drawings;
        DataTable photoDef;
        readonly ais7ReportGeo geo;
        readonly List<Tuple<ItemType, aisKnigaItem>> notes = new List<Tuple<ItemType, aisKnigaItem>>();
        string titleFile;

        readonly CheckBox chkTitle = new CheckBox { Text = "Титульный лист", Checked = true, AutoSize = true };
        readonly Button btnTitleFile = new Button { Text = "Из файла...", AutoSize = true };
        readonly ComboBox cmbOtc = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150, FormattingEnabled = true, FormatString = "d" };
        readonly CheckBox chkPhoto = new CheckBox { Text = "Фотографии сооружения", Checked = true, AutoSize = true };
        readonly CheckBox chkPhotoDef = new CheckBox { Text = "Фотографии дефектов", AutoSize = true };
        readonly CheckBox chkGeo = new CheckBox { Text = "Географическая схема расположения сооружения, масштаб", AutoSize = true };
        readonly NumericUpDown numGeoZ = new NumericUpDown { Minimum = 1, Maximum = 17, Value = ais7ReportGeo.DefaultZ, Width = 50 };
        readonly CheckBox chkAddDwg = new CheckBox { Text = "Чертежи прилагаются отдельно (только строка содержания)", AutoSize = true };
        readonly DataGridView gridPhoto = grid(), gridPhotoDef = grid(), gridDwg = grid();
        readonly CheckedListBox lstNotes = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        readonly NumericUpDown numEmpty = new NumericUpDown { Minimum = 1, Maximum = 100, Value = 1, Width = 50 };

        static DataGridView grid() => new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };

        public ais7FormPassportCustomize(int cIsso, ais7ReportDefFoto defFoto)
        {
            this.cIsso = cIsso;
            this.defFoto = defFoto;
            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            var p = new[] { new aisDbParam { PName = "c_isso", PType = aisDbDataType.db_integer, PValue = cIsso } };

            photo = db.ExecSQLReader(@"select TITR, FOTO_DATE, FOTO, coalesce(ORD, N) as ordering, True as Enabled
                    from I_FOTO where I_FOTO.C_ISSO = @c_isso and STATE <> true order by ordering", p);
            drawings = db.ExecSQLReader(@"select SXEMA_DATE as Date, Titr, 1 as State, True as Enabled, False as Color, SXEMA
                    from i_sxema where c_isso = @c_isso order by coalesce(ORD, N)", p);
            foreach (DataRow r in db.ExecSQLReader("select data_otc from i_otc where c_isso = @c_isso order by data_otc desc", p).Rows)
                cmbOtc.Items.Add((DateTime)r[0]);
            if (cmbOtc.Items.Count > 0) cmbOtc.SelectedIndex = 0;

            var kniga = new aisKnigaItems();
            kniga.Load(cIsso);
            foreach (var item in kniga.AllFiles.Where(i => i.HasData))
            {
                notes.Add(Tuple.Create(ItemType.KNIGA, item));
                lstNotes.Items.Add(item.ToStringInPassport(), item.SupportedFormat);
            }

            geo = new ais7ReportGeo(cIsso);
            chkGeo.Enabled = numGeoZ.Enabled = chkGeo.Checked = geo.available;

            gridPhoto.DataSource = photo;
            gridDwg.DataSource = drawings;
            gridPhoto.DataBindingComplete += hideBinary;
            gridPhotoDef.DataBindingComplete += hideBinary;
            gridDwg.DataBindingComplete += hideBinary;
            chkPhotoDef.CheckedChanged += (s, e) => { if (chkPhotoDef.Checked && photoDef == null) loadPhotoDef(); };
            btnTitleFile.Click += (s, e) =>
            {
                using (var dlg = new OpenFileDialog { Filter = "Документы (*.pdf;*.doc;*.docx;*.rtf)|*.pdf;*.doc;*.docx;*.rtf" })
                    if (dlg.ShowDialog(this) == DialogResult.OK) { titleFile = dlg.FileName; chkTitle.Checked = true; }
            };

            var btnFile = new Button { Text = "Добавить файл...", AutoSize = true };
            btnFile.Click += (s, e) =>
            {
                using (var dlg = new OpenFileDialog { Filter = "Документы (*.pdf;*.doc;*.docx;*.rtf)|*.pdf;*.doc;*.docx;*.rtf" })
                    if (dlg.ShowDialog(this) == DialogResult.OK) addNote(new pzFilePages(cIsso, dlg.FileName));
            };
            var btnEmpty = new Button { Text = "Добавить пустые страницы", AutoSize = true };
            btnEmpty.Click += (s, e) => addNote(new pzEmptyPages(cIsso, (int)numEmpty.Value));

            var main = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
            main.Controls.AddRange(new Control[] {
                line(chkTitle, btnTitleFile), line(new Label { Text = "Дата оценки тех. состояния", AutoSize = true }, cmbOtc),
                chkPhoto, chkPhotoDef, line(chkGeo, numGeoZ), chkAddDwg });
            var notesButtons = line(btnFile, btnEmpty, numEmpty);
            notesButtons.Dock = DockStyle.Bottom;
            var tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(page("Состав", main));
            tabs.TabPages.Add(page("Фотографии", gridPhoto));
            tabs.TabPages.Add(page("Фотографии дефектов", gridPhotoDef));
            tabs.TabPages.Add(page("Документы", lstNotes, notesButtons));
            tabs.TabPages.Add(page("Чертежи", gridDwg));

            var ok = new Button { Text = "Сформировать", AutoSize = true };
            var cancel = new Button { Text = "Отмена", AutoSize = true, DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => build();
            var buttons = line(ok, cancel);
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            Controls.Add(tabs);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            Size = new System.Drawing.Size(640, 480);
            StartPosition = FormStartPosition.CenterParent;
        }

        static FlowLayoutPanel line(params Control[] controls)
        {
            var l = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            l.Controls.AddRange(controls);
            return l;
        }

        static TabPage page(string text, params Control[] controls)
        {
            var p = new TabPage(text);
            p.Controls.AddRange(controls);
            return p;
        }

        static void hideBinary(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewColumn c in ((DataGridView)sender).Columns)
                c.Visible = c.ValueType != typeof(byte[]) && c.ValueType != typeof(System.Drawing.Image) && c.DataPropertyName != "ordering";
        }

        void addNote(aisKnigaItem item)
        {
            notes.Add(Tuple.Create(ItemType.OTHER, item));
            lstNotes.Items.Add(item.ToString(), true);
        }

        // фотографии дефектов - запросом отчета о фотографиях дефектов, при первом выборе
        void loadPhotoDef()
        {
            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            var rows = db.ExecSQLReader(string.Format(defFoto.SqlGetFotoDef, cIsso));
            photoDef = new ais7DataSetCustomize.PhotoDefDataTable();
            // столбцы запроса, из которых отчет о фотографиях дефектов пишет подписи
            foreach (DataColumn c in rows.Columns)
                if (!photoDef.Columns.Contains(c.ColumnName)) photoDef.Columns.Add(c.ColumnName, c.DataType);
            foreach (DataRow dr in rows.Rows)
                if (dr["FOTO"] != DBNull.Value)
                {
                    var rw = (ais7DataSetCustomize.PhotoDefRow)photoDef.NewRow();
                    foreach (DataColumn col in rw.Table.Columns)
                        if (dr.Table.Columns[col.ColumnName] != null)
                            rw[col.ColumnName] = dr[col.ColumnName];
                    rw["Date"] = dr["ddate"];
                    rw.Titr = defFoto.formatTitr(dr);
                    rw.Enabled = true;
                    photoDef.Rows.Add(rw);
                }
            gridPhotoDef.DataSource = photoDef;
        }

        static DataTable enabled(DataTable table)
        {
            var res = table.Clone();
            foreach (DataRow r in table.Rows)
                if (r["Enabled"] is bool b && b) res.ImportRow(r);
            return res;
        }

        public DateTime? OTCdate => (DateTime?)cmbOtc.SelectedItem;
        public DataTable Photo => chkPhoto.Checked ? enabled(photo) : null;
        public DataTable PhotoDef => chkPhotoDef.Checked && photoDef != null ? enabled(photoDef) : null;
        public DataTable Drawings => enabled(drawings);
        public bool GeoEnabled => chkGeo.Checked;
        public int GeoZ => (int)numGeoZ.Value;
        public bool AddDwg => chkAddDwg.Checked;
        public ais7ImagePdf pdf { get; private set; }

        public IEnumerable<Tuple<ItemType, aisKnigaItem>> Notes() => notes.Where((n, i) => lstNotes.GetItemChecked(i) && n.Item2.SupportedFormat).ToList();

        // титульный лист: выбранный файл или пустой шаблон с данными сооружения
        ais7ImagePdf title()
        {
            ais7ImagePdf res;
            if (titleFile != null) res = ais7ReportExplanatoryNotes.OpenDocument(titleFile);
            else
            {
                var file = Path.Combine(aisAppCoordinator.Instance.TempAppDir, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".docx");
                File.WriteAllBytes(file, Properties.Resources.title_empty);
                res = new aisPasportDoc(cIsso).OpenDocument(file);
            }
            while (res != null && res.ImageLoadedState == ais7ImageBase.ImageState.Loading) System.Threading.Thread.Sleep(100);
            return res;
        }

        void build()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                pdf = chkTitle.Checked ? title() : null;
                FinalReport = passport.ExecuteNoWizard(cIsso, new aisReportPassportCustomConfigUser(this));
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                aisLogger.Write(ex);
                MessageBox.Show(this, "Не удалось сформировать отчет: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
