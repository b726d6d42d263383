/*
 * Builds the "photos of defects" report for one structure: it loads each open defect's latest
 * photo, turns every image into a captioned row of a typed data set, and hands that data set to
 * the base report class. The structure code is filled into SqlGetFotoDef, or a prepared table is
 * taken from the parameters instead. formatTitr and the loop in Execute build the same caption
 * from one row, using Format and the defects-tree module. Decoded images are kept in imgs until
 * Dispose, so they outlive the report run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ais7ReportCore;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;
using System.Data;
using AisModuleCore;
using AisIssoCore.DefectsTree;
using AisSysUtils;
using DevExpress.XtraPrinting;
using System.Drawing;
using AisDatabaseCore;
using ZaldeVex;

namespace Ais7ClientModuleReportCommon.SingleIsso
{
    [aisReport("Фотографии дефектов ИССО", aisReportType.Isso, Order = 30)]
    public class ais7ReportDefFoto : ais7ReportBase
    {
        /// <summary>
        /// Keeps every image decoded in Execute so Dispose can release it after the report no
        /// longer needs it.
        /// </summary>
        List<Image> imgs = new List<Image>();
        protected override string myReportTypeName { get { return "ais7XtraReportFoto"; } }
        /// <summary>
        /// Collapses runs of spaces, trims, and drops one trailing period, so callers can add their
        /// own punctuation: "  Crack  wide. " becomes "Crack wide".
        /// </summary>
        private string Format(string str)
        {
            string s = str;
            while (s.Contains("  "))
                s = s.Replace("  ", " ");
            s = s.Trim();
            //последний знак - точка, удаляем
            if (s.Length > 0 && s[s.Length - 1] == '.') s = s.Remove(s.Length - 1);
            return s;
        }
        public string SqlGetFotoDef
        {
            get
            {
                // Formatting the text with the argument "{0}" leaves the {0} markers in place, so
                // Execute can fill them with the structure code. Only open defects (DATEF null)
                // are kept, each joined to its newest I_DEF_MOD row by max date. Rows where
                // DefImage returns null are dropped. Rows are sorted by construction order, then
                // construction number, then defect number.
                return string.Format(@"select L_DEF, def_mod.W_DEF, defect.C_GR_CONSTR, N_CONSTR, DEFECT.N_DEF as ndef, def_mod.DATE as ddate, DefImage(defect.C_ISSO, defect.n_def, def_mod.DATE) as FOTO, N_DEFECT, coalesce(ord, s_gr_constr.c_gr_constr) as ord
                                from
                                (select * from I_DEFECT where I_DEFECT.DATEF is null and c_isso = {0}) as defect
                                inner join (select * from I_DEF_MOD where C_ISSO = {0}) as def_mod on 
									(def_mod.C_ISSO = defect.C_ISSO and def_mod.N_DEF = defect.N_DEF and def_mod.date = (select max(date) from I_DEF_MOD dm where dm.c_isso=defect.c_isso and defect.n_def=dm.n_def)) 
                                --left outer join (select * from I_FOTO_DEF where FOTO is not null and C_ISSO = {0}) as foto_def 
                                --	on (defect.C_ISSO = foto_def.c_isso and defect.N_DEF = foto_def.n_def and foto_def.DATE = def_mod.DATE)
                                inner join s_gr_constr on s_gr_constr.c_gr_constr = ConstrMainId(defect.c_gr_constr)
                                inner join S_DEFECT on (S_DEFECT.C_DEFECT = defect.C_DEFECT)
                            where DefImage(defect.C_ISSO, defect.n_def, def_mod.DATE) is not null
                            order by ord, n_constr, defect.n_def ","{0}");
            }
      }
        /// <summary>
        /// Builds a three-line caption for one query row: defect number, optional date and type;
        /// main and full construction names; then the optional L_DEF and W_DEF texts.
        /// </summary>
        public string formatTitr(DataRow row)
        {
            aisIssoDefectsTree issoTree = aisAppCoordinator.Instance.GetModule<aisIssoDefectsTree>();

            string res = "Дефект №" + row["ndef"].ToString()
                        + (row["ddate"] == DBNull.Value ? "" : " (" + Convert.ToDateTime(row["ddate"]).ToShortDateString() + ")")
                        + ". " + row["N_DEFECT"].ToString().Trim() + ".\n";
            res += issoTree.GetConstrMainName(base.IntValue(row["C_GR_CONSTR"]),
                row["N_CONSTR"] == DBNull.Value ? int.MinValue : Convert.ToInt16(row["N_CONSTR"])) + " (" + Format(issoTree.GetConstrFullName(base.IntValue(row["C_GR_CONSTR"]),
                row["N_CONSTR"] == DBNull.Value ? int.MinValue : Convert.ToInt16(row["N_CONSTR"]))) + ").\n";
            res += (!(row["L_DEF"] == DBNull.Value || row["L_DEF"].ToString() == "") ? Format(row["L_DEF"].ToString()) + ". " : "")
                    + (!(row["W_DEF"] == DBNull.Value || row["W_DEF"].ToString() == "") ? Format(row["W_DEF"].ToString()) + "." : "");

            return res;
        }
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            // A report object passed in the parameters is reused; otherwise a fresh photo report
            // is created.
            XtraReport res = rParams[ais7ReportExParam.XtraReport] == null ? new ais7XtraReportFoto() : (XtraReport)rParams[ais7ReportExParam.XtraReport];
            res.Parameters["Name"].Value = Name;

            IaisDatabase aisDatabase = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // A table in NonDatabaseQuery replaces the database query; it must have the same
            // columns the loop reads.
            DataTable table = rParams[ais7ReportExParam.NonDatabaseQuery] == null ? aisDatabase.ExecSQLReader(string.Format(SqlGetFotoDef, rParams.SingleIsso)) : (DataTable)rParams[ais7ReportExParam.NonDatabaseQuery];

            ais7DataSetSingleIsso ds = new ais7DataSetSingleIsso();
            foreach (DataRow row in table.Rows)
            {
                if (row["FOTO"] != DBNull.Value)
                {
                    ais7DataSetSingleIsso.FotoRow fotoRow = ds.Foto.NewFotoRow();
                    // The image is stored both in the row and in imgs, so it stays undisposed
                    // while the report renders.
                    Image img = ais7ImageBase.ConvertImage((byte[])row["FOTO"]);
                    imgs.Add(img);
                    fotoRow.Foto = img;
                    fotoRow.LowerString = "Дефект №" + row["ndef"].ToString()
                        + (row["ddate"] == DBNull.Value ? "" : " (" + Convert.ToDateTime(row["ddate"]).ToShortDateString() + ")")
                        + ". " + row["N_DEFECT"].ToString().Trim() + ".\n";
                    aisIssoDefectsTree issoTree = new aisIssoDefectsTree();
                    issoTree = aisAppCoordinator.Instance.GetModule<aisIssoDefectsTree>();
                    // A missing construction number is passed to the tree as int.MinValue.
                    fotoRow.LowerString += issoTree.GetConstrMainName(base.IntValue(row["C_GR_CONSTR"]),
                            row["N_CONSTR"] == DBNull.Value ? int.MinValue : Convert.ToInt16(row["N_CONSTR"])) + " (" + Format(issoTree.GetConstrFullName(base.IntValue(row["C_GR_CONSTR"]),
                            row["N_CONSTR"] == DBNull.Value ? int.MinValue : Convert.ToInt16(row["N_CONSTR"]))) + ").\n";
                    // Each part is added only when non-empty and is cleaned by Format, so no
                    // doubled periods appear.
                    fotoRow.LowerString += (!(row["L_DEF"] == DBNull.Value || row["L_DEF"].ToString() == "") ? Format(row["L_DEF"].ToString()) + ". " : "")
                    + (!(row["W_DEF"] == DBNull.Value || row["W_DEF"].ToString() == "") ? Format(row["W_DEF"].ToString()) + "." : "");
                    ds.Foto.Rows.Add(fotoRow);
                }
            }

            // Any report that is not the standard photo report is cast to the passport variant to
            // set the header text.
            if (res is ais7XtraReportFoto)
                (res as ais7XtraReportFoto).IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString(); else
                (res as ais7XtraReportDefFoto_Pasp).IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();

            rParams[ais7ReportExParam.XtraReport] = res;

            // The report is stored back into the parameters so the base class renders this object,
            // bound to the new data set.
            return base.Execute(rParams.Clone(ds));
        }

        public override void Dispose()
        {
            base.Dispose();
            // The base class is disposed first, then the images the rows referenced.
            foreach (var img in imgs)
                img.Dispose();
            imgs.Clear();
        }
    }
}
