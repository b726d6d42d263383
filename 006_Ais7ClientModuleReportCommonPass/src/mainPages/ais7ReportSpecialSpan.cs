/*
 * Specializes ais7ReportBPSpan for special spans by overriding three of its members. sql supplies
 * the span rows, fillExtra copies the I_MP_SM walkway and insulation columns into each BPSpanRow,
 * and finish stores the ais7XtraReportSpecialSpan layout in rParams.
 */
using System.Data;
using Ais7ReportCore;

namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
    public class ais7ReportSpecialSpan : ais7ReportBPSpan
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportSpecialSpan"; }
        }

        /// <summary>
        /// Each I_PS span is left-joined to its I_MP_SM record on both C_ISSO and N_PS, so a span
        /// without one still appears with those columns DBNull. Rows come ordered by span number.
        /// The structure code goes into the {0} placeholder, which must be filled before the text
        /// is run.
        /// </summary>
        protected override string sql
        {
            get
            {
                return
                    "select I_PS_24.N_PL as I_PS_24_N_PL,I_PS_C_SISTPS_S_SISTPS.N_SISTPS as I_PS_C_SISTPS_S_SISTPS_N_SISTPS," +
                    "I_PS_C_TYPPS_S_TYPPS.N_TYPPS as I_PS_C_TYPPS_S_TYPPS_N_TYPPS," +
                    "I_PS_C_MPSBM_S_MATIZD.N_MATIZD as I_PS_C_MPSBM_S_MATIZD_N_MATIZD," +
                    "I_PS_C_TYPPRCH_S_TYPPRCH.N_TYPPRCH as I_PS_C_TYPPRCH_S_TYPPRCH_N_TYPPRCH," +
                    "I_PS_C_TYPEZD_S_TYPEZD.N_TYPEZD as I_PS_C_TYPEZD_S_TYPEZD_N_TYPEZD," +
                    "I_PS_C_TYPPRO_S_TYPPRO.I_TYPPRO as I_PS_C_TYPPRO_S_TYPPRO_I_TYPPRO," +
                    "I_PS_C_RNNM_S_RNNM.N_RNNM as I_PS_C_RNNM_S_RNNM_N_RNNM,I_PS_24.GOD_P as I_PS_24_GOD_P,I_PS_24.GOD_Y as I_PS_24_GOD_Y," +
                    "I_PS_24.LSXEMA_PS as I_PS_24_LSXEMA_PS,I_PS_24.L_PS as I_PS_24_L_PS,I_PS_24.B_PS as I_PS_24_B_PS," +
                    "I_PS_C_POKPS_S_POKPS.N_POKPS as I_PS_C_POKPS_S_POKPS_N_POKPS,I_PS_C_SOEDMM_S_SOEDMM.N_SOEDMM as I_PS_C_SOEDMM_S_SOEDMM_N_SOEDMM," +
                    "I_PS_24.K_GBAL as I_PS_24_K_GBAL,I_PS_24.H_GB1 as I_PS_24_H_GB1,I_PS_24.PRIM as I_PS_24_PRIM,I_PS_24.C_ISSO as I_PS_24_C_ISSO," +
                    "I_PS_24.N_PS as I_PS_N_PS," +
                    "I_MP_SM_30.B_MP as I_MP_SM_30_B_MP,I_MP_SM_MATIZOL_S_MATIZD.N_MATIZD as I_MP_SM_MATIZOL_S_MATIZD_N_MATIZD," +
                    "I_MP_SM_C_TYPIZOL_S_TYPIZOL.N_TYPIZOL as I_MP_SM_C_TYPIZOL_S_TYPIZOL_N_TYPIZOL,I_MP_SM_30.N_ZG as I_MP_SM_30_N_ZG," +
                    "I_MP_SM_30.PRIM as I_MP_SM_30_PRIM " +
                    "from I_PS I_PS_24 left outer join I_MP_SM I_MP_SM_30 on (I_MP_SM_30.C_ISSO=I_PS_24.C_ISSO and I_MP_SM_30.N_PS=I_PS_24.N_PS)" 
                    + "left outer join S_SISTPS I_PS_C_SISTPS_S_SISTPS on (I_PS_C_SISTPS_S_SISTPS.C_SISTPS = I_PS_24.C_SISTPS)"
                    + "left outer join S_TYPPS I_PS_C_TYPPS_S_TYPPS on (I_PS_C_TYPPS_S_TYPPS.C_TYPPS = I_PS_24.C_TYPPS)"
                    + "left outer join S_MATIZD I_PS_C_MPSBM_S_MATIZD on (I_PS_C_MPSBM_S_MATIZD.C_MATIZD = I_PS_24.C_MPSBM)"
                    + "left outer join S_TYPPRCH I_PS_C_TYPPRCH_S_TYPPRCH on (I_PS_C_TYPPRCH_S_TYPPRCH.C_TYPPRCH = I_PS_24.C_TYPPRCH)"
                    + "left outer join S_TYPEZD I_PS_C_TYPEZD_S_TYPEZD on (I_PS_C_TYPEZD_S_TYPEZD.C_TYPEZD = I_PS_24.C_TYPEZD)"
                    + "left outer join S_TYPPRO I_PS_C_TYPPRO_S_TYPPRO on (I_PS_C_TYPPRO_S_TYPPRO.C_TYPPRO = I_PS_24.C_TYPPRO)"
                    + "left outer join S_RNNM I_PS_C_RNNM_S_RNNM on (I_PS_C_RNNM_S_RNNM.C_RNNM = I_PS_24.C_RNNM)"
                    + "left outer join S_POKPS I_PS_C_POKPS_S_POKPS on (I_PS_C_POKPS_S_POKPS.C_POKPS = I_PS_24.C_POKPS)"
                    + "left outer join S_SOEDMM I_PS_C_SOEDMM_S_SOEDMM on (I_PS_C_SOEDMM_S_SOEDMM.C_SOEDMM = I_PS_24.C_SOEDMM)"
                    + "left outer join S_MATIZD I_MP_SM_MATIZOL_S_MATIZD on (I_MP_SM_MATIZOL_S_MATIZD.C_MATIZD = I_MP_SM_30.MATIZOL)"
                    + "left outer join S_TYPIZOL I_MP_SM_C_TYPIZOL_S_TYPIZOL on (I_MP_SM_C_TYPIZOL_S_TYPIZOL.C_TYPIZOL = I_MP_SM_30.C_TYPIZOL)"
                    + "where I_PS_24.C_ISSO = {0} order by I_PS_N_PS ";
            }
        }

        /// <summary>
        /// Receives the new span row and the query row it came from; only the I_MP_SM columns are
        /// added here.
        /// </summary>
        protected override void fillExtra(ais7ReportDataSetPasport.BPSpanRow newRow, DataRow Row)
        {
            // Walk width goes through the indexer, so a DBNull from a span with no I_MP_SM record
            // is kept as DBNull.
            newRow["PS19WalkWidth"] = Row["I_MP_SM_30_B_MP"];

            // Convert.ToString returns an empty string for DBNull, so missing insulation names
            // become empty text.
            newRow.PS25HydroType = System.Convert.ToString(Row["I_MP_SM_C_TYPIZOL_S_TYPIZOL_N_TYPIZOL"]);

            newRow.PS26HydroMat = System.Convert.ToString(Row["I_MP_SM_MATIZOL_S_MATIZD_N_MATIZD"]);

            // Three-way value: DBNull gives an empty string; otherwise Convert.ToBoolean decides,
            // so 1 gives "есть" and 0 gives "нет".
            newRow.PS27HasSafe = Row["I_MP_SM_30_N_ZG"] == System.DBNull.Value ? "" : (System.Convert.ToBoolean(Row["I_MP_SM_30_N_ZG"]) ? "есть" : "нет");

            newRow.PS28Extra = System.Convert.ToString(Row["I_MP_SM_30_PRIM"]);
        }

        /// <summary>
        /// Builds the layout with the structure-code header and stores it under XtraReportIsso in
        /// rParams.
        /// </summary>
        protected override void finish(ais7ReportParams rParams)
        {
            ais7XtraReportSpecialSpan xtraReportSpecialSpan = new ais7XtraReportSpecialSpan();
            xtraReportSpecialSpan.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();

            rParams[ais7ReportExParam.XtraReportIsso] = xtraReportSpecialSpan;
        }
    }
}
