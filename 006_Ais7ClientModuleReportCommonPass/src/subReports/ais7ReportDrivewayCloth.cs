/*
 * Collects the driveway-cloth layers of one structure, rParams.SingleIsso, from I_PROEZD_TO. It
 * resolves the base, cloth, cover-material and insulation codes to names and attaches the N_WHE
 * name of each W_PROEZD. It then fills the DrivewayCloth table and passes a copy of the parameters
 * carrying it to base.Execute.
 */
using AisDatabaseCore;
using AisModuleCore;
using Ais7ReportCore;
using System;
using DevExpress.XtraReports.UI;
using System.Data;

namespace Ais7ClientModuleReportCommon.Passport.subReports
{
    public class ais7ReportDrivewayCloth : ais7ReportBase
    {
        #region Implementation of ais7ReportBase

        protected override string myReportTypeName => "ais7XtraReportDrivewayCloth";
        /// <summary>
        /// получение и подготовка данных, заполнение внутреннего ds...
        /// </summary>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase myDB = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // The I_PROEZD join matches on both W_PROEZD and C_ISSO, so it picks up only the
            // driveway of this structure. "order by 1,2" sorts by N_WHE and then by W_PROEZD.
            DataTable tabClothPerammetrs = myDB.ExecSQLReader("select N_WHE, I_PROEZD_TO_W_PROEZD_I_PROEZD.W_PROEZD as I_PROEZD_TO_W_PROEZD_I_PROEZD_W_PROEZD,I_PROEZD_TO_21.N_YCH_PROEZD as I_PROEZD_TO_21_N_YCH_PROEZD,I_PROEZD_TO_C_TYP_PHTON_S_TYP_PHTON.N_TYP_PHTON as I_PROEZD_TO_C_TYP_PHTON_S_TYP_PHTON_N_TYP_PHTON,I_PROEZD_TO_C_TYPOD_S_TYPOD.N_TYPOD as I_PROEZD_TO_C_TYPOD_S_TYPOD_N_TYPOD,I_PROEZD_TO_21.H_OD as I_PROEZD_TO_21_H_OD,I_PROEZD_TO_C_TYPPMP_S_MATIZD.N_MATIZD as I_PROEZD_TO_C_TYPPMP_S_MATIZD_N_MATIZD,I_PROEZD_TO_21.H_DOP as I_PROEZD_TO_21_H_DOP,I_PROEZD_TO_C_TYPIZOL_S_TYPIZOL.N_TYPIZOL as I_PROEZD_TO_C_TYPIZOL_S_TYPIZOL_N_TYPIZOL,I_PROEZD_TO_21.MATIZOL as I_PROEZD_TO_21_MATIZOL,I_PROEZD_TO_W_PROEZD_I_PROEZD.W_PROEZD as I_PROEZD_TO_C_ISSO_I_PROEZD_W_PROEZD from I_PROEZD_TO I_PROEZD_TO_21 left outer join s_whe on s_whe.c_whe = w_proezd left outer join I_PROEZD I_PROEZD_TO_W_PROEZD_I_PROEZD on (I_PROEZD_TO_W_PROEZD_I_PROEZD.W_PROEZD = I_PROEZD_TO_21.W_PROEZD and I_PROEZD_TO_W_PROEZD_I_PROEZD.C_ISSO = I_PROEZD_TO_21.C_ISSO)left outer join S_TYP_PHTON I_PROEZD_TO_C_TYP_PHTON_S_TYP_PHTON on (I_PROEZD_TO_C_TYP_PHTON_S_TYP_PHTON.C_TYP_PHTON = I_PROEZD_TO_21.C_TYP_PHTON)left outer join S_TYPOD I_PROEZD_TO_C_TYPOD_S_TYPOD on (I_PROEZD_TO_C_TYPOD_S_TYPOD.C_TYPOD = I_PROEZD_TO_21.C_TYPOD)left outer join S_MATIZD I_PROEZD_TO_C_TYPPMP_S_MATIZD on (I_PROEZD_TO_C_TYPPMP_S_MATIZD.C_MATIZD = I_PROEZD_TO_21.C_TYPPMP)left outer join S_TYPIZOL I_PROEZD_TO_C_TYPIZOL_S_TYPIZOL on (I_PROEZD_TO_C_TYPIZOL_S_TYPIZOL.C_TYPIZOL = I_PROEZD_TO_21.C_TYPIZOL)where I_PROEZD_TO_21.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + @" order by 1,2 ");
            ais7ReportDataSetPasport DSPasport = new ais7ReportDataSetPasport();
            foreach (DataRow tmpRow in tabClothPerammetrs.Rows)
            {
                ais7ReportDataSetPasport.DrivewayClothRow newRow = DSPasport.DrivewayCloth.NewDrivewayClothRow();
                // DataRow values are turned into text with ToString, which gives an empty string
                // for DBNull, so rows without a lookup match keep empty text fields.
                newRow.DC01Pos = tmpRow["N_WHE"].ToString();
                // Convert.ToInt16 requires N_YCH_PROEZD to be non-null and within the Int16 range;
                // otherwise it throws, and Execute ends before base.Execute is reached.
                newRow.DC02N = Convert.ToInt16(tmpRow["I_PROEZD_TO_21_N_YCH_PROEZD"]);
                newRow.DC03BaseType = tmpRow["I_PROEZD_TO_C_TYP_PHTON_S_TYP_PHTON_N_TYP_PHTON"].ToString();
                newRow.DC04ClothType = tmpRow["I_PROEZD_TO_C_TYPOD_S_TYPOD_N_TYPOD"].ToString();
                // The numeric values H_OD and H_DOP are assigned through the column indexer, so
                // DBNull is stored unchanged.
                newRow["DC05Width"] = tmpRow["I_PROEZD_TO_21_H_OD"];
                newRow.DC06CoverMat = tmpRow["I_PROEZD_TO_C_TYPPMP_S_MATIZD_N_MATIZD"].ToString();
                newRow["DC07ExtraWidth"] = tmpRow["I_PROEZD_TO_21_H_DOP"];
                newRow.DC08HydroType = tmpRow["I_PROEZD_TO_C_TYPIZOL_S_TYPIZOL_N_TYPIZOL"].ToString();
                newRow.DC09HydroMat = tmpRow["I_PROEZD_TO_21_MATIZOL"].ToString();
                // Each source row becomes exactly one table row; nothing is merged or skipped.
                DSPasport.DrivewayCloth.Rows.Add(newRow);
            }
            return base.Execute(rParams.Clone(DSPasport));
        }
        #endregion
    }
}
