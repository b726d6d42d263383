/*
 * Fills the Docs table of a structure's passport. Execute reads the I_DOCUM rows with C_ISSO equal
 * to rParams.SingleIsso and joins them to their type name and author organization. It numbers the
 * rows in query order and passes a parameters clone holding the filled dataset to
 * ais7ReportBase.Execute.
 */
using System;
using System.Linq;

#region AIS UsingList

using AisDatabaseCore;
using AisModuleCore;
using Ais7ReportCore;
#endregion

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportDocs : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get
            {
                return "ais7XtraReportDocs";
            }
        }

        /// <summary>
        /// Выполнить печать
        /// </summary>
        /// <param name="rParams"></param>
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase _db = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // Ordering by column 1 sorts by I_DOCUM_61.N, so the running numbers given below
            // follow N. Unmatched type or author codes survive the left joins as NULL names.
            System.Data.DataTable _rdr = _db.ExecSQLReader(string.Format("select I_DOCUM_61.N as I_DOCUM_61_N,I_DOCUM_C_TYPDOC_S_TYPDOC.N_TYPDOC as I_DOCUM_C_TYPDOC_S_TYPDOC_N_TYPDOC,"
                                                          + "I_DOCUM_61.NAME_DOC as I_DOCUM_61_NAME_DOC,I_DOCUM_61.GOD_DOC as I_DOCUM_61_GOD_DOC,I_DOCUM_AVTOR_S_SORG.SNAM as I_DOCUM_AVTOR_S_SORG_SNAM,"
                                                          + "I_DOCUM_61.ARHIV as I_DOCUM_61_ARHIV,I_DOCUM_61.STATUS as I_DOCUM_61_STATUS,I_DOCUM_61.C_ISSO as I_DOCUM_61_C_ISSO "
                                                          + "from I_DOCUM I_DOCUM_61 left outer join S_TYPDOC I_DOCUM_C_TYPDOC_S_TYPDOC on (I_DOCUM_C_TYPDOC_S_TYPDOC.C_TYPDOC = I_DOCUM_61.C_TYPDOC)"
                                                          + "left outer join S_SORG I_DOCUM_AVTOR_S_SORG on (I_DOCUM_AVTOR_S_SORG.KOR = I_DOCUM_61.AVTOR)"
                                                          + "where I_DOCUM_61.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + " order by 1 "));

            //а это набор данных для припечатки
            ais7ReportDataSetPasport dataSetPasport = new ais7ReportDataSetPasport();
            // Position counter starting at 0, so the first pre-increment in the loop yields 1.
            short _n = 0;

            foreach (System.Data.DataRow dr in _rdr.Rows)
            {
                //заполняем его данными из таблицы
                ais7ReportDataSetPasport.DocsRow dr1 = dataSetPasport.Docs.NewDocsRow();
                // The pre-increment gives 1, 2, 3 and a dot is appended, so the third document
                // prints as "3.".
                dr1.DocsN = (++_n).ToString() + "."; //Номер по порядку
                dr1.DocsType = System.Convert.ToString(dr["I_DOCUM_C_TYPDOC_S_TYPDOC_N_TYPDOC"]); //Тип документа
                dr1.DocsName = System.Convert.ToString(dr["I_DOCUM_61_NAME_DOC"]); //Название
                dr1.DocsYear = System.Convert.ToString(dr["I_DOCUM_61_GOD_DOC"]); //Год
                // When AVTOR has no matching S_SORG row, or the name is NULL, the cell gets "[нет
                // данных]" instead of an empty string.
                dr1.DocsOrg = object.Equals(dr["I_DOCUM_AVTOR_S_SORG_SNAM"], DBNull.Value) ? "[нет данных]" : dr["I_DOCUM_AVTOR_S_SORG_SNAM"].ToString(); //Автор
                // The text is ARHIV followed by the loss note when STATUS is true. For example,
                // ARHIV "shelf 4" with STATUS true prints "shelf 4 (По указанному адресу хранения
                // утрачена)". A NULL ARHIV becomes an empty string, while a NULL STATUS makes
                // Convert.ToBoolean throw.
                dr1.DocsPlace = System.Convert.ToString(dr["I_DOCUM_61_ARHIV"]) + (System.Convert.ToBoolean(dr["I_DOCUM_61_STATUS"]) ? " (По указанному адресу хранения утрачена)" : ""); //Место хранения

                // наполняем отчет
                dataSetPasport.Docs.Rows.Add(dr1);
            }

            //прицепляем его к Ркпорт-данным
            return base.Execute(rParams.Clone(dataSetPasport));
        }
    }
}
