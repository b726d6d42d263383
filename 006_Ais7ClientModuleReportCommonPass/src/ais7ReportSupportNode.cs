/*
 * Copies the support-node records of one structure, rParams.SingleIsso, into the SupportNode
 * table, replacing the type, construction and project codes with their lookup names. A copy of the
 * parameters carrying the data set is then passed to base.Execute.
 */
using AisDatabaseCore;
using AisModuleCore;
using Ais7ReportCore;
using System;
using DevExpress.XtraReports.UI;
using System.Data;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportSupportNode : ais7ReportBase
    {
        #region Implementation of ais7ReportBase

        protected override string myReportTypeName => "ais7XtraReportSupportNode";

        /// <summary>
        /// получение и подготовка данных, заполнение внутреннего ds...
        /// </summary>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            ais7ReportDataSetPasport DSPasport = new ais7ReportDataSetPasport();
            IaisDatabase myDB = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Rows are sorted by N_PS and then by N, so nodes with the same N_PS sit together in
            // ascending N.
            DataTable tabSupportNode = myDB.ExecSQLReader("select I_OP_CH_31.N_PS as I_OP_CH_31_N_PS,I_OP_CH_31.N as I_OP_CH_31_N,I_OP_CH_C_TYPOPCH_S_TYPOPCH.N_TYPOPCH as I_OP_CH_C_TYPOPCH_S_TYPOPCH_N_TYPOPCH,I_OP_CH_31.W_OPCH as I_OP_CH_31_W_OPCH,I_OP_CH_31.K_OPCH as I_OP_CH_31_K_OPCH,I_OP_CH_C_CONSTOPCH_S_CONSTOPCH.N_CONSTOPCH as I_OP_CH_C_CONSTOPCH_S_CONSTOPCH_N_CONSTOPCH,I_OP_CH_C_TYPPRO_S_TYPPRO.I_TYPPRO as I_OP_CH_C_TYPPRO_S_TYPPRO_I_TYPPRO,I_OP_CH_31.MARKA as I_OP_CH_31_MARKA,I_OP_CH_31.PRIM as I_OP_CH_31_PRIM from I_OP_CH I_OP_CH_31 left outer join S_TYPOPCH I_OP_CH_C_TYPOPCH_S_TYPOPCH on (I_OP_CH_C_TYPOPCH_S_TYPOPCH.C_TYPOPCH = I_OP_CH_31.C_TYPOPCH)left outer join S_CONSTOPCH I_OP_CH_C_CONSTOPCH_S_CONSTOPCH on (I_OP_CH_C_CONSTOPCH_S_CONSTOPCH.C_CONSTOPCH = I_OP_CH_31.C_CONSTOPCH)left outer join S_TYPPRO I_OP_CH_C_TYPPRO_S_TYPPRO on (I_OP_CH_C_TYPPRO_S_TYPPRO.C_TYPPRO = I_OP_CH_31.C_TYPPRO)where I_OP_CH_31.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + @" order by 1,2 ");
            foreach (DataRow tmpRow in tabSupportNode.Rows)
            {
                ais7ReportDataSetPasport.SupportNodeRow row = DSPasport.SupportNode.NewSupportNodeRow();
                // Unlike the other passport tables, the row number here is the stored N_PS value,
                // so several rows may share one number. Convert.ToInt16 throws on DBNull and on
                // values outside the Int16 range.
                row.N = Convert.ToInt16(tmpRow["I_OP_CH_31_N_PS"]);
                row.SnNodeType = Convert.ToString(tmpRow["I_OP_CH_C_TYPOPCH_S_TYPOPCH_N_TYPOPCH"]);
                row.SnNodePos = Convert.ToString(tmpRow["I_OP_CH_31_W_OPCH"]);
                // The count is assigned through the column indexer so a DBNull value is stored
                // unchanged, while the text fields become empty strings through Convert.ToString.
                row["SnNodeTypeCnt"] = tmpRow["I_OP_CH_31_K_OPCH"];
                row.SnSuppConstr = Convert.ToString(tmpRow["I_OP_CH_C_CONSTOPCH_S_CONSTOPCH_N_CONSTOPCH"]);
                row.SnTypeProj = Convert.ToString(tmpRow["I_OP_CH_C_TYPPRO_S_TYPPRO_I_TYPPRO"]);
                row.SnSuppMark = Convert.ToString(tmpRow["I_OP_CH_31_MARKA"]);
                row.SnExtra = Convert.ToString(tmpRow["I_OP_CH_31_PRIM"]);
                DSPasport.SupportNode.Rows.Add(row);
            }

            return base.Execute(rParams.Clone(DSPasport));
        }
        #endregion
    }
}
