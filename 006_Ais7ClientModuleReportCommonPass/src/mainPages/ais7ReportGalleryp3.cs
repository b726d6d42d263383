/*
 * Builds the gallery section of the passport as one main report, filling each subreport slot by
 * running another report class for the same structure. Every child except the driveways one
 * receives rParams unchanged, while driveways gets a clone that carries its own header report. The
 * pedestrian subreport is attached only when it has content. The main report's document is
 * generated before it is stored and returned.
 */
using Ais7ClientModuleReportCommon.Passport.subReports;
using Ais7ReportCore;

namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
    /// <summary>
    /// Родительский отчет раздела 3.Путепроводы галереи
    /// </summary>
    public class ais7ReportGalleryp3 : ais7ReportBase
    {
        #region реализация абстрактных методов и свойств

        /// <summary>
        /// Переопределение имени отчета
        /// </summary>
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportGalleryp3"; }
        }

        /// <summary>
        /// Формирование отчета
        /// </summary>
        /// <param name="rParams">Параметры отчета</param>
        /// <returns>Отформатированный родительский отчет</returns>
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            //Создаем основной отчет
            ais7XtraReportGalleryp3 mainReport = new ais7XtraReportGalleryp3();

            mainReport.xrSubreportGallerySite.ReportSource = new ais7ReportGallerySite().Execute(rParams);

            //Отчет о пути
            var rChilrenParams = rParams.Clone(rParams.SingleIsso);
            // The horizontal driveways header is put on the clone, not on rParams itself, so it is
            // handed on only through this driveways call.
            rChilrenParams[ais7ReportExParam.Header] = new ais7XtraReportDrivewaysHorizontal();
            mainReport.xrSubreportDriveways.ReportSource = new ais7ReportDriveways().Execute(rChilrenParams);
            //Геометрия
            mainReport.xrSubreportDrivewayGeometry.ReportSource = new ais7ReportDrivewaysGeometry().Execute(rParams);
            //Покрытие
            mainReport.xrSubreportDrivewayCloth.ReportSource = new ais7ReportDrivewayCloth().Execute(rParams);

            //Ограждение
            mainReport.xrSubreportDrivewaySafe.ReportSource = new ais7ReportDrivewaySafe().Execute(rParams);

            //Подходы
            mainReport.xrSubreportDrivewaySlope.ReportSource = new ais7ReportDrivewaySlope().Execute(rParams);

            //Отчет о тротуарах
            var er = new ais7ReportPedestrian().Execute(rParams);
            // When the pedestrian report is empty, the slot's ReportSource is left unchanged.
            if (!er.IsEmpty())
                mainReport.xrSubreportPedestrian.ReportSource = er;

            mainReport.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();
            // CreateDocument runs after all subreport sources and the header text are set, so the
            // generated pages include them.
            mainReport.CreateDocument();

            // Keeps the built report in ResultReport as well as returning it.
            ResultReport = mainReport;
            return mainReport;
        }

        #endregion
    }
}
