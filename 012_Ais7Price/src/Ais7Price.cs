/*
 * Works out repair-work volumes for one structure, identified by cIsso. GetVolume and GetWork take
 * a numeric repair code and build the class name ais7RemWorkVolume_<code>_ in this namespace, then
 * create that class by reflection, so a new code needs a class with exactly that name. Each
 * subclass answers two questions: IsNesessary says whether the work applies to the structure, and
 * Calculate gives its volume, mostly from scalar SQL run through execScalar. Many subclasses only
 * change a gate, a constant or a filter string and inherit the rest. A NaN from Calculate means no
 * volume is produced for that code.
 */
using System;
using System.Linq;
using AisModuleCore;
using AisDatabaseCore;
using AisIssoCore;

namespace Ais7Price
{
    /// <summary>
    /// The gate is true when the structure has at least one i_d_sh row with c_typsh in the eleven
    /// listed types. Calculate returns NaN, so GetVolume yields no number. Code 10500 inherits both
    /// members unchanged.
    /// </summary>
    class ais7RemWorkVolume_10050_ : ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return execScalar<int>(string.Format("select count(*) from I_d_sh where c_typsh in (50, 70, 80, 85, 90, 100, 110, 115, 120, 121, 125) and c_isso = {0}", cIsso)) > 0;
        }

        public override double Calculate(int cIsso)
        {
            return double.NaN;
        }
    }

    class ais7RemWorkVolume_10500_ : ais7RemWorkVolume_10050_
    {
    }

    /// <summary>
    /// Same pattern as 10050, but the type list stops at 115 and leaves out 120, 121 and 125. Codes
    /// 10070 and 10490 inherit it unchanged.
    /// </summary>
    class ais7RemWorkVolume_10060_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return execScalar<int>(string.Format("select count(*) from I_d_sh where c_typsh in (50, 70, 80, 85, 90, 100, 110, 115) and c_isso = {0}", cIsso)) > 0;
        }

        public override double Calculate(int cIsso)
        {
            return double.NaN;
        }
    }

    class ais7RemWorkVolume_10070_ : ais7RemWorkVolume_10060_
    {
    }

    class ais7RemWorkVolume_10490_: ais7RemWorkVolume_10060_
    {
    }



    /// <summary>
    /// The work applies if any i_mp_trot row has C_TIPPERIL other than 80. The volume is the number
    /// of distinct N values among those rows times Lm. For example, 3 distinct N values with Lm 24
    /// give 72.
    /// </summary>
    class ais7RemWorkVolume_10080_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool Aprox
        {
            get
            {
                return true;
            }
        }

        public override bool IsNesessary(int cIsso)
        {
            return execScalar<int>(string.Format("select count(*) from i_mp_trot where C_TIPPERIL<>80 and c_isso = {0}", cIsso)) > 0;
        }

        public override double Calculate(int cIsso)
        {
            return execScalar<int>(string.Format("select count(*) from (select distinct N from i_mp_trot where C_TIPPERIL<> 80 and c_isso = {0}) st ", cIsso)) * Lm(cIsso);
        }
    }

    /// <summary>
    /// Always applies. The multiplier is 2 only when proezdCount is exactly 1, and 4 for every
    /// other count, including 0. For example, Lm 24 with one proezd gives (24 + 36) * 2 = 120, and
    /// with two gives 240.
    /// </summary>
    class ais7RemWorkVolume_10090_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return true;
        }

        public override bool Aprox
        {
            get
            {
                return true;
            }
        }

        public override double Calculate(int cIsso)
        {
            return (Lm(cIsso) + 36) * (proezdCount(cIsso) == 1 ? 2 : 4);
        }
    }

    /// <summary>
    /// IsNesessary runs the same count query as Calculate, so a caller that asks for both runs the
    /// query twice.
    /// </summary>
    class ais7RemWorkVolume_10100_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return Calculate(cIsso) > 0;
        }

        public override double Calculate(int cIsso)
        {
            return execScalar<int>(string.Format("select count(*) from i_podxod_znak where c_isso = {0}", cIsso));
        }
    }

    class ais7RemWorkVolume_10110_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        public override double Calculate(int cIsso)
        {
            return 1;
        }
    }

    class ais7RemWorkVolume_10120_ : ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        public override double Calculate(int cIsso)
        {
            return 2;
        }
    }

    /// <summary>
    /// Derives directly from ais7RemWorkVolume rather than the nsk_ixnetec base, so it only has the
    /// helpers defined there. Its count is the same one used by 10100 and 10570, and it also
    /// reports Aprox.
    /// </summary>
    class ais7RemWorkVolume_10130_: ais7RemWorkVolume
    {
        public override bool IsNesessary(int cIsso)
        {
            return Calculate(cIsso) > 0;
        }

        public override double Calculate(int cIsso)
        {
            return execScalar<int>(string.Format("select count(*) from i_poDXOD_ZNAK where c_isso = {0}", cIsso));
        }

        public override bool Aprox
        {
            get
            {
                return true;
            }
        }
    }

    class ais7RemWorkVolume_10140_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        public override bool Aprox
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// BREK is the largest b_rek among i_prep rows with c_typprep 10 and stat_prep true. It is
        /// subtracted over a width of 50 plus the larger of Bmp and Bps. Example: Lm 24, Bps 10, Bm
        /// 8, Bmp 12, BREK 2 give 60 * 60 - 288 - 62 * 2 = 3188.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            double BREK = execScalar<double>(string.Format("select max(b_rek) from i_prep where c_typprep = 10 and stat_prep = true and c_isso = {0}", cIsso));
            return (Lm(cIsso) + 36) * (Bps(cIsso) + 50) - 36 * Bm(cIsso) - (50 + Math.Max(Bmp(cIsso), Bps(cIsso))) * BREK;
        }
    }

    class ais7RemWorkVolume_10150_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        public override bool Aprox
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Total h_podxod for the structure times 1.5 * 2 * 18, which is 54. Coalesce makes it 0
        /// when there are no approach rows, so a sum of 3 gives 162.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return execScalar<double>(string.Format("select coalesce(sum(h_podxod), 0) from I_PODXOD where c_isso = {0}", cIsso)) * 1.5 * 2 * 18;
        }
    }

    class ais7RemWorkVolume_10160_ : ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        public override bool Aprox
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// This is the 10140 formula repeated and scaled by 0.2. With the 10140 example values it
        /// gives 3188 * 0.2 = 637.6.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            double BREK = execScalar<double>(string.Format("select max(b_rek) from i_prep where c_typprep = 10 and stat_prep = true and c_isso = {0}", cIsso));
            return ((Lm(cIsso) + 36) * (Bps(cIsso) + 50) - 36 * Bm(cIsso) - (50 + Math.Max(Bmp(cIsso), Bps(cIsso))) * BREK) * 0.2;
        }
    }

    class ais7RemWorkVolume_10170_ : ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        public override bool Aprox
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Sums rigel_x * rigel_y over the filtered i_opora rows, treating missing dimensions as 0.
        /// 10550 runs the same query but uses its result as the gate instead of ifADP.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return execScalar<double>(string.Format("select sum(coalesce(rigel_x, 0) * coalesce(RIGEL_Y, 0)) from i_opora where C_TYPOGOP in (10, 20) and c_matop <> 190 and C_TYPOP in (10, 20) and c_isso = {0}", cIsso));
        }
    }

    class ais7RemWorkVolume_10180_ : ais7RemWorkVolume_nsk_ixnetec
    {
        /// <summary>
        /// Both counts are combined with union all and summed, so a match in either table makes the
        /// work apply. Both placeholders take the same cIsso. 10560 inherits this gate.
        /// </summary>
        public override bool IsNesessary(int cIsso)
        {
            return execScalar<int>(
                string.Format(@"select sum(c) from(
                                select count(*) c from i_mp_vodotv where C_VODOTV in (10, 20, 70) and c_isso = {0}
                                union all
                                select count(*) c from I_PODXOD_VODOTV where C_VODOTV in (70, 80, 90, 100) and c_isso = {1}) st", cIsso, cIsso)) > 0;
        }

        public override double Calculate(int cIsso)
        {
            return double.NaN;
        }
    }


    class ais7RemWorkVolume_10560_ : ais7RemWorkVolume_10180_
    {
    }

    class ais7RemWorkVolume_10200_ : ais7RemWorkVolume_nsk_ixnetec
    {
        /// <summary>
        /// Applies when there is an I_SMOTR row with C_SMOTR 10 or an i_adp row with N_SXOD true.
        /// Calculate returns NaN.
        /// </summary>
        public override bool IsNesessary(int cIsso)
        {
            return execScalar<int>(
                string.Format(@"select sum(c) from (
                                    select count(*) c from I_SMOTR where C_SMOTR = 10 and c_isso = {0}
                                    union all
                                    select count(*) c from i_adp where N_SXOD = true and c_isso = {1}) st", cIsso, cIsso)) > 0;
        }

        public override double Calculate(int cIsso)
        {
            return double.NaN;
        }
    }

    class ais7RemWorkVolume_10210_ : ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        /// <summary>
        /// Uses the 10090 length, scales it to 40 per hundred, then passes it to roundToEven.
        /// Example: Lm 24 with one proezd gives 120 / 100.0 * 40 = 48 before rounding.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return roundToEven((Lm(cIsso) + 36) * (proezdCount(cIsso) == 1 ? 2 : 4) / 100.0 * 40);
        }
    }

    class ais7RemWorkVolume_10220_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        /// <summary>
        /// If any proezd has type 10 or 15 on either side, the 10090 length is scaled to 12 per
        /// hundred. Otherwise the fixed 8.64 is returned.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            int cnt = execScalar<int>(string.Format("select count(*) from I_MP_proezd where (C_TYPOG_l in (10,15) or c_typog_r in (10,15)) and c_isso = {0}", cIsso));

            return cnt > 0 ? (Lm(cIsso) + 36) * (proezdCount(cIsso) == 1 ? 2 : 4) / 100 * 12 : 8.64;
        }
    }

    class ais7RemWorkVolume_10230_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        /// <summary>
        /// Same as 10210 but scaled to 20 per hundred. Example: 120 / 100.0 * 20 = 24 before
        /// roundToEven.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return roundToEven((Lm(cIsso) + 36) * (proezdCount(cIsso) == 1 ? 2 : 4) / 100.0 * 20);
        }
    }

    class ais7RemWorkVolume_10240_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return Calculate(cIsso) > 0;
        }

        /// <summary>
        /// The subquery counts i_mp_trot rows with C_TIPPERIL below 75 per n_ps and keeps the
        /// largest count. The product is then divided by 100 and multiplied by 3, left to right.
        /// Example: Lm 50 and a maximum of 2 give 100 / 100 * 3 = 3.
        /// </summary>
        public override double Calculate(int cIsso)
        {

            return Lm(cIsso) * execScalar<int>(string.Format(@"select max(cnt) from (select n_ps, count(*) cnt from   i_mp_trot 
                                             where C_TIPPERIL < 75 and i_mp_trot.c_isso = {0} group by n_ps) as trot", cIsso)) / 100 * 3;
        }
    }

    /// <summary>
    /// The material string is pasted into SQL IN lists, so overrides must return a comma-separated
    /// list of numeric codes. 10260 and 10270 change only this list, and 10270 also replaces the
    /// gate and volume.
    /// </summary>
    class ais7RemWorkVolume_10250_: ais7RemWorkVolume_nsk_ixnetec
    {
        protected virtual String material
        {
            get
            {
                return "290"; //290 монолитный железобетон
            }
        }

        /// <summary>
        /// Overrides the inherited Bm: for each span it sums b_gab over I_MP rows whose C_TYPPMP is
        /// in material, and returns the largest sum, or 0 when none match. Because it is virtual,
        /// every Bm call in this class and its subclasses reaches this version, except the explicit
        /// base.Bm.
        /// </summary>
        protected override double Bm(int cIsso)
        {
            return execScalar<double>(string.Format(
                @"select coalesce(max(gab), 0) from(
                    select I_MP.n_ps, sum(b_gab) gab from I_MP
                        left outer  join I_PROEZD on I_PROEZD.C_ISSO = i_mp.C_ISSO                               
                          left outer join I_MP_PROEZD on I_MP_PROEZD.C_ISSO = i_mp.C_ISSO and I_MP_PROEZD.N_PS = i_mp.N_PS and I_MP_PROEZD.W_PROEZD = I_PROEZD.W_PROEZD
                    where C_TYPPMP in ({0}) and I_MP.c_isso = {1}
                    group by I_MP.n_ps) gg ", material, cIsso));
        }

        /// <summary>
        /// Counts the I_PODXOD groups, one per N_PODXOD, that have a C_DOPOK in material. The
        /// result is a number of approaches, not a width.
        /// </summary>
        protected Int32 Bp(int cIsso)
        {
            return execScalar<int>(string.Format(
                @"select count(gab) from (
	                select  I_PODXOD.N_PODXOD, coalesce(sum(B_PODXOD), 0) gab 
	                from I_PODXOD
	                	left outer join I_PROEZD on I_PROEZD.C_ISSO = I_PODXOD.C_ISSO 
	                	left outer join I_PODXOD_PROEZD on I_PODXOD_PROEZD.C_ISSO = I_PODXOD.C_ISSO  and I_PODXOD_PROEZD.W_PROEZD = I_PROEZD.W_PROEZD
	                where C_DOPOK  in ({0}) and I_PODXOD.c_isso = {1}
	                group by  I_PODXOD.c_isso, I_PODXOD.N_PODXOD ) gg", material, cIsso));
        }

        public override bool IsNesessary(int cIsso)
        {
            return (Bm(cIsso) + Bp(cIsso)) > 0;
        }

        /// <summary>
        /// base.Bm, the inherited version, scales the volume. The material-filtered Bm only decides
        /// whether Lm is included, and each matching approach adds a fixed 18. Example: base.Bm 10,
        /// filtered Bm above 0, Lm 24 and Bp 2 give 10 * (24 + 36) * 0.05 = 30.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            double bm = base.Bm(cIsso);
            double Bm = this.Bm(cIsso);
            int Bp = this.Bp(cIsso);

            return bm * ((Bm > 0 ? Lm(cIsso) : 0) + Bp * 18) * 0.05;
        }
    }

    class ais7RemWorkVolume_10260_: ais7RemWorkVolume_10250_
    {
        protected override String material
        {
            get
            {
                return "300, 35"; //монолитный железобетон из сборно - монолитных блоков
            }
        }
    }

    class ais7RemWorkVolume_10270_: ais7RemWorkVolume_10250_
    {
        protected override String material
        {
            get
            {
                return "290, 300";
            }
        }

        /// <summary>
        /// Unlike 10250, this ignores approaches and applies only when spans with material 290 or
        /// 300 have a positive width.
        /// </summary>
        public override bool IsNesessary(int cIsso)
        {
            return Bm(cIsso) > 0;
        }

        /// <summary>
        /// Lm / 10 * 5 is half of Lm. For example, Lm 40 gives 20.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return Lm(cIsso) / 10 * 5;

        }
    }

    class ais7RemWorkVolume_10280_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return execScalar<int>(string.Format("select count(*) from i_d_sh where C_TYPSH in (40, 45) and c_isso = {0}", cIsso)) > 0;
        }

        /// <summary>
        /// The inherited Bm times the number of i_d_sh rows with type 40 or 45, which is the same
        /// count the gate tests. Example: Bm 10 with 3 rows gives 30.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return Bm(cIsso) * execScalar<int>(string.Format("select count(*) from i_d_sh where C_TYPSH in (40, 45) and c_isso = {0}", cIsso));
        }
    }

    class ais7RemWorkVolume_10290_: ais7RemWorkVolume_nsk_ixnetec
    {
        /// <summary>
        /// List of fence type codes inserted into the IN clauses of Lob and Lp. 10300 overrides it.
        /// </summary>
        protected virtual String obType
        {
            get
            {
                return "10,15";
            }
        }

        /// <summary>
        /// Lob is all or nothing: it is Lm when any proezd has a listed type on its left or right
        /// side, and 0 otherwise.
        /// </summary>
        protected double Lob(int cIsso)
        {
            return execScalar<int>(string.Format("select count(*) from I_MP_proezd where (C_TYPOG_l in ({0}) or c_typog_r in ({1})) and c_isso = {2}",
                                obType, obType, cIsso)) > 0 ? Lm(cIsso) : 0;
        }

        /// <summary>
        /// Lp is 18 for each distinct approach number that has a listed fence type on either side.
        /// </summary>
        protected double Lp(int cIsso)
        {
            return execScalar<double>(
                string.Format(@"select 18 * coalesce(count(n_podxod), 0) from (select distinct n_podxod from  I_PODXOD_PROEZD 
                                                        where(C_TYPOG_L in ({0}) or C_TYPOG_R in ({1})) and c_isso = {2}) st", obType, obType, cIsso));
        }

        public override bool IsNesessary(int cIsso)
        {
            return Lob(cIsso) + Lp(cIsso) > 0;
        }

        /// <summary>
        /// Example: Lob 24, two matching approaches (Lp 36) and one proezd give (24 + 36) * 2 =
        /// 120.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return (Lob(cIsso) + Lp(cIsso)) * (proezdCount(cIsso) == 1 ? 2 : 4);
        }
    }

    class ais7RemWorkVolume_10300_: ais7RemWorkVolume_10290_
    {
        protected override String obType
        {
            get
            {
                return "15,20,30,35,40";
            }
        }

        public override bool IsNesessary(int cIsso)
        {
            double Lob = this.Lob(cIsso);
            double Lp = this.Lp(cIsso);
            return Lob + Lp > 0;
        }

        /// <summary>
        /// base.Calculate still reads this class's obType, because Lob and Lp use the virtual
        /// property. The 10290 example gives 120 * 0.9 = 108 here.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return base.Calculate(cIsso) * 0.9;
        }
    }

    class ais7RemWorkVolume_10310_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return execScalar<int>(string.Format(@"select count(*) from I_MP_TROT where C_TIPPERIL in (10,20,25,30,40) and c_isso = {0}", cIsso)) > 0;
        }

        /// <summary>
        /// Applies when any i_mp_trot row has C_TIPPERIL in the listed set. The volume is twice Lm,
        /// whatever the number of such rows.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return Lm(cIsso) * 2;
        }
    }

    class ais7RemWorkVolume_10320_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return execScalar<int>(string.Format(@"select count(*) from I_PODXOD_PROEZD where C_DOPOK in (310, 320, 330) and c_isso = {0}", cIsso)) > 0;
        }

        /// <summary>
        /// Constant volume, applied when an approach has C_DOPOK 310, 320 or 330.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return 80;
        }
    }

    class ais7RemWorkVolume_10330_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return execScalar<int>(string.Format(@"select count(*) from I_PODXOD_PROEZD where C_DOPOK in (110, 290, 300) and c_isso = {0}", cIsso)) > 0;
        }

        /// <summary>
        /// Constant volume, applied when an approach has C_DOPOK 110, 290 or 300.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return 5;
        }
    }

    class ais7RemWorkVolume_10340_: ais7RemWorkVolume_nsk_ixnetec
    {
        /// <summary>
        /// Only the gate is overridden, so Calculate comes from the nsk_ixnetec base. A match in
        /// the span table or in any of the three opora material columns is enough.
        /// </summary>
        public override bool IsNesessary(int cIsso)
        {
            return execScalar<int>(string.Format(@"select sum(cnt) from (
                        select count(*) cnt from i_ps where c_mpsbm in (130, 180)  and c_isso = {0}
                        union all
                        select count(*) cnt from i_opora where (c_matop = 130 or c_matob = 130 or c_matrig = 130) and c_isso = {1}) cc", cIsso, cIsso)) > 0;
        }
    }

    class ais7RemWorkVolume_10350_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        public override double Calculate(int cIsso)
        {
            return 4;
        }
    }

    class ais7RemWorkVolume_10360_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            // The SQL is built by concatenation, with cIsso inserted four times. The union all
            // sums the counts, so one matching span or support is enough to apply.
            return execScalar<int>(@"select sum(cnt) from (
                            select count(*) cnt from i_ps where C_MPSBM in (20, 30, 40, 50, 180) and c_isso = " + cIsso + @"
                            union all
                            select count(*) from i_opora where C_MATOP in (20, 30, 40, 50, 180, 60) and c_isso = " + cIsso + @"
                            union all
                            select count(*) from i_opora where C_MATOB in (120) and c_isso = " + cIsso + @"
                            union all
                            select count(*) from i_opora where C_MATRIG in (40, 50, 20) and c_isso = " + cIsso + ") st") > 0;
        }
    }

    class ais7RemWorkVolume_10370_: ais7RemWorkVolume_nsk_ixnetec
    {
        /// <summary>
        /// Only the gate is defined here; Calculate is inherited.
        /// </summary>
        public override bool IsNesessary(int cIsso)
        {
            return execScalar<int>(string.Format("select count(*) from i_podxod_vodotv where c_vodotv in (70,90) and c_isso = {0}", cIsso)) > 0;
        }
    }

    class ais7RemWorkVolume_10380_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return execScalar<int>(string.Format("select count(*) from i_mp where C_TYPPMP in (190, 200, 210) and c_isso = {0}", cIsso)) > 0;
        }

        /// <summary>
        /// Rows with no matching i_ps row count as 0 through coalesce, and the total is divided by
        /// 10. Example: B_MP 10 and L_PS 30 give 300 / 10.0 = 30.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return execScalar<double>(
                string.Format(@"select sum(s1)/10.0 from (
                            select coalesce(i_mp.B_MP * i_ps.L_PS, 0) s1 from i_mp left outer join i_ps on i_ps.N_PS = i_mp.n_ps and i_ps.c_isso = i_mp.c_isso
                            where C_TYPPMP in (190, 200, 210) and i_mp.c_isso = {0}) st", cIsso));
        }
    }

    class ais7RemWorkVolume_10390_: ais7RemWorkVolume_nsk_ixnetec
    {
        /// <summary>
        /// Reads n_svet from i_adp, with a null flag treated as false. 10400 inherits this gate.
        /// Neither class overrides Calculate.
        /// </summary>
        public override bool IsNesessary(int cIsso)
        {
            return execScalar<Boolean>(string.Format("select coalesce(n_svet, false) from i_adp where c_isso = {0}", cIsso));
        }
    }

    class ais7RemWorkVolume_10400_: ais7RemWorkVolume_10390_
    {
    }

    class ais7RemWorkVolume_10450_ : ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        /// <summary>
        /// Maps the structure's kra code to a coefficient. Every code not listed falls through to
        /// 1.
        /// </summary>
        private double getX(int cIsso)
        {
            int cKra = execScalar<int>(string.Format("select kra from i_isso where c_isso = {0}", cIsso));
            switch (cKra)
            {
                case 54002:
                case 54006:
                case 54014:
                case 54025: return 1.04;
                case 54003:
                case 54018: //18. Нижегородская обл
                case 54024: return 1.23;
                case 54008:
                case 54013: return 0.68;
                case 54005:
                case 54012:
                case 54020:
                case 54022: return 0.9;
                case 54001:
                case 54015: return 0.65;
                case 54004:
                case 54016:
                case 54021: return 0.87;
                case 54007:
                case 54010:
                case 54017:
                case 54019:
                case 54028: return 1.04;
                case 54023:
                case 54026:
                case 54027: return 0.88;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Example: Lm 24, Bm 10 and a kra mapped to 0.68 give (24 + 36) * 10 * 0.68 = 408.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return (Lm(cIsso) + 36) * Bm(cIsso) * getX(cIsso);
        }
    }

    class ais7RemWorkVolume_10460_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        public override double Calculate(int cIsso)
        {
            return 144;
        }
    }

    class ais7RemWorkVolume_10510_: ais7RemWorkVolume_nsk_ixnetec
    {
        /// <summary>
        /// Both conditions must hold: rast is below 0.01 and n_sxod is true, with null read as
        /// false. Because &amp;&amp; short-circuits, the second query runs only when the first
        /// condition passes. 10520 and 10530 inherit this gate.
        /// </summary>
        public override bool IsNesessary(int cIsso)
        {
            return execScalar<double>(string.Format("select rast from i_isso where c_isso = {0}", cIsso)) < 0.01
                    && execScalar<Boolean>(string.Format("select coalesce(n_sxod, false) from i_adp where c_isso = {0}", cIsso));
        }

        public override double Calculate(int cIsso)
        {
            return double.NaN;
        }
    }

    class ais7RemWorkVolume_10520_ : ais7RemWorkVolume_10510_
    {
        /// <summary>
        /// For each w_trot it takes the largest B_LTR, with null as 0, then adds these up and
        /// multiplies by Lm. Example: maxima 1.5 and 2 with Lm 20 give 70.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return execScalar<double>(string.Format(@"select sum(B_LTR) from 
                        (select w_trot, max(coalesce(B_LTR, 0)) as B_LTR from I_MP_TROT where c_isso = {0}
                         group by w_trot) st", cIsso)) * Lm(cIsso);
        }
    }

    class ais7RemWorkVolume_10530_: ais7RemWorkVolume_10510_
    {
        public override bool Aprox
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Uses the 10080 volume formula, but with the 10510 gate instead of the C_TIPPERIL test.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return execScalar<int>(string.Format("select count(n) from (select distinct n from I_MP_TROT where C_TIPPERIL <> 80 and c_isso = {0}) st", cIsso))
                                    * Lm(cIsso);
        }
    }

    class ais7RemWorkVolume_10540_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool Aprox
        {
            get
            {
                return true;
            }
        }

        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        /// <summary>
        /// Same volume as 10090, but it applies only when ifADP holds rather than always.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return (Lm(cIsso) + 36) * (proezdCount(cIsso) == 1 ? 2 : 4);
        }
    }

    class ais7RemWorkVolume_10550_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return Calculate(cIsso) > 0;
        }

        public override double Calculate(int cIsso)
        {
            return execScalar<double>(string.Format("select sum(coalesce(rigel_x, 0) * coalesce(RIGEL_Y, 0)) from i_opora where C_TYPOGOP in (10, 20) and c_matop <> 190 and C_TYPOP in (10, 20) and c_isso = {0}", cIsso));
        }
    }

    class ais7RemWorkVolume_10570_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return Calculate(cIsso) > 0;
        }

        /// <summary>
        /// The count of approach signs is both the volume and the gate.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            return execScalar<int>(string.Format("select count(*) from I_PODXOD_ZNAK where c_isso = {0}", cIsso));
        }
    }

    class ais7RemWorkVolume_10580_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            // ifADP is checked first. The road's c_typ, looked up through i_isso.c_dor in s_dor,
            // is queried only when ifADP passes, and must be 2 or 3. 10590 reuses this gate with a
            // volume of 4.
            return ifADP(cIsso) && new int[] {2, 3}.Contains(execScalar<int>(string.Format("select c_typ from s_dor where c_dor = (select c_dor from i_isso where c_isso = {0})", cIsso)));
        }

        public override double Calculate(int cIsso)
        {
            return 6;
        }
    }

    class ais7RemWorkVolume_10590_: ais7RemWorkVolume_10580_
    {
        public override double Calculate(int cIsso)
        {
            return 4;
        }
    }

    class ais7RemWorkVolume_10410_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        /// <summary>
        /// Lm times the larger of Bmp and Bps. Example: Lm 30, Bmp 12 and Bps 10 give 360.
        /// </summary>
        public override double Calculate(int cIsso)
        {
            double lm = Lm(cIsso);
            double bmp = Bmp(cIsso);
            double bps = Bps(cIsso);
            return lm * Math.Max(bmp, bps);
        }
    }

    class ais7RemWorkVolume_10420_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        public override double Calculate(int cIsso)
        {
            return double.NaN;
        }
    }

    class ais7RemWorkVolume_10430_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        public override double Calculate(int cIsso)
        {
            // One unit of volume for each support row of the structure.
            return execScalar<int>(string.Format("select count(*) from i_opora where c_isso = {0}", cIsso));
        }
    }

    class ais7RemWorkVolume_10440_: ais7RemWorkVolume_nsk_ixnetec
    {
        public override bool IsNesessary(int cIsso)
        {
            return ifADP(cIsso);
        }

        public override double Calculate(int cIsso)
        {
            // Example: Lm 24 and Bps 10 give 60 * 60 = 3600.
            return (Lm(cIsso) + 36) * (Bps(cIsso) + 50);
        }
    }

    /// <summary>
    /// Shared root for every volume class. By default a work is not needed, is not approximate and
    /// has a NaN volume. Only subclasses of this type are created by the lookup methods.
    /// </summary>
    public abstract class ais7RemWorkVolume
    {
        /// <summary>
        /// Uses typeof(...).ToString(), which is namespace-qualified, so code 10090 resolves to
        /// Ais7Price.ais7RemWorkVolume_10090_. Type.GetType with such a name searches only the
        /// calling assembly and mscorlib. IsSubclassOf rules out the abstract base itself.
        /// Math.Round with 0 digits rounds midpoints to even by default, and leaves NaN as NaN. An
        /// unknown code returns NaN with aprox set to true.
        /// </summary>
        public static double GetVolume(int cIsso, int cRemRab, out bool aprox)
        {
            string typeName = string.Format("{0}_{1}_", typeof(ais7RemWorkVolume).ToString(), cRemRab);
            Type type = Type.GetType(typeName);
            if (type != null && type.IsSubclassOf(typeof(ais7RemWorkVolume)))
            {
                ais7RemWorkVolume rem = (ais7RemWorkVolume)Activator.CreateInstance(type);
                aprox = rem.Aprox;
                return Math.Round(rem.Calculate(cIsso), 0);
            }
            else
            {
                aprox = true;
                return double.NaN;
            }
        }

        public virtual String Comments
        {
            get;
            protected set;
        }

        /// <summary>
        /// Same lookup as GetVolume. The difference is that an unknown code returns a Default
        /// instance, so callers always get an object rather than null.
        /// </summary>
        public static ais7RemWorkVolume GetWork(int cRem)
        {
            string typeName = string.Format("{0}_{1}_", typeof(ais7RemWorkVolume).ToString(), cRem);
            Type type = Type.GetType(typeName);
            if (type != null && type.IsSubclassOf(typeof(ais7RemWorkVolume)))
                return (ais7RemWorkVolume)Activator.CreateInstance(type);
            else
                return Default(cRem);
        }

        /// <summary>
        /// -1 means not set; only Default assigns it. Otherwise CRem is parsed from the runtime
        /// type name.
        /// </summary>
        private int cRemInt = -1;
        public int CRem
        {
            get
            {
                if (cRemInt != -1)
                    return cRemInt;
                else
                {
                    // The last regex match is used because the class name contains a 7 before the
                    // code. For ais7RemWorkVolume_10250_ the matches are 7 and 10250, so the
                    // result is 10250. Subclasses such as 10500 get their own code because GetType
                    // is the runtime type. The nested default class would parse as 7, which is why
                    // Default sets cRemInt.
                    string[] aTypeRem = GetType().ToString().Split(new char[] { '.' }).ToArray();
                    System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(@"\d+");
                    System.Text.RegularExpressions.MatchCollection match = regEx.Matches(aTypeRem.Last());
                    if (match.Count > 0)
                        return int.Parse(match[match.Count - 1].Value);
                    else
                        return -1;
                }
            }
        }

        /// <summary>
        /// Looks up the work name in s_rem by CRem each time it is read; the result is not cached.
        /// </summary>
        public String NRem
        {
            get
            {
                return execScalar<string>(string.Format(@"select n_rem from s_rem where c_rem = {0}", CRem));
            }
        }

        public String NUnit
        {
            get
            {
                // The left join keeps the query working when s_rem has no matching unit row.
                return execScalar<string>(string.Format(@"select SN_UNIT_DIME from s_rem left outer join S_UNIT_DIMENSION on C_UNIT_DIMEN = S_REM.IND_UNIT where c_rem = {0}", CRem));
            }
        }

        public virtual bool IsNesessary(int cIsso)
        {
            return false;
        }

        public virtual Boolean Aprox
        {
            get
            {
                return false;
            }
        }

        public virtual double Calculate(int cIsso)
        {
            return double.NaN;
        }

        /// <summary>
        /// Fetches the database module from the application coordinator on every access, instead of
        /// keeping a reference.
        /// </summary>
        protected IaisDatabase database
        {
            get
            {
                return aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            }
        }

        #region Default

        /// <summary>
        /// Fallback for codes that have no class: the work is never needed and the volume is 0
        /// rather than NaN.
        /// </summary>
        internal class ais7RemWorkVolumeDef : ais7RemWorkVolume
        {
            public override double Calculate(int cIsso)
            {
                return 0;
            }

            public override bool IsNesessary(int cIsso)
            {
                return false;
            }
        }

        public static ais7RemWorkVolume Default(int cRem)
        {
            return new ais7RemWorkVolumeDef() { cRemInt = cRem };
        }

        /// <summary>
        /// All subclass queries go through this single helper; the type argument sets how the
        /// scalar result is returned.
        /// </summary>
        protected T execScalar<T>(String sql)
        {
            return database.ExecSQLScalar<T>(sql);
        }
        #endregion
    }

    /// <summary>
    /// Always applies; Calculate stays the base NaN. 21 below follows the same pattern.
    /// </summary>
    class ais7RemWorkVolume_11_: ais7RemWorkVolume
    {
        public override bool IsNesessary(int cIsso)
        {
            return true;
        }

    }

    class ais7RemWorkVolume_21_: ais7RemWorkVolume
    {
        public override bool IsNesessary(int cIsso)
        {
            return true;
        }
    }

    /// <summary>
    /// Branches on the structure's group code from aisIssoManagement. Group 70 gives 2 * (L_MOST +
    /// 12) from I_ADP, so L_MOST 24 gives 72. Group 100 uses L_PM from I_PE_M the same way. Every
    /// other group returns NaN. Code 20 inherits all of this.
    /// </summary>
    class ais7RemWorkVolume_10_ : ais7RemWorkVolume
    {
        public override double Calculate(int cIsso)
        {
            Int32 gr = new aisIssoManagement().GetCGrConstr(cIsso);
            switch (gr)
            {
                case 70:
                    return Convert.ToDouble(database.ExecSQLScalar("select 2 * (L_MOST + 12) from I_ADP where C_ISSO = " + cIsso));
                case 100:
                    return Convert.ToDouble(database.ExecSQLScalar("select 2 * (L_PM + 12) from I_PE_M where C_ISSO = " + cIsso));
                default:
                    return base.Calculate(cIsso);
            }
        }

        public override bool IsNesessary(int cIsso)
        {
            return true;
        }
    }

    class ais7RemWorkVolume_20_ : ais7RemWorkVolume_10_
    {
    }
}
