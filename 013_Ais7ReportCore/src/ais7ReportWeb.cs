/*
 * Lets a web caller list the available web reports and render one of them to PDF for a single
 * ISSO. The report type is resolved by name, instantiated, executed with default parameters and
 * exported.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using AisModuleCore;

namespace Ais7ReportCore
{
    public class ais7ReportWeb
    {
        public string ReportType { get; set; }
        public string ReportName { get; set; }
    }


    public class ais7WebReportCreator
    {
        public ais7ReportWeb[] GetReports()
        {
            var res = new List<ais7ReportWeb>();

            // The list is hard-coded to one entry. Its ReportType is the name that GetReport
            // resolves.
            res.Add(new ais7ReportWeb { ReportType = "Ais7ClientModuleReport.Web.PassCondition.ais7ReportCalculate", ReportName = "Информация о посчитанном маршруте" });


            return res.ToArray();
        }

        public byte[] GetReport(string repotType, Int32 cIsso)
        {
            try
            {
                // A null type produces an exception that names the requested report.
                var rType = AisModuleCore.aisAppCoordinator.GetType(repotType);
                if (rType == null)
                    throw new Exception(String.Format("Report {0} not found", repotType));

                // Page numbering defaults come from this constructor. No DataSet is set here.
                var reportParams = new ais7ReportParams(cIsso);

                var rep = (ais7ReportBase)Activator.CreateInstance(rType);
                var result = new MemoryStream();
                // Execute runs with these parameters, and the resulting report is written to the
                // stream as PDF.
                rep.Execute(reportParams).ExportToPdf(result);

                return result.ToArray();

            }
            catch(Exception ex) { throw ex; }
        }
    }
}
