/*
 * Turns a defect database row, together with lookup tables and the defects tree module, into a
 * flat object whose properties feed a DevExpress grid, and builds that grid's columns. The short
 * Create fills identity, categories, the photo flag, construction names and a detection/fix date
 * string. The long Create first calls the short one, then overwrites the photo and date fields
 * from the latest modification row and adds localisation and repair data. PrepareDefectsGrid binds
 * each column to one of these properties by its FieldName string, so property names and those
 * strings must stay in step.
 */
using System;
using System.Drawing;
using AisModuleCore;
using AisModuleCoreUI;
using AisIssoCore.DefectsTree;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using Ais7UI.ClientInterface;
using System.Data;
using System.Linq;

namespace AisClientModuleIssoView
{
    public class ais7DefectRowInTable
    {
        /// <summary>
        /// Id and NDef are both read from N_DEF in Create; Id is the value the № column shows.
        /// </summary>
        public Int16 Id { get; protected set; }
        public bool Foto { get; set; }
        public Int32 CGrConstr { get; protected set; }
        public Int16 CConstr { get; protected set; }
        public String SConstruction { get; protected set; }
        public bool Life { get; protected set; }
        public string ElemName { get; protected set; }
        public string NDefect
        {
            get
            {
                return DefectItem.nDefect;
            }
        }
        public Int32 CDefect { get; protected set; }
        /// <summary>
        /// This is not cached. Each read asks the defects tree module to locate the defect by
        /// CDefect, so NDefect and LockExpert repeat that lookup on every grid access.
        /// </summary>
        public aisDefectItem DefectItem
        {
            get
            {
                return (aisAppCoordinator.Instance.GetModule<aisIssoDefectsTree>()).LocateDefect(CDefect);
            }
        }
        public bool LockExpert { get { return DefectItem.LockExpert; } }
        public Int16 NDef { get; protected set; }
        /// <summary>
        /// B, D, R and G come in pairs read from columns B..G and B1..G1, and the grid tooltips
        /// call the two values automated and expert. A column that is null in the row leaves its
        /// default of 0 or false.
        /// </summary>
        public Int16 B { get; set; }
        public Int16 B1 { get; set; }
        public Int16 D { get; set; }
        public Int16 D1 { get; set; }
        public Int16 R { get; set; }
        public Int16 R1 { get; set; }
        public bool G { get; set; }
        public bool G1 { get; set; }
        private string BoolToStr(bool value)
        {
            return value ? "да" : "нет";
        }
        /// <summary>
        /// Shows one value when the pair agrees and both values otherwise: B=2 and B1=3 give "2/3",
        /// while B=B1=2 gives "2".
        /// </summary>
        public string B2
        {
            get
            {
                if (B == B1) return B.ToString();
                else return String.Format("{0}/{1}", B,B1);
            }
        }
        public string D2
        {
            get
            {
                if (D == D1) return D.ToString();
                else return String.Format("{0}/{1}", D, D1);
            }
        }
        public string R2
        {
            get
            {
                if (R == R1) return R.ToString();
                else return String.Format("{0}/{1}", R, R1);
            }
        }
        /// <summary>
        /// Follows the same rule as B2 but uses the да/нет words and a slash followed by a space:
        /// G=true and G1=false give "да/ нет".
        /// </summary>
        public string G2
        {
            get
            {
                if (G == G1) return BoolToStr(G);
                else return String.Format("{0}/ {1}", BoolToStr(G), BoolToStr(G1));
            }
        }
        public String LDef
        {
            get;
            protected set;
        }
        public String WDef
        {
            get;
            protected set;
        }
        /// <summary>
        /// Joins with " / " even when a part is empty, so LDef "5" and WDef "" give "5 / ".
        /// </summary>
        public string AdInfo
        {
            get
            {
                return String.Join(" / ",LDef,WDef);
            }
        }
        /// <summary>
        /// NRemont, NRemontUnit, CRemont, RemVolume, LastModifiedDate, LDef and WDef are assigned
        /// only in the long Create overload.
        /// </summary>
        public String NRemont
        {
            get;
            protected set;
        }
        public string NRemontUnit
        {
            get;
            protected set;
        }
        public Int32 CRemont
        {
            get;
            protected set;
        }
        public double RemVolume
        {
            get;
            protected set;
        }
        public DateTime LastModifiedDate
        {
            get;
            protected set;
        }

