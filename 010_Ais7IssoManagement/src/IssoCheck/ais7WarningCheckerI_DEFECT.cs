/*
 * Checks one structure's recorded defects against what its measured data implies, and produces
 * warning items for defects that are missing, conflicting or recorded with a value that does not
 * match. GetMessages picks the path by construction group. For ADP it first flags mutually
 * exclusive profile defects. Then, unless the system key is blocked, it runs the width, OB
 * strength and OB height checks, drops the items whose defect is already recorded and appends the
 * OB-absence check. For Truba it compares opening size and h_zas against fixed thresholds. The
 * nested item classes each carry a defect code, a FixedConstr/Fixed lookup of matching open
 * defects, their own wording and, for width-type items, an insert of the missing defect. Width
 * rules come from s_proezddata, held in a static cache, and the two GetB overloads map defect
 * codes and ratios to a grade from 0 to 4.
 */
namespace Ais7IssoManagement.IssoCheck
{
    using AisDatabaseCore;
    using AisIssoCore;
    using AisLog;
    using AisModuleCore;
    using AisSysUtils;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using AisIssoCore.IssoOb;
    using AisIssoEnum;
    using Ais7Sequrity;

    /// <summary>
    /// Every item this checker creates is tagged with issoGrKod and issoGrName, which the
    /// constructor sets. The nested item classes read the outer constants and GetB directly.
    /// </summary>
    public class ais7WarningCheckerI_DEFECT : ais7WarningChecker
    {
        /// <summary>
        /// These values must match the sep_op column of s_proezddata, which CheckProezdDataItem
        /// casts straight to this type. They are chosen so that OR-ing the two sides works: AtLeft
        /// | AtRight is 10 | 20, which gives 30, equal to Both, while None | None stays 0.
        /// CheckProezd relies on this when it builds sepOb.
        /// </summary>
        internal enum SeparatedObLocation
        {
            None = 0,
            AtLeft = 10,
            AtRight = 20,
            Both = 30
        }



        /// <summary>
        /// These are the defect codes written to i_defect.c_defect and returned as CDefect by the
        /// width, strength, height and absence items. Every FixedConstr query filters on them, so
        /// they must match entries of the S_DEFECT reference.
        /// </summary>
        public const int WidthDefectID = 280;
        public const int ObForceDefectID = 1210;
        public const int ObHeightDefectID = 1050;
        public const int ObAbsentDefectID = 2140;


        public const int ParamID = 1850; //общий параметр для дефектов ОБ (прочность и высота)

        /// <summary>
        /// Returns one tab-separated line per cached rule, in the id order of CPdata. Reading it
        /// triggers the lazy load of the rules.
        /// </summary>
        public static List<string> CpDataAsText
            => CPdata.Select(i => i.AsText).ToList();

        /// <summary>
        /// Backing field of kbData; it stays null until the first GetB(short) call builds the map.
        /// </summary>
        static Dictionary<short, short> kbdata = null;
        /// <summary>
        /// Backing field of CPdata, shared by all checker instances. It is filled on the first
        /// access and this class never resets it, so later edits to s_proezddata are not picked up
        /// by a running process.
        /// </summary>
        internal static List<CheckProezdDataItem> cpd;
        /// <summary>
        /// Rule rows from s_proezddata, sorted by id. The order matters: CheckProezd takes the
        /// first rule whose width range matches and, among candidates with equal grade, the first
        /// one in this order.
        /// </summary>
        internal static List<CheckProezdDataItem> CPdata
        {
            get
            {
                if (cpd == null)
                    cpd = aisAppCoordinator.Instance.GetModule<IaisDatabase>()
                        .ExecSQLReader("select * from s_proezddata order by id").Select().Select(i => new CheckProezdDataItem(i)).ToList();
                return cpd;
            }
        }
        /// <summary>
        /// Maps width defect codes to a grade from 1 to 4; the labels inside group the codes that
        /// share a grade. A code missing from the map gives 0 in GetB, and callers treat 0 as no
        /// message.
        /// </summary>
        static Dictionary<short, short> kbData
        {
            get
            {
                if (kbdata == null)
                {
                    // The map is built once and kept for the process lifetime. Dictionary.Add
                    // throws on a repeated key, so each code may appear only once.
                    kbdata = new Dictionary<short, short>();
                    //прочность                                                                                 
                    // 1.1
                    kbdata.Add(660, 1);
                    kbdata.Add(661, 1);
                    kbdata.Add(663, 1);
                    kbdata.Add(664, 1);
                    kbdata.Add(665, 1);
                    kbdata.Add(667, 1);

                    // 1.2
                    kbdata.Add(650, 1);
                    kbdata.Add(651, 1);
                    kbdata.Add(652, 1);
                    kbdata.Add(654, 1);
                    kbdata.Add(655, 1);
                    kbdata.Add(657, 1);

                    // 1.3
                    kbdata.Add(640, 1);
                    kbdata.Add(641, 1);

                    // 2.1
                    kbdata.Add(630, 2);
                    kbdata.Add(631, 2);
                    kbdata.Add(633, 2);
                    kbdata.Add(634, 2);
                    kbdata.Add(635, 2);
                    kbdata.Add(637, 2);

                    // 2.2
                    kbdata.Add(620, 2);
                    kbdata.Add(621, 2);
                    kbdata.Add(622, 2);
                    kbdata.Add(624, 2);
                    kbdata.Add(625, 2);
                    kbdata.Add(627, 2);

                    // 2.3
                    kbdata.Add(610, 2);
                    kbdata.Add(611, 2);

                    // 3
                    kbdata.Add(670, 3);

                    // 4
                    kbdata.Add(680, 4);
                }
                return kbdata;
            }
        }

        /// <summary>
        /// Returns the grade for a width defect code: the mapped value, or 0 for any code not in
        /// kbData, including -1 and 0. CheckProezd uses it both to rank candidate rules and to
        /// decide whether a message is raised at all.
        /// </summary>
        internal static short GetB(short eCode)
        {
            if (kbData.ContainsKey(eCode))
                return kbData[eCode];
            else
                return 0;
        }

        /// <summary>
        /// Returns the grade for a ratio of actual to required value, after rounding to two
        /// decimals (0.799 becomes 0.8 and yields 0). The bands are: 0.7 up to below 0.8 gives 1,
        /// 0.5 up to below 0.7 gives 2, 0.1 up to below 0.5 gives 3, and below 0.1, negatives
        /// included, gives 4. A ratio of 0.8 or more, or NaN, gives 0. For example, 0.75 gives 1,
        /// 0.62 gives 2 and 0.05 gives 4.
        /// </summary>
        internal static short GetB(double k)
        {
            k = System.Math.Round(k, 2);
            if (k < 0.8 && k >= 0.7)
                return 1;
            else if (k < 0.7 && k >= 0.5)
                return 2;
            else if (k < 0.5 && k >= 0.1)
                return 3;
            else if (k < 0.1)
                return 4;
            else
                return 0;
        }

        /// <summary>
        /// Sets the group code and takes its caption from the security module's table info. Both
        /// values are passed into every warning item this checker creates.
        /// </summary>
        public ais7WarningCheckerI_DEFECT()
        {
            issoGrKod = "I_DEFECT";
            issoGrName = aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo(issoGrKod).Caption;
        }

