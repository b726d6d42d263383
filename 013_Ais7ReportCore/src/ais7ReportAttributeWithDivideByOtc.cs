/*
 * Builds the option list again on every read of Options, converting each entry from
 * aisEnum.GetList for ais7OTCtype into an ais7ListItem.
 */
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Schema;
using System.Xml.Serialization;
using AisSysUtils;
using Ais7Utils;
using DevExpress.XtraReports;
using Ais7UserConfig;

namespace Ais7ReportCore
{
    /// <summary>
    /// Both constructors pass their arguments to the base unchanged. Only Options differs from
    /// ais7ReportAttribute, and the options keep the order that GetList returns, with each Id cast
    /// to int and each Description used as the name.
    /// </summary>
    public class ais7ReportAttributeWithDivideByOtc : ais7ReportAttribute
    {
        /// <param name="name">displayname</param>
        public ais7ReportAttributeWithDivideByOtc(string name, ais7ReportType reportType, ais7ReportGroup reportGroup) : base(name, reportType, reportGroup) { }
        /// <param name="name">displayname</param>
        public ais7ReportAttributeWithDivideByOtc(string name, ais7ReportType reportType) : base(name, reportType) { }


        // enum hodnoty...
        public override ais7ListItem[] Options => aisEnum.GetList<ais7OTCtype>().ConvertAll(item => new ais7ListItem() { Id = (int)item.Id, Name = item.Description }).ToArray();
    }
}