        /// <summary>
        /// дата устранения
        /// </summary>
        public DateTime DateF { get; protected set; }
        /// <summary>
        /// Наличие даты устранения
        /// </summary>
        public bool HasDateF { get { return DateF != DateTime.MinValue; } }

        /// <summary>
        /// The short Create fills mDate and mUser from mdate and muser, falling back to
        /// DateTime.MinValue and 0 when null. No display property in this class reads them.
        /// </summary>
        public DateTime mDate { get; set; }
        public int mUser { get; set; }

        /// <summary>
        /// Replaces each empty part with the [нет данных] placeholder, so LDef "5" and WDef "" give
        /// "5 / [нет данных]".
        /// </summary>
        public string FullDefInfo
        {
            get
            {
                string str  ="";
                if (LDef != "") str+=LDef; else str += "[нет данных]";
                if (WDef != "") str += " / "+WDef; else str += " / [нет данных]";
                return str;
            }
        }

        /// <summary>
        /// Gives the repair name with its volume and unit when a name is present: NRemont "X",
        /// RemVolume 3 and unit "m" give "X (3 m)". An empty name yields only the placeholder.
        /// </summary>
        public string FullRemont
        {
            get
            {
                if (NRemont!="") return String.Format("{0} ({1} {2})", NRemont, RemVolume, NRemontUnit);
                else return "[нет данных]";
            }
        }

        /// <summary>
        /// Holds the date column text, which each Create overload rebuilds from scratch.
        /// </summary>
        public string Dates
        {
            get;
            protected set;
        }

