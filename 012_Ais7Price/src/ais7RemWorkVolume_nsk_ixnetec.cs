/*
 * Defines volume rules for specific maintenance works; each class pairs an IsNesessary test with a
 * Calculate formula over structure measurements read by SQL scalar queries. The base class
 * supplies those measurements, such as length, carriageway count and widths, through execScalar,
 * and the derived classes combine them. Two classes reuse a parent's rules unchanged. A Calculate
 * result of NaN means no volume is computed, and aisRemWorkPrice stores such a volume as zero.
 */
using Ais7Price;
using AisDatabaseCore;
using AisIssoCore;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using System;
using System.Linq;

namespace Ais7Price
{
    class ais7RemWorkVolume_nsk_ixnetec : ais7RemWorkVolume
    {
        protected int proezdCount(int cIsso)
        {
            return execScalar<int>(String.Format("select count(*) from i_proezd where c_isso = {0}", cIsso));
        }
        protected double Lm(int cIsso)
        {
            return execScalar<double>(String.Format("select IssoLength({0})", cIsso));
        }
        protected virtual bool ifADP(int cIsso)
        {
            return execScalar<int>(String.Format("select count(*) from s_typisso where C_GR_CONSTR = 70 and C_TYPISSO = (select max(c_typisso) from i_isso where c_isso = {0})", cIsso)) == 1;
        }
        /// <summary>
        /// Returns the largest total of b_gab across the I_MP.n_ps groups, or 0 when no rows match.
        /// </summary>
        protected virtual double Bm(int cIsso)
        {
            return execScalar<double>(String.Format(@"select coalesce(max(gab), 0) from(
                    select I_MP.n_ps, sum(b_gab) gab from I_MP
                        left outer  join I_PROEZD on I_PROEZD.C_ISSO = i_mp.C_ISSO                               
                          left outer join I_MP_PROEZD on I_MP_PROEZD.C_ISSO = i_mp.C_ISSO and I_MP_PROEZD.N_PS = i_mp.N_PS and I_MP_PROEZD.W_PROEZD = I_PROEZD.W_PROEZD
                    where  I_MP.c_isso = {0}
                    group by I_MP.n_ps) gg ", cIsso));
        }
        protected virtual double Bps(int cIsso)
        {
            return execScalar<double>(String.Format("select max(B_PS) from i_ps where c_isso = {0}", cIsso));
        }
        protected virtual double Bmp(int cIsso)
        {
            return execScalar<double>(String.Format("select max(B_MP) from i_mp where c_isso = {0}", cIsso));
        }
        /// <summary>
        /// Truncates, then moves an odd result up by one: 5.7 gives 6, 4.9 gives 4 and −3.2 gives
        /// −2.
        /// </summary>
        protected double roundToEven(double value)
        {
            double val = Math.Truncate(value);
            return (Math.Truncate(val / 2) * 2 == val ? val : val + 1);
        }
    }

    #region 7-10010
    class ais7RemWorkVolume_10010_ : ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            // Counts only rows with C_DOPOK 290 or 300; the next query counts all rows for
            // comparison.
            int ifSpec = execScalar<int>(String.Format("select count(*) from I_PODXOD_PROEZD where c_isso = {0} and C_DOPOK in (290, 300)", cIsso));
            int ifAll = execScalar<int>(String.Format("select count(*) from I_PODXOD_PROEZD where c_isso = {0}", cIsso));
            // True when every row has one of those codes, including when there are no rows at all.
            return ifSpec == ifAll;
        }
        public override double Calculate(int cIsso)
        {
            // For example, a length of 50 with one carriageway gives (50 + 36) · 2 = 172. Any
            // other count uses 4.
            return (Lm(cIsso) + 36) * (proezdCount(cIsso) == 1 ? 2 : 4);
        }
    }
    #endregion

    #region 7-10020
    class ais7RemWorkVolume_10020_ : ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            int ifSpec = execScalar<int>(String.Format("select count(*) from I_PODXOD_PROEZD where c_isso = {0} and C_DOPOK in (290, 300)", cIsso));
            int ifAll = execScalar<int>(String.Format("select count(*) from I_PODXOD_PROEZD where c_isso = {0}", cIsso));
            // The exact complement of the 10010 test, so for a given structure exactly one of the
            // two applies. With no rows this one is false.
            return ifSpec != ifAll;
        }
        public override double Calculate(int cIsso)
        {
            return (Lm(cIsso) + 36) * Bm(cIsso);
        }
    }
    #endregion

    #region 7-10030
    class ais7RemWorkVolume_10030_ : ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool Aprox
        { get { return true; } }

        public override bool IsNesessary(int cIsso)
        { return true; }
        /// <summary>
        /// For example, a length of 40, a summed per-n maximum b_ltr of 3 and no barrier of type 10
        /// or 15 give 40·3 + 40·2·0.15 = 132. With such a barrier the factor is 0.6.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            int ifForTroll = execScalar<int>(String.Format(@"select count(*) from I_MP_proezd where (C_TYPOG_l in (10,15) or c_typog_r in (10,15)) and c_isso = {0}", cIsso));
            double ltr = (
                Lm(cIsso) * execScalar<double>(String.Format(@"select sum(ltr) from
                                    (select n, max(b_ltr) ltr from i_mp_trot where c_isso = {0} group by n) ltr", cIsso))
                );
            return ltr + Lm(cIsso) * 2 * (ifForTroll > 0 ? 0.6 : 0.15);
        }
    }
    /// <summary>
    /// Uses the 10030 rules unchanged.
    /// </summary>
    class ais7RemWorkVolume_10470_ : ais7RemWorkVolume_10030_
    {
    }
    #endregion

    #region 7-10040
    class ais7RemWorkVolume_10040_ : ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            // Needed when any I_MP_VODOTV row for the structure has C_VODOTV 10 or 20.
            return execScalar<int>(String.Format("select count(*) from I_MP_VODOTV where C_VODOTV in (10, 20) and c_isso = {0}", cIsso)) > 0;
        }
        public override double Calculate(int cIsso)
        {
            // There is no volume formula, so NaN is returned.
            return double.NaN;
        }
    }
    class ais7RemWorkVolume_10480_ : ais7RemWorkVolume_10040_
    {
    }
    #endregion
}
