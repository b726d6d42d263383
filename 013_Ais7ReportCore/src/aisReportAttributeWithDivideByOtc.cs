/*
 * Builds a report attribute that, when given a report group, offers one option for each
 * ais7OTCtype value; the other constructors set no options here.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using AisSysUtils;

namespace Ais7ReportCore
{
    [Serializable, DataContract]
    public class aisReportAttributeWithDivideByOtc : aisReportAttribute
    {
        public aisReportAttributeWithDivideByOtc() { }

        public aisReportAttributeWithDivideByOtc(string name, aisReportType reportType, ais7ReportGroup reportGroup)
            : base(name, reportType, reportGroup)
        {
            // Each option takes its value's Id cast to int and its Description, so options match
            // OTC types one to one.
            Options = aisEnum.GetList<ais7OTCtype>().Select(item => new aisReportOption()
            {
                id = (int)item.Id,
                name = item.Description
            }).ToArray();
        }

        public aisReportAttributeWithDivideByOtc(string name, aisReportType reportType)
            : base(name, reportType) 
        { 
        }
    }
}