        /// <summary>
        /// The order of steps matters here. Width, strength and height items are filtered by Fixed
        /// before the OB-absence items are added, so CheckOb output is never dropped in this
        /// method. CheckOb does its own filtering against recorded absence defects instead.
        /// </summary>
        private List<ais7WarningItem> GetMessagesADP(int cIsso)
        {
            List<ais7WarningItem> retVal = new List<ais7WarningItem>();

            // Counts open defects (datef is null) of the five listed codes, grouped by code. More
            // than one row means at least two different codes of this group are open at the same
            // time.
            DataTable tt = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader($"select c_defect, count(*) from i_defect where c_defect in (980,990,1000,1010,1020) and datef is null and c_isso={cIsso.ToString()} group by c_defect");
            // A single row is not a conflict, however many defects of that one code exist.
            if (tt.Rows.Count > 1)
            {
                List<string> r = new List<string>();
                foreach (DataRow item in tt.Rows)
                    r.Add($"\"{aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_DEFECT", (int)item[0])}\"");
                retVal.Add(new ais7WarningItem(cIsso, issoGrKod, issoGrName, "Введенные для сооружения дефекты по описанию перелома очертания продольного профиля являются взаимоисключающими.", string.Join(", ", r.ToArray())));
            }

            // When the system key reports blocked, only the conflict check and the OB-absence
            // check run.
            if (!AisSystemID.aisSystemKeyIdEx.IsBlocked())
            {
                retVal.AddRange(this.CheckProezd(cIsso));
                retVal.AddRange(this.CheckObForce(cIsso));
                retVal.AddRange(this.CheckObHeight(cIsso));
            }
            // Reading Fixed queries the database once per item. For strength and height items,
            // that read can also switch MessageType to Warning and store the recorded value, which
            // decides the text of the items that remain. The conflict item is a plain
            // ais7WarningItem, so this filter keeps it.
            retVal.RemoveAll(item => item is ais7WarningItemDefect && (item as ais7WarningItemDefect).Fixed);
            retVal.AddRange(this.CheckOb(cIsso));

