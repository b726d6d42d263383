/*
 * Computes a safe speed for one structure (cIsso) from database records and stores each limit in
 * an ais7ICValues<short>, keyed by value type and by the All and Construct variants. Execute first
 * gets the design speed through GetVp and seeds Speed from it. It then runs GetV once for All and
 * once for Construct. GetV chains the width-and-intensity limit from GetV_gabarit with GetV_OB and
 * GetV_p3. When every step succeeds, Speed for each variant drops to the smallest of itself and
 * every component limit that holds a calculated value. GetV_gabarit picks one lookup table by
 * traffic direction and full bridge length, interpolates a speed from width and intensity for each
 * carriageway, and keeps the lowest.
 */
using AisIssoCore.IssoOb;
using AisLog;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace AisIssoCore.IssoSpeed
{
    public partial class ais7IssoSpeed : ais7IssoCalculate
    {
        private const byte MaxSpeed = 150;

        public override string Description
        {
            get { return "Безопасная скорость"; }
        }
        public override short ClcID
        {
            get { return 10; }
        }
        internal override ais7ICDefValueType[] DefTypesAvailable
        {
            // These are the two variants that Execute calculates; every speed property holds a
            // separate value for each of them.
            get { return new ais7ICDefValueType[] { ais7ICDefValueType.All, ais7ICDefValueType.Construct }; }
        }

        /// <summary>
        /// Reads the speed of the structure's road category through a left join, so a structure
        /// without a matching category yields no c_speed. A zero result becomes -1, which GetVp
        /// treats as an undetermined category; any non-zero value is returned unchanged.
        /// </summary>
        public short GetVpOnKat(int cIsso)
        {
            short val = dbClient.ExecSQLScalar<short>(String.Format("select c_speed from i_isso left join s_kat using (c_kat) where i_isso.c_isso={0}", cIsso));

            if (val == 0)
                return -1;
            else
                return val;
        }

        /// <summary>
        /// Fills the expert safe speed and the calculated design speed for both variants, then
        /// lowers the design speed to the category speed. It returns false only when the category
        /// speed is missing; the values already read from i_adp are kept in that case.
        /// </summary>
        private bool GetVp(int cIsso)
        {
            DataRow row0 = dbClient.ExecSQLReader("select c_kat, c_speed, speed from i_isso, i_adp where i_isso.c_isso = i_adp.c_isso and i_isso.c_isso=" + cIsso.ToString()).Rows[0];
            // A null expert speed leaves Speed's Expert slots untouched rather than writing zero;
            // Construct copies All.
            if (row0["speed"] != DBNull.Value)
            {
                Speed[ais7ICValueType.Expert, ais7ICDefValueType.All] = Convert.ToInt16(row0["speed"]);
                logger.Write("Экспертное значение безопасной скорости " + Speed[ais7ICValueType.Expert,ais7ICDefValueType.All].ToString());
                Speed[ais7ICValueType.Expert, ais7ICDefValueType.Construct] = Speed[ais7ICValueType.Expert, ais7ICDefValueType.All];
            }
            // The structure's own c_speed is stored first, so the category speed below can only
            // lower it.
            if (row0["c_speed"] != DBNull.Value)
            {
                SpeedClc[ais7ICValueType.Calculate, ais7ICDefValueType.All] = Convert.ToInt16(row0["c_speed"]);
                logger.Write("Экспертное значение расчетной скорости " + SpeedClc[ais7ICValueType.Expert, ais7ICDefValueType.All].ToString());
                SpeedClc[ais7ICValueType.Calculate, ais7ICDefValueType.Construct] = SpeedClc[ais7ICValueType.Calculate, ais7ICDefValueType.All];
            }

            short val = GetVpOnKat(cIsso);

            if (val != -1)
            {
                // The smaller of the stored and category speeds is kept: c_speed 90 with category
                // speed 80 gives 80. With no stored value, 80 is used as is, and Construct then
                // mirrors All.
                SpeedClc[ais7ICValueType.Calculate, ais7ICDefValueType.All] = SpeedClc.IsValueExist(ais7ICValueType.Calculate, ais7ICDefValueType.All) ? Math.Min(val, SpeedClc[ais7ICValueType.Calculate, ais7ICDefValueType.All]) : val;
                SpeedClc[ais7ICValueType.Calculate, ais7ICDefValueType.Construct] = SpeedClc[ais7ICValueType.Calculate, ais7ICDefValueType.All];
                return true;
            }
            else
            {
                logger.Write("Категория участка дороги не определена", AisLog.aisLogItemType.Error);
                logger.Write("Ошибка определения расчетной скрости", AisLog.aisLogItemType.Error);
                return false;
            }
        }

        [Description("Расчетная скорость для сооружения")]
        [PropVisibility(1, 0, 0)]
        public ais7ICValues<short> SpeedClc { get; protected set; }
        [Description("Безопасная скорость для сооружения")]
        [PropVisibility(1, 1, 0)]
        public ais7ICValues<short> Speed { get; protected set; }
        [Description("Безопасная скорость по габариту проезда и интенсивности движения")]
        [PropVisibility(1, 0, 0)]
        public ais7ICValues<short> SpeedGab { get; protected set; }
        [Description("Безопасная скорость по конструкции ограждений")]
        [PropVisibility(1, 0, 0)]
        public ais7ICValues<short> SpeedOgr { get; protected set; }
        [Description("Безопасная скорость по состоянию конструкций ограждений")]
        [PropVisibility(1, 0, 0)]
        public ais7ICValues<short> SpeedOgrDef { get; protected set; }
        [Description("Безопасная скорость по перелому продольного профиля проезда")]
        [PropVisibility(1, 0, 0)]
        public ais7ICValues<short> SpeedProfile { get; protected set; }
        [Description("Безопасная скорость по состоянию системы водоотвода с проезда")]
        [PropVisibility(1, 0, 0)]
        public ais7ICValues<short> SpeedWater { get; protected set; }

        /// <summary>
        /// Computes the limit from carriageway width and traffic intensity and stores it in
        /// SpeedGab for defType. For Construct it only copies Vp and reads nothing from the
        /// database. For All it checks that carriageways and deck records exist and reads bridge
        /// length and lane count. It then takes the minimum of Vp and every carriageway's
        /// interpolated speed. Any missing required value logs an error and returns false without
        /// writing SpeedGab.
        /// </summary>
        private bool GetV_gabarit(int cIsso, double Vp, ais7ICDefValueType defType)
        {
            if (defType == ais7ICDefValueType.Construct)
            {
                SpeedGab[ais7ICValueType.Calculate, defType] = Convert.ToInt16(Vp);
                return true;
            }

            logger.Write("Начало расчета по габариту", AisLog.aisLogItemType.Info);
            // Only carriageways with c_naprav below 40 are counted, here and in the later queries.
            int c = Convert.ToInt32(dbClient.ExecSQLScalar("select count(*) from i_proezd where c_naprav<40 and c_isso=" + cIsso.ToString()));
            if (c == 0)
            {
                logger.Write("Для сооружения не указано ни одного проезда", AisLog.aisLogItemType.Error);
                return false;
            }
            int psc = Convert.ToInt32(dbClient.ExecSQLScalar("select count(*) from i_ps where c_isso=" + cIsso.ToString()));
            int impp = Convert.ToInt32(dbClient.ExecSQLScalar(String.Format(@"select count(*) from i_mp_proezd where b_gab is not null and c_isso={0} and w_proezd in (select w_proezd from i_proezd where c_isso={0} and c_naprav<40)", cIsso)));
            int psm = dbClient.ExecSQLReader("select distinct n_pl from i_ps where c_isso=" + cIsso.ToString()).Rows.Count;
            // The count of deck records with a width must reach c * psc / psm in integer
            // arithmetic. For example, 2 carriageways, 4 i_ps rows and 2 distinct n_pl require at
            // least 4 such records. The psm == 0 test short-circuits first, so the division never
            // runs with a zero divisor.
            if ((psm == 0) || (impp < c * psc / psm))
            {
                logger.Write("Отсутствует информация о мостовых полотнах на всех проездах сооружения", AisLog.aisLogItemType.Error);
                return false;
            }
            double Vclc = Vp;
            double lfull = 0;
            Int16 kpolos = 0;
            // The direct casts require the scalars to unbox as double and Int16. A DBNull result
            // raises InvalidCastException, which is reported as a missing value and ends the
            // calculation.
            try
            {
                lfull = (double)dbClient.ExecSQLScalar("select l_most from i_adp where c_isso=" + cIsso.ToString());
            }
            catch (InvalidCastException)
            {
                logger.Write("Отсутствует значение \"Полная длина моста\"", AisLog.aisLogItemType.Error);
                return false;
            }
            try
            {
                kpolos = (Int16)dbClient.ExecSQLScalar("select k_polos from v_adp where c_isso=" + cIsso.ToString());
            }
            catch (InvalidCastException)
            {
                logger.Write("Отсутствует значение \"Количество полос движения\"", AisLog.aisLogItemType.Error);
                return false;
            }
            // Returns one row per carriageway and deck number, carrying the narrowest recorded
            // width of that group. The outer join keeps carriageways without deck data; their
            // b_gab is null and fails the width check below.
            System.Data.DataTable rows = dbClient.ExecSQLReader(String.Format("select ip.c_isso, ip.w_proezd, c_naprav, int_syt, int_ch, min(impp.b_gab) as b_gab, impp.n_ps from i_proezd ip left outer join i_mp_proezd impp on (ip.c_isso=impp.c_isso and ip.w_proezd=impp.w_proezd) where c_naprav<40 and ip.c_isso={0} group by ip.c_isso, ip.w_proezd, c_naprav, int_syt, int_ch, impp.n_ps", cIsso));
            if (rows.Rows.Count == 0)
            {
                logger.Write("Для сооружения не указано ни одного проезда", AisLog.aisLogItemType.Error);
                return false;
            }
            foreach (System.Data.DataRow row in rows.Rows)
            {
                string proezdName = String.Format("ПС №{1}, {0} проезд", AisSysUtils.aisEnum.GetEnumDescription((AisIssoEnum.ais7EnumS_WHE)(short)row["w_proezd"]).ToLower(), row["n_ps"]);
                // napr starts at 10. A null C_NAPRAV is tolerated only when the result has a
                // single row, which keeps 10 and logs a warning; with several rows it aborts.
                Int16 napr = 10;
                if (row["C_NAPRAV"] == DBNull.Value)
                {
                    if (rows.Rows.Count == 1)
                        logger.Write(proezdName + ". Значение \"Направление движения транспорта на проезде\" принято \"встречное\"", AisLog.aisLogItemType.Warning);
                    else
                    {
                        logger.Write(proezdName + ". Отсутствует значение \"Направление движения транспорта на проезде\"", AisLog.aisLogItemType.Error);
                        return false;
                    }
                }
                else
                    napr = Convert.ToInt16(row["C_NAPRAV"]);

                ais7IssoSpeedDataTable dataTable = null;
                // Direction 10 uses the napr10 tables, while 20 and 30 share the napr2030 tables.
                // Within each group, the full length selects below 50, 50 to 150 inclusive, or
                // above 150. Any other direction leaves dataTable null, so the interpolation step
                // below is skipped for that row.
                switch (napr)
                {
                    case 10: //попутное
                        if (lfull < 50.0)
                            dataTable = new ais7getVCNapr10_lMostLower50();
                        else if (lfull <= 150)
                            dataTable = new ais7getVCNapr10_lMostUp150();
                        else
                            dataTable = new ais7getVCNapr10_lMostHigher150();
                        break;
                    case 20: //встречное
                    case 30: //смешанное
                        if (lfull < 50.0)
                            dataTable = new ais7getVCNapr2030_lMostLower50();
                        else
                        {
                            if (lfull <= 150)
                                dataTable = new ais7getVCNapr2030_lMostUp150();
                            else
                                dataTable = new ais7getVCNapr2030_lMostHigher150();
                        }
                        break;
                }
                // Kp prefers the hourly INT_CH. Without it, INT_SYT times 0.1 is used, so 3000
                // becomes 300. With neither, Kp takes MaxY, the largest intensity key of the
                // chosen table.
                double Kp = -1;
                if (row["INT_CH"] == DBNull.Value)
                {
                    if (row["INT_SYT"] == DBNull.Value)
                    {
                        logger.Write(proezdName + ". Значение \"Интенсивность движения транспорта на проезде\" принято максимальному значению", AisLog.aisLogItemType.Warning);
                        Kp = dataTable.MaxY;
                    }
                    else
                    {
                        logger.Write(proezdName + ". Значение \"Интенсивность движения транспорта на проезде\" принято по значению \"Интенсивность суточная\"", AisLog.aisLogItemType.Warning);
                        Kp = (Convert.ToDouble(row["INT_SYT"])) * 0.1;

                    }
                }
                else
                    Kp = Convert.ToDouble(row["INT_CH"]);
                if (row["B_GAB"] == DBNull.Value)
                {
                    logger.Write(proezdName + ". Отсутствует значение \"Минимальная ширина проезда\"", AisLog.aisLogItemType.Error);
                    return false;
                }
                double B = Convert.ToDouble(row["b_gab"]);
                // Applied only to the main carriageway (w_proezd 10) with same-direction traffic
                // and at least 4 lanes: width and intensity are cut down to one direction's share.
                if (((Int16)row["w_proezd"] == 10) && (napr == 10)) //поправка коэффициента интенсивности для основного проезда и попутного потока
                    if (kpolos >= 4)
                        if (((kpolos == 4) && (B < 22)) || ((kpolos == 6) && (B < 31.5)))
                        {
                            // Narrow 4- or 6-lane decks are simply halved and keep the current
                            // table: 4 lanes with B = 20 give B = 10 and half the intensity.
                            B = B / 2;
                            Kp = Kp / 2;
                        }
                        else
                        {
                            // Otherwise a strip is subtracted before halving: 3 for 4 lanes at B
                            // >= 22, 4 for 5 or 6 lanes at B >= 31.5, and always 4 for 7 or 8
                            // lanes. For example, 4 lanes and B = 24 give B1 = 10.5 and half the
                            // intensity. Lane counts outside these cases, and 5 lanes below 31.5,
                            // leave B1 equal to B and Kp unchanged.
                            double B1 = B;
                            switch (kpolos)
                            {
                                case 4:
                                    if (B >= 22)
                                    {
                                        B1 = (B - 3) / 2;
                                        Kp = Kp / 2;
                                    }
                                    break;
                                case 5:
                                case 6:
                                    if (B >= 31.5)
                                    {
                                        B1 = (B - 4) / 2;
                                        Kp = Kp / 2;
                                    }
                                    break;
                                case 7:
                                case 8:
                                    B1 = (B - 4) / 2;
                                    Kp = Kp / 2;
                                    break;
                            }
                            // When the width actually changed by more than 0.1, the row is looked
                            // up in the napr2030 table for the same length band instead of the
                            // napr10 one.
                            if (Math.Abs(B1 - B) > 0.1)
                            {
                                if (lfull < 50.0)
                                    dataTable = new ais7getVCNapr2030_lMostLower50();
                                else
                                {
                                    if (lfull <= 150)
                                        dataTable = new ais7getVCNapr2030_lMostUp150();
                                    else
                                        dataTable = new ais7getVCNapr2030_lMostHigher150();
                                }
                            }
                            B = B1;
                        }
                if (dataTable != null)
                {
                    // Width B runs along the table's x axis and intensity Kp selects between rows.
                    // The lowest result over all carriageways becomes Vclc, which therefore never
                    // exceeds Vp.
                    double V1 = dataTable.Interpolate(B, Kp);
                    logger.Write(proezdName + String.Format(" габарит {1}м, интенсивность {2}: ограничение скорости проезда {3:f0}км/ч", row["w_proezd"], B, Kp, V1, row["n_ps"]), AisLog.aisLogItemType.Info);
                    Vclc = Math.Min(Vclc, V1);
                }
            }

            // Convert.ToInt16 rounds to the nearest integer with ties to even, so 74.5 is stored
            // as 74 and 75.5 as 76.
            SpeedGab[ais7ICValueType.Calculate, defType] = Convert.ToInt16(Vclc);
            logger.Write(String.Format("Ограничение скорости по габариту {0:f0}км/ч", Vclc));
            return true;
        }

        /// <summary>
        /// Scales Vp by a coefficient E. From 0.8 upward, Vp is returned unchanged. From 0.5 to
        /// below 0.8 the result is (E + 0.2) * Vp, so E = 0.6 with Vp = 100 gives 80. Below 0.5 it
        /// rises linearly from 20 at E = 0 to 0.7 * Vp at E = 0.5, so E = 0.25 gives 45. Both
        /// formulas meet at 0.7 * Vp when E = 0.5.
        /// </summary>
        private double getSpeedOnE(double E, double Vp)
        {
            double speed = Vp;
            if (E < 0.8)
                if (E >= 0.5)
                    speed = (E - 0.5 + 0.7) * Vp;
                else
                    speed = 20 + ((0.7 * Vp - 20) * 2 * E);
            return speed;
        }

        /// <summary>
        /// Runs the component calculations for one variant and reports whether all of them
        /// succeeded. GetV_OB is attempted only after GetV_gabarit succeeds, whereas GetV_p3 runs
        /// regardless of the earlier results.
        /// </summary>
        private bool GetV(int cIsso, double Vp, ais7ICDefValueType defType)
        {

            bool result = true;
            result = GetV_gabarit(cIsso, Vp, defType);
            if (result)
                result &= GetV_OB(cIsso, Vp, defType);
            result &= GetV_p3(cIsso, Vp, defType);
            return result;
        }

        /// <summary>
        /// These names are plain strings matching the seven speed properties. The compiler does not
        /// check them, so renaming a property requires updating this list.
        /// </summary>
        public override string[] PropsToShow
        {
            get
            {
                return new string[] { "SpeedClc", "Speed", "SpeedGab", "SpeedOgr", "SpeedOgrDef", "SpeedProfile", "SpeedWater" };
            }
        }
        /// <summary>
        /// Creates an empty value holder for every speed property, so that Execute and the
        /// component calculations can write into them; only Speed is marked Bold.
        /// </summary>
        public ais7IssoSpeed(int CIsso)
            : base(CIsso)
        {
            this.SpeedClc = new ais7ICValues<short>();
            this.Speed = new ais7ICValues<short>() { Bold = true };
            this.SpeedGab = new ais7ICValues<short>();
            this.SpeedOgr = new ais7ICValues<short>();
            this.SpeedOgrDef = new ais7ICValues<short>();
            this.SpeedProfile = new ais7ICValues<short>();
            this.SpeedWater = new ais7ICValues<short>();
        }

        /// <summary>
        /// Returns at once when already executed, unless force is set. A failed GetVp leaves Speed
        /// unchanged and skips the component calculations. Otherwise Speed's calculated values are
        /// seeded from SpeedClc and both variants are calculated. Executed ends up equal to the
        /// overall result, so a failed run is repeated on the next call.
        /// </summary>
        public override bool Execute(bool force)
        {
            if (Executed && !force)
                return true;
            else
            {
                bool result = GetVp(CIsso);     // определение расчетной скорости        
                if (result)
                {
                    // Seeds the calculated Speed for both variants; the component limits below can
                    // only lower it.
                    Speed[ais7ICValueType.Calculate, ais7ICDefValueType.All] = SpeedClc[ais7ICValueType.Expert, ais7ICDefValueType.All];
                    Speed[ais7ICValueType.Calculate, ais7ICDefValueType.Construct] = Speed[ais7ICValueType.Calculate, ais7ICDefValueType.All];
                    // Construct is still calculated when All fails, because &= always evaluates
                    // its right operand.
                    result &= GetV(CIsso, SpeedClc[ais7ICValueType.Expert, ais7ICDefValueType.All], ais7ICDefValueType.All);
                    result &= GetV(CIsso, SpeedClc[ais7ICValueType.Expert, ais7ICDefValueType.All], ais7ICDefValueType.Construct);
                    // On any failure the calculated Speed is removed rather than left at its
                    // seeded value.
                    if (result)
                    {
                        // Each variant is reduced separately, and a component without a calculated
                        // value for that variant is skipped instead of counting as zero. For
                        // example, Speed 90 with SpeedGab 74 and SpeedOgr 80 ends at 74.
                        foreach (ais7ICDefValueType def in new ais7ICDefValueType[] { ais7ICDefValueType.All, ais7ICDefValueType.Construct })
                            foreach (ais7ICValues<short> item in new ais7ICValues<short>[] { SpeedGab, SpeedOgr, SpeedOgrDef, SpeedProfile, SpeedWater })
                                if (item.IsValueExist(ais7ICValueType.Calculate, def))
                                    Speed[ais7ICValueType.Calculate, def] = Math.Min(Speed[ais7ICValueType.Calculate, def], item[ais7ICValueType.Calculate, def]);
                    }
                    else
                        Speed.RemoveValue(ais7ICValueType.Calculate);
                }
                Executed = result;
                return result;
            }
        }

    }

    /// <summary>
    /// A two-dimensional lookup: xList holds the x axis, which is carriageway width in
    /// GetV_gabarit, and each row holds one y key (intensity) with one speed per x point.
    /// Interpolate relies on xList and the row keys being in ascending order and on every row list
    /// having xList's length.
    /// </summary>
    internal class ais7IssoSpeedDataTable
    {
        public double[] xList { get; protected set; }
        public List<ais7IssoSpeedDataRow> rows { get; protected set; }

        public ais7IssoSpeedDataTable()
        {
            rows = new List<ais7IssoSpeedDataRow>();
        }

        /// <summary>
        /// MinY and MaxY are taken over the row keys, MinX and MaxX over xList. On an empty table,
        /// LINQ's Min and Max throw InvalidOperationException.
        /// </summary>
        public double MinY
        {
            get
            {
                return rows.Min<ais7IssoSpeedDataRow>(row => row.value);
            }
        }
        public double MaxY
        {
            get
            {
                return rows.Max<ais7IssoSpeedDataRow>(row => row.value);
            }
        }
        public double MinX
        {
            get
            {
                return xList.Min();
            }
        }
        public double MaxX
        {
            get
            {
                return xList.Max();
            }
        }

        /// <summary>
        /// Clamps y to the first or last row key and interpolates linearly between the two rows
        /// that bracket it, after each row is interpolated at x. In the napr10 below-50 table, x =
        /// 6 and y = 35 use row 20 (77) and row 50 (72); halfway between them gives 74.5. A y at or
        /// above the last key uses the last row alone.
        /// </summary>
        public double Interpolate(double x, double y)
        {

            if (y < rows[0].value)
                return rows[0].Interpolate(xList, x);
            else
                for (int i = 0; i < rows.Count - 1; i++)
                    if ((y >= rows[i].value) && (y < rows[i + 1].value))
                    {
                        double V1 = rows[i].Interpolate(xList, x);
                        double V2 = rows[i + 1].Interpolate(xList, x);
                        // When both bracketing rows give the same speed, V1 is returned without
                        // the weighting step.
                        if (Math.Abs(V1 - V2) > Double.Epsilon)
                            return ((y - rows[i].value) / (rows[i + 1].value - rows[i].value)) * (V2 - V1) + V1;
                        else return V1;
                    }
            return rows[rows.Count - 1].Interpolate(xList, x);
        }
    }

    /// <summary>
    /// One table row: value is its y key and list holds its speeds at the table's x points, in the
    /// same order.
    /// </summary>
    internal class ais7IssoSpeedDataRow
    {
        public double value { get; protected set; }
        public double[] list { get; protected set; }
        public ais7IssoSpeedDataRow(double value, double[] list)
        {
            this.value = value;
            this.list = list;
        }

        /// <summary>
        /// Linear interpolation along the x axis, clamped at both ends. Take the napr10 widths and
        /// the intensity-10 row of the below-50 table: x = 8.5 gives 99 + 0.5 * 11 = 104.5, x = 4
        /// gives 66, and x = 12 gives 132. A point equal to the last x is reached through the final
        /// clamp.
        /// </summary>
        public double Interpolate(double[] xList, double x)
        {
            if (x < xList[0])
                return list[0];
            for (int i = 0; i < xList.Length - 1; i++)
                if ((xList[i] <= x) && (x < xList[i + 1]))
                    return (((x - xList[i]) / (xList[i + 1] - xList[i])) * (list[i + 1] - list[i])) + list[i];
            return list[list.Length - 1];
        }
    }

    /// <summary>
    /// Lookup for direction 10 on bridges shorter than 50. Widths run from 4.5 to 11.5 across and
    /// intensity keys from 10 to 1200 down, both ascending as Interpolate requires.
    /// </summary>
    internal class ais7getVCNapr10_lMostLower50 : ais7IssoSpeedDataTable
    {
        public ais7getVCNapr10_lMostLower50()
            : base()
        {
            xList = new double[] { 4.5, 6, 7, 7.5, 8, 9, 9.5, 10, 11.5 };
            ais7IssoSpeedDataRow row;
            row = new ais7IssoSpeedDataRow(10, new double[] { 66, 77, 88, 88, 99, 110, 132, 132, 132 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(20, new double[] { 61, 77, 88, 88, 99, 110, 132, 132, 132 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(50, new double[] { 50, 72, 88, 88, 99, 110, 132, 132, 132 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(100, new double[] { 20, 66, 83, 88, 99, 110, 132, 132, 132 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(200, new double[] { 10, 61, 77, 88, 99, 110, 132, 132, 132 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(300, new double[] { 10, 55, 77, 83, 94, 110, 132, 132, 132 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(400, new double[] { 10, 50, 72, 77, 94, 110, 132, 132, 132 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(500, new double[] { 10, 50, 66, 72, 88, 105, 127, 132, 132 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(700, new double[] { 10, 44, 61, 72, 83, 99, 121, 132, 132 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(1000, new double[] { 10, 33, 50, 61, 77, 94, 110, 121, 127 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(1200, new double[] { 10, 22, 39, 55, 66, 83, 99, 116, 121 });
            rows.Add(row);
        }
    }//V_cnapr10_lmost_lower_50

    /// <summary>
    /// Same layout for direction 10 with a full length from 50 to 150 inclusive.
    /// </summary>
    internal class ais7getVCNapr10_lMostUp150 : ais7IssoSpeedDataTable
    {
        public ais7getVCNapr10_lMostUp150()
            : base()
        {
            xList = new double[] { 4.5, 6, 7, 7.5, 8, 9, 9.5, 10, 11.5 };
            ais7IssoSpeedDataRow row;
            row = new ais7IssoSpeedDataRow(10, new double[] { 60, 70, 80, 80, 90, 100, 120, 120, 120 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(20, new double[] { 55, 70, 80, 80, 90, 100, 120, 120, 120 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(50, new double[] { 45, 65, 80, 80, 90, 100, 120, 120, 120 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(100, new double[] { 20, 60, 75, 80, 90, 100, 120, 120, 120 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(200, new double[] { 10, 55, 70, 80, 90, 100, 120, 120, 120 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(300, new double[] { 10, 50, 70, 75, 85, 100, 120, 120, 120 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(400, new double[] { 10, 45, 65, 70, 85, 100, 120, 120, 120 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(500, new double[] { 10, 45, 60, 65, 80, 95, 115, 120, 120 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(700, new double[] { 10, 40, 55, 65, 75, 90, 110, 120, 120 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(1000, new double[] { 10, 30, 45, 55, 70, 85, 100, 110, 115 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(1200, new double[] { 10, 20, 35, 50, 60, 75, 90, 105, 110 });
            rows.Add(row);
        }
    }//V_cnapr10_lmost_upper_150

    /// <summary>
    /// Same layout for direction 10 with a full length above 150.
    /// </summary>
    internal class ais7getVCNapr10_lMostHigher150 : ais7IssoSpeedDataTable
    {
        public ais7getVCNapr10_lMostHigher150()
            : base()
        {
            xList = new double[] { 4.5, 6, 7, 7.5, 8, 9, 9.5, 10, 11.5 };
            ais7IssoSpeedDataRow row;
            row = new ais7IssoSpeedDataRow(10, new double[] { 51, 60, 68, 68, 77, 85, 102, 102, 102 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(20, new double[] { 47, 60, 68, 68, 77, 85, 102, 102, 102 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(50, new double[] { 38, 55, 68, 68, 77, 85, 102, 102, 102 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(100, new double[] { 20, 51, 64, 68, 77, 85, 102, 102, 102 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(200, new double[] { 10, 47, 60, 68, 77, 85, 102, 102, 102 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(300, new double[] { 10, 43, 60, 64, 72, 85, 102, 102, 102 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(400, new double[] { 10, 38, 55, 60, 72, 85, 102, 102, 102 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(500, new double[] { 10, 38, 51, 55, 68, 81, 98, 102, 102 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(700, new double[] { 10, 34, 47, 55, 64, 77, 94, 102, 102 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(1000, new double[] { 10, 26, 38, 47, 60, 72, 85, 94, 98 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(1200, new double[] { 10, 17, 30, 43, 51, 64, 77, 89, 94 });
            rows.Add(row);
        }
    }//V_cnapr10_lmost_higher_150

    /// <summary>
    /// Lookup for directions 20 and 30, and for a split main carriageway, on bridges shorter than
    /// 50. Widths run from 4.0 to 15.25 and intensity keys from 175 to 1000, so any intensity below
    /// 175 uses the first row.
    /// </summary>
    internal class ais7getVCNapr2030_lMostLower50 : ais7IssoSpeedDataTable
    {
        public ais7getVCNapr2030_lMostLower50()
            : base()
        {
            xList = new double[] { 4.0, 7.5, 8.5, 9.5, 11.5, 13.25, 15.25 };
            ais7IssoSpeedDataRow row;
            row = new ais7IssoSpeedDataRow(175, new double[] { 72, 132, 132, 138, 165, 165, 165 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(250, new double[] { 66, 121, 132, 138, 165, 165, 165 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(375, new double[] { 61, 105, 132, 138, 165, 165, 165 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(500, new double[] { 50, 94, 121, 138, 165, 165, 165 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(625, new double[] { 44, 83, 105, 121, 154, 165, 165 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(750, new double[] { 33, 66, 83, 110, 143, 160, 165 });
            rows.Add(row);
            row = new ais7IssoSpeedDataRow(1000, new double[] { 11, 44, 61, 77, 116, 138, 165 });
            rows.Add(row);
        }
    }//V_cnapr2030_lmost_lower_50
}
