/*
 * Builds the general photo report for one structure: one data-set row per stored photo, captioned
 * with its title and optional date. The report type is then set up and rendering goes to the base
 * class. getQuery supplies the SQL and is virtual so ais7ReportFotoToKniga can swap the filter.
 * Decoded images are held in imgs until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ais7ReportCore;
using DevExpress.XtraReports.UI;
using AisModuleCore;
using System.Data;
using AisSysUtils;
using System.Drawing;
using AisDatabaseCore;
using ZaldeVex;

namespace Ais7ClientModuleReportCommon.SingleIsso
{
    [aisReport("Фотографии ИССО", aisReportType.Isso, Order = 20)]
    public class ais7ReportFoto : ais7ReportBase
    {
        /// <summary>
        /// Holds decoded images until Dispose, after the report rows stop using them.
        /// </summary>
        List<Image> imgs = new List<Image>();
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportFoto"; }
        }
        protected virtual string getQuery(ais7ReportParams rParams)
        {
            // Photos of the structure are sorted by ORD, falling back to N when ORD is null; rows
            // with STATE true are left out.
            return "select TITR, FOTO_DATE, FOTO, coalesce(ORD, N) as ordering \r\n                    from I_FOTO \r\n                    where I_FOTO.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + "\r\n                    and STATE <> true order by ordering";
        }
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            XtraReport res = rParams[ais7ReportExParam.XtraReport] == null ? new ais7XtraReportFoto() : (XtraReport)rParams[ais7ReportExParam.XtraReport];

            // An empty report Name falls back to the display name from the parameters.
            res.Parameters["Name"].Value = string.IsNullOrEmpty(Name) ? rParams.DispalyName : Name;
            IaisDatabase aisDatabase = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            DataTable table = rParams[ais7ReportExParam.NonDatabaseQuery] == null ? aisDatabase.ExecSQLReader(getQuery(rParams)) : (DataTable)rParams[ais7ReportExParam.NonDatabaseQuery];

            ais7DataSetSingleIsso ds = new ais7DataSetSingleIsso();
            foreach (DataRow row in table.Rows)
            {
                if (row["FOTO"] != DBNull.Value)
                {
                    ais7DataSetSingleIsso.FotoRow fotoRow = ds.Foto.NewFotoRow();
                    Image img = ais7ImageBase.ConvertImage((byte[])row["FOTO"]);
                    imgs.Add(img);
                    fotoRow.Foto = img;
                    // Caption is the title, plus " - " and the short date when FOTO_DATE is
                    // present.
                    fotoRow.LowerString = row["TITR"].ToString()
                        + (row["FOTO_DATE"] != DBNull.Value ? " - " + Convert.ToDateTime(row["FOTO_DATE"]).ToShortDateString() : "");
                    ds.Foto.Rows.Add(fotoRow);
                }
            }

            // Any report other than the standard photo report is treated as the passport variant.
            if (res is ais7XtraReportFoto)
                (res as ais7XtraReportFoto).IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString(); else
                (res as ais7XtraReportFoto_Pasp).IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();

            rParams[ais7ReportExParam.XtraReport] = res;

            return base.Execute(rParams.Clone(ds));
        }

        public override void Dispose()
        {
            base.Dispose();
            foreach (var item in imgs)
                item.Dispose();
            imgs.Clear();
        }
    }

    [aisReportAttribute("", aisReportType.None, Order = 20)]
    public class ais7ReportFotoToKniga : ais7ReportFoto
    {
        /// <summary>
        /// Sets the report title from KnigaCaption whenever a display name is given. A custom
        /// condition from the parameters replaces the structure filter. Unlike the base query,
        /// there is no STATE filter.
        /// </summary>
        protected override string getQuery(ais7ReportParams rParams)
        {
            if (!string.IsNullOrEmpty(rParams.DispalyName))
                base.Title = rParams[ais7ReportExParam.KnigaCaption].ToString();
            string add = rParams.ExParams[ais7ReportExParam.FotoKnigaCustomSQLCondition]?.ToString();
            return "select TITR, FOTO_DATE, FOTO, coalesce(ORD, N) as ordering \r\n                    from I_FOTO \r\n                    where " + (add!=null ? add : ("I_FOTO.C_ISSO = " + Convert.ToString(rParams.SingleIsso))) + "\r\n                    order by ordering";
        }
    }
}