        /// <summary>
        /// Builds a row from one defect record. IFotoDefInfo needs the N_def and cnt columns for
        /// the photo filter, and the row's DATE must be non-null because it is converted without a
        /// check.
        /// </summary>
        public static ais7DefectRowInTable Create(DataRow iDefectRow, DataTable SDefect, DataTable IFotoDefInfo)
        {
            ais7DefectRowInTable newItem = new ais7DefectRowInTable();                
            newItem.Id = Convert.ToInt16(iDefectRow["N_DEF"]);
            newItem.NDef = Convert.ToInt16(iDefectRow["N_DEF"]);
            newItem.CDefect = Convert.ToInt32(iDefectRow["C_DEFECT"]);
            newItem.CGrConstr = Convert.ToInt32(iDefectRow["c_gr_constr"]);            
            // Foto is true when any photo-info row for this defect number has cnt above zero.
            newItem.Foto = IFotoDefInfo.Select(String.Format("N_def={0} and cnt>0", newItem.NDef)).Length != 0;
                
            // DateTime.MinValue marks a missing fix date; HasDateF, and through it the blue №
            // text, relies on this marker.
            newItem.DateF = (!iDefectRow.IsNull("datef")) ? (DateTime)iDefectRow["datef"] : DateTime.MinValue;
            newItem.mDate = (!iDefectRow.IsNull("mdate")) ? (DateTime)iDefectRow["mdate"] : DateTime.MinValue;
            newItem.mUser = (!iDefectRow.IsNull("muser")) ? (int)iDefectRow["muser"] : 0;

            var DefRows = aisIssoDefectsTree.SDef4Constr.Select(string.Format("c_defect={0} and c_gr_constr={1}",newItem.CDefect, newItem.CGrConstr));

            // A null construction number is stored as Int16.MinValue, and that value is then
            // passed to the defects tree name lookups.
            if (iDefectRow["N_CONSTR"] != DBNull.Value) newItem.CConstr = Convert.ToInt16(iDefectRow["n_constr"]); else newItem.CConstr = Int16.MinValue;

            if (iDefectRow["B"] != DBNull.Value) { newItem.B = Convert.ToInt16(iDefectRow["B"]); } 
            if (iDefectRow["B1"] != DBNull.Value) { newItem.B1 = Convert.ToInt16(iDefectRow["B1"]); }
            if (iDefectRow["D"] != DBNull.Value) { newItem.D = Convert.ToInt16(iDefectRow["D"]); }
            if (iDefectRow["D1"] != DBNull.Value) { newItem.D1 = Convert.ToInt16(iDefectRow["D1"]); }
            if (iDefectRow["R"] != DBNull.Value) { newItem.R = Convert.ToInt16(iDefectRow["R"]); }
            if (iDefectRow["R1"] != DBNull.Value) { newItem.R1 = Convert.ToInt16(iDefectRow["R1"]); }
            if (iDefectRow["G"] != DBNull.Value) { newItem.G = Convert.ToBoolean(iDefectRow["G"]); }
            if (iDefectRow["G1"] != DBNull.Value) { newItem.G1 = Convert.ToBoolean(iDefectRow["G1"]); }
                
            // The construction group must resolve in the defects tree, since Life is read straight
            // from LocateNode's result.
            aisIssoDefectsTree defTree = aisAppCoordinator.Instance.GetModule<aisIssoDefectsTree>();
            newItem.ElemName = defTree.GetConstrFullName(newItem.CGrConstr, newItem.CConstr);
            newItem.SConstruction = defTree.GetConstrMainName(newItem.CGrConstr, newItem.CConstr);
            newItem.Life = defTree.LocateNode(newItem.CGrConstr).Life;

                
            // Produces "detection / fix", or "detection / [не устранен]" when DATEF is null.
            newItem.Dates = Convert.ToDateTime(iDefectRow["DATE"]).ToShortDateString();
                
            if (iDefectRow["DATEF"] != DBNull.Value)
                newItem.Dates += " / " + Convert.ToDateTime(iDefectRow["DATEF"]).ToShortDateString();
            else
                newItem.Dates += " / [не устранен]";
                
            return newItem;                
        }



        /// <summary>
        /// Starts from the short form, then takes this defect's modification rows from IDefMod and
        /// uses the newest one for localisation, repair, volume and dates. At least one such row
        /// must exist, since Last() throws InvalidOperationException on an empty array.
        /// </summary>
        public static ais7DefectRowInTable Create(DataRow iDefectRow, DataTable SDefect, DataTable SRemont,
            DataTable IFotoDefInfo, DataTable IDefMod )
        {
            ais7DefectRowInTable newItem = Create(iDefectRow, SDefect, IFotoDefInfo);

            // Select with the sort "date" orders ascending, so Last() is the most recent
            // modification.
            DataRow[] iDefMRows = IDefMod.Select("n_def=" + newItem.NDef.ToString(), "date");
            if (iDefMRows.Last()["l_def"] != DBNull.Value) newItem.LDef = iDefMRows.Last()["l_def"].ToString(); else newItem.LDef = "";
            if (iDefMRows.Last()["w_def"] != DBNull.Value) newItem.WDef = iDefMRows.Last()["w_def"].ToString(); else newItem.WDef = "";


            if (iDefMRows.Last()["c_rem"] != DBNull.Value)
            {
                newItem.CRemont = Convert.ToInt32(iDefMRows.Last()["c_rem"]);
                DataRow[] RemRows = SRemont.Select(String.Format("c_rem={0}", newItem.CRemont));
                // The repair name is taken only when exactly one SRemont row matches, otherwise
                // NRemont stays unassigned. The unit is read only if SRemont has an SN_UNIT_DIME
                // column.
                if (RemRows.Length == 1)
                {
                    newItem.NRemont = RemRows[0]["N_REM"].ToString();
                    if (SRemont.Columns.IndexOf("SN_UNIT_DIME") != -1) newItem.NRemontUnit = RemRows[0]["SN_UNIT_DIME"].ToString();
                }

            }
            else
                newItem.NRemont = "";

            // A null v_rem keeps RemVolume at 0.
            if (iDefMRows.Last()["v_rem"] != DBNull.Value) newItem.RemVolume = Convert.ToDouble(iDefMRows.Last()["v_rem"]);
            newItem.LastModifiedDate = Convert.ToDateTime(iDefMRows.Last()["date"]).Date;
            // Overrides the photo flag from the short form: photos are now checked through
            // filterTable against this defect and the latest modification date.
            newItem.Foto = aisIssoPartObject_I_DEFECT.filterTable(IFotoDefInfo, newItem.NDef, Convert.ToDateTime(iDefMRows.Last()["date"]), "cnt>0").Length != 0;

            // Builds three parts: detection date, modification date, then the fix date or [не
            // устранен]. The grid doubles the date column width for this layout.
            newItem.Dates = Convert.ToDateTime(iDefectRow["DATE"]).ToShortDateString() + " / "+ newItem.LastModifiedDate.ToShortDateString();
            if (iDefectRow["DATEF"] != DBNull.Value)
                newItem.Dates += " / " + Convert.ToDateTime(iDefectRow["DATEF"]).ToShortDateString();
            else
                newItem.Dates += " / [не устранен]";
            return newItem;
        }

