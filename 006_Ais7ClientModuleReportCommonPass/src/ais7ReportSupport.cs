/*
 * Builds the supports section of a structure passport by merging supports that share every
 * property into one printed group. Execute reads all supports for rParams.SingleIsso, ordered by
 * number, with each coded attribute resolved to its name through left outer joins. A pairwise scan
 * then groups rows that are equal in every column except the support number. Each group becomes
 * one Support row whose title lists the member positions, and whose data comes from the group's
 * first row. The resulting dataset and an ais7XtraReportSupport layout then go to the base
 * Execute, the same way the pedestrian bridge report passes them.
 */
using System;
using System.Data;
using System.Collections.Generic;
using AisModuleCore;
using AisDatabaseCore;
using Ais7ReportCore;

namespace Ais7ClientModuleReportCommon.Passport
{
    /// <summary>
    /// Formirovanie dannih dlya otcheta pasporta ob oporah
    /// </summary>
    public class ais7ReportSupport : ais7ReportBase
    {
        /// <summary>
        /// myReportTypeName property
        /// </summary>
        protected override string myReportTypeName
        {
            get
            {
                // Must name the same class that Execute instantiates below.
                return "ais7XtraReportSupport";
            }
        }
        /// <summary>
        /// Execute report data formation
        /// </summary>
        /// <param name="rParams">ais7ReportParams class</param>
        /// <returns>XtraReport report</returns>
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase db;
            DataTable t_passp;
            ais7ReportDataSetPasport ds_PropPasp;

