/*
 * Produces the DrivewayRestriction rows of one structure. Execute selects each
 * I_PROEZD_RESTRICTION record with its placement name from S_WHE, its start and end dates and its
 * note. It copies these into rows of a new passport dataset and forwards a clone of the parameters
 * with that dataset to ais7ReportBase.Execute.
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
    public class ais7ReportDrivewayRestriction : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get
            {
                return "ais7XtraReportDrivewayRestrictions";
            }
        }

        /// <summary>
        /// Выполнить печать
        /// </summary>
        /// <param name="rParams"></param>
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase _db = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // Unlike its siblings, this query has no order by, so rows reach the report in
            // whatever order the database returns them.
            System.Data.DataTable _rdr = _db.ExecSQLReader("select I_PROEZD_RESTRICTION_W_PROEZD_S_WHE.N_WHE as I_PROEZD_RESTRICTION_W_PROEZD_S_WHE_N_WHE,"
                + " I_PROEZD_RESTRICTION_19.DATE_START as I_PROEZD_RESTRICTION_19_DATE_START, I_PROEZD_RESTRICTION_19.DATE_END as I_PROEZD_RESTRICTION_19_DATE_END,"
                + " I_PROEZD_RESTRICTION_19.PRIM as I_PROEZD_RESTRICTION_19_PRIM from I_PROEZD_RESTRICTION I_PROEZD_RESTRICTION_19"
                + " left outer join S_WHE I_PROEZD_RESTRICTION_W_PROEZD_S_WHE on (I_PROEZD_RESTRICTION_W_PROEZD_S_WHE.C_WHE = I_PROEZD_RESTRICTION_19.W_PROEZD) "
                + "where I_PROEZD_RESTRICTION_19.C_ISSO = " + Convert.ToString(rParams.SingleIsso));

            //а это набор данных для припечатки
            ais7ReportDataSetPasport dataSetPasport = new ais7ReportDataSetPasport();
            foreach (System.Data.DataRow dr in _rdr.Rows)
            {
                //заполняем его данными из таблицы
                ais7ReportDataSetPasport.DrivewayRestrictionRow dr1 = dataSetPasport.DrivewayRestriction.NewDrivewayRestrictionRow();
                // When W_PROEZD matches no S_WHE row, the placement comes out empty, because
                // Convert.ToString turns DBNull into an empty string.
                dr1.Placement = System.Convert.ToString(dr["I_PROEZD_RESTRICTION_W_PROEZD_S_WHE_N_WHE"]);//Расположение
                // The string indexer copies the raw value, so a missing date stays DBNull in the
                // target column instead of needing a typed date. DateEnd on the next line works
                // the same way.
                dr1["DateBegin"] = dr["I_PROEZD_RESTRICTION_19_DATE_START"];//Дата начала
                dr1["DateEnd"] = dr["I_PROEZD_RESTRICTION_19_DATE_END"];//Дата окончания
                dr1.Extra = System.Convert.ToString(dr["I_PROEZD_RESTRICTION_19_PRIM"]); //Примечание 

                // наполняем отчет
                dataSetPasport.DrivewayRestriction.Rows.Add(dr1);
            }

            //прицепляем его к Ркпорт-данным
            return base.Execute(rParams.Clone(dataSetPasport));
        }
    }
}