        /// <summary>
        /// Заполнение табличной части грида для экрана Дефекты
        /// </summary>
        /// <param name="mainGrid"></param>
        public static void PrepareDefectsGrid(GridControl mainGrid)
        {
            // Default screen, without the localisation and repair columns.
            PrepareDefectsGrid(mainGrid, false);
        }

        /// <summary>
        /// Заполнение табличной части грида для экрана дефектов/темп
        /// </summary>
        /// <param name="mainGrid">грид куда заполнять</param>
        /// <param name="viewDopInfo">показывать локализацию и ремонтные работы</param>
        public static void PrepareDefectsGrid(GridControl mainGrid, bool viewDopInfo)
        {
            //Настройка грида
            mainGrid.UpdateGridControlView(true);
            // Assumes the first view is a GridView. Otherwise the cast yields null and the next
            // line throws.
            GridView mainGridView = mainGrid.ViewCollection[0] as GridView;
            mainGridView.OptionsView.ShowGroupPanel = false;
            mainGridView.OptionsView.ColumnAutoWidth = false;
            // Колонка №
            Graphics g = mainGrid.CreateGraphics();
            // g is the grid's Graphics, used to scale column widths and to measure text.
            GridColumn gColumn = new GridColumn();
            gColumn.Caption = "№";
            gColumn.Width = 45.ConvertWithScale(g);
            // VisibleIndex values run 0, 2–4, optionally 5–6, then 7–12. Position 0 matters
            // because the custom draw handler below keys on it.
            gColumn.VisibleIndex = 0;
            gColumn.Name = "clN";
            gColumn.ToolTip = "№ дефекта + наличие фотографии";
            gColumn.FieldName = "Id";
            gColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            mainGridView.Columns.Add(gColumn);
            //Колонка конструкции
            RepositoryItemMemoEdit readOnlyMemoEdit = new RepositoryItemMemoEdit();
            // One read-only memo editor is shared by the text columns, so long names can span the
            // two-line row height set below.
            readOnlyMemoEdit.ReadOnly = true;
            GridColumn gElem = new GridColumn();
            gElem.Caption = "Конструкция";
            gElem.Width = 200.ConvertWithScale(g);
            gElem.VisibleIndex = 2;
            gElem.ToolTip = "Конструкция и ее номер (при наличии)";
            gElem.FieldName = "SConstruction";
            gElem.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            gElem.ColumnEdit = readOnlyMemoEdit;
            mainGridView.Columns.Add(gElem);
            //Колонка элемента
            GridColumn gConstr = new GridColumn();
            gConstr.Caption = "Элемент в конструкции";
            gConstr.Width = 300.ConvertWithScale(g);
            gConstr.VisibleIndex = 3;
            gConstr.ToolTip = gConstr.Caption;
            gConstr.FieldName = "ElemName";
            gConstr.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            gConstr.ColumnEdit = readOnlyMemoEdit;
            mainGridView.Columns.Add(gConstr);
            //Колонка названия дефекта
            GridColumn gDefect = new GridColumn();
            gDefect.Caption = "Название дефекта";
            gDefect.Width = 200.ConvertWithScale(g);
            gDefect.VisibleIndex = 4;
            gDefect.ToolTip = gDefect.Caption;
            gDefect.FieldName = "NDefect";
            gDefect.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            gDefect.ColumnEdit = readOnlyMemoEdit;
            mainGridView.Columns.Add(gDefect);

            // Локализация / доп. инфо
            if (viewDopInfo)
            {
                // Added only when viewDopInfo is set: the localisation column (FullDefInfo) at
                // position 5 and the repair column (FullRemont) at position 6.
                GridColumn gDefInfo = new GridColumn();
                gDefInfo.Caption = "Локализация / доп. информация";
                gDefInfo.Width = 200.ConvertWithScale(g);
                gDefInfo.VisibleIndex = 5;
                gDefInfo.ToolTip = gDefInfo.Caption;
                gDefInfo.FieldName = "FullDefInfo";
                gDefInfo.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
                gDefInfo.ColumnEdit = readOnlyMemoEdit;
                mainGridView.Columns.Add(gDefInfo);
                //Колонка ремонтных работ
                GridColumn gRemont = new GridColumn();
                gRemont.Caption = "Прямая рем. работа";
                gRemont.Width = 200.ConvertWithScale(g);
                gRemont.VisibleIndex = 6;
                gRemont.ToolTip = gRemont.Caption;
                gRemont.FieldName = "FullRemont";
                gRemont.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
                gRemont.ColumnEdit = readOnlyMemoEdit;
                mainGridView.Columns.Add(gRemont);
            }

            //Колонка категории Б
            GridColumn gCatB = new GridColumn();
            gCatB.Caption = "Б";
            gCatB.Width = 25.ConvertWithScale(g);
            gCatB.VisibleIndex = 7;
            gCatB.ToolTip = "Категория дефекта по безопасности (автоматизированная/экспертная)";
            // The category columns are added first and get their FieldName further down. B2, D2
            // and R2 show either the single value or the pair.
            mainGridView.Columns.Add(gCatB);
            gCatB.AppearanceCell.BackColor = Color.LightGray;
            gCatB.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            gCatB.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            //Колонка категории Д
            GridColumn gCatD = new GridColumn();
            gCatD.Caption = "Д";
            gCatD.Width = 25.ConvertWithScale(g);
            gCatD.VisibleIndex = 8;
            gCatD.Name = "clD";
            gCatD.ToolTip = "Категория дефекта по долговечности (автоматизированная/экспертная)";
            mainGridView.Columns.Add(gCatD);
            gCatD.AppearanceCell.BackColor = Color.LightGray;
            gCatD.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            gCatD.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            //Колонка категории Р
            GridColumn gCatR = new GridColumn();
            gCatR.Caption = "Р";
            gCatR.Width = 25.ConvertWithScale(g);
            gCatR.VisibleIndex = 9;
            gCatR.Name = "clR";
            gCatR.ToolTip = "Категория дефекта по ремонтопригодности (автоматизированная/экспертная)";
            mainGridView.Columns.Add(gCatR);
            gCatR.AppearanceCell.BackColor = Color.LightGray;
            gCatR.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            gCatR.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;

            //Колонка влияния на грузоподъемность
            GridColumn gG = new GridColumn();
            gG.Caption = "Г";
            gG.Width = 35.ConvertWithScale(g);
            gG.VisibleIndex = 10;
            gG.ToolTip = "Влияние на грузоподъемность (автоматизированная/экспертная)";
            mainGridView.Columns.Add(gG);
            gG.AppearanceCell.BackColor = Color.LightGray;
            gG.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            gG.ColumnEdit = new RepositoryItemMemoEdit();
            gG.FieldName = "G2";
            gG.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            
            gCatB.FieldName = "B2";
            gCatB.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            gCatD.FieldName = "D2";
            gCatD.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            gCatR.FieldName = "R2";
            gCatR.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;


            // Колонка дат
            GridColumn gDates = new GridColumn { Caption = "Даты", VisibleIndex = 11,
                Width = (int)(g.MeasureString(DateTime.Now.ToShortDateString() + " / ", mainGrid.Font).Width + 10)
            };
            // The width fits one short date plus the separator, measured in the grid font and the
            // current culture's date format, plus 10 pixels.
            gDates.ToolTip = "Дата обнаружения/устранения";
            mainGridView.Columns.Add(gDates);
            gDates.FieldName = "Dates";
            gDates.ColumnEdit = readOnlyMemoEdit;
            gDates.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;

            // With the extra info, Dates carries three dates, so the column is doubled and the
            // tooltip mentions modification.
            if (viewDopInfo)
            { gDates.Width = gDates.Width*2;
                gDates.ToolTip = "Дата обнаружения/модификации/устранения";
            }

            // Колонка пользователя
            GridColumn gUser = new GridColumn
            {
                Caption = "Пользователь",
                VisibleIndex = 12,
                Width = 130.ConvertWithScale(g),
                ToolTip = "Редактировавший пользователя, дата редактирования"
            };

            mainGridView.Columns.Add(gUser);
            gUser.FieldName = "User";
            gUser.Name = "clUser";
            gUser.ColumnEdit = readOnlyMemoEdit;
            gUser.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;

            //Настройка вида грида
            mainGridView.RowHeight = Convert.ToInt32(g.MeasureString("T", mainGrid.Font).Height) * 2 + 5;
            // g is no longer needed once the row height has been measured from "T": two lines of
            // the grid font plus 5 pixels. The draw handler uses the event's own Graphics instead.
            g.Dispose();



            // Paints whichever column is at visible position 0, normally №. If the user moves
            // another column there, that column gets this drawing instead, and all other positions
            // keep default drawing.
            mainGridView.CustomDrawCell += (sender, e) =>
                {
                    
                    switch (e.Column.VisibleIndex)
                    {
                        case 0:
                            ais7DefectRowInTable fRow = (ais7DefectRowInTable)(sender as DevExpress.XtraGrid.Views.Grid.GridView).GetRow(e.RowHandle);
                            if (fRow != null)
                            {
                                string Txt = e.DisplayText;
                                // Appends the photo mark, so Id 5 with photos draws "5 (ф)". Fixed
                                // defects draw in RoyalBlue, and rows with Life set are
                                // underlined.
                                if (fRow.Foto) Txt += " (ф)";
                                Color cColorForFotoN = SystemColors.WindowText;
                                if (fRow.HasDateF) cColorForFotoN=Color.RoyalBlue;
                                Font useFont;
                                if (!fRow.Life) useFont=e.Appearance.Font; else useFont = new Font(e.Appearance.Font, FontStyle.Underline);
                                using (SolidBrush textBrush = new SolidBrush(cColorForFotoN))
                                    e.Graphics.DrawString(Txt, useFont,
                                        textBrush,
                                        new RectangleF(e.Bounds.Left + 2, e.Bounds.Top + 2, e.Bounds.Width, e.Bounds.Height));
                                // Only the underline font was created here, so only it is
                                // disposed; the appearance font belongs to the grid.
                                if (fRow.Life) useFont.Dispose();
                                // Handled stops the grid from drawing its default text over this
                                // one.
                                e.Handled = true;
                            }
                            break;
                        default:break;
                    }
                };
        }
    }
}
