/*
 * Exposes technical-state assessment documents from the i_otc table as read-only book entries,
 * keyed by c_isso and data_otc with the content in the pz column. The list query returns only rows
 * that have content and reports "1 as exists", so every listed entry counts as having a document.
 * Since n is not selected it stays 0, and name and date come from data_otc. Delete refuses with
 * ReadOnlyException, and Open hands the row, the table description from the security module and
 * the cached or freshly read content to the Word module's OpenDocument.
 */
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisModuleCore;
using AisSysUtils;
using Ais7Sequrity;
using System;
using System.Data;
using System.Linq;

namespace AisKniga
{
    public class aisKnigaOtcItem : aisKnigaItem
    {
        internal override string query(int cisso)
        {
            return string.Format("select data_otc, filetype, " +
                " 1 as exists " +
                " from i_otc where pz is not null and c_isso = {0}", cisso);
        }

        public override bool ReadOnly => true;

        protected override string getDataRow => string.Format("select * from i_otc where c_isso = {0} and data_otc = {1}",
            c_isso, data_otc.DateToDbString());

        protected override string documentColName => "pz";

        internal override string sourceTable => "i_otc";

        public DateTime data_otc { get; set; }

        public override DateTime GetDate() => data_otc;
        public override string GetName() => ToString();

        public aisKnigaOtcItem(int cisso, DataRow source) : base(cisso, source)
        {

        }

        public aisKnigaOtcItem(int cisso, DateTime dt)
        {
            c_isso = cisso;
            data_otc = dt;
            // First throws when no row exists for this date, unlike the base constructor which
            // tolerates a missing row.
            DataRow source = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(getDataRow).Select().First();
            init(source);
        }

        internal aisKnigaOtcItem()
        {
            ;
        }

        protected override void init(DataRow source)
        {
            base.init(source);
        }

        public override string ToString()
        {
            // The day-month-year format is fixed and independent of the current culture's short
            // date pattern.
            return $"Документ к оценке ТС от {data_otc:dd.MM.yyyy}";
        }

        public override void Delete()
        {
            throw new ReadOnlyException();
        }

        public override Guid Open(aisSaveDocDelegate dlg = null)
        {
            var module = aisAppCoordinator.Instance.GetModule(aisModuleEnum.Word);

            if (module != null)
            {
                DataRow row = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(getDataRow).Select().FirstOrDefault();
                // Returns the already cached bytes when present, otherwise the pz column of the
                // freshly read row.
                docData = GetDocData(row);
                aisDbTable info = aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo("i_otc");
                // The method is looked up by this exact parameter list, and the arguments follow
                // the same order.
                return (Guid)module.GetType().GetMethod("OpenDocument", new Type[] { typeof(aisDbTable), typeof(DataRow), typeof(string), 
                    typeof(string), typeof(aisSaveDocDelegate), typeof(byte[]) }).Invoke(module,
                    new object[] { info, row, "pz", filetype, dlg, docData });
            }
            else
                throw new Exception("Модуль работы с документами не найден");
        }
    }
}
