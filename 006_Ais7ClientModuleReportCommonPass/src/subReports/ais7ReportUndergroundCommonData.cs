/*
 * Builds the general-data section of an underground structure's passport. One query on v_ISSO,
 * left-joined to organization, type, road, category and operating-condition lookups, gives a
 * single row that is mapped field by field into one UndergroundCommon row. Text fields use
 * Convert.ToString, so nulls become empty text, while the design and building organizations and
 * the location fall back to a fixed placeholder. Years, distance, coordinates and length are
 * copied raw through the column indexer so nulls survive. The filled dataset goes to the base
 * report in a clone of rParams.
 */
namespace Ais7ClientModuleReportCommon.Passport.subReports
{
    using Ais7ReportCore;
    using AisDatabaseCore;
    using AisIssoCore;
    using AisModuleCore;
    using DevExpress.XtraReports.UI;
    using System;

    public class ais7ReportUndergroundCommonData : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get
            {
                return "ais7XtraReportUndergroundCommonData";
            }
        }

        public override XtraReport Execute(ais7ReportParams rParams)
        {
            var aisDatabase = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // S_SORG is joined three times under different aliases, for the managing, design and
            // building organizations. The region comes from N_obl under the alias
            // V_ISSO_KRA_S_RA_NRA. Rows[0] requires the structure to exist.
            var dataRow = aisDatabase.ExecSQLReader(
                "select V_ISSO_UPR_S_SORG.SNAM as V_ISSO_UPR_S_SORG_SNAM, V_ISSO_C_TYPISSO_S_TYPISSO.N_TYPISSO as V_ISSO_C_TYPISSO_S_TYPISSO_N_TYPISSO, V_ISSO_0.NAME_ISSO as V_ISSO_0_NAME_ISSO, V_ISSO_0.VREM as V_ISSO_0_VREM, V_ISSO_0.N_obl as V_ISSO_KRA_S_RA_NRA, V_ISSO_C_DOR_S_DOR.N_DOR as V_ISSO_C_DOR_S_DOR_N_DOR, V_ISSO_0.W_ISSO as V_ISSO_0_W_ISSO, V_ISSO_C_KAT_S_KAT.N_KAT as V_ISSO_C_KAT_S_KAT_N_KAT, V_ISSO_0.NAME_NAS as V_ISSO_0_NAME_NAS, V_ISSO_0.RAST as V_ISSO_0_RAST, V_ISSO_C_ORGPRO_S_SORG.SNAM as V_ISSO_C_ORGPRO_S_SORG_SNAM, " +
                    " V_ISSO_C_ORGSTR_S_SORG.SNAM as V_ISSO_C_ORGSTR_S_SORG_SNAM, " +
                    " V_ISSO_0.GOD as V_ISSO_0_GOD, V_ISSO_0.GOD_END as V_ISSO_0_GOD_END, V_ISSO_OTC_EXP_S_OTC_EXP.N_OTC_EXP as V_ISSO_OTC_EXP_S_OTC_EXP_N_OTC_EXP, V_ISSO_0.DOP_INF as V_ISSO_0_DOP_INF, " +
                    "V_ISSO_0.P1_LATITUDE as V_ISSO_0_P1_LATITUDE, V_ISSO_0.P1_LONGITUDE as V_ISSO_0_P1_LONGITUDE, V_ISSO_0.P2_LATITUDE as V_ISSO_0_P2_LATITUDE, V_ISSO_0.P2_LONGITUDE as V_ISSO_0_P2_LONGITUDE, V_ISSO_0.LEN as V_ISSO_0_LEN " +
                "from " +
                    " v_ISSO V_ISSO_0 " +
                    " left outer join S_SORG V_ISSO_UPR_S_SORG on (V_ISSO_UPR_S_SORG.KOR = V_ISSO_0.UPR) " +
                    " left outer join S_TYPISSO V_ISSO_C_TYPISSO_S_TYPISSO on (V_ISSO_C_TYPISSO_S_TYPISSO.C_TYPISSO = V_ISSO_0.C_TYPISSO)" +
                    " left outer join S_DOR V_ISSO_C_DOR_S_DOR on (V_ISSO_C_DOR_S_DOR.C_DOR = V_ISSO_0.C_DOR)       left outer join S_KAT V_ISSO_C_KAT_S_KAT on (V_ISSO_C_KAT_S_KAT.C_KAT = V_ISSO_0.C_KAT)     left outer join S_SORG V_ISSO_C_ORGPRO_S_SORG on (V_ISSO_C_ORGPRO_S_SORG.KOR = V_ISSO_0.C_ORGPRO)       left outer join S_SORG V_ISSO_C_ORGSTR_S_SORG on (V_ISSO_C_ORGSTR_S_SORG.KOR = V_ISSO_0.C_ORGSTR)     left outer join S_OTC_EXP V_ISSO_OTC_EXP_S_OTC_EXP on (V_ISSO_OTC_EXP_S_OTC_EXP.C_OTC_EXP = V_ISSO_0.OTC_EXP)" +
                "     where V_ISSO_0.C_ISSO = " + Convert.ToString(rParams.SingleIsso)).Rows[0];
            var ds_ReportData = new ais7ReportDataSetPasport();
            var undergroundCommonRow = ds_ReportData.UndergroundCommon.NewUndergroundCommonRow();
            undergroundCommonRow.UC1Direct = Convert.ToString(dataRow["V_ISSO_UPR_S_SORG_SNAM"]);
            undergroundCommonRow.UC2IssoType = Convert.ToString(dataRow["V_ISSO_C_TYPISSO_S_TYPISSO_N_TYPISSO"]);
            undergroundCommonRow.UC3ExtraID = Convert.ToString(dataRow["V_ISSO_0_NAME_ISSO"]);
            // A true VREM gives есть and a false one gives нет; a null value cannot be converted
            // and throws.
            undergroundCommonRow.UC4IsTemporary = Convert.ToBoolean(dataRow["V_ISSO_0_VREM"]) ? "есть" : "нет";
            undergroundCommonRow.UC5Region = Convert.ToString(dataRow["V_ISSO_KRA_S_RA_NRA"]);
            undergroundCommonRow.UC6RoadName = Convert.ToString(dataRow["V_ISSO_C_DOR_S_DOR_N_DOR"]);
            // When present, the integer location code is turned into text by ais7IssoLocation;
            // otherwise the placeholder is used.
            undergroundCommonRow.UC7Place = dataRow["V_ISSO_0_W_ISSO"] != DBNull.Value ? new ais7IssoLocation(Convert.ToInt32(dataRow["V_ISSO_0_W_ISSO"])).ToString() : "[нет данных]";
            undergroundCommonRow.UC8RoadCat = Convert.ToString(dataRow["V_ISSO_C_KAT_S_KAT_N_KAT"]);
            undergroundCommonRow.UC9NearestTown = Convert.ToString(dataRow["V_ISSO_0_NAME_NAS"]);
            // The distance keeps its raw value, so a null is stored as is.
            undergroundCommonRow["UC10NearestDist"] = dataRow["V_ISSO_0_RAST"];
            // Unlike the earlier text fields, a missing organization shows the placeholder instead
            // of empty text.
            undergroundCommonRow.UC11ProjOrg = dataRow["V_ISSO_C_ORGPRO_S_SORG_SNAM"] != DBNull.Value ? Convert.ToString(dataRow["V_ISSO_C_ORGPRO_S_SORG_SNAM"]) : "[нет данных]";
            undergroundCommonRow.UC12BuildOrg = dataRow["V_ISSO_C_ORGSTR_S_SORG_SNAM"] != DBNull.Value ? Convert.ToString(dataRow["V_ISSO_C_ORGSTR_S_SORG_SNAM"]) : "[нет данных]";
            undergroundCommonRow["UC13YearEnter"] = dataRow["V_ISSO_0_GOD"];
            undergroundCommonRow["UC14YearExit"] = dataRow["V_ISSO_0_GOD_END"];

            // The start and end coordinates and the length are copied raw, nulls included.
            undergroundCommonRow["UCBeginLat"] = dataRow["V_ISSO_0_P1_LATITUDE"];
            undergroundCommonRow["UCBeginLong"] = dataRow["V_ISSO_0_P1_LONGITUDE"];
            undergroundCommonRow["UCEndLat"] = dataRow["V_ISSO_0_P2_LATITUDE"];
            undergroundCommonRow["UCEndLong"] = dataRow["V_ISSO_0_P2_LONGITUDE"];
            undergroundCommonRow["UCLength"] = dataRow["V_ISSO_0_LEN"];

            // The extra information uses ToString, so a null becomes empty text.
            undergroundCommonRow.UC15Extra = dataRow["V_ISSO_0_DOP_INF"].ToString();
            ds_ReportData.UndergroundCommon.AddUndergroundCommonRow(undergroundCommonRow);
            return base.Execute(rParams.Clone(ds_ReportData));
        }
    }
}
