using DevExpress.XtraEditors;
using Ais7ReportCore;

namespace AisClientModuleReportCore.Forms
{
    /// <summary>
    /// Основа мастера дополнительных параметров отчета: наследник заполняет ExParams и закрывается с OK
    /// </summary>
    public class aisReportWizardForm : XtraForm
    {
        public aisReportWizardForm(ais7ReportBase report) { Report = report; }

        public ais7ReportBase Report { get; }

        protected aisExParams ExParams { get; set; }

        public T GetExParams<T>() where T : aisExParams => (T)ExParams;
    }
}
