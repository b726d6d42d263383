/*
 * Abstract base for reports: metadata such as order, name, description and group is read from the
 * aisReportAttribute on the concrete type, and the DevExpress report is created by resolving
 * myReportTypeName through aisAppCoordinator.GetType and Activator with myReportCstorParams.
 * Execute binds execParams.DataSet to the report and its nested report bands, sets up page
 * numbering, builds the document and keeps it in ResultReport. ExecutePDF runs Execute and returns
 * the PDF bytes. Dispose releases ResultReport. The static GetReports scans the loaded assemblies
 * for concrete subclasses to build the list of available reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ais7Utils;
using AisModuleCore;
using System.IO;
using DevExpress.XtraReports.UI;
using System.Data;
using System.Reflection;
using System.ComponentModel;

namespace Ais7ReportCore
{
    /// <summary>
    /// Базовый тип для создания отчетов в системе ais7
    /// </summary>
    public abstract class ais7ReportBase : IDisposable
    {

        /// <summary>
        /// Describes the optional extra-parameters dialog: WizardClass is passed to the report
        /// wizard module, and ExtraParamsType names the parameters type that is expected back.
        /// </summary>
        public class ExParamsInfo 
        { 
            public string WizardClass { get; set; }
            public Type ExtraParamsType { get; set; }
        }

        // указываем, если ли дополнительный диалог ввода пользовательских параметров
        public virtual ExParamsInfo ExtraParamsInfo
        {
            // Null by default. A subclass that calls GetExtraParams without ExtraParams in its
            // params must override this, because GetExtraParams then reads WizardClass from it.
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the values already in rParams when present and casts them to T, so a mismatched
        /// type throws InvalidCastException. Otherwise it runs the IaisReportWizard module with
        /// WizardClass and this report, and returns whatever the wizard yields.
        /// </summary>
        protected T GetExtraParams<T>(ais7ReportParams rParams) where T: aisExParams
        {
            T extraParams = null;
            if (rParams != null && rParams.ExtraParamsAvailable)
                extraParams = rParams.GetExtraParams<T>();
            else
                extraParams = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisReportWizard>().RunWizard<T>(ExtraParamsInfo.WizardClass, this);

            return extraParams;
        }


        /// <summary>
        /// Порядок показа
        /// </summary>
        public virtual int OrderId
        {
            get
            {
                // Takes the first aisReportAttribute on the runtime type, including inherited
                // ones. Without one the order is 0.
                var attrib = Attribute.GetCustomAttributes(GetType(), typeof(aisReportAttribute)).FirstOrDefault();
                return attrib != null ? (attrib as aisReportAttribute).Order : 0;
            }
        }

        /// <summary>
        /// Имя отчета
        /// </summary>
        public virtual string Name
        {
            get
            {
                // Null when the type has no aisReportAttribute, which also makes ToString and an
                // unset Title null.
                var attrib = Attribute.GetCustomAttributes(GetType(), typeof(aisReportAttribute)).FirstOrDefault();
                return attrib != null ? (attrib as aisReportAttribute).Name : null;
            }
        }

        /// <summary>
        /// Описание
        /// </summary>
        public string Description
        {
            get
            {
                // GetCustomAttribute returns the single matching attribute, while the sibling
                // properties take the first of a list.
                var attrib = Attribute.GetCustomAttribute(GetType(), typeof(aisReportAttribute));
                return attrib != null ? (attrib as aisReportAttribute).Description : null;
            }
        }

        public ais7ReportGroup IssoGroup
        {
            get
            {
                var attrib = Attribute.GetCustomAttributes(GetType(), typeof(aisReportAttribute)).FirstOrDefault();
                // A report without the attribute is treated as MultipleIsso.
                return attrib != null ? (attrib as aisReportAttribute).ReportGroup : ais7ReportGroup.MultipleIsso;
            }
        }

        /// <summary>
        /// доступны параметры для пользователя
        /// </summary>
        public virtual ais7ListItem[] ReportParameters
        {
            get
            {
                // Null means the report offers no user-selectable parameters.
                return null;
            }
        }

        public string Title
        {
            get 
            {
                // An explicit title wins. Setting null or "" brings back the fallback to Name.
                return String.IsNullOrEmpty(title) ? this.Name : title; 
            }
            set
            {
                title = value;
            }
        }
        private string title;

        /// <summary>
        /// Тип отчета DevExpress
        /// </summary>
        protected abstract string myReportTypeName { get; }

        /// <summary>
        /// Объект Тип отчета DevExpress
        /// </summary>
        protected Type myReportType
        {
            get
            {
                // Resolved on every access through the coordinator by the name the subclass
                // supplies.
                return AisModuleCore.aisAppCoordinator.GetType(myReportTypeName);
            }
        }

        /// <summary>
        /// Конструктор создания отчета по умолчанию не имеет параметров. 
        /// Если он нужен, то переопределить при наследовании.
        /// </summary>
        protected object[] myReportCstorParams = null;

        /// <summary>
        /// Доступные типов экспорта
        /// </summary>
        public virtual ais7ExportFormat[] ExportTypes { get { return new ais7ExportFormat[] { ais7ExportFormat.PDF }; } }

        /// <summary>
        /// Полное имя файла с Шаблоном
        /// </summary>
        public string ReportFileName { get { return myReportTypeName; } }

        /// <summary>
        /// Copies the report-level watermark onto each generated page. Pages is filled only by
        /// CreateDocument, so calling this earlier has nothing to act on.
        /// </summary>
        protected void AssingWaterMark(XtraReport report)
        {
            foreach (var page in report.Pages)            
                page.AssignWatermark(report.Watermark);
        }

        protected XtraReport createReportObject()
        {             
            // myReportCstorParams null selects the parameterless constructor. Otherwise the array
            // must match a constructor of the template type.
            var resultReport = (XtraReport)Activator.CreateInstance(myReportType, myReportCstorParams);
            // When the admin module's GetKeyID returns 0, a diagonal, semi-transparent watermark
            // with the application name is added before the document is built.
            if (AisModuleCore.aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.Iais7Admin>().GetKeyID() == 0)
            {
                resultReport.Watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal;
                resultReport.Watermark.Text = "Документ сформирован\nс использованием\nнелицензионной версии\n" + AisModuleCore.aisAppCoordinator.Instance.AppName;
                resultReport.Watermark.TextTransparency = 180;
            }

            return resultReport;
        }

        /// <summary>
        /// Set by Execute and released by Dispose. It holds the last report built by this instance.
        /// </summary>
        public XtraReport ResultReport { get; protected set; }


        /// <summary>
        /// Resolves the template by T's full type name through the coordinator rather than using
        /// typeof(T) directly, then casts the new instance to T.
        /// </summary>
        protected T CreateSubReport<T>()
        {
            var reportNameNew = typeof(T).ToString();
            return (T)Activator.CreateInstance(AisModuleCore.aisAppCoordinator.GetType(reportNameNew));
        }

        /// <summary>
        /// Same lookup as above, passing param as the single constructor argument.
        /// </summary>
        protected T CreateSubReport<T>(object param)
        {
            var reportNameNew = typeof(T).ToString();
            return (T)Activator.CreateInstance(AisModuleCore.aisAppCoordinator.GetType(reportNameNew), new object[] { param });
        }

        /// <summary>
        /// Преобразует boolean value в строку ("есть" или "нет")
        /// </summary>
        protected string BooleanValue(object value, string trueValue = "есть")
        {
            // true gives trueValue ("есть" by default) and false gives "нет". DBNull, null or any
            // non-bool such as an int 1 gives "".
            return value == DBNull.Value || value == null || !(value is bool)
                           ? ""
                           : (bool) value == true ? trueValue : "нет";
        }

        /// <summary>
        /// Устанавливает значение real поля
        /// </summary>
        protected double RealValue(object value)
        {
            return value == DBNull.Value ? 0 : Convert.ToDouble(value);
        }

        /// <summary>
        /// Устанавливает значени int поля
        /// </summary>
        protected int IntValue(object value)
        {
            // Convert.ToInt32 rounds doubles to the nearest even number, so 2.5 gives 2 and 3.5
            // gives 4.
            return value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        private XRPageInfo PageInfo(XtraReport report) 
        {
            // Only direct children of the PageHeader band are searched. A null report or a missing
            // header gives null.
            var header = report?.Bands[BandKind.PageHeader];
            if (header != null)
            {
                var infos = header.Controls.OfType<XRPageInfo>().ToArray();
                // The first XRPageInfo found is the one that Execute configures.
                return infos.Length>0?infos[0]:null;
            }
            return null;
        }

        /// <summary>
        /// Создает список отчетов доступных пользователю из найденных отчетов
        /// </summary>
        public static List<aisReportInList> GetReports(bool issoListNotNull)
        {
            List<aisReportInList> reports = new List<aisReportInList>();

            // Only assemblies whose lower-cased name contains one of the PrefList entries are
            // scanned.
            foreach (var ass in AppDomain.CurrentDomain.GetAssemblies().Where(a => IAis7Connect.ais7Assembly.PrefList.Any(p => a.GetName().Name.ToLower().Contains(p))))
            {
                try
                {
                    // A failure of GetTypes, for example a type-load error, skips the whole
                    // assembly, and a failure on one type skips only that type.
                    foreach (var t in ass.GetTypes())
                        if (t.IsSubclassOf(typeof(ais7ReportBase)) && !t.IsAbstract)
                        {
                            try
                            {
                                var attrib = (aisReportAttribute)Attribute.GetCustomAttributes(t, typeof(aisReportAttribute)).FirstOrDefault();
                                // With an ISSO list every attributed report is offered. Without
                                // one, only Summary and MultipleOrSummary reports qualify.
                                if (attrib != null &&
                                    ((issoListNotNull || attrib.ReportGroup == ais7ReportGroup.Summary) ||
                                     attrib.ReportGroup == ais7ReportGroup.MultipleOrSummary))
                                    reports.Add(new aisReportInList() {ReportAttrib = attrib, ReportTypeAsStr = t.ToString()});
                            }
                            catch { }
                        }
                }
                catch { }
            }
            return reports;
        }


        /// <summary>
        /// Инициализирует страницу для вывода данных
        /// <returns>DevExpress.XtraReports.UI.XtraReport</returns> - сформированный отчет
        /// </summary>
        public virtual XtraReport Execute(ais7ReportParams execParams)
        {
            // A data set is required, and without it the call throws NotImplementedException.
            if (execParams.DataSet == null)
                throw new NotImplementedException();

            // A caller can supply a prepared report object in XtraReportObject. Otherwise a new
            // one is created, with the watermark check.
            ResultReport = execParams[ais7ReportExParam.XtraReportObject] == null
                               ? createReportObject()
                               : (XtraReport) execParams[ais7ReportExParam.XtraReportObject];
            ResultReport.DataSource = execParams.DataSet;
            // Nested report bands, such as detail reports, get the same data set so their
            // DataMember paths resolve against it.
            foreach (var subReport in ResultReport.Bands.OfType<XtraReportBase>())
                subReport.DataSource = execParams.DataSet;

            if (PageInfo(ResultReport) != null && execParams != null)
            {
                // Unboxes the values directly, so both keys must hold a bool and an int. The
                // ais7ReportParams constructors seed them with true and 1.
                PageInfo(ResultReport).Visible = (bool)execParams[ais7ReportExParam.PrintPageNumbers];
                PageInfo(ResultReport).StartPageNumber = (int) execParams[ais7ReportExParam.PageNumberStartFrom];
            }

            // Builds the pages. After this, Pages is populated and the emptiness checks based on
            // pages become meaningful.
            ResultReport.CreateDocument(); // заполняем репорт

            // сбрасываем флаг visible у параметра
            foreach (var p in ResultReport.Parameters)
                p.Visible = false;

            return ResultReport;
        }

        /// <summary>
        /// Выполняет отчет
        /// </summary>
        /// <param name="execParams"></param>
        /// <returns>byte[]</returns> - сформированныый файл
        public virtual byte[] ExecutePDF(ais7ReportParams execParams)
        {
            // Runs the full Execute pipeline, so ResultReport is also set and later released by
            // Dispose.
            var report = Execute(execParams);
            using (MemoryStream result = new MemoryStream())
            {
                report.ExportToPdf(result);

                result.Seek(0, SeekOrigin.Begin);
                result.Flush();
                return result.ToArray();
            }
        }

        /// <summary>
        /// Only ResultReport is released. A report passed in through XtraReportObject is disposed
        /// here as well, because it becomes ResultReport.
        /// </summary>
        public virtual void Dispose()
        {
            ResultReport?.Dispose();
        }

        /// <summary>
        /// Returns Name, which is null when the attribute is missing.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
