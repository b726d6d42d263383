/*
 * Builds the data for the DefectJoint report of one structure: Execute reads the rows of I_D_SH
 * whose C_ISSO equals rParams.SingleIsso. It copies each one into a DefectJoint row of a new
 * ais7ReportDataSetPasport. It then passes a clone of the parameters carrying that dataset to
 * ais7ReportBase.Execute and returns the XtraReport it gives back.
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
    public class ais7ReportDefectJoint : ais7ReportBase
    {
        /// <summary>
        /// Report type name that this subclass supplies by overriding the base-class property; each
        /// sibling report in this namespace returns its own name here.
        /// </summary>
        protected override string myReportTypeName
        {
            get
            {
                return "ais7XtraReportDefectJoint";
            }
        }

        /// <summary>
        /// Выполнить печать
        /// </summary>
        /// <param name="rParams"></param>
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase _db = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // The left outer join keeps rows whose C_TYPSH has no match in S_TYPSH, which then
            // print an empty type name. Order by 1 sorts by the first selected column,
            // I_D_SH_33.N.
            System.Data.DataTable _rdr = _db.ExecSQLReader(string.Format("select I_D_SH_33.N as I_D_SH_33_N,I_D_SH_C_TYPSH_S_TYPSH.N_TYPSH as I_D_SH_C_TYPSH_S_TYPSH_N_TYPSH,I_D_SH_33.W_SH as I_D_SH_33_W_SH, I_D_SH_33.PRIM as I_D_SH_33_PRIM,I_D_SH_33.C_ISSO as I_D_SH_33_C_ISSO from I_D_SH I_D_SH_33 left outer join S_TYPSH I_D_SH_C_TYPSH_S_TYPSH on (I_D_SH_C_TYPSH_S_TYPSH.C_TYPSH = I_D_SH_33.C_TYPSH)"
                                                          + "where I_D_SH_33.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + " order by 1 "));

            //а это набор данных для припечатки
            ais7ReportDataSetPasport dataSetPasport = new ais7ReportDataSetPasport();
            foreach (System.Data.DataRow dr in _rdr.Rows)
            {
                //заполняем его данными из таблицы
                ais7ReportDataSetPasport.DefectJointRow dr1 = dataSetPasport.DefectJoint.NewDefectJointRow();
                // Convert.ToInt16 throws if N is NULL, since DBNull cannot be converted to a
                // number. It also throws if N lies outside the range of short.
                dr1.DefN = System.Convert.ToInt16(dr["I_D_SH_33_N"]); //Неровность на стыке
                dr1.DefConstrType = System.Convert.ToString(dr["I_D_SH_C_TYPSH_S_TYPSH_N_TYPSH"]);// "Тип конструкции"
                dr1.DefPos = System.Convert.ToString(dr["I_D_SH_33_W_SH"]); //Расположение повреждения на проезжей части
                dr1.DefExtra = System.Convert.ToString(dr["I_D_SH_33_PRIM"]);// "Примечания"

                // наполняем отчет
                dataSetPasport.DefectJoint.Rows.Add(dr1);
            }

            //прицепляем его к Ркпорт-данным
            return base.Execute(rParams.Clone(dataSetPasport));
        }
    }
}
