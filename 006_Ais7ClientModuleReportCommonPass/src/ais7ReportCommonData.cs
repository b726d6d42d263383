/*
 * Builds the general-data page of a structure's passport. One query reads the i_ISSO row of
 * rParams.SingleIsso together with names from many directories and the organisations of types 2
 * and 6. It also fetches the preparation record chosen by issonprep, the start and end
 * coordinates, and the results of IssoSuperType and issolength. The first row is mapped into a
 * single CommonData row, and the base Execute builds the report. The built report's controls are
 * then edited: one caption for the Smartroad application type, and a reduced, renumbered table via
 * SetDataForLos when the structure type's group is LOS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using Ais7ReportCore;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;
using AisModuleCore;
using AisIssoCore;
using Ais7UI.ClientInterface;
using AisDatabaseCore;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportCommonData : ais7ReportBase
    {
        protected override string myReportTypeName { get { return "ais7XtraReportCommonData"; } }

        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase logic = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // The trailing Rows[0] requires the structure to exist; an empty result throws before
            // any dataset is made. The region is fetched two ways. One is s_region.n_obl through
            // s_ra, aliased V_ISSO_KRA_S_RA_NRA. The other is the scalar subquery S_RA_NRA, which
            // reads the S_RA name for the same KRA. The code further down picks one of the two.
            DataRow passport = logic.ExecSQLReader(string.Format(@"select V_ISSO_UPR_S_SORG.SNAM as V_ISSO_UPR_S_SORG_SNAM, 
                V_ISSO_C_TYPISSO_S_TYPISSO.N_TYPISSO as V_ISSO_C_TYPISSO_S_TYPISSO_N_TYPISSO, 
                V_ISSO_0.NAME_ISSO as V_ISSO_0_NAME_ISSO, 
                V_ISSO_0.VREM as V_ISSO_0_VREM, 
                s_region.n_obl as V_ISSO_KRA_S_RA_NRA, 
				(select S_RA.NRA from I_ISSO left outer join S_RA on S_RA.KRA = I_ISSO.KRA where C_ISSO = {0}) as S_RA_NRA,
                V_ISSO_C_DOR_S_DOR.N_DOR as V_ISSO_C_DOR_S_DOR_N_DOR, 
                V_ISSO_0.W_ISSO as V_ISSO_0_W_ISSO, 
				N_TYPCROSS, 
                V_ISSO_C_KAT_S_KAT.N_KAT as V_ISSO_C_KAT_S_KAT_N_KAT, 
                V_ISSO_0.NAME_NAS as V_ISSO_0_NAME_NAS, 
                V_ISSO_0.RAST as V_ISSO_0_RAST, 
                V_ISSO_C_ORGPRO_S_SORG.SNAM as V_ISSO_C_ORGPRO_S_SORG_SNAM, 
                V_ISSO_C_ORGSTR_S_SORG.SNAM as V_ISSO_C_ORGSTR_S_SORG_SNAM, 
                V_ISSO_0.GOD as V_ISSO_0_GOD, 
                V_ISSO_0.GOD_END as V_ISSO_0_GOD_END, 
                V_ISSO_OTC_EXP_S_OTC_EXP.N_OTC_EXP as V_ISSO_OTC_EXP_S_OTC_EXP_N_OTC_EXP,
                V_ISSO_0.DOP_INF as V_ISSO_0_DOP_INF, s_typprep.n_typprep, nameprep, 
                ss2.snam AS c_org_2,
    			ss6.snam AS c_org_6,
				
				IssoSuperType(V_ISSO_0.c_isso) as SuperType, 
                 P1_LATITUDE, P1_LONGITUDE, P2_LATITUDE, P2_LONGITUDE, issolength(V_ISSO_0.c_isso) AS LEN ,
                V_ISSO_S_TYPISSO.C_GR_CONSTR 
                from  i_ISSO V_ISSO_0  
				LEFT JOIN s_ra ON s_ra.kra = V_ISSO_0.kra
     			LEFT JOIN s_region ON s_ra.c_obl = s_region.c_obl
                left outer join S_SORG V_ISSO_UPR_S_SORG on (V_ISSO_UPR_S_SORG.KOR = V_ISSO_0.UPR)  
				LEFT JOIN i_prep ON i_prep.c_isso = V_ISSO_0.c_isso AND i_prep.n_prep = issonprep(V_ISSO_0.c_isso)
				LEFT JOIN s_typprep ON s_typprep.c_typprep = i_prep.c_typprep
                left outer join S_TYPISSO V_ISSO_C_TYPISSO_S_TYPISSO on (V_ISSO_C_TYPISSO_S_TYPISSO.C_TYPISSO = V_ISSO_0.C_TYPISSO) 
				LEFT JOIN i_sorg sorg_2 ON sorg_2.c_isso = V_ISSO_0.c_isso AND sorg_2.c_typ_org = 2 AND (sorg_2.god_end IS NULL OR sorg_2.god_end >= now()::date) AND sorg_2.n = (( SELECT max(s2.n) AS expr1
			        FROM i_sorg s2
				    WHERE s2.c_typ_org = 2 AND s2.c_isso = V_ISSO_0.c_isso))
     			LEFT JOIN i_sorg sorg_6 ON sorg_6.c_isso = V_ISSO_0.c_isso AND sorg_6.c_typ_org = 6 AND (sorg_6.god_end IS NULL OR sorg_6.god_end >= now()::date) AND sorg_6.n = (( SELECT max(s6.n) AS expr1
           			FROM i_sorg s6
          			WHERE s6.c_typ_org = 6 AND s6.c_isso = V_ISSO_0.c_isso))
     			LEFT JOIN s_sorg ss2 ON ss2.kor = sorg_2.c_org
     			LEFT JOIN s_sorg ss6 ON ss6.kor = sorg_6.c_org

                left outer join S_DOR V_ISSO_C_DOR_S_DOR on (V_ISSO_C_DOR_S_DOR.C_DOR = V_ISSO_0.C_DOR) 
                left outer join S_KAT V_ISSO_C_KAT_S_KAT on (V_ISSO_C_KAT_S_KAT.C_KAT = V_ISSO_0.C_KAT)
                left outer join S_SORG V_ISSO_C_ORGPRO_S_SORG on (V_ISSO_C_ORGPRO_S_SORG.KOR = V_ISSO_0.C_ORGPRO)  
                left outer join S_SORG V_ISSO_C_ORGSTR_S_SORG on (V_ISSO_C_ORGSTR_S_SORG.KOR = V_ISSO_0.C_ORGSTR)
                left outer join S_OTC_EXP V_ISSO_OTC_EXP_S_OTC_EXP on (V_ISSO_OTC_EXP_S_OTC_EXP.C_OTC_EXP = V_ISSO_0.OTC_EXP) 
				left outer join S_TYPCROSS V_ISSO_S_TYPCROSS on (V_ISSO_S_TYPCROSS.C_TYPCROSS = V_ISSO_0.C_TYPCROSS)
                left outer join S_TYPISSO V_ISSO_S_TYPISSO on (V_ISSO_S_TYPISSO.C_TYPISSO = V_ISSO_0.C_TYPISSO)
                where V_ISSO_0.C_ISSO  = {0}", Convert.ToString(rParams.SingleIsso))).Rows[0];

            ais7ReportDataSetPasport dataSet = new ais7ReportDataSetPasport();

            ais7ReportDataSetPasport.CommonDataRow newRow = dataSet.CommonData.NewCommonDataRow();
            newRow.Direct = Convert.ToString(passport["V_ISSO_UPR_S_SORG_SNAM"]);
            // The keys "superType", "C_ORG_2" and "Len" differ in case from the query's aliases.
            // DataRow column lookup falls back to a case-insensitive match, which is what lets
            // these reads find their columns.
            newRow.SuperType = Convert.ToString(passport["superType"]);
            newRow.IssoType = Convert.ToString(passport["V_ISSO_C_TYPISSO_S_TYPISSO_N_TYPISSO"]);
            newRow.ExtraId = Convert.ToString(passport["V_ISSO_0_NAME_ISSO"]);
            // Convert.ToBoolean throws on DBNull, so VREM must be set. True becomes "есть" and
            // false becomes "нет".
            newRow.Temporary = Convert.ToBoolean(passport["V_ISSO_0_VREM"]) ? "есть" : "нет"; 
            // For Smartroad the region shows the S_RA name from the subquery; for any other
            // application type it shows the s_region name. The matching caption change is made
            // after the report is built.
            if(aisAppCoordinator.Instance.AppType == aisApplicationType.Smartroad)
                newRow.Region = Convert.ToString(passport["S_RA_NRA"]);
            else
                newRow.Region = Convert.ToString(passport["V_ISSO_KRA_S_RA_NRA"]);
            newRow.RoadName = Convert.ToString(passport["V_ISSO_C_DOR_S_DOR_N_DOR"]);
            // W_ISSO is converted to int and formatted by ais7IssoLocation. A DBNull gets the
            // placeholder "[нет данных]", as do the crossing type and the organisations below.
            newRow.Place = (passport["V_ISSO_0_W_ISSO"] != DBNull.Value) ? new ais7IssoLocation(Convert.ToInt32(passport["V_ISSO_0_W_ISSO"])).ToString() : "[нет данных]";
            newRow.CrossType = (passport["N_TYPCROSS"] != DBNull.Value) ? Convert.ToString(passport["N_TYPCROSS"]) : "[нет данных]";
            newRow.Category = Convert.ToString(passport["V_ISSO_C_KAT_S_KAT_N_KAT"]);
            newRow.Nearest = Convert.ToString(passport["V_ISSO_0_NAME_NAS"]);
            // Distance, the two years and the preparation fields are set through the indexer, so
            // DBNull stays DBNull. Unlike Place, these fields get no placeholder.
            newRow["NearestDist"] = passport["V_ISSO_0_RAST"];
            newRow.ProjectOrg = passport["V_ISSO_C_ORGPRO_S_SORG_SNAM"] != DBNull.Value ? Convert.ToString(passport["V_ISSO_C_ORGPRO_S_SORG_SNAM"]) : "[нет данных]";
            newRow.BuildOrg = passport["V_ISSO_C_ORGSTR_S_SORG_SNAM"] != DBNull.Value ? Convert.ToString(passport["V_ISSO_C_ORGSTR_S_SORG_SNAM"]) : "[нет данных]";
            newRow["YearBegin"] = passport["V_ISSO_0_GOD"];
            newRow["YearEnd"] = passport["V_ISSO_0_GOD_END"];

            // The i_prep join matches only the record whose n_prep equals issonprep for this
            // structure, so at most that one record supplies the type and name.
            newRow["PrepType"] = passport["n_typprep"];
            newRow["PrepName"] = passport["nameprep"];

            // sorg_2 matches only the type-2 i_sorg row with the highest n, and only if that row
            // has no god_end or one not before today. For example, with rows n=1 (open) and n=3
            // (already ended), the join finds nothing rather than falling back to n=1, and OperOrg
            // shows the placeholder. ExamOrg follows the same rule for type 6.
            newRow.OperOrg = passport["C_ORG_2"] != DBNull.Value ? passport["C_ORG_2"].ToString() : "[нет данных]";
            newRow.ExamOrg = passport["C_ORG_6"] != DBNull.Value ? passport["C_ORG_6"].ToString() : "[нет данных]";
            // DBNull.ToString() gives an empty string, so a missing DOP_INF leaves Extra blank.
            newRow.Extra = passport["V_ISSO_0_DOP_INF"].ToString();

            // Each coordinate is formatted by RepositoryItemGeo.GetText only when present. A
            // missing coordinate becomes an empty string, not the "[нет данных]" placeholder.
            newRow.StartLat = passport["P1_LATITUDE"] != DBNull.Value ? RepositoryItemGeo.GetText(Convert.ToDouble(passport["P1_LATITUDE"])) : "";
            newRow.StartLong = passport["P1_LONGITUDE"] != DBNull.Value ? RepositoryItemGeo.GetText(Convert.ToDouble(passport["P1_LONGITUDE"])) : "";
            newRow.EndLat = passport["P2_LATITUDE"] != DBNull.Value ? RepositoryItemGeo.GetText(Convert.ToDouble(passport["P2_LATITUDE"])) : "";
            newRow.EndLong = passport["P2_LONGITUDE"] != DBNull.Value ? RepositoryItemGeo.GetText(Convert.ToDouble(passport["P2_LONGITUDE"])) : "";
            // LEN is the value of issolength for the structure, handed to RealValue from the base
            // class.
            newRow.Length = RealValue(passport["Len"]);
            dataSet.CommonData.AddCommonDataRow(newRow);

            // The report must exist before the Smartroad and LOS adjustments below, because they
            // edit its controls directly.
            var result = base.Execute(rParams.Clone(dataSet));
            if (aisAppCoordinator.Instance.AppType == aisApplicationType.Smartroad)
            {
                (result as ais7XtraReportCommonData).xrTableCell17.Text = "Район расположения";
            }

            // C_GR_CONSTR is the group from S_TYPISSO for the structure's type. A DBNull leaves
            // sType null and the layout unchanged.
            var sType = passport["C_GR_CONSTR"] != DBNull.Value ? (int?)Convert.ToInt32(passport["C_GR_CONSTR"]) : null;
            // Both adjustments can apply to the same report: a Smartroad structure in the LOS
            // group gets the caption change first and then the LOS layout.
            if (sType.HasValue && sType.Value == (int)ais7IssoSuperType.LOS) result = SetDataForLos(result as ais7XtraReportCommonData);

            return result;
        }

        /// <summary>
        /// Reworks an already built report for LOS structures. It rewrites three captions, removes
        /// six rows from xrTable1, then writes the numbers 8. to 20. into thirteen item cells. The
        /// same report object is edited and returned.
        /// </summary>
        protected XtraReport SetDataForLos(ais7XtraReportCommonData report)
        {
            report.xrTableCell14.Text = "Признак временности";
            report.xrTableCell62.Text = "Точка объекта, широта";
            report.xrTableCell65.Text = "Точка объекта, долгота";
            // Rows are removed by object reference, so each Remove targets a specific row
            // regardless of the positions left by earlier removals.
            report.xrTable1.Rows.Remove(report.xrTableRow17);
            report.xrTable1.Rows.Remove(report.xrTableRow18);
            report.xrTable1.Rows.Remove(report.xrTableRow23);
            report.xrTable1.Rows.Remove(report.xrTableRow24);
            report.xrTable1.Rows.Remove(report.xrTableRow26);
            report.xrTable1.Rows.Remove(report.xrTableRow16);

            report.xrTableCell22.Text = "8.";
            report.xrTableCell77.Text = "9.";
            report.xrTableCell25.Text = "10.";
            report.xrTableCell28.Text = "11.";
            report.xrTableCell31.Text = "12.";
            report.xrTableCell34.Text = "13.";
            report.xrTableCell37.Text = "14.";
            report.xrTableCell55.Text = "15.";
            report.xrTableCell58.Text = "16.";
            report.xrTableCell40.Text = "17.";
            report.xrTableCell43.Text = "18.";
            report.xrTableCell61.Text = "19.";
            report.xrTableCell64.Text = "20.";

            return report;
        }

    }
}