            db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            {
                // The support number is aliased I_OPORA_34_N. The grouping step skips that column
                // by this alias, so the alias and the grouping code must change together. The
                // ordering makes row positions follow support numbers.
                t_passp = db.ExecSQLReader($@"select I_OPORA_34.N as I_OPORA_34_N,I_OPORA_C_TYPOP_S_TYPOP.N_TYPOP as I_OPORA_C_TYPOP_S_TYPOP_N_TYPOP,I_OPORA_C_TYPPRO_S_TYPPRO.I_TYPPRO as I_OPORA_C_TYPPRO_S_TYPPRO_I_TYPPRO,I_OPORA_C_CONSTOP_S_CONSTOP.N_CONSTOP as I_OPORA_C_CONSTOP_S_CONSTOP_N_CONSTOP,I_OPORA_C_MATOP_S_MATIZD.N_MATIZD as I_OPORA_C_MATOP_S_MATIZD_N_MATIZD,I_OPORA_C_MATOB_S_MATIZD.N_MATIZD as I_OPORA_C_MATOB_S_MATIZD_N_MATIZD,I_OPORA_34.H_OP as I_OPORA_34_H_OP,I_OPORA_34.L_OP as I_OPORA_34_L_OP,I_OPORA_34.B_OP as I_OPORA_34_B_OP,I_OPORA_34.N_ST as I_OPORA_34_N_ST,I_OPORA_34.N_RST as I_OPORA_34_N_RST,I_OPORA_C_STOEK_S_STOEK.N_STOEK as I_OPORA_C_STOEK_S_STOEK_N_STOEK,I_OPORA_34.L_STOEK as I_OPORA_34_L_STOEK,I_OPORA_34.B_STOEK as I_OPORA_34_B_STOEK,I_OPORA_C_TYPOGOP_S_TYPOGOP.N_TYPOGOP as I_OPORA_C_TYPOGOP_S_TYPOGOP_N_TYPOGOP,I_OPORA_C_MATRIG_S_MATIZD.N_MATIZD as I_OPORA_C_MATRIG_S_MATIZD_N_MATIZD,I_OPORA_C_ORKOPO_S_ORKOPO.N_ORKOPO as I_OPORA_C_ORKOPO_S_ORKOPO_N_ORKOPO,I_OPORA_C_MATFUND_S_MATIZD.N_MATIZD as I_OPORA_C_MATFUND_S_MATIZD_N_MATIZD,I_OPORA_34.H_FUND as I_OPORA_34_H_FUND,I_OPORA_C_OSNOV_S_OSNOV.N_OSNOV as I_OPORA_C_OSNOV_S_OSNOV_N_OSNOV,I_OPORA_C_GRUNT_S_GRUNT.N_GRUNT as I_OPORA_C_GRUNT_S_GRUNT_N_GRUNT,I_OPORA_34.PRIM as I_OPORA_34_PRIM,I_OPORA_34.RIGEL_Y as I_OPORA_34_RIGEL_Y,I_OPORA_34.rigel_x as I_OPORA_34_rigel_x,I_OPORA_34.C_ISSO as I_OPORA_34_C_ISSO from I_OPORA I_OPORA_34 left outer join S_TYPOP I_OPORA_C_TYPOP_S_TYPOP on (I_OPORA_C_TYPOP_S_TYPOP.C_TYPOP = I_OPORA_34.C_TYPOP)left outer join S_TYPPRO I_OPORA_C_TYPPRO_S_TYPPRO on (I_OPORA_C_TYPPRO_S_TYPPRO.C_TYPPRO = I_OPORA_34.C_TYPPRO)left outer join S_CONSTOP I_OPORA_C_CONSTOP_S_CONSTOP on (I_OPORA_C_CONSTOP_S_CONSTOP.C_CONSTOP = I_OPORA_34.C_CONSTOP)left outer join S_MATIZD I_OPORA_C_MATOP_S_MATIZD on (I_OPORA_C_MATOP_S_MATIZD.C_MATIZD = I_OPORA_34.C_MATOP)left outer join S_MATIZD I_OPORA_C_MATOB_S_MATIZD on (I_OPORA_C_MATOB_S_MATIZD.C_MATIZD = I_OPORA_34.C_MATOB)left outer join S_STOEK I_OPORA_C_STOEK_S_STOEK on (I_OPORA_C_STOEK_S_STOEK.C_STOEK = I_OPORA_34.C_STOEK)left outer join S_TYPOGOP I_OPORA_C_TYPOGOP_S_TYPOGOP on (I_OPORA_C_TYPOGOP_S_TYPOGOP.C_TYPOGOP = I_OPORA_34.C_TYPOGOP)left outer join S_MATIZD I_OPORA_C_MATRIG_S_MATIZD on (I_OPORA_C_MATRIG_S_MATIZD.C_MATIZD = I_OPORA_34.C_MATRIG)left outer join S_ORKOPO I_OPORA_C_ORKOPO_S_ORKOPO on (I_OPORA_C_ORKOPO_S_ORKOPO.C_ORKOPO = I_OPORA_34.C_ORKOPO)left outer join S_MATIZD I_OPORA_C_MATFUND_S_MATIZD on (I_OPORA_C_MATFUND_S_MATIZD.C_MATIZD = I_OPORA_34.C_MATFUND)left outer join S_OSNOV I_OPORA_C_OSNOV_S_OSNOV on (I_OPORA_C_OSNOV_S_OSNOV.C_OSNOV = I_OPORA_34.C_OSNOV)left outer join S_GRUNT I_OPORA_C_GRUNT_S_GRUNT on (I_OPORA_C_GRUNT_S_GRUNT.C_GRUNT = I_OPORA_34.C_GRUNT)where I_OPORA_34.C_ISSO = {Convert.ToString(rParams.SingleIsso)} order by I_OPORA_34_N ");

                ds_PropPasp = new ais7ReportDataSetPasport();


                // Each inner list is one group of 1-based row positions in ascending order. Groups
                // are listed in the order of their first member.
                List<List<int>> Rows = new List<List<int>>();
                // Marks the rows already placed in a group, so each row belongs to exactly one
                // group. The loop below only restates the array's default false values.
                bool[] filled = new bool[t_passp.Rows.Count];

                for(int i = 0; i < t_passp.Rows.Count; i++)
                {
                    filled[i] = false;
                }
                // Row i seeds a group and claims every later unclaimed row equal to it. Column
                // equality is transitive, so if row i was already claimed, every row equal to it
                // was claimed too and its list stays empty. The cost is rows squared times
                // columns.
                for(int i = 0; i < t_passp.Rows.Count; i++)
                {
                    List<int> nums = new List<int>();
                    for(int j = i; j < t_passp.Rows.Count; j++)
                    {
                        bool flag = true;
                        for(int l = 0; l < t_passp.Columns.Count; l++)
                        {
                            DataRow r1 = t_passp.Rows[i];
                            DataRow r2 = t_passp.Rows[j];
                            // Compares boxed values with Equals, so two DBNulls count as equal.
                            // Any difference outside the number column splits the rows. For
                            // example, supports 1 and 3 with identical sizes and materials but a
                            // different H_FUND land in separate groups.
                            if (!r1[t_passp.Columns[l].ToString()].Equals(r2[t_passp.Columns[l].ToString()]) && (!t_passp.Columns[l].Equals(t_passp.Columns["I_OPORA_34_N"])))
                                flag = false;
                        }
                        if(!filled[j] && flag)
                        {
                            filled[j] = true;
                            // Stores the position in the ordered result, plus one, not the value
                            // of the N column. The title therefore shows row order.
                            nums.Add(j + 1);
                        }
                    }
                    if (nums.Count > 0)
                        Rows.Add(nums);
                }

                for(int i = 0; i < Rows.Count; i++)
                {
                    // Any member would serve as the group's data source, because members differ
                    // only in the excluded number column.
                    DataRow row = t_passp.Rows[Rows[i][0] - 1];
                    ais7ReportDataSetPasport.SupportRow r = ds_PropPasp.Support.NewSupportRow();

                    // One member gets the singular label and several members get the plural label.
                    r.Sinfo = Rows[i].Count == 1 ? "Опора № " : "Опоры №";
                    // Only groups of more than three members can be shortened, and only when the
                    // positions are consecutive. For example, [2,3,4,5] becomes "2...5", [1,3,4,6]
                    // becomes "1, 3, 4, 6", and [1,2,3] stays "1, 2, 3".
                    if (Rows[i].Count > 3)
                    {
                        bool flag = true;
                        for (int j = 0; j + 1 < Rows[i].Count; j++)
                        {
                            // A single gap between neighbouring positions makes the group a comma
                            // list.
                            if(Rows[i][j] + 1 != Rows[i][j + 1])
                            {
                                flag = false;
                                break;
                            }
                        }
                        if (flag) //usloviya vernog intervala
                        {
                            r.Sinfo += Convert.ToString(Rows[i][0]) + "..." + Convert.ToString(Rows[i][Rows[i].Count - 1]);
                        }
                        else
                        {
                            for (int j = 0; j + 1 < Rows[i].Count; j++)
                            {
                                r.Sinfo += Convert.ToString(Rows[i][j]) + ", ";
                            }
                            r.Sinfo += Convert.ToString(Rows[i][Rows[i].Count - 1]);
                        }
                    }
                    else
                    {
                        // For one member this loop does nothing and only the last number is added,
                        // giving for example "Опора № 4".
                        for (int j = 0; j + 1 < Rows[i].Count; j++)
                        {
                            r.Sinfo += Convert.ToString(Rows[i][j]) + ", ";
                        }
                        r.Sinfo += Convert.ToString(Rows[i][Rows[i].Count - 1]);
                    }
                    // Wraps the label in quotes after a fixed prefix. The trailing newline
                    // separates the title from the text that follows it.
                    r.Sinfo = "Группа параметров \"" + r.Sinfo + "\"\n";

                    r.S1TypeConstr = Convert.ToString(row["I_OPORA_C_TYPOP_S_TYPOP_N_TYPOP"]);
                    r.S2TypeProj = Convert.ToString(row["I_OPORA_C_TYPPRO_S_TYPPRO_I_TYPPRO"]);
                    r.S3BodyConstr = Convert.ToString(row["I_OPORA_C_CONSTOP_S_CONSTOP_N_CONSTOP"]);
                    r.S4BodyMat = Convert.ToString(row["I_OPORA_C_MATOP_S_MATIZD_N_MATIZD"]);
                    r.S5FacingType = Convert.ToString(row["I_OPORA_C_MATOB_S_MATIZD_N_MATIZD"]);
                    r["S6BodyHeight"] = row["I_OPORA_34_H_OP"];
                    r["S7LongSize"] = row["I_OPORA_34_L_OP"];
                    r["S8WideSize"] = row["I_OPORA_34_B_OP"];
                    // A null stand count becomes empty text rather than a value.
                    r.S9NStand = Convert.ToString(row["I_OPORA_34_N_ST"] == DBNull.Value ? "" : row["I_OPORA_34_N_ST"]);
                    r.S10NStandLong = Convert.ToString(row["I_OPORA_34_N_RST"] == DBNull.Value ? "" : row["I_OPORA_34_N_RST"]);
                    r.S11SliceType = Convert.ToString(row["I_OPORA_C_STOEK_S_STOEK_N_STOEK"]);
                    r["S12SLongSize"] = row["I_OPORA_34_L_STOEK"];
                    r["S13SWideSize"] = row["I_OPORA_34_B_STOEK"];
                    r.S14HeadType = Convert.ToString(row["I_OPORA_C_TYPOGOP_S_TYPOGOP_N_TYPOGOP"]);
                    r.S15HeadMat = Convert.ToString(row["I_OPORA_C_MATRIG_S_MATIZD_N_MATIZD"]);
                    // The head sizes come from the RIGEL_Y and rigel_x columns. The column is
                    // matched by its alias, which is lower case in the query.
                    r["S16LongSize"] = row["I_OPORA_34_RIGEL_Y"];
                    r["S17WideSize"] = row["I_OPORA_34_rigel_x"];
                    r.S18FundConstrType = Convert.ToString(row["I_OPORA_C_ORKOPO_S_ORKOPO_N_ORKOPO"]);
                    r.S19FundMat = Convert.ToString(row["I_OPORA_C_MATFUND_S_MATIZD_N_MATIZD"]);
                    r["S20FundDepth"] = row["I_OPORA_34_H_FUND"];
                    r.S21BaseType = Convert.ToString(row["I_OPORA_C_OSNOV_S_OSNOV_N_OSNOV"]);
                    r.S22BaseClass = Convert.ToString(row["I_OPORA_C_GRUNT_S_GRUNT_N_GRUNT"]);
                    r.S23Extra = Convert.ToString(row["I_OPORA_34_PRIM"]);
                    
                    ds_PropPasp.Support.Rows.Add(r);
                }
            }

            // The constructor receives the word "моста". Its use is defined in the report class.
            ais7XtraReportSupport xtraReport = new ais7XtraReportSupport("моста");
            xtraReport.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();

            rParams[ais7ReportExParam.EXR_REPORT_NO_SINGLE_SHEET] = xtraReport;


            // The layout is stored under the parameter key first, and the clone carries the
            // grouped dataset into the base Execute.
            return base.Execute(rParams.Clone(ds_PropPasp));
        }
    }
}
