/*
 * One entry of the list built by ais7ReportBase.GetReports. It holds the report attribute and the
 * report's type name as a string. The DataMember attributes let it be serialized with
 * DataContract.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using Ais7Utils;
using AisDatabaseCore;
using DevExpress.XtraReports.UI;
using AisModuleCore;
using AisSysUtils;

namespace Ais7ReportCore
{
    /// <summary>
    /// Одна позиция в списке отчетов
    /// </summary>
    [Serializable]
    [DataContract]
    public class aisReportInList
    {
        [DataMember]
        public aisReportAttribute ReportAttrib { get; set; }

        [DataMember]
        public String ReportTypeAsStr { get; set; }

        /// <summary>
        /// Выводит имя отчета 
        /// </summary>
        public override string ToString()
        {
            // Null when no attribute is set.
            return ReportAttrib?.Name;
        }
    }
}
