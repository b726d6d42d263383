/*
 * Builds a map-image report for one structure: the constructor reads the structure's two
 * coordinate points from i_isso, and Execute downloads a static map picture centred between them
 * with both points marked. Execute hands that picture to an ais7XtraReportGeo, sets its code
 * caption and renders the document. Callers can check available first, since a point missing from
 * the database is stored as 0.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using DevExpress.XtraReports.UI;

using AisModuleCore;
using AisDatabaseCore;
using Ais7ReportCore;
using AisSysUtils;

namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
    public class ais7ReportGeo : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get
            {
                return "ais7XtraReportGeo";
            }
        }

        /// <summary>
        /// Map zoom level used when the caller passes none to getImage or Execute.
        /// </summary>
        public const int DefaultZ = 16;

        private double p1_lat;
        private double p1_long;
        private double p2_lat;
        private double p2_long;

        private int cIsso;

        public ais7ReportGeo(int cIsso)
        {
            this.cIsso = cIsso;

            IaisDatabase database = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            DataRow row = database.ExecSQLReader($"select p1_latitude, p1_longitude, p2_latitude, p2_longitude from i_isso where c_isso = {cIsso}").Select().FirstOrDefault();

            // A NULL column becomes 0, which later makes available false.
            p1_lat = (row["p1_latitude"] == DBNull.Value) ? 0 : (double)row["p1_latitude"];
            p1_long = (row["p1_longitude"] == DBNull.Value) ? 0 : (double)row["p1_longitude"];
            p2_lat = (row["p2_latitude"] == DBNull.Value) ? 0 : (double)row["p2_latitude"];
            p2_long = (row["p2_longitude"] == DBNull.Value) ? 0 : (double)row["p2_longitude"];
        }

        internal bool available
        {
            // Requires all four coordinates to be strictly positive, so a single missing (zero) or
            // negative value reports the map as unavailable.
            get { return p1_lat > 0 && p1_long > 0 && p2_lat > 0 && p2_long > 0; }
        }

        internal byte[] getImage(int z = DefaultZ)
        {
            // The map centre is the midpoint of the two points, e.g. latitudes 55.0 and 56.0 give
            // 55.5; longitude is averaged the same way.
            double lat = (p1_lat + p2_lat) / 2.0;
            double lo = (p1_long + p2_long) / 2.0;

            // The service takes longitude before latitude; the picture is 650 by 400 and carries
            // one marker for each of the two points.
            string url =
                $"https://static-maps.yandex.ru/1.x/?ll={lo.ToDbString("f8")},{lat.ToDbString("f8")}&z={z}&l=map&size=650,400" +
                $"&pt={p1_long.ToDbString("f8")},{p1_lat.ToDbString("f8")},pm2am~" + 
                $"{p2_long.ToDbString("f8")},{p2_lat.ToDbString("f8")},pm2bm";

            using (WebClient w = new WebClient())
            {
                // Blocks until the whole image is downloaded; a network or HTTP failure surfaces
                // as an exception from DownloadData.
                return w.DownloadData(url);
            };
        }

        public XtraReport Execute(int z = DefaultZ)
        {

            ais7XtraReportGeo resultReport = new ais7XtraReportGeo(this.getImage(z));

            resultReport.IssoInfo.Format = "Код сооружения: " + cIsso.ToString();

            // The document is rendered here, so the returned report already holds its pages.
            resultReport.CreateDocument();

            return resultReport;
        }
    }
}