            return retVal;
        }

        /// <summary>
        /// Truba path. It reads one aggregated row for the structure, raises at most one size item
        /// and, separately, one h_zas item, then drops the items already recorded.
        /// </summary>
        private List<ais7WarningItem> GetMessagesTRUBA(int cIsso)
        {
            List<ais7WarningItem> retVal = new List<ais7WarningItem>();

            // The left joins keep the structure row even when it has no I_TRUBA, S_RA or I_YCH_TR
            // rows; m1 and m2 are the minima of the two opening columns. The id must exist in
            // i_isso, because Rows[0] is read directly.
            DataRow row = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(string.Format(@"
                                select issolengthinplan(i_isso.c_isso) as L_TR, i_isso.C_KAT, h_zas, MIN(b_otvtr) m1, MIN(h_otvtr) m2, i_isso.C_TYPCROSS, c_obl from 
                                i_ISSO left outer join  I_TRUBA on i_isso.C_ISSO = I_TRUBA.C_ISSO
                                left outer join S_RA on s_ra.KRA = i_isso.KRA
                                left outer join I_YCH_TR on I_YCH_TR.C_ISSO = i_isso.C_ISSO
                                where i_isso.C_ISSO = {0}
                                group by i_isso.c_isso, i_isso.C_KAT, h_zas, i_isso.C_TYPCROSS, c_obl", cIsso)).Rows[0];

            // A null category becomes Undefined, which skips the category thresholds below. A null
            // length or size becomes NaN, and each threshold test checks for NaN first.
            ais7EnumKat cat = (row["C_KAT"] == System.DBNull.Value) ? ais7EnumKat.Undefined : (ais7EnumKat)System.Convert.ToInt16(row["C_KAT"]);
            double lengthTr = row["L_TR"] == System.DBNull.Value ? System.Double.NaN : System.Convert.ToDouble(row["L_TR"]);
            // The size used is the smaller of the two minima: m1 1.2 and m2 0.9 give 0.9. If
            // either minimum is null, no size rule runs.
            double trubaD = (row["m1"] == System.DBNull.Value || row["m2"] == System.DBNull.Value) ?
                System.Double.NaN :
                System.Math.Min(System.Convert.ToDouble(row["m1"]), System.Convert.ToDouble(row["m2"]));

            // The first rule wins. A size under 1.5 in a region listed in WinterKraList gives
            // parameter 1342 and skips the crossing-type and category rules.
            if (!System.Double.IsNaN(trubaD) && trubaD < 1.5 && row["c_obl"] != System.DBNull.Value && ais7WarningItemTrubaSize.WinterKraList.Contains(System.Convert.ToInt16(row["c_obl"])))
                retVal.Add(new ais7WarningItemTrubaSize(cIsso, issoGrKod, issoGrName, 1342));
            else
            {
                // For C_TYPCROSS 20 or 30, only the 0.75 threshold applies, whatever the category
                // or length, and a null length does not matter on this branch.
                if (row["C_TYPCROSS"] != System.DBNull.Value && !System.Double.IsNaN(trubaD) &&
                    new[] { 20, 30 }.Contains(System.Convert.ToInt16(row["C_TYPCROSS"])))
                {
                    if (trubaD < 0.75) retVal.Add(new ais7WarningItemTrubaSize(cIsso, issoGrKod, issoGrName, 1346));
                }
                else if (cat != ais7EnumKat.Undefined && !System.Double.IsNaN(trubaD) && !System.Double.IsNaN(lengthTr))
                {
                    // Worked cases: category II, length 25 and size 1.1 gives 1344. For other
                    // categories, length 12 and size 0.7 gives 1346, while length 12 and size 0.8
                    // gives nothing. Length 20 and size 0.9 gives 1345, and any length of 30 or
                    // more gives nothing.
                    switch (cat)
                    {
                        // IA, IB, IB2 and II share these limits: size under 1 below length 20, and
                        // size under 1.25 from length 20 upward.
                        case ais7EnumKat.IA:
                        case ais7EnumKat.IB:
                        case ais7EnumKat.IB2:
                        case ais7EnumKat.II:
                            {
                                if (lengthTr < 20 && trubaD < 1) retVal.Add(new ais7WarningItemTrubaSize(cIsso, issoGrKod, issoGrName, 1343));
                                if (lengthTr >= 20 && trubaD < 1.25) retVal.Add(new ais7WarningItemTrubaSize(cIsso, issoGrKod, issoGrName, 1344));
                                break;
                            }
                        default:
                            {
                                if (lengthTr < 15 && trubaD < 0.75) retVal.Add(new ais7WarningItemTrubaSize(cIsso, issoGrKod, issoGrName, 1346));
                                if (lengthTr >= 15 && lengthTr < 30 && trubaD < 1) retVal.Add(new ais7WarningItemTrubaSize(cIsso, issoGrKod, issoGrName, 1345));
                                break;
                            }
                    }
                }
            }

            // A value of 0.79 or less raises an h_zas item whose grade is derived from the value
            // itself. This test is independent of the size outcome.
            if (row["h_zas"] != System.DBNull.Value && (double)row["h_zas"] <= 0.79)
                retVal.Add(new ais7WarningItemTrubaHZas(cIsso, issoGrKod, issoGrName, (double)row["h_zas"]));

            // Every item in this list derives from ais7WarningItemDefect, so the cast yields an
            // object; reading Fixed queries the database once per item.
            retVal.RemoveAll(item => (item as ais7WarningItemDefect).Fixed);
            return retVal;
        }

        /// <summary>
        /// Dispatches on the construction group returned by GetCGrConstr. Any group other than ADP
        /// or Truba yields an empty list, not null.
        /// </summary>
        public override List<ais7WarningItem> GetMessages(int cIsso)
        {
            var strType = new aisIssoManagement().GetCGrConstr(cIsso);
            switch (strType)
            {
                case (short)aisGrConstr.ADP:
                    return GetMessagesADP(cIsso);
                case (short)aisGrConstr.Truba:
                    return GetMessagesTRUBA(cIsso);
            }
            return new List<ais7WarningItem>();
        }

        // Проверка ОБ на отсутствие дефекта
        protected List<ais7WarningItem> CheckOb(int cIsso)
        {
            // Finds the n_ps values whose passage has OB on either side and reports those not
            // covered by an open absence defect. A single open absence defect with n_constr -1
            // covers all of them. Example: OB on n_ps 1, 2 and 3, with an open defect on 2, leaves
            // 1 and 3 in the item.
            List<ais7WarningItem> retVal = new List<ais7WarningItem>();

            string sql = string.Format("select distinct n_ps from i_mp_proezd where (c_typog_l = {0} or c_typog_r={0}) and c_isso={1}", (short)ais7EnumS_TIPOGR.OB, cIsso);
            // The Select filter drops zero and negative n_ps values, so they never produce a
            // message.
            List<short> n_ps = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sql).Select("n_ps>0", "n_ps").ToList().ConvertAll(item => System.Convert.ToInt16(item["n_ps"])).ToList();
            sql = string.Format("select n_constr from i_defect where c_defect={0} and c_isso={1} and DATEF is null", ObAbsentDefectID, cIsso);
            // Only positive n_constr values and -1 are kept; -1 is read as covering every n_ps.
            List<int> n_constr = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sql).Select("n_constr>0 or n_constr=-1", "n_constr").ToList().ConvertAll(item => System.Convert.ToInt32(item["n_constr"]));
            n_ps.RemoveAll((short item) => n_constr.Contains(item) || n_constr.Contains(-1));
            if (n_ps.Count > 0)
            {
                // The item lists the remaining n_ps values, but its passages come from all OB rows
                // of the structure, not only from the uncovered ones.
                ais7WarningItemObAbsent n = new ais7WarningItemObAbsent(cIsso, issoGrKod, issoGrName, n_ps.ToArray());
                foreach (DataRow item in aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(string.Format("select distinct w_proezd from i_mp_proezd where (c_typog_l = {0} or c_typog_r={0}) and c_isso={1}", (short)ais7EnumS_TIPOGR.OB, cIsso)).Rows)
                    n.AddProezdID((ais7EnumS_WHE)(System.Convert.ToInt16(item["w_proezd"])));
                retVal.Add(n);
            }
            return retVal;
        }

        // Проверка ОБ на наличие грузоподъемности
        protected List<ais7WarningItem> CheckObHeight(int cIsso)
        {
            // Checks OB height for each passage side whose CWhe is defined. When the current
            // height is below the required one, the ratio picks a grade through GetB(double), and
            // sides with the same grade are merged into one item. Example: required 1.1 and
            // current 0.75 give about 0.68, which is grade 2. A side at 0.85 of the requirement
            // gives grade 0 and no item.
            List<ais7WarningItem> retVal = new List<ais7WarningItem>();

            foreach (DataRow item in aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(aisProezdData.getSQL(cIsso)).Rows)
            {
                // Rows missing any of c_grdu, c_Kat or k_polos are skipped for both sides.
                if (item["c_grdu"] != System.DBNull.Value &&
                    item["c_Kat"] != System.DBNull.Value &&
                    item["k_polos"] != System.DBNull.Value)
                {
                    aisProezdData opSideData = new aisProezdData(item, aisProezdData.pLocation.Left);

                    if (opSideData.CWhe != ais7EnumWheOb.Undefined)
                    {
                        ais7UsLevel UsLevel = ais7IssoOb.GetUsLevel(opSideData);
                        double requiredHeight = ais7IssoOb.GetObHeight(UsLevel, opSideData.CWhe, opSideData.TrotWidth);
                        double currentHeight = opSideData.Hogr;
                        if (currentHeight < requiredHeight)
                        {
                            double k = currentHeight / requiredHeight;
                            short B = GetB(k);
                            if (B > 0)
                            {
                                // Items are keyed by grade only, so sides of different passages
                                // with equal grade share one item. The cast holds because this
                                // list contains only height items.
                                ais7WarningItemMpProezd_ObHeight n = (ais7WarningItemMpProezd_ObHeight)retVal.FirstOrDefault(ii => (ii as ais7WarningItemMpProezd_ObHeight).B == B);
                                if (n == null)
                                {
                                    n = new ais7WarningItemMpProezd_ObHeight(cIsso, issoGrKod, issoGrName, k);
                                    retVal.Add(n);
                                }
                                // AddPsID and AddProezdID ignore duplicates. Assigning PValue
                                // keeps the smallest ratio seen, so a merged item reports its
                                // worst side: 0.68 followed by 0.72 leaves 0.68.
                                n.AddPsID(opSideData.NPs);
                                n.AddProezdID((ais7EnumS_WHE)(short)item["w_proezd"]);
                                n.AddObLocation("левое " + item["n_whe_ob_l"].ToString());
                                n.PValue = k;
                            }
                        }
                    }

                    // The right side is handled like the left, with n_whe_ob_r as the location
                    // label; both sides of one row can end up in the same item.
                    var opSideData2 = new aisProezdData(item, aisProezdData.pLocation.Right);
                    if (opSideData2.CWhe != ais7EnumWheOb.Undefined)
                    {
                        ais7UsLevel UsLevel2 = ais7IssoOb.GetUsLevel(opSideData2);
                        double requiredHeight2 = ais7IssoOb.GetObHeight(UsLevel2, opSideData2.CWhe, opSideData2.TrotWidth);
                        double currentHeight2 = opSideData2.Hogr;
                        if (currentHeight2 < requiredHeight2)
                        {
                            double s2 = currentHeight2 / requiredHeight2;
                            short B = GetB(s2);
                            if (B > 0)
                            {
                                ais7WarningItemMpProezd_ObHeight n2 = (ais7WarningItemMpProezd_ObHeight)retVal.FirstOrDefault(ii => (ii as ais7WarningItemMpProezd_ObHeight).B == B);
                                if (n2 == null)
                                {
                                    n2 = new ais7WarningItemMpProezd_ObHeight(cIsso, issoGrKod, issoGrName, s2);
                                    retVal.Add(n2);
                                }
                                n2.AddPsID(opSideData2.NPs);
                                n2.AddProezdID((ais7EnumS_WHE)(short)item["w_proezd"]);
                                n2.AddObLocation("правое " + item["n_whe_ob_r"].ToString());
                                n2.PValue = s2;
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        // Проверка ОБ на наличие грузоподъемности
        protected List<ais7WarningItem> CheckObForce(int cIsso)
        {
            // Checks OB strength for each side, and only when the actual mass is below the numeric
            // value of the usage level. The ratio is the mass share multiplied by the height share
            // capped at 1, so enough height never lifts it above the mass share. Example: level
            // value 200, mass 150 and height ratio 1.2 give 0.75, grade 1. With height ratio 0.8
            // the result is 0.6, grade 2.
            List<ais7WarningItem> retVal = new List<ais7WarningItem>();

            foreach (DataRow item in aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(aisProezdData.getSQL(cIsso)).Rows)
            {
                if (item["c_grdu"] != System.DBNull.Value &&
                    item["c_Kat"] != System.DBNull.Value &&
                    item["k_polos"] != System.DBNull.Value)
                {
                    aisProezdData opSideData = new aisProezdData(item, aisProezdData.pLocation.Left);
                    if (opSideData.CWhe != ais7EnumWheOb.Undefined)
                    {
                        ais7UsLevel UsLevel = ais7IssoOb.GetUsLevel(opSideData);
                        double actualMass = opSideData.Mogr;
                        // A side whose mass reaches the level is skipped even when its height is
                        // short; a height shortfall alone is reported by CheckObHeight.
                        if (actualMass < (short)UsLevel)
                        {
                            double requiredHeight = ais7IssoOb.GetObHeight(UsLevel, opSideData.CWhe, opSideData.TrotWidth);
                            double actualHeight = opSideData.Hogr;
                            // The division is done in double because actualMass is a double, so
                            // 150 / 200 yields 0.75, not 0.
                            double count = (actualMass / (short)UsLevel) * System.Math.Min(actualHeight / requiredHeight, 1);

                            short B = GetB(count);
                            if (B > 0)
                            {
                                // Items are grouped by grade, as in the height check; this list
                                // holds only strength items, so the cast holds.
                                ais7WarningItemMpProezd_ObForce n = (ais7WarningItemMpProezd_ObForce)retVal.FirstOrDefault(ii => (ii as ais7WarningItemMpProezd_ObForce).B == B);
                                if (n == null)
                                {
                                    n = new ais7WarningItemMpProezd_ObForce(cIsso, issoGrKod, issoGrName, count);
                                    retVal.Add(n);
                                }
                                n.AddPsID(opSideData.NPs);
                                n.AddProezdID((ais7EnumS_WHE)(short)item["w_proezd"]);
                                n.AddObLocation("левое " + item["n_whe_ob_l"].ToString());
                                n.PValue = count;
                            }
                        }
                    }

                    // The right side mirrors the left, with n_whe_ob_r as the location label.
                    var opSideData2 = new aisProezdData(item, aisProezdData.pLocation.Right);
                    if (opSideData2.CWhe != ais7EnumWheOb.Undefined)
                    {
                        ais7UsLevel UsLevel2 = ais7IssoOb.GetUsLevel(opSideData2);
                        double actualMass2 = opSideData2.Mogr;
                        if (actualMass2 < (short)UsLevel2)
                        {
                            double requiredHeight2 = ais7IssoOb.GetObHeight(UsLevel2, opSideData2.CWhe, opSideData2.TrotWidth);
                            double actualHeight2 = opSideData2.Hogr;
                            double count = (actualMass2 / (short)UsLevel2) * System.Math.Min(actualHeight2 / requiredHeight2, 1);

                            short B = GetB(count);
                            if (B > 0)
                            {
                                ais7WarningItemMpProezd_ObForce n = (ais7WarningItemMpProezd_ObForce)retVal.FirstOrDefault(ii => (ii as ais7WarningItemMpProezd_ObForce).B == B);
                                if (n == null)
                                {
                                    n = new ais7WarningItemMpProezd_ObForce(cIsso, issoGrKod, issoGrName, count);
                                    retVal.Add(n);
                                }
                                n.AddPsID(opSideData2.NPs);
                                n.AddProezdID((ais7EnumS_WHE)(short)item["w_proezd"]);
                                n.AddObLocation("правое " + item["n_whe_ob_r"].ToString());
                                n.PValue = count;
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Проверка ширины
        /// </summary>
        /// <param name="cIsso"></param>
        /// <returns></returns>
        protected List<ais7WarningItem> CheckProezd(int cIsso)
        {
            // Checks the width of each passage row. Rows are matched to cached rules by category
            // (IB and IB2 count as IA), speed, lane count, passage, crossing type, OB sides and
            // direction. The first rule whose width range holds b_gab decides, and only when it
            // yields no defect are the side widths b_lp and b_pb tested. Messages are merged by
            // grade and defect code.
            List<ais7WarningItem> mpProezdMessages = new List<ais7WarningItem>();

            // The inner joins need a v_adp row, an i_proezd row and matching i_mp_proezd rows. The
            // where clause excludes null b_gab, b_lp and b_pb, so the double casts on them in the
            // loop see values.
            string sql = $@"select n_ps, n_whe, c_kat, i_proezd.k_polos, i_proezd.w_proezd, c_naprav, b_gab, b_lp, b_pb, i_proezd.W_SPEED, i_isso.c_typcross, c_whe_l, c_whe_r
                            from i_isso  
                              inner join v_adp i_adp on i_adp.c_isso = i_isso.c_isso 
                              inner join i_proezd on i_proezd.c_isso = i_adp.c_isso 
                              inner join i_mp_proezd on i_mp_proezd.c_isso = i_isso.c_isso and i_mp_proezd.w_proezd = i_proezd.w_proezd 
                              left outer join s_whe on s_whe.c_whe = i_proezd.w_proezd 
                            where c_kat is not null and i_adp.k_polos is not null and b_gab is not null and b_lp is not null and b_pb is not null and i_isso.c_isso={cIsso.ToString()}";

            var dt = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sql);
            foreach (DataRow mpPRow in dt.Rows)
                if ((mpPRow["c_kat"] != System.DBNull.Value) &&
                    (mpPRow["k_polos"] != System.DBNull.Value) &&
                    (mpPRow["c_naprav"] != System.DBNull.Value))
                {
                    ais7EnumKat kat = (ais7EnumKat)(short)mpPRow["c_kat"];
                    // IB and IB2 rows are matched against the IA rules, so s_proezddata needs no
                    // rules of its own for them.
                    if (new[] { ais7EnumKat.IB, ais7EnumKat.IB2 }.Contains(kat)) kat = ais7EnumKat.IA;
                    short kPolos = (short)mpPRow["k_polos"];
                    ais7EnumS_WHE pr = (ais7EnumS_WHE)(short)mpPRow["w_proezd"];
                    ais7EnumS_NAPRAV napr = (ais7EnumS_NAPRAV)(short)mpPRow["c_naprav"];
                    // A null crossing type is treated as Road, and in the filter below a null
                    // W_SPEED is treated as High.
                    ais7EnumS_TYPCROSS cross = mpPRow["c_typcross"] != System.DBNull.Value ? (ais7EnumS_TYPCROSS)(short)mpPRow["c_typcross"] : ais7EnumS_TYPCROSS.Road;
                    double b_gab = (double)mpPRow["b_gab"];
                    bool bAtLeft = mpPRow["c_whe_l"] != System.DBNull.Value && ((short)mpPRow["c_whe_l"] == (short)ais7EnumTipNo.Ob);
                    bool bAtRight = mpPRow["c_whe_r"] != System.DBNull.Value && ((short)mpPRow["c_whe_r"] == (short)ais7EnumTipNo.Ob);
                    // Combines the two flags as explained at SeparatedObLocation. The result must
                    // equal the rule's sep_op exactly, so a one-side rule does not match a passage
                    // with OB on both sides.
                    SeparatedObLocation sepOb = (bAtLeft ? SeparatedObLocation.AtLeft : SeparatedObLocation.None) | (bAtRight ? SeparatedObLocation.AtRight : SeparatedObLocation.None);

                    List<CheckProezdDataItem> nextCheckList =
                      CPdata.Where(item => item.CKat == kat &&
                                           (short)item.CSpeed == (mpPRow["W_SPEED"] != System.DBNull.Value ? (short)mpPRow["W_SPEED"] : (short)ais7EnumS_WHE_SPEED.High) &&
                                           item.KPolos == kPolos &&
                                           item.Proezd == pr &&
                                           item.TypeCross == cross &&
                                           item.SeparatedOb == sepOb &&
                                           item.NapravEq(napr)).ToList();

                    // -1 means no decision yet. The loop stops at the first rule whose width range
                    // holds b_gab, and sets code only if that rule's Defect is positive. Example:
                    // rules [5, 6] with a defect and [6, 9] with 0, and b_gab 6.0: the loop stops
                    // at the first rule and takes its code.
                    short code = -1;
                    foreach (CheckProezdDataItem i in nextCheckList)
                    {
                        bool bb = i.Check(b_gab);
                        if (bb && i.Defect > 0)
                            code = i.Defect;
                        if (bb)
                        {
                            break;
                        }
                    }

                    // Side check, reached when no width rule set a code. The rule with Defect -1
                    // holds the acceptable side ranges; if both sides fit it, no code is set.
                    // Otherwise every rule whose side range holds either side becomes a candidate,
                    // and the one with the highest grade wins, the first in id order on a tie. A
                    // -1 rule can be a candidate too, but GetB(-1) is 0.
                    if (code == -1)
                    {
                        double bLp = (double)mpPRow["b_lp"];
                        double bRp = (double)mpPRow["b_pb"];
                        var checkAnd = nextCheckList.FirstOrDefault(i => i.Defect == -1);
                        if ((checkAnd == null) || (!checkAnd.CheckAnd(bLp, bRp)))
                        {
                            var retArr = nextCheckList.Where(i => i.CheckOr(bLp, bRp)).ToArray();
                            if (retArr.Length != 0)
                            {
                                short maxB = retArr.Max(i => GetB(i.Defect));
                                code = retArr.First(i => GetB(i.Defect) == maxB).Defect;
                            }
                        }
                    }

                    // Codes with grade 0 produce nothing. Messages are keyed by both grade and
                    // code, so two codes with the same grade give separate items, each collecting
                    // its own n_ps and passage values.
                    if (code != -1)
                    {
                        short B = GetB(code);
                        if (B > 0)
                        {
                            var n = (ais7WarningItemMpProezd_Gab)mpProezdMessages.Where(ii => (ii as ais7WarningItemMpProezd_Gab).B == B && (ii as ais7WarningItemMpProezd_Gab).CDefParam == code).FirstOrDefault();
                            if (n == null)
                            {
                                // The rule's code becomes the item's CDefParam, while its CDefect
                                // stays WidthDefectID. FixedConstr therefore looks for width
                                // defects described with this parameter and grade.
                                n = new ais7WarningItemMpProezd_Gab(cIsso, issoGrKod, issoGrName, code, B);
                                mpProezdMessages.Add(n);
                            }

                            n.AddPsID((short)mpPRow["n_ps"]);
                            n.AddProezdID((ais7EnumS_WHE)(short)mpPRow["w_proezd"]);
                        }
                    }
                }

            return mpProezdMessages;
        }

        /// <summary>
        /// Базовый дефект
        /// </summary>
        public class ais7WarningItemDefect : ais7WarningItem
        {
            /// <summary>
            /// -1 marks a letter as unused: Category skips it and FixedConstr adds no filter for
            /// it. Subclasses override only the letters they use, for example B in width items and
            /// D in h_zas items.
            /// </summary>
            public virtual short B { get { return -1; } }
            public virtual short D { get { return -1; } }
            public virtual short R { get { return -1; } }
            public virtual short G { get { return -1; } }
            public override string FixText { get { return "Исправить"; } }

            /// <summary>
            /// Joins the used letters with their values: B 2 alone gives "Б2", and B 1 with D 0
            /// gives "Б1,Д0". With no letter used the result is empty, and Text then omits the
            /// category part.
            /// </summary>
            public string Category
            {
                get
                {
                    List<string> s = new List<string>();
                    if (B != -1) s.Add("Б" + B.ToString());
                    if (D != -1) s.Add("Д" + D.ToString());
                    if (R != -1) s.Add("Р" + R.ToString());
                    if (G != -1) s.Add("Г" + G.ToString());
                    return string.Join(",", s.ToArray());
                }
            }

            /// <summary>
            /// Defect code searched in i_defect and named in Text. The base returns -1, and every
            /// concrete item class below overrides it.
            /// </summary>
            public virtual int CDefect
            {
                get { return -1; }
            }
            public int CGrConstr { get; protected set; }
            /// <summary>
            /// Strength and height items override this with -1.
            /// </summary>
            public virtual int DefaultRemID { get { return 3; } } //Ремонт

            /// <summary>
            /// Keeps the smallest value assigned, never above 1. Because pValue starts at -1, the
            /// first assignment stores min(1, value); later assignments keep the minimum. For
            /// example, 0.72, then 0.65, then 0.9 leaves 0.65. Code that writes pValue directly, as
            /// the h_zas item does, bypasses the cap.
            /// </summary>
            public double PValue
            {
                get
                {
                    return pValue;
                }
                set
                {
                    pValue = System.Math.Min(pValue == -1 ? 1.0 : PValue, value);
                }
            }

            public virtual int CDefParam { get; set; }
            /// <summary>
            /// CDefParam starts at -1, which means FixedConstr adds no parameter filter until a
            /// subclass sets a value.
            /// </summary>
            public ais7WarningItemDefect(int cIsso, string grKod, string grName, string text) : base(cIsso, grKod, grName, text, null)
            {
                this.CDefParam = -1;
            }

            /// <summary>
            /// -1 means unset; NewDefect writes null for it.
            /// </summary>
            protected double pValue = -1;

            /// <summary>
            /// Returns the n_constr values that already carry an open defect of CDefect matching
            /// this item's parameter and used letters. Each defect is read through its latest
            /// i_def_mod date and the i_def_descr rows of that same date. A row with n_constr -1 or
            /// null means the whole structure and is returned as the single value -1. Otherwise the
            /// result lists the n_constr values, and is empty when nothing matches.
            /// </summary>
            public virtual short[] FixedConstr
            {
                get
                {
                    string param = "";
                    if (CDefParam != -1) param = param + " and C_DEFPARAM = " + CDefParam.ToString();
                    if (B != -1) param = param + " and i_def_descr.b=" + B.ToString();
                    if (D != -1) param = param + " and i_def_descr.d=" + D.ToString();
                    if (R != -1) param = param + " and i_def_descr.r=" + R.ToString();
                    if (G != -1) param = param + " and i_def_descr.g=" + G.ToString();

                    string sql = $@"select i_defect.n_constr, i_def_descr.value from i_defect  
                            left outer join i_def_mod on (i_def_mod.c_isso = i_defect.c_isso and i_def_mod.n_def=i_defect.n_def and  
                                i_def_mod.date = (select max(date) from i_def_mod where i_def_mod.c_isso = i_defect.c_isso and i_def_mod.n_def=i_defect.n_def)) 
                            left outer join i_def_descr on (i_def_descr.c_isso = i_def_mod.c_isso and i_def_descr.n_def = i_def_mod.n_def and i_def_mod.date = i_def_descr.date) 
                          where i_defect.datef is null and i_defect.c_defect={CDefect} and i_defect.c_isso = {CIsso} {param}";
                    var dt = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sql);
                    // A single whole-structure row takes precedence over any per-item rows.
                    if (dt.Select("n_constr = -1 or n_constr is null").Length > 0)
                        return new short[] { -1 };
                    List<short> retVal = new List<short>();
                    foreach (DataRow item in dt.Rows)
                        if (item["n_constr"] != System.DBNull.Value)
                            retVal.Add((short)item["n_constr"]);

                    return retVal.ToArray();
                }
            }
            /// <summary>
            /// Base rule: the item counts as fixed only when a whole-structure defect exists.
            /// Width-type items also accept full coverage of their n_ps values.
            /// </summary>
            public virtual bool Fixed
            {
                get
                {
                    return FixedConstr.Contains((short)(-1));
                }
            }
            /// <summary>
            /// Error items read as a missing defect, and Warning items as a recorded defect whose
            /// degree does not match; other message types fall back to the base text. FixedConstr
            /// can change the type, so the text reflects the latest read.
            /// </summary>
            public override string Text
            {
                get
                {
                    switch (MessageType)
                    {
                        case aisLogItemType.Error:
                            {
                                return string.Format("Отсутствует дефект \"{0}\" при его необходимости{1}",
                                    aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_DEFECT", CDefect),
                                    (Category != "") ? $" (категория {Category})" : "");
                            }
                        case aisLogItemType.Warning:
                            {
                                return string.Format("Введенный дефект \"{0}\"{1} имеет степень развития, не соответствующую фактической ситуации",
                                    aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_DEFECT", CDefect),
                                    (Category != "") ? $" категории {Category}" : "");
                            }
                    }
                    return base.Text;
                }
                set
                {
                    base.Text = value;
                }
            }
        }

        /// <summary>
        /// Дефекты отсутствия ОБ
        /// </summary>
        public class ais7WarningItemObAbsent : ais7WarningItemMpProezd_Gab
        {
            /// <summary>
            /// Reports OB absence for the listed n_ps values, reusing the width-item coverage rule,
            /// so Fixed compares psList with the n_constr values of open absence defects. Its B is
            /// the numeric value of ais7EnumDefectPeril.PodDop, passed through the width
            /// constructor.
            /// </summary>
            public override int CDefect { get { return ObAbsentDefectID; } }
            public ais7WarningItemObAbsent(int cIsso, string grKod, string grName, short[] ConstrList) : base(cIsso, grKod, grName, (int)ais7EnumDefParam.DefObAbsenceIsc, (short)ais7EnumDefectPeril.PodDop)
            {
                // The PsList setter adds values through AddPsID, which drops duplicates. CGrConstr
                // and MessageType replace the values set by the base constructor.
                PsList = ConstrList.ToList();
                CGrConstr = (int)aisGrConstr.Ob;
                MessageType = aisLogItemType.Error;
            }

            /// <summary>
            /// Unlike the base error text, this text has no category suffix.
            /// </summary>
            public override string Text
            {
                get
                {
                    return string.Format("Отсутствует дефект \"{0}\" при его необходимости",
                        aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_DEFECT", ObAbsentDefectID)
                        );
                }
            }
        }
        /// <summary>
        /// Дефект ширины
        /// </summary>
        public class ais7WarningItemMpProezd_Gab : ais7WarningItemDefect
        {
            /// <summary>
            /// Holds the grade passed to the constructor, which B returns.
            /// </summary>
            private short b;
            /// <summary>
            /// The getter returns the live list. The setter does not replace the list; it appends
            /// each value not yet present.
            /// </summary>
            public List<short> PsList
            {
                get
                {
                    return psList;
                }
                set
                {
                    foreach (short item in value)
                        this.AddPsID(item);
                }
            }

            /// <summary>
            /// These are the n_ps values the item covers; Fixed checks each one against the
            /// recorded n_constr values.
            /// </summary>
            public void AddPsID(short psId)
            {
                if (!psList.Contains(psId))
                    psList.Add(psId);
            }
            /// <summary>
            /// Collects distinct passage values for LDef, which sorts this list in place.
            /// </summary>
            public void AddProezdID(ais7EnumS_WHE value)
            {
                if (!proezdData.Contains(value))
                    proezdData.Add(value);
            }

            public override int CDefect
            {
                get
                {
                    return WidthDefectID;
                }
            }

            public override short B
            {
                get
                {
                    return b;
                }
            }

            protected List<short> psList = new List<short>();
            private List<ais7EnumS_WHE> proezdData = new List<ais7EnumS_WHE>();

            /// <summary>
            /// Width items start as errors in the Prohod group. cDefParam is a rule's defect code
            /// when called from CheckProezd, and an S_DEFPARAM id when called from the subclasses.
            /// </summary>
            public ais7WarningItemMpProezd_Gab(int cIsso, string grKod, string grName, int cDefParam, short B) : base(cIsso, grKod, grName, "")
            {
                this.MessageType = aisLogItemType.Error;
                this.b = B;
                CGrConstr = (int)aisGrConstr.Prohod;

                this.CDefParam = cDefParam;
            }

            /// <summary>
            /// Writes a new defect to three tables with one shared date: i_defect with the letter
            /// pairs, i_def_mod with the description, remediation and w_def text, and i_def_descr
            /// with CDefParam and PValue. FixedConstr links i_def_mod to i_def_descr by date, so
            /// the shared date keeps the rows together. Every insert uses d 0, r 2 and g false.
            /// </summary>
            public void NewDefect(System.DateTime DateDef, short NConstr, string LDef, string WDef, int CRem, double CRemVol)
            {
                short d = 0;
                short r = 2;
                bool g = false;
                // Capitalizes the first letter; an empty LDef is left unchanged.
                if (LDef.Length > 0) LDef = LDef.ToUpper()[0].ToString() + LDef.Substring(1, LDef.Length - 1);
                var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                object tmp = db.ExecSQLScalar("select max(n_def) from i_defect where c_isso =" + this.CIsso.ToString());
                // The next number is the structure's maximum plus 1, so a maximum of 7 gives 8. A
                // non-short scalar, such as DBNull for a structure with no defects, starts
                // numbering at 1.
                short numDef = (tmp is short) ? (short)((short)tmp + 1) : (short)1;

                db.ExecSQL(string.Format(
                    "insert into i_defect (c_isso, n_def, c_defect, c_gr_constr, n_constr, b,b1, d,d1, r,r1, g,g1, date) values ({0}, {1}, {9}, {2}, {3}, {4},{4},{5},{5},{6},{6},{7},{7}, {8}) ",
                        CIsso, numDef, CGrConstr, NConstr, B, d, r, g, DateDef.DateToDbString(), CDefect));
                // Single quotes in text are doubled, and a null WDef becomes an empty string. A
                // CRem of -1 writes null for both the remediation id and the volume.
                db.ExecSQL(string.Format(
                    "insert into i_def_mod (c_isso, n_def, date, l_def, c_rem, v_rem, w_def) values ({0}, {1}, {2}, '{3}', {4}, {5}, '{6}')",
                        CIsso, numDef, DateDef.DateToDbString(), LDef.Replace("'", "''"), (CRem != -1) ? CRem.ToString() : "null", (CRem != -1) ? CRemVol.ToDbString() : "null", WDef?.Replace("'", "''")));

                // A PValue of -1, meaning never assigned, is written as null.
                db.ExecSQL(string.Format(
                  "insert into i_def_descr (c_isso, n_def, date, c_defparam, value, b,b1, d,d1, r,r1, g,g1) values ({0}, {1}, {2}, {3}, {8}, {4},{4}, {5},{5}, {6},{6}, {7},{7})",
                      CIsso, numDef, DateDef.DateToDbString(), CDefParam, B, d, r, g, (PValue != -1) ? PValue.ToDbString() : "null"));
            }

            /// <summary>
            /// The item is fixed when a whole-structure defect exists or every n_ps value is among
            /// the recorded n_constr values. Example: psList {1, 2} with recorded {2} leaves 1
            /// uncovered, so it is not fixed. An empty psList counts as fixed.
            /// </summary>
            public override bool Fixed
            {
                get
                {
                    List<short> ps = new List<short>(psList);
                    // FixedConstr is read only once here; in strength and height items that single
                    // read may change MessageType.
                    short[] fps = this.FixedConstr;
                    ps.RemoveAll(item => fps.Contains(item));
                    return fps.Contains((short)(-1)) || (ps.Count == 0);
                }
            }

            /// <summary>
            /// Builds the passage text from the enum descriptions: descriptions A and B give "A, b
            /// проезды". It returns an empty string when no passage was added.
            /// </summary>
            public virtual string LDef
            {
                get
                {
                    if (proezdData.Count == 0)
                        return "";
                    string retVal = "";
                    proezdData.Sort();
                    foreach (ais7EnumS_WHE item in proezdData)
                        retVal += aisEnum.GetEnumDescription(item).ToLower() + ", ";
                    retVal = retVal.Substring(0, retVal.Length - 2);
                    retVal += (proezdData.Count > 1) ? " проезды" : " проезд" ;
                    retVal = retVal.ToUpper()[0].ToString() + retVal.Substring(1, retVal.Length - 1);
                    return retVal;
                }
            }
        }
        /// <summary>
        /// Дефект прочности ОБ
        /// </summary>
        public class ais7WarningItemMpProezd_ObForce : ais7WarningItemMpProezd_Gab
        {
            /// <summary>
            /// Holds the recorded value found out of tolerance by the last FixedConstr read; ExText
            /// shows it.
            /// </summary>
            protected double currentValue = 0;

            public override int DefaultRemID { get { return -1; } }

            /// <summary>
            /// Location labels are "левое " or "правое " plus the side value; repeated labels are
            /// ignored.
            /// </summary>
            public void AddObLocation(string location)
            {
                if (!obLocations.Contains(location))
                    obLocations.Add(location);
            }

            public override int CDefect
            {
                get
                {
                    return ObForceDefectID;
                }
            }
            protected List<string> obLocations = new List<string>();

            /// <summary>
            /// The grade is computed from the ratio before the base constructor runs, and PValue
            /// then stores min(1, k). The S_DEFPARAM id is always ParamID, and the group becomes
            /// Ob.
            /// </summary>
            public ais7WarningItemMpProezd_ObForce(int cIsso, string grKod, string grName, double k) : base(cIsso, grKod, grName, ParamID, GetB(k))
            {
                this.PValue = k;
                this.CGrConstr = (int)aisGrConstr.Ob;
            }

            /// <summary>
            /// For Warning items, shows the recorded value next to the required one with two
            /// decimals, for example 0.70 against 0.60.
            /// </summary>
            public override string ExText
            {
                get
                {
                    if (MessageType == aisLogItemType.Warning)
                    {
                        return string.Format("Указанное значение степени развития \"{0}\" - {1:f2}, требуемое значение - {2:f2}",
                               aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_DEFPARAM", ParamID),
                               this.currentValue, this.pValue);
                    }
                    return base.ExText;
                }
                set
                {
                    base.ExText = value;
                }
            }

            /// <summary>
            /// Appends the OB labels to the passage text: labels "левое 1" and "правое 2" become ".
            /// Левое 1, правое 2 ОБ" after the passage part.
            /// </summary>
            public override string LDef
            {
                get
                {
                    string obs = "";
                    foreach (string item in obLocations)
                        obs += item + ", ";
                    obs = obs.Substring(0, obs.Length - 2) + " ОБ";
                    obs = obs = obs.ToUpper()[0].ToString() + obs.Substring(1, obs.Length - 1);
                    return base.LDef + ". " + obs;
                }
            }

            /// <summary>
            /// Searches open defects of this code with the same B, without the parameter filter
            /// used by the base class. A recorded value matches when it is at most 10% above
            /// PValue. With PValue 0.6, a recorded 0.65 gives a ratio of 1.08 and matches. A
            /// recorded 0.7 gives 1.17, which turns the item into a Warning with currentValue 0.7.
            /// </summary>
            public override short[] FixedConstr
            {
                get
                {
                    string sql = "select i_defect.n_constr, i_def_descr.value from i_defect  " +
                                       "left outer join i_def_mod on (i_def_mod.c_isso = i_defect.c_isso and i_def_mod.n_def=i_defect.n_def and  " +
                                           "i_def_mod.date = (select max(date) from i_def_mod where i_def_mod.c_isso = i_defect.c_isso and i_def_mod.n_def=i_defect.n_def)) " +
                                       "left outer join i_def_descr on (i_def_descr.c_isso = i_def_mod.c_isso and i_def_descr.n_def = i_def_mod.n_def and i_def_mod.date = i_def_descr.date) " +
                                     $"where i_defect.datef is null and i_defect.c_defect={this.CDefect} and i_defect.c_isso = {this.CIsso} and i_def_descr.b={this.B}";
                    var dt = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sql);
                    // With whole-structure rows, the smallest recorded value, capped at 1, decides
                    // for the whole structure. If that value is out of tolerance, an empty array
                    // is returned, and Fixed then depends only on psList being empty.
                    if (dt.Select("n_constr = -1").Length > 0)
                    {
                        double m = 1;
                        foreach (DataRow item in dt.Select("n_constr = -1"))
                            m = System.Math.Min(m, System.Convert.ToDouble(item["value"]));
                        if (m <= PValue || m / PValue <= 1.1)
                            return new short[] { -1 };
                        else
                        {
                            MessageType = aisLogItemType.Warning;
                            currentValue = m;
                            return new short[0];
                        }
                    }
                    else
                    {
                        // Per-item rows: each n_constr whose value is within tolerance counts as
                        // covered. Any out-of-tolerance row marks the item as Warning and stores
                        // that value in currentValue, so the last such row wins. Rows with a null
                        // n_constr are skipped.
                        List<short> retVal = new List<short>();
                        foreach (DataRow item in dt.Rows)
                        {
                            if (item["n_constr"] != System.DBNull.Value)
                            {
                                double m = System.Convert.ToDouble(item["value"]);
                                if (m <= PValue || m / PValue <= 1.1)
                                {
                                    retVal.Add((short)item["n_constr"]);
                                }
                                else
                                {
                                    MessageType = aisLogItemType.Warning;
                                    currentValue = m;
                                }
                            }
                        }
                        return retVal.ToArray();
                    }
                }
            }
        }
        /// <summary>
        /// Дефект высоты ОБ
        /// </summary>
        public class ais7WarningItemMpProezd_ObHeight : ais7WarningItemMpProezd_ObForce
        {
            /// <summary>
            /// Uses the same grading, tolerance, labels and text as strength items; only the defect
            /// code differs, so FixedConstr searches for height defects.
            /// </summary>
            public override int CDefect
            {
                get
                {
                    return ObHeightDefectID;
                }
            }
            public ais7WarningItemMpProezd_ObHeight(int cIsso, string grKod, string grName, double k) : base(cIsso, grKod, grName, k) { }
        }

        /// <summary>
        /// Warning item for Truba size. CDefParam holds the threshold parameter chosen in
        /// GetMessagesTRUBA, and Text names it from S_DEFPARAM. No letters are used, so the base
        /// FixedConstr filters on CDefParam only.
        /// </summary>
        public class ais7WarningItemTrubaSize : ais7WarningItemDefect
        {
            public override int CDefect { get { return 1162; } }
            public override string FixText { get { return null; } }
            /// <summary>
            /// Region codes compared with c_obl; each read builds a new array.
            /// </summary>
            internal static short[] WinterKraList
            {
                get { return new short[] { 28, 38, 24, 49, 70, 17, 86, 89, 75, 87, 14 }; }
            }

            public ais7WarningItemTrubaSize(int cIsso, string grKod, string grName, int cDefParam) : base(cIsso, grKod, grName, "")
            {
                this.CDefParam = cDefParam;
                this.MessageType = aisLogItemType.Warning;
            }

            public override string Text
            {
                get
                {
                    return string.Format("Отсутствует дефект \"{0}\" при его необходимости{1}",
                                        aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_DEFECT", CDefect),
                                        $" (степень развития \"{aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_DEFPARAM", CDefParam)}\")");
                }
                // Assigned text is discarded, so Text always comes from the getter.
                set
                {
                }
            }

            /// <summary>
            /// An open defect of this code with parameter 1342 covers the structure for any size
            /// parameter. Otherwise the base search on this item's own parameter applies.
            /// </summary>
            public override short[] FixedConstr
            {
                get
                {
                    string sql = $@"select count(*) from i_defect  
                                        left outer join i_def_mod on (i_def_mod.c_isso = i_defect.c_isso and i_def_mod.n_def=i_defect.n_def and  
                                            i_def_mod.date = (select max(date) from i_def_mod where i_def_mod.c_isso = i_defect.c_isso and i_def_mod.n_def=i_defect.n_def)) 
                                        left outer join i_def_descr on (i_def_descr.c_isso = i_def_mod.c_isso and i_def_descr.n_def = i_def_mod.n_def and i_def_mod.date = i_def_descr.date) 
                                        where i_defect.datef is null and i_defect.c_defect={CDefect} and i_defect.c_isso = {CIsso} and i_def_descr.c_defparam = 1342";
                    int n = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<int>(sql);
                    if (n > 0)
                        return new short[] { -1 };
                    else
                        return base.FixedConstr;
                }
            }
        }

        /// <summary>
        /// Warning for a low h_zas value. D grades the value: below 0.3 gives 2, below 0.75 gives
        /// 1, and anything else gives 0. So 0.5 reads as category "Д1" and 0.78 as "Д0".
        /// </summary>
        public class ais7WarningItemTrubaHZas : ais7WarningItemDefect
        {
            public override int CDefect { get { return 1094; } }
            public override string FixText { get { return null; } }

            private short d;
            public override short D { get { return d; } }

            public ais7WarningItemTrubaHZas(int cIsso, string grKod, string grName, double pv) : base(cIsso, grKod, grName, "")
            {
                // Writing the field directly skips the PValue setter and its cap. CDefParam stays
                // -1, so FixedConstr filters on the code and D only.
                this.pValue = pv;
                if (pv < 0.3)
                    d = 2;
                else if (pv < 0.75)
                    d = 1;
                else
                    d = 0;
                this.MessageType = aisLogItemType.Warning;
            }

            public override string Text
            {
                get
                {
                    return string.Format("Отсутствует дефект \"{0}\" при его необходимости{1}",
                                            aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_DEFECT", CDefect), (Category != "") ? $" (категория {Category})" : "");
                }
            }
        }

        /// <summary>
        /// One rule row of s_proezddata: the matching keys, [min, max] pairs for the total width W
        /// and the side widths Wl and Wr, and the defect the rule yields. A positive Defect is a
        /// width defect code; -1 marks the row whose side ranges are acceptable.
        /// </summary>
        internal class CheckProezdDataItem
        {
            public int Id { get; set; }
            public ais7EnumKat CKat { get; set; }
            public ais7EnumS_WHE_SPEED CSpeed { get; set; }
            public short KPolos { get; set; }
            public ais7EnumS_WHE Proezd { get; set; }
            public ais7EnumS_TYPCROSS TypeCross { get; set; }
            public ais7EnumS_NAPRAV[] Naprav { get; set; }

            public double[] W { get; set; }
            public double[] Wl { get; set; }
            public double[] Wr { get; set; }
            public short Defect { get; set; }

            public SeparatedObLocation SeparatedOb { get; set; }

            /// <summary>
            /// c_naprav2 is optional; when present, the rule matches either of two directions.
            /// Every other column is cast without a null check, so each must be filled in the
            /// table.
            /// </summary>
            public CheckProezdDataItem(DataRow tRow)
            {
                Id = (int)tRow["id"];
                CKat = (ais7EnumKat)(short)tRow["c_kat"];
                KPolos = (short)tRow["k_polos"];
                Proezd = (ais7EnumS_WHE)(short)tRow["c_whe"];
                CSpeed = (ais7EnumS_WHE_SPEED)(short)tRow["c_whe_speed"];
                TypeCross = (ais7EnumS_TYPCROSS)(short)tRow["c_typcross"];
                Naprav = tRow["c_naprav2"] == System.DBNull.Value ?
                          new[] { (ais7EnumS_NAPRAV)(short)tRow["c_naprav1"] } :
                          new[] { (ais7EnumS_NAPRAV)(short)tRow["c_naprav1"], (ais7EnumS_NAPRAV)(short)tRow["c_naprav2"] };
                W = new double[] { (double)tRow["width_min"], (double)tRow["width_max"] };
                Wl = new double[] { (double)tRow["sl_left_min"], (double)tRow["sl_left_max"] };
                Wr = new double[] { (double)tRow["sl_right_min"], (double)tRow["sl_right_max"] };
                Defect = System.Convert.ToInt16(tRow["c_defect"]);
                SeparatedOb = (SeparatedObLocation)(short)tRow["sep_op"];
            }

            /// <summary>
            /// Used in the CheckProezd filter; it is true when the passage direction is one of the
            /// listed directions.
            /// </summary>
            public bool NapravEq(ais7EnumS_NAPRAV n)
            {
                return Naprav.Contains(n);
            }

            /// <summary>
            /// CheckOr and CheckAnd ignore a side range whose length is zero or negative.
            /// </summary>
            double Wl_length => Wl[1] - Wl[0];
            double Wr_length => Wr[1] - Wr[0];

            /// <summary>
            /// Sets the column order of AsText; a suffix ":n" selects element n of an array
            /// property.
            /// </summary>
            string[] props => new string[] { "CKat", "KPolos", "Proezd", "CSpeed", "TypeCross", "Naprav:0", "Naprav:1", "W:0", "W:1", "Wl:0", "Wl:1", "Wr:0", "Wr:1", "Defect" };

            /// <summary>
            /// Reads a property by name through reflection. An index past the end of the array
            /// returns an empty string, so a one-direction rule prints an empty string for
            /// Naprav:1; null values also print as empty.
            /// </summary>
            string propValue(string pName)
            {
                var pi = this.GetType().GetProperty(pName.Split(':').First());
                int j = (pName.Split(':').Count() > 1) ? int.Parse(pName.Split(':')[1]) : -1;
                var value = (j == -1) ? pi.GetValue(this) : (pi.GetValue(this) as System.Array);
                if (value is System.Array)
                    return ((j < (value as System.Array).Length) ? (value as System.Array).GetValue(j).ToString() : "");
                if (value == null)
                    return "";
                return value.ToString();
            }

            public string AsText => string.Join("\t", props.Select(i => propValue(i)));

            /// <summary>
            /// The range is inclusive at both ends: with W [6, 7.5], both 6 and 7.5 match.
            /// </summary>
            public bool Check(double w)
            {
                return ((w >= W[0]) && (w <= W[1]));
            }
            /// <summary>
            /// True when any active side range holds its width; with no active side range the
            /// result is false. Example: with Wl [0, 0.75] and Wr unset, wl 0.5 matches whatever wr
            /// is.
            /// </summary>
            public bool CheckOr(double wl, double wr)
            {
                bool retVal = false;
                if (Wl_length > 0) retVal |= (wl >= Wl[0]) && (wl <= Wl[1]);
                if (Wr_length > 0) retVal |= (wr >= Wr[0]) && (wr <= Wr[1]);
                return retVal;
            }
            /// <summary>
            /// True unless an active side range fails; with no active side range every passage
            /// passes. Example: with Wl and Wr both [0.75, 1.5], wl 1.0 and wr 0.5 fails.
            /// </summary>
            public bool CheckAnd(double wl, double wr)
            {
                bool retVal = true;
                if (Wl_length > 0) retVal &= (wl >= Wl[0]) && (wl <= Wl[1]);
                if (Wr_length > 0) retVal &= (wr >= Wr[0]) && (wr <= Wr[1]);
                return retVal;
            }
            /// <summary>
            /// One-line form: category and lane count, speed, passage and directions, then the
            /// three ranges in brackets and the defect code last.
            /// </summary>
            public override string ToString()
            {
                return $"{CKat}({KPolos}), {CSpeed} {Proezd} ({(Naprav.Length == 1 ? $"{Naprav[0]}" : $"{Naprav[0]},{Naprav[1]}")}), [{W[0]}-{W[1]}], [{Wl[0]}-{Wl[1]}], [{Wr[0]}-{Wr[1]}]: {Defect}";
            }
        }
    }
}
