/*
 * Builds the defect-list report for one structure. Execute picks or creates the report object and
 * fills its parameters and header. It then calls GetDefectTable, which loads the matching defects
 * through aisIssoDefect.Create and copies them into a typed data set. When no defect matches, the
 * group header is removed and the page header shows only a message label. The data set is then
 * bound and passed on to the base report.
 */
using System;
using System.Collections.Generic;
using Ais7ReportCore;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using AisModuleCore;
using AisIssoCore.DefectsTree;
using AisDatabaseCore;
using AisSysUtils;

namespace Ais7ClientModuleReportCommon.SingleIsso
{
    [aisReport("Ведомость дефектов ИССО", aisReportType.Isso, Order = 10)]
    public class ais7ReportDefectList : ais7ReportBase
    {
        protected override string myReportTypeName { get { return "ais7XtraReportDefectsList"; } }
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase database = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // -1 means no filter by defect type; only the standard list report reads a type from
            // the parameters.
            int cDefect = -1;
            XtraReport res = rParams[ais7ReportExParam.XtraReport] == null ? new ais7XtraReportDefectsList() : (XtraReport)rParams[ais7ReportExParam.XtraReport];

            //if no such parameter, analyze main isso else - passport
            if (res is ais7XtraReportDefectsList)
            {
                res.Parameters["cIsso"].Value = rParams.SingleIsso;
                res.Parameters["nameIsso"].Value = database.ExecSQLScalar("select IssoDescr(" + rParams.SingleIsso.ToString() + ")");
                // The passport variant skips this branch, so it sets no parameters and always
                // lists every defect type.
                if (rParams[ais7ReportExParam.cDefect] != null) cDefect = (int)rParams[ais7ReportExParam.cDefect];
                (res as ais7XtraReportDefectsList).IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString(); ;
            }
            else
                (res as ais7XtraReportDefectsListPasp).IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString(); ;

            DateTime? endDate = null;
            // A date, when given, turns the list into the state as of that date rather than the
            // current open defects.
            if (rParams.ExParams.ContainsKey(ais7ReportExParam.dateIssoSuits))
                endDate = (DateTime?)rParams.ExParams[ais7ReportExParam.dateIssoSuits];

            ais7DataSetSingleIsso ds;
            // Zero matches: the group header is removed and the page header holds only the "no
            // defects" label; the empty data set is still bound.
            if (GetDefectTable(rParams.SingleIsso, cDefect, out ds, endDate) == 0)
            {
                res.Bands.Remove(res.Bands[BandKind.GroupHeader]);
                res.Bands[BandKind.PageHeader].Controls.Clear();

                XRLabel lab = new XRLabel();
                res.Bands[BandKind.PageHeader].Controls.Add(lab);
                lab.TextAlignment = TextAlignment.TopLeft;
                lab.SizeF = new System.Drawing.SizeF(400, 68);
                lab.LocationF = new System.Drawing.Point(0, 10);
                lab.Text = "Дефекты отсутствуют";
                lab.Visible = true;
            }

            res.DataSource = ds;
            rParams[ais7ReportExParam.XtraReport] = res;

            return base.Execute(rParams.Clone(ds));
        }

        /// <summary>
        /// Builds the SQL condition and returns how many defects matched. For cDefect = 5 it gives
        /// "I_DEFECT.c_defect = 5 or 5 = -1", so only type 5 passes. For -1 the second test is
        /// true, so all types pass. With endDate it keeps defects recorded on or before that date
        /// and not closed by then.
        /// </summary>
        public static int GetDefectTable(int cIsso, int cDefect, out ais7DataSetSingleIsso ds, DateTime? endDate = null)
        {
            string sd = endDate.HasValue ? endDate.Value.DateToDbString() : "";
            string condition =endDate.HasValue? string.Format("(datef is null or datef>{0}) and I_DEFECT.date<={1} and (I_DEFECT.c_defect = {2} or {3} = -1)",sd,sd, cDefect, cDefect):
                string.Format("datef is null and (I_DEFECT.c_defect = {0} or {1} = -1)", cDefect, cDefect);
            aisIssoDefect[] adds = aisIssoDefect.Create(cIsso, condition);

            ds = new ais7DataSetSingleIsso();
            // Extra integer column holding the defect number, set per row below.
            ds.DefectsList.Columns.Add("N_def", typeof(int));

            foreach (var d in adds)
            {
                var row = ds.DefectsList.NewDefectsListRow();
                row["N_DEF"] = d.NDef;
                row.N = d.ToString();
                row.Location = d.Location;
                row.DefType = d.NDefect;
                row.DefKat = d.Category;
                row.DefParam = d.Params;
                row.DefRemVolume = d.RemontInfo;

                ds.DefectsList.Rows.Add(row);
            }
            // The count lets Execute detect an empty list without reading the data set.
            return adds.Length;
        }
    }
}
