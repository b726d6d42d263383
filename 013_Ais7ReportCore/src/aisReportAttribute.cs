/*
 * Report metadata that is serialized as a data contract, with the safety subclass registered as a
 * known type. A report is described by name, list type, group, display order, template location
 * and optional choices. Constructors fill defaults for fields not passed in. The safety variant
 * runs the base constructor first and then asks the security module for access to one table. It
 * rewrites ReportType to Hidden when the access level is too low.
 */
using System;
using Ais7Utils;
using AisModuleCore;
using Ais7Admin.WCF;
using DevExpress.XtraReports.UI;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Ais7ReportCore
{
    /// <summary>
    /// Аттрибут
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(ais7ReportAttributeSafety))]
    [KnownType(typeof(aisReportAttributeWithDivideByOtc))]
    public class aisReportAttribute : Attribute
    {
        /// <summary>
        /// Имя отчета
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Тип (куда добавить в списке)
        /// </summary>
        [DataMember]
        public aisReportType ReportType { get; set; }

        /// <summary>
        /// SummaryReport - не учитывается ИССО (сводка)
        /// MultipleIsso - может работать с отдельными ИССО
        /// MultipleOrSummary - cводка + возможна работа с отдельными ИССО
        /// </summary>
        [DataMember]
        public ais7ReportGroup ReportGroup { get; set; }

        /// <summary>
        /// Описание (используется в форме выбора)
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Порядок показа = больше, тем дальше отчет показывается
        /// </summary>
        [DataMember]
        public int Order { get; set; }

        /// <summary>
        /// Уточнение типа отчета 
        /// Выбор имени шаблона = менять фунции tableNameToauthCreateManager
        /// Например: Ais7CourseReport - курсовые
        /// Или пусто
        /// </summary>
        [DataMember]
        public string Location { get; set; }

        /// <summary>
        /// Выбор дополнительного параметра
        /// </summary>
        [DataMember]
        public aisReportOption[] Options { get; set; }

         /// <summary>
         /// Parameterless constructor sets no defaults: Order stays 0 and Location stays null,
         /// unlike the other constructors.
         /// </summary>
         public aisReportAttribute()
         {}

        /// <summary>
        /// Description is copied from the name. Order is Int32.MaxValue, so a report that sets no
        /// order sorts after any report with a smaller one.
        /// </summary>
        public aisReportAttribute(string name, aisReportType reportType, ais7ReportGroup reportGroup)
        {
            Name = name;
            Description = name;
            ReportType = reportType;
            ReportGroup = reportGroup;
            Order = Int32.MaxValue;
            Location = "";
        }

        /// <summary>
        /// Description stays null here, and ReportGroup defaults to SingleIsso. Order and Location
        /// get the same defaults as in the three-argument constructor.
        /// </summary>
        public aisReportAttribute(string name, aisReportType reportType)
        {
            Name = name;
            ReportType = reportType;
            ReportGroup = ais7ReportGroup.SingleIsso;
            Order = Int32.MaxValue;
            Location = "";
        }
    }

    [Serializable]
    [DataContract]
    public class aisReportOption
    {
        [DataMember]
        public int id { get; set; }

        [DataMember]
        public string name { get; set; }

        /// <summary>
        /// Returning the name lets list controls that call ToString show the option's label.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    [Serializable]
    [DataContract]
    public class ais7ReportAttributeSafety : aisReportAttribute
    {
        /// <summary>
        /// Table whose access level decides whether safety reports stay visible.
        /// </summary>
        string TableName = "I_SAFETY";

        public ais7ReportAttributeSafety() {}

        public ais7ReportAttributeSafety(string name, aisReportType reportType, ais7ReportGroup reportGroup)
            : base(name, reportType, reportGroup)
        {
            // With no application coordinator there is no security module to ask, so the report is
            // hidden.
            if (AisModuleCore.aisAppCoordinator.Instance == null)
            {
                this.ReportType = aisReportType.Hidden;
            }
            else
            {
                Ais7Sequrity.IaisSequrity sequrity = AisModuleCore.aisAppCoordinator.Instance.GetModule<Ais7Sequrity.IaisSequrity>();
                // Only ViewEdit or Full keep the report type passed in. Any other access level,
                // such as view-only, replaces it with Hidden.
                if (sequrity.DbTableInfo(TableName).Access != aisAccess.ViewEdit && sequrity.DbTableInfo(TableName).Access != aisAccess.Full)
                    this.ReportType = aisReportType.Hidden;
            }            
        }

        /// <summary>
        /// Runs the same ViewEdit-or-Full check after the base constructor has set ReportGroup to
        /// SingleIsso.
        /// </summary>
        public ais7ReportAttributeSafety(string name, aisReportType reportType)
            : base(name, reportType)
        {
            Ais7Sequrity.IaisSequrity sequrity = AisModuleCore.aisAppCoordinator.Instance.GetModule<Ais7Sequrity.IaisSequrity>();
            if (sequrity.DbTableInfo(TableName).Access != aisAccess.ViewEdit && sequrity.DbTableInfo(TableName).Access != aisAccess.Full)
                this.ReportType = aisReportType.Hidden;
        }
    }
}
