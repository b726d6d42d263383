/*
 * Builds the support table of a passport report for one structure. It reads every I_SXOD_OPORA row
 * whose C_ISSO equals rParams.SingleIsso, and left outer joins replace each coded field with its
 * lookup-table name. Rows whose values differ only in the support number N are then merged. Each
 * merged group becomes one Support row: its caption lists the shared N_SXOD and the member
 * numbers, and its fields are copied from the group's first row. Finally a titled
 * ais7XtraReportSupport is stored in rParams, and a copy of the parameters carrying the filled
 * data set goes to base.Execute.
 */
using AisDatabaseCore;
using AisModuleCore;
using Ais7ReportCore;
using System;
using DevExpress.XtraReports.UI;
using System.Collections.Generic;
using System.Data;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportSlopeSupport : ais7ReportBase
    {
        #region Implementation of ais7ReportBase

        /// <summary>
        /// Names the report type this class fills; the same type is constructed directly at the end
        /// of Execute.
        /// </summary>
        protected override string myReportTypeName => "ais7XtraReportSupport";
        public ais7ReportSlopeSupport()
        {
            // The single constructor argument for the report; it is the same string Execute passes
            // when it constructs ais7XtraReportSupport itself.
            myReportCstorParams = new object[] {"схода"};
        }


        /// <summary>
        /// получение и подготовка данных, заполнение внутреннего ds...
        /// </summary>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase myDB = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Left outer joins keep a support row even when a code has no lookup entry, and such
            // columns come back as DBNull. Rows are ordered by N_SXOD and then N. Because of this
            // order, each group built below starts with its lowest N, and its member numbers are
            // listed in ascending order.
            DataTable tabSupportSlopes = myDB.ExecSQLReader(
                " select I_SXOD_OPORA_C_TYPOP_S_TYPOP.N_TYPOP as I_SXOD_OPORA_C_TYPOP_S_TYPOP_N_TYPOP," + 
        " I_SXOD_OPORA_C_TYPPRO_S_TYPPRO.I_TYPPRO " +
        " as I_SXOD_OPORA_C_TYPPRO_S_TYPPRO_I_TYPPRO, " +
        " I_SXOD_OPORA_C_CONSTOP_S_CONSTOP.N_CONSTOP as " +
        " I_SXOD_OPORA_C_CONSTOP_S_CONSTOP_N_CONSTOP,  " +
        " I_SXOD_OPORA_C_MATOP_S_MATIZD.N_MATIZD as I_SXOD_OPORA_C_MATOP_S_MATIZD_N_MATIZD," +
        " I_SXOD_OPORA_C_MATOB_S_MATIZD.N_MATIZD as I_SXOD_OPORA_C_MATOB_S_MATIZD_N_MATIZD,  " +
        " I_SXOD_OPORA_36.H_OP as I_SXOD_OPORA_36_H_OP,  " +
        " I_SXOD_OPORA_36.L_OP as I_SXOD_OPORA_36_L_OP,  " +
        " I_SXOD_OPORA_36.B_OP as I_SXOD_OPORA_36_B_OP,  " +
        " I_SXOD_OPORA_36.N_ST as I_SXOD_OPORA_36_N_ST,  " +
        " I_SXOD_OPORA_36.N_RST as I_SXOD_OPORA_36_N_RST,  " +
        " I_SXOD_OPORA_C_STOEK_S_STOEK.N_STOEK as I_SXOD_OPORA_C_STOEK_S_STOEK_N_STOEK,  " +
        " I_SXOD_OPORA_36.L_STOEK as I_SXOD_OPORA_36_L_STOEK,  " +
        " I_SXOD_OPORA_36.B_STOEK as I_SXOD_OPORA_36_B_STOEK,  " +
        " I_SXOD_OPORA_C_TYPOGOP_S_TYPOGOP.N_TYPOGOP as  " +
        " I_SXOD_OPORA_C_TYPOGOP_S_TYPOGOP_N_TYPOGOP,  " +
        " I_SXOD_OPORA_C_MATRIG_S_MATIZD.N_MATIZD as I_SXOD_OPORA_C_MATRIG_S_MATIZD_N_MATIZD,  " +
        " I_SXOD_OPORA_36.RIGEL_Y as I_SXOD_OPORA_36_RIGEL_Y,  " +
        " I_SXOD_OPORA_36.rigel_x as I_SXOD_OPORA_36_rigel_x,  " +
        " I_SXOD_OPORA_C_ORKOPO_S_ORKOPO.N_ORKOPO as  " +
        " I_SXOD_OPORA_C_ORKOPO_S_ORKOPO_N_ORKOPO,  " +
        " I_SXOD_OPORA_C_MATFUND_S_MATIZD.N_MATIZD as  " +
        " I_SXOD_OPORA_C_MATFUND_S_MATIZD_N_MATIZD,  " +
        " I_SXOD_OPORA_36.H_FUND as I_SXOD_OPORA_36_H_FUND, " +
        " I_SXOD_OPORA_C_OSNOV_S_OSNOV.N_OSNOV as   " +
        " I_SXOD_OPORA_C_OSNOV_S_OSNOV_N_OSNOV," +
        " I_SXOD_OPORA_C_GRUNT_S_GRUNT.N_GRUNT as  " +
        " I_SXOD_OPORA_C_GRUNT_S_GRUNT_N_GRUNT," +
        " I_SXOD_OPORA_36.PRIM as I_SXOD_OPORA_36_PRIM," +
        " I_SXOD_OPORA_36.C_ISSO as I_SXOD_OPORA_36_C_ISSO," +
        " I_SXOD_OPORA_36.N_SXOD as I_SXOD_OPORA_36_N_SXOD, " +
        " I_SXOD_OPORA_36.N as I_SXOD_OPORA_36_N  from I_SXOD_OPORA I_SXOD_OPORA_36 left" +
        " outer join S_TYPOP I_SXOD_OPORA_C_TYPOP_S_TYPOP on" +
        " (I_SXOD_OPORA_C_TYPOP_S_TYPOP.C_TYPOP = I_SXOD_OPORA_36.C_TYPOP)" +
        " left outer join S_TYPPRO I_SXOD_OPORA_C_TYPPRO_S_TYPPRO on " +
        " (I_SXOD_OPORA_C_TYPPRO_S_TYPPRO.C_TYPPRO = " +
        "  I_SXOD_OPORA_36.C_TYPPRO) left outer join S_CONSTOP " +
        " I_SXOD_OPORA_C_CONSTOP_S_CONSTOP on " +
        " (I_SXOD_OPORA_C_CONSTOP_S_CONSTOP.C_CONSTOP = " +
        " I_SXOD_OPORA_36.C_CONSTOP) left outer join S_MATIZD " +
        " I_SXOD_OPORA_C_MATOP_S_MATIZD on " +
        " (I_SXOD_OPORA_C_MATOP_S_MATIZD.C_MATIZD = " +
        " I_SXOD_OPORA_36.C_MATOP) left outer join S_MATIZD " +
        " I_SXOD_OPORA_C_MATOB_S_MATIZD on " +
        " (I_SXOD_OPORA_C_MATOB_S_MATIZD.C_MATIZD = " +
        " I_SXOD_OPORA_36.C_MATOB) left outer join S_STOEK " +
        " I_SXOD_OPORA_C_STOEK_S_STOEK on " +
        " (I_SXOD_OPORA_C_STOEK_S_STOEK.C_STOEK = " +
        " I_SXOD_OPORA_36.C_STOEK) left outer join S_TYPOGOP " +
        " I_SXOD_OPORA_C_TYPOGOP_S_TYPOGOP on " +
        " (I_SXOD_OPORA_C_TYPOGOP_S_TYPOGOP.C_TYPOGOP = " +
        " I_SXOD_OPORA_36.C_TYPOGOP) left outer join S_MATIZD " +
        " I_SXOD_OPORA_C_MATRIG_S_MATIZD on " +
        " (I_SXOD_OPORA_C_MATRIG_S_MATIZD.C_MATIZD = " +
        " I_SXOD_OPORA_36.C_MATRIG) left outer join S_ORKOPO " +
        " I_SXOD_OPORA_C_ORKOPO_S_ORKOPO on " +
        " (I_SXOD_OPORA_C_ORKOPO_S_ORKOPO.C_ORKOPO = " +
        " I_SXOD_OPORA_36.C_ORKOPO) left outer join S_MATIZD " +
        " I_SXOD_OPORA_C_MATFUND_S_MATIZD on " +
        " (I_SXOD_OPORA_C_MATFUND_S_MATIZD.C_MATIZD = " +
        " I_SXOD_OPORA_36.C_MATFUND) left outer join S_OSNOV " +
        " I_SXOD_OPORA_C_OSNOV_S_OSNOV on " +
        " (I_SXOD_OPORA_C_OSNOV_S_OSNOV.C_OSNOV = " +
        " I_SXOD_OPORA_36.C_OSNOV) left outer join S_GRUNT " +
        " I_SXOD_OPORA_C_GRUNT_S_GRUNT on " +
        " (I_SXOD_OPORA_C_GRUNT_S_GRUNT.C_GRUNT = " +
        " I_SXOD_OPORA_36.C_GRUNT) where I_SXOD_OPORA_36.C_ISSO = " +
        Convert.ToString(rParams.SingleIsso) + " order by I_SXOD_OPORA_36_N_SXOD,I_SXOD_OPORA_36_N");
            ais7ReportDataSetPasport dsPasport = new ais7ReportDataSetPasport();
            // Each inner list holds the row indices of tabSupportSlopes that form one group, in
            // ascending index order.
            List<List<int>> groupOfSLopes = new List<List<int>>();
            // Marks rows that are already placed in a group, so no row joins two groups.
            bool[] bCheckedSlopes = new bool[tabSupportSlopes.Rows.Count];
            for (int i = 0; i < tabSupportSlopes.Rows.Count; i++)
            {
                bCheckedSlopes[i] = false;
            }
            for (int i = 0; i < tabSupportSlopes.Rows.Count; i++)
            {
                List<int> slopeList = new List<int>();
                // Starting j at i compares row i with itself, so an unplaced row always opens its
                // own group. If row i was already placed, its list stays empty, because any row
                // equal to it was already taken by the earlier group.
                for (int j = i; j < tabSupportSlopes.Rows.Count; j++)
                {
                    bool bIdentical = true;
                    // Every column except I_SXOD_OPORA_36_N must match, including C_ISSO and
                    // N_SXOD, so a group never spans two N_SXOD values. Values are compared with
                    // Equals: two DBNull values count as equal, and a null never matches a
                    // non-null value.
                    for (int k = 0; k < tabSupportSlopes.Columns.Count; k++)
                    {
                        DataRow slopeRow1 = tabSupportSlopes.Rows[i];
                        DataRow slopeRow2 = tabSupportSlopes.Rows[j];
                        if (!slopeRow1[tabSupportSlopes.Columns[k].ToString()].Equals(slopeRow2[tabSupportSlopes.Columns[k].ToString()]) && (!tabSupportSlopes.Columns[k].Equals(tabSupportSlopes.Columns["I_SXOD_OPORA_36_N"])))
                            bIdentical = false;
                    }
                    if (!bCheckedSlopes[j] && bIdentical)
                    {
                        bCheckedSlopes[j] = true;
                        slopeList.Add(j);
                    }
                }
                // Only non-empty lists become groups.
                if (slopeList.Count > 0)
                    groupOfSLopes.Add(slopeList);
            }
            for (int i = 0; i < groupOfSLopes.Count; i++ )
            {
                // All rows of a group hold the same values apart from N, so the first row supplies
                // every field copied below.
                DataRow tmpRow1 = tabSupportSlopes.Rows[groupOfSLopes[i][0]];
                ais7ReportDataSetPasport.SupportRow newSlopeRow = dsPasport.Support.NewSupportRow();
                newSlopeRow.Sinfo = "Сход № " + Convert.ToString(tmpRow1["I_SXOD_OPORA_36_N_SXOD"]) + " ";
                // A single member gets the singular label; two or more get the plural one.
                if (groupOfSLopes[i].Count != 1)
                    newSlopeRow.Sinfo += "Опоры №";
                else
                    newSlopeRow.Sinfo += "Опора № ";
                // A group of more than three members whose N values run consecutively is shortened
                // to a range: N 4, 5, 6, 7 gives "4...7". A break anywhere falls back to the comma
                // list; for example, 1, 2, 3, 5 gives "1, 2, 3, 5". Groups of up to three members
                // are always listed, e.g. "2, 3, 4".
                if (groupOfSLopes[i].Count > 3)
                {
                    bool bSameNumber = true;
                    for (int j = 0; j + 1 < groupOfSLopes[i].Count; j++ )
                    {
                        // Convert.ToInt32 needs a numeric N here; a DBNull N throws
                        // InvalidCastException.
                        if (Convert.ToInt32(tabSupportSlopes.Rows[groupOfSLopes[i][j]]["I_SXOD_OPORA_36_N"]) + 1 != Convert.ToInt32(tabSupportSlopes.Rows[groupOfSLopes[i][j + 1]]["I_SXOD_OPORA_36_N"]))
                        {
                            bSameNumber = false;
                            break;
                        }
                    }
                    if (bSameNumber)
                    {
                        newSlopeRow.Sinfo += Convert.ToString(tabSupportSlopes.Rows[groupOfSLopes[i][0]]["I_SXOD_OPORA_36_N"]) + "..." +
                            Convert.ToString(tabSupportSlopes.Rows[groupOfSLopes[i][groupOfSLopes[i].Count - 1]]["I_SXOD_OPORA_36_N"]);
                    }
                    else
                    {
                        for (int j = 0; j + 1 < groupOfSLopes[i].Count; j++)
                        {
                            newSlopeRow.Sinfo += Convert.ToString(tabSupportSlopes.Rows[groupOfSLopes[i][j]]["I_SXOD_OPORA_36_N"]) + ", ";
                        }
                        newSlopeRow.Sinfo += Convert.ToString(tabSupportSlopes.Rows[groupOfSLopes[i][groupOfSLopes[i].Count - 1]]["I_SXOD_OPORA_36_N"]);
                    }
                }
                else
                {
                    // Joins all numbers but the last with ", " and appends the last one without a
                    // separator, so a one-member group writes just its number.
                    for (int j = 0; j + 1 < groupOfSLopes[i].Count; j++)
                    {
                            newSlopeRow.Sinfo += Convert.ToString(tabSupportSlopes.Rows[groupOfSLopes[i][j]]["I_SXOD_OPORA_36_N"]) + ", ";
                    }
                    newSlopeRow.Sinfo += Convert.ToString(tabSupportSlopes.Rows[groupOfSLopes[i][groupOfSLopes[i].Count - 1]]["I_SXOD_OPORA_36_N"]);
                }
            // The caption is wrapped only after the numbering text is complete, placed in quotes
            // after the parameter-group prefix.
            newSlopeRow.Sinfo = "Группа параметров \"" + newSlopeRow.Sinfo + "\"";
            // Lookup names are converted with Convert.ToString, which turns DBNull into an empty
            // string.
            newSlopeRow.S1TypeConstr = Convert.ToString(tmpRow1["I_SXOD_OPORA_C_TYPOP_S_TYPOP_N_TYPOP"]);
            newSlopeRow.S2TypeProj = Convert.ToString(tmpRow1["I_SXOD_OPORA_C_TYPPRO_S_TYPPRO_I_TYPPRO"]);
            newSlopeRow.S3BodyConstr = Convert.ToString(tmpRow1["I_SXOD_OPORA_C_CONSTOP_S_CONSTOP_N_CONSTOP"]);
            newSlopeRow.S4BodyMat = Convert.ToString(tmpRow1["I_SXOD_OPORA_C_MATOP_S_MATIZD_N_MATIZD"]);
            newSlopeRow.S5FacingType = Convert.ToString(tmpRow1["I_SXOD_OPORA_C_MATOB_S_MATIZD_N_MATIZD"]);
            // Numeric sizes are assigned through the column indexer instead of typed properties,
            // so a DBNull value can be stored unchanged.
            newSlopeRow["S6BodyHeight"] = tmpRow1["I_SXOD_OPORA_36_H_OP"];
            newSlopeRow["S7LongSize"] = tmpRow1["I_SXOD_OPORA_36_L_OP"];
            newSlopeRow["S8WideSize"] = tmpRow1["I_SXOD_OPORA_36_B_OP"];
            // DBNull is replaced by an empty string before conversion, which gives the same empty
            // text as the lookup columns.
            newSlopeRow.S9NStand = Convert.ToString(tmpRow1["I_SXOD_OPORA_36_N_ST"] == DBNull.Value ? "" : tmpRow1["I_SXOD_OPORA_36_N_ST"]);
            newSlopeRow.S10NStandLong = Convert.ToString(tmpRow1["I_SXOD_OPORA_36_N_RST"] == DBNull.Value ? "" : tmpRow1["I_SXOD_OPORA_36_N_RST"]);
            newSlopeRow.S11SliceType = Convert.ToString(tmpRow1["I_SXOD_OPORA_C_STOEK_S_STOEK_N_STOEK"]);
            newSlopeRow["S12SLongSize"] = tmpRow1["I_SXOD_OPORA_36_L_STOEK"];
            newSlopeRow["S13SWideSize"] = tmpRow1["I_SXOD_OPORA_36_B_STOEK"];
            newSlopeRow.S14HeadType = Convert.ToString(tmpRow1["I_SXOD_OPORA_C_TYPOGOP_S_TYPOGOP_N_TYPOGOP"]);
            newSlopeRow.S15HeadMat = Convert.ToString(tmpRow1["I_SXOD_OPORA_C_MATRIG_S_MATIZD_N_MATIZD"]);
            newSlopeRow["S16LongSize"] = tmpRow1["I_SXOD_OPORA_36_RIGEL_Y"];
            newSlopeRow["S17WideSize"] = tmpRow1["I_SXOD_OPORA_36_rigel_x"];
            newSlopeRow.S18FundConstrType = Convert.ToString(tmpRow1["I_SXOD_OPORA_C_ORKOPO_S_ORKOPO_N_ORKOPO"]);
            newSlopeRow.S19FundMat = Convert.ToString(tmpRow1["I_SXOD_OPORA_C_MATFUND_S_MATIZD_N_MATIZD"]);
            newSlopeRow["S20FundDepth"] = tmpRow1["I_SXOD_OPORA_36_H_FUND"];
            newSlopeRow.S21BaseType = Convert.ToString(tmpRow1["I_SXOD_OPORA_C_OSNOV_S_OSNOV_N_OSNOV"]);
            newSlopeRow.S22BaseClass = Convert.ToString(tmpRow1["I_SXOD_OPORA_C_GRUNT_S_GRUNT_N_GRUNT"]);
            newSlopeRow.S23Extra = Convert.ToString(tmpRow1["I_SXOD_OPORA_36_PRIM"]);
            dsPasport.Support.Rows.Add(newSlopeRow);
            }
        // Constructed with the same argument as myReportCstorParams; its IssoInfo caption shows
        // the structure code.
        ais7XtraReportSupport IssoTitle = new ais7XtraReportSupport("схода");
            IssoTitle.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();
            // The report object is stored in rParams under XtraReportObject before
            // rParams.Clone(dsPasport) is made and passed to base.Execute, whose result is
            // returned.
            rParams[ais7ReportExParam.XtraReportObject] = IssoTitle;
            return base.Execute(rParams.Clone(dsPasport));
        }
        #endregion
    }
}
