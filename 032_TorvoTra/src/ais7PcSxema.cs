/*
 * Defines placement schemes for a load across the roadway. Each subclass constructor sets the
 * flags, column limits, spacing and Distance from the load type and the design code. GetIntervals
 * returns the transverse strips where the load may stand; these start from the drive intervals of
 * psShema and are then narrowed by per-scheme offsets. Merge folds compatible schemes into one
 * whose strips are the union of theirs. ApplyGDFactor and FilterAstInColumns work on a column
 * list, setting its factors and trimming its vehicles.
 */
using MimeBex;
using AisIssoCore.IssoShema;
using AisIssoEnum;
using AisLog;
using TallaRel;
using AisModuleCore;
using TorvoTra.Calculate;
using TorvoTra.SfData;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoTra
{
    /// <summary>
    /// Tags each scheme class with the aisSxemaID that its SxemaId property also returns.
    /// </summary>
    public class SxemaID : Attribute
    {
        public aisSxemaID sxemaID { get; set; }
        public SxemaID(aisSxemaID sxemaID)
        {
            this.sxemaID = sxemaID;
        }
    }

    public abstract class ais7PcSxema
    {
        #region Все наследованные классы
        public abstract aisSxemaID SxemaId { get; }
        public virtual string SxemaName { get { return ""; } }
        /// <summary>
        /// Если схема не соответствует нагрузке, то не рисовать в DistributionForm её зачем?
        /// </summary>
        public virtual bool Disabled { get { return false; } }
        #endregion
        #region Члены
        public ais7Nagruzka Nagruzka;
        /// <summary>
        /// Источник данных.
        /// </summary>
        public ais7SourceData SourceData { get; protected set; }
        /// <summary>
        /// можно ли эту схему слить с другими схемами
        /// </summary>
        protected virtual bool canMerge { get { return true; } }
        public ais7PcSnip Snip;
        /// <summary>
        /// Учет влияния пешеходов.
        /// </summary>
        public bool UsePesh { get; internal set; }
        /// <summary>
        /// Учет влияния ударного воздействия.
        /// </summary>
        public bool UseDynamic { get; set; }
        /// <summary>
        /// Нужно использовать сдочку безопасности
        /// </summary>
        public bool UseSafetyLine { get; internal set; }

        /// <summary>
        /// Расстояние между нагрузками в колонне. м
        /// </summary>
        public double Interval { get; internal set; }
        /// <summary>
        /// Минимальное расстояние между колоннами. м
        /// </summary>
        public double Distance { get; internal set; }

        /// <summary>
        /// Сколько машин может быть в колонне. Если -1 то - любое число.
        /// </summary>
        public short MaxAtsInColonn { get; internal set; }
        /// <summary>
        /// The default does nothing; scheme V overrides it to trim vehicles.
        /// </summary>
        public virtual void FilterAstInColumns(ais7PcColumns clList) { }

        // определяем коэф гос/дин
        public virtual void ApplyGDFactor(CheckPoint.ais7CheckPoint cp, ais7PcColumns clList, ais7PcGDFactorData data, ais7Lambda lambda, bool mn)
        {
            // The formulas are chosen by check point, design code, load type and mn, and evaluated
            // at lambda.
            var m = data.GetFormula(cp, Snip, Nagruzka.ItemType, mn).mFormula.GetValue(lambda);
            var g = data.GetFormula(cp, Snip, Nagruzka.ItemType, mn).gFormula.GetValue(lambda);
            // A null column list leaves nothing to set.
            if (clList != null)
                foreach (var column in clList)
                {
                    column.kG = new ais7PcGDFactorCalculate.GDValue(g);
                    // kG always comes from the formula. Without UseDynamic, kM is fixed at 1.
                    column.kM = UseDynamic ? new ais7PcGDFactorCalculate.GDValue(m) : new ais7PcGDFactorCalculate.GDValue(1);
                }
        }

        /// <summary>
        /// kPolos - > это не надо использововать.
        /// Максимальное количество полос для нагрузки (выбирается черно белый список)
        /// </summary>
        public short MaxColonnCount { get; internal set; }
        #endregion

        #region создание объекта 
        /// <summary>
        /// In the defaults, -1 means no limit on vehicles per column or on column count. Distance
        /// is taken from the load only for the Common type and is 0 otherwise.
        /// </summary>
        public ais7PcSxema(ais7SourceData sData, ais7Nagruzka nagr, ais7PcSnip snip)
        {
            this.SourceData = sData;
            this.Nagruzka = nagr;
            this.Snip = snip;

            this.Interval = 0;

            MaxAtsInColonn = -1;
            MaxColonnCount = -1;
            UseSafetyLine = false;

            this.Distance = nagr.ItemType == ais7PcNType.Common ? nagr.Distance : 0;
        }
        #endregion
        #region получение полос по схеме
        /// <summary>
        /// Получить полосы для схемы.
        /// </summary>
        public virtual aisIntervals GetIntervals(ais7PsShema psShema, ais7Nagruzka nagr, ais7DriveDirection dir)
        {
            aisIntervals ret = new aisIntervals();
            // Each drive interval is a pair giving X1 and X2. UseSafetyLine is passed through, so
            // a scheme that changes this flag before calling here gets wider strips.
            foreach (var itv in psShema.DriveIntervals(UseSafetyLine, dir))
                ret.Add(new aisInterval() { X1 = itv[0], X2 = itv[1] });
            return ret;
        }
        public aisIntervals GetIntervals(ais7PsShema psShema, ais7Nagruzka nagr)
        {
            return GetIntervals(psShema, nagr, ais7DriveDirection.ANY);
        }
        #endregion

        #region статические члены и функции
        /// <summary>
        /// If the list cannot merge, it is returned unchanged. Otherwise one merged scheme is built
        /// from the first entry's data and vehicle limit, and every entry, the first included, is
        /// added to it.
        /// </summary>
        public static ais7PcSxema[] Merge(ais7PcSxema[] list)
        {
            if (!CanMerge(list))
                return list;

            ais7PcSxema_Merge sxema = new ais7PcSxema_Merge(list[0].SourceData, list[0].Nagruzka, list[0].Snip, list[0].MaxAtsInColonn);
            foreach (var item in list)
                sxema.AddSxema(item);
            return new ais7PcSxema[] { sxema };
        }

        /// <summary>
        /// Returns false for an empty list or if any scheme forbids merging. Otherwise all Distance
        /// values must be exactly equal: 0 and 0 merge, 0 and 12 do not.
        /// </summary>
        public static bool CanMerge(ais7PcSxema[] list)
        {
            if (list.Length == 0 || list.Any(i => !i.canMerge))
                return false;

            bool ret = true;
            double dist = list[0].Distance;
            foreach (var item in list)
                ret &= dist == item.Distance;
            return ret;
        }
        #endregion
    }
    #region Солянка
    class ais7PcSxema_Merge : ais7PcSxema
    {
        public override aisSxemaID SxemaId { get { return aisSxemaID.Merge; } }
        public ais7PcSxema_Merge(ais7SourceData sData, ais7Nagruzka nagr, ais7PcSnip snip, short maxAtsInColumn)
         : base(sData, nagr, snip)
        {
            this.MaxAtsInColonn = maxAtsInColumn;
            // The flag starts true and AddSxema only ORs into it, so a merged scheme always uses
            // the safety strip.
            this.UseSafetyLine = true;
        }
        List<ais7PcSxema> internalSxemaList = new List<ais7PcSxema>();
        public void AddSxema(ais7PcSxema sxema)
        {
            UseSafetyLine |= sxema.UseSafetyLine;
            // -1 wins: one unlimited scheme makes the merged scheme unlimited; otherwise the
            // larger limit is kept. Example: 1 and 2 give 2, while 2 and -1 give -1.
            MaxAtsInColonn = (MaxAtsInColonn != -1 && sxema.MaxAtsInColonn != -1) ?
                Math.Max(MaxAtsInColonn, sxema.MaxAtsInColonn) :
                (short)-1;
            // Each added scheme overwrites Distance; CanMerge has already made all values equal.
            Distance = sxema.Distance;
            internalSxemaList.Add(sxema);
        }

        #region Переопределенные методы
        /// <summary>
        /// Copies the first scheme's strips, then ORs in each strip of the others to build their
        /// union. This needs at least one added scheme, which Merge always provides.
        /// </summary>
        public override aisIntervals GetIntervals(ais7PsShema psShema, ais7Nagruzka nagr, ais7DriveDirection dir)
        {
            aisIntervals ret = new aisIntervals();
            ret.AddRange(internalSxemaList[0].GetIntervals(psShema, nagr, dir));
            for (int i = 1; i < internalSxemaList.Count; i++)
                foreach (var itv in internalSxemaList[i].GetIntervals(psShema, nagr, dir))
                    ret.Or(itv);
            return ret;
        }
        #endregion
    }
    #endregion
    /// <summary>
    /// Inherits scheme II's settings, including its database-driven column limit.
    /// </summary>
    [SxemaID(aisSxemaID.IX)]
    class ais7PcSxema_LocalLoad : ais7PcSxema_2
    {
        #region ais7PcSxema implementation
        public override string SxemaName { get { return "IX. Произвольное положение для загружения на местную нагрузку"; } }
        public override aisSxemaID SxemaId { get { return aisSxemaID.IX; } }
        protected override bool canMerge { get { return false; } }
        #endregion

        public ais7PcSxema_LocalLoad(ais7SourceData sData, ais7Nagruzka nagr, ais7PcSnip snip, int cIsso)
            : base(sData, nagr, snip, cIsso)
        {
            // NClass and Single loads are held to one column of one vehicle.
            if (nagr.ItemType == ais7PcNType.NClass || nagr.ItemType == ais7PcNType.Single)
            {
                this.MaxColonnCount = 1;
                this.MaxAtsInColonn = 1;
            }
        }

        public override aisIntervals GetIntervals(ais7PsShema psShema, ais7Nagruzka nagr, ais7DriveDirection dir)
        {
            aisIntervals ret = new aisIntervals();
            // Returns one strip over the whole data range, widened by the load width plus 1 m on
            // each side, ignoring psShema. Example: MinX 0, MaxX 10 and width 2.5 give −3.5 to
            // 13.5.
            ret.Add(new aisInterval(SourceData.MinX - nagr.Width - 1, SourceData.MaxX + nagr.Width + 1));
            return ret;
        }
    }

    /// <summary>
    /// The base receives sp35 whatever snip is passed in.
    /// </summary>
    [SxemaID(aisSxemaID.LocateInterval)]
    class ais7PcSxema_4LocateInterval : ais7PcSxema
    {
        public override aisSxemaID SxemaId { get { return aisSxemaID.LocateInterval; } }

        public ais7PcSxema_4LocateInterval(ais7SourceData sData, ais7Nagruzka nagr, ais7PcSnip snip, int cIsso)
            : base(sData, nagr, ais7PcSnip.sp35)
        {
            UsePesh = false;
            UseDynamic = false;
            MaxColonnCount = 1;
            UseSafetyLine = true;
            MaxAtsInColonn = 1;
        }
    }

    [SxemaID(aisSxemaID.I)]
    class ais7PcSxema_1 : ais7PcSxema
    {
        /// <summary>
        /// The name depends on whether SourceData is plot data.
        /// </summary>
        public override string SxemaName { get { return (SourceData is ais7PlotData) ? "I. \"Общего назначения\" и \"АК\"" : "I. \"Общего назначения\" и \"АК\" без заезда на полосу безопасности"; } }
        public override aisSxemaID SxemaId { get { return aisSxemaID.I; } }

        public ais7PcSxema_1(ais7SourceData sData, ais7Nagruzka nagr, ais7PcSnip snip, int cIsso)
            : base(sData, nagr, snip)
        {
            UsePesh = true;
            UseDynamic = true;
            UseSafetyLine = false;
            // Under these three codes, and with a known cIsso, the column limit is read from
            // k_polos of v_adp. It is applied only when the result is a short; otherwise it stays
            // at −1.
            if (cIsso != -1 && new ais7PcSnip[] { ais7PcSnip.sn84, ais7PcSnip.sp35, ais7PcSnip.odm16 }.Contains(snip))
            {
                var db = aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
                var res = db.ExecSQLScalar("select k_polos from v_adp where c_isso=" + cIsso);
                if (res != DBNull.Value && res is short)
                    MaxColonnCount = (short)res;
            }

            // AClass loads get one vehicle per column and an interval of 3. Other loads get width
            // + 0.1, but never less than 3: width 2.5 gives 3, and width 3.2 gives 3.3.
            if (nagr.ItemType == ais7PcNType.AClass)
                MaxAtsInColonn = 1;

            if (nagr.ItemType == ais7PcNType.AClass)
                this.Interval = 3;
            else
                this.Interval = Math.Max(nagr.Width + 0.1, 3);
        }


        public override aisIntervals GetIntervals(ais7PsShema psShema, ais7Nagruzka nagr, ais7DriveDirection dir)
        {
            // For Common loads narrower than 3 m under these codes, each strip shrinks by x on a
            // side only where that side's safety strip at index i is narrower than x. Example:
            // width 2.5 gives x = 0.25; a left strip of 0.2 moves X1 in by 0.25, while a right
            // strip of 0.5 leaves X2 as it is. This relies on the order of the strips matching the
            // strip indices of psShema.
            if (new ais7PcSnip[] { ais7PcSnip.sn84, ais7PcSnip.sp35, ais7PcSnip.odm16 }.Contains(Snip) &&
                nagr.ItemType == ais7PcNType.Common && nagr.Width - 3 < 0)
            {
                // Закрытый АБ
                var ret = base.GetIntervals(psShema, nagr, dir);
                double x = (3 - nagr.Width) / 2;
                for (int i = 0; i < ret.Count; i++)
                {
                    ret[i].X1 += x * Convert.ToInt32(psShema.LeftSlWidth(i) < x);
                    ret[i].X2 -= x * Convert.ToInt32(psShema.RightSlWidth(i) < x);
                }
                return ret;
            }
            else
                return base.GetIntervals(psShema, nagr, dir);
        }
    }

    [SxemaID(aisSxemaID.I_1)]
    class ais7PcSxema_1_1 : ais7PcSxema_1
    {
        public override string SxemaName { get { return "I(1). Вариант – не более 2-х грузовиков в колонне"; } }
        public override aisSxemaID SxemaId { get { return aisSxemaID.I_1; } }

        public ais7PcSxema_1_1(ais7SourceData sData, ais7Nagruzka nagr, ais7PcSnip snip, int cIsso)
            : base(sData, nagr, snip, cIsso)
        { MaxAtsInColonn = 2; }
    }

    [SxemaID(aisSxemaID.II)]
    class ais7PcSxema_2 : ais7PcSxema
    {
        public override string SxemaName { get { return "II. \"Общего назначения\" и \"АК\" с заездом на полосу безопасности"; } }
        public override aisSxemaID SxemaId { get { return aisSxemaID.II; } }
        public override bool Disabled { get { return SourceData is ais7PlotData; } }

        public ais7PcSxema_2(ais7SourceData sData, ais7Nagruzka nagr, ais7PcSnip snip, int cIsso)
            : base(sData, nagr, snip)
        {
            UsePesh = false;
            UseDynamic = true;
            // Defaults to two columns and drops to one only when k_polos equals 1.
            MaxColonnCount = 2;
            UseSafetyLine = true;

            if (cIsso != -1 && new ais7PcSnip[] { ais7PcSnip.sn84, ais7PcSnip.sp35, ais7PcSnip.odm16 }.Contains(snip))
            {
                var db = aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
                var res = db.ExecSQLScalar("select k_polos from v_adp where c_isso=" + cIsso);
                if (res != DBNull.Value && res is short && (short)res == 1)
                    MaxColonnCount = 1;
            }

            if (nagr.ItemType == ais7PcNType.AClass)
                MaxAtsInColonn = 1;

            if (nagr.ItemType == ais7PcNType.AClass)
                this.Interval = 3;
            else
                this.Interval = Math.Max(nagr.Width + 0.1, 3);
        }

        public override aisIntervals GetIntervals(ais7PsShema psShema, ais7Nagruzka nagr, ais7DriveDirection dir)
        {
            if (new ais7PcSnip[] { ais7PcSnip.sn84, ais7PcSnip.sp35, ais7PcSnip.odm16 }.Contains(Snip) &&
                nagr.ItemType == ais7PcNType.Common &&
                nagr.Width - 3 < 0)
            {
                // Закрытый АБ
                var ret = base.GetIntervals(psShema, nagr, dir);
                // Unlike scheme I, both sides shrink by x whatever the safety strip widths are.
                double x = (3 - nagr.Width) / 2;
                for (int i = 0; i < ret.Count; i++)
                {
                    ret[i].X1 += x;
                    ret[i].X2 -= x;
                }
                return ret;
            }
            else
                return base.GetIntervals(psShema, nagr, dir);
        }
    }

    [SxemaID(aisSxemaID.II_1)]
    class ais7PcSxema_2_1 : ais7PcSxema_2
    {
        public override string SxemaName { get { return "II(1). Вариант – не более 2-х грузовиков в колонне"; } }
        public override aisSxemaID SxemaId { get { return aisSxemaID.II_1; } }

        public ais7PcSxema_2_1(ais7SourceData sData, ais7Nagruzka nagr, ais7PcSnip snip, int cIsso)
            : base(sData, nagr, snip, cIsso)
        { MaxAtsInColonn = 2; }
    }

    [SxemaID(aisSxemaID.III)]
    class ais7PcSxema_3 : ais7PcSxema
    {
        public override string SxemaName { get { return (SourceData is ais7PlotData) ? "III. \"Одиночная\"" : "III. \"Одиночная\" без заезда на полосу безоп."; } }
        public override aisSxemaID SxemaId { get { return aisSxemaID.III; } }

        public ais7PcSxema_3(ais7SourceData sData, ais7Nagruzka nagr, ais7PcSnip snip, int cIsso)
            : base(sData, nagr, snip)
        {
            UsePesh = false;
            UseDynamic = true;
            MaxAtsInColonn = 1;
            MaxColonnCount = 1;
            UseSafetyLine = false;
        }

        /// <summary>
        /// Where a side's safety strip is under 0.25, that side moves in by 0.25 − Wh (Wh 0.1 gives
        /// 0.15). If no strip is then longer than the load width, UseSafetyLine is set to true and
        /// the unadjusted base strips are returned. The flag stays set for later calls on this
        /// object.
        /// </summary>
        public override aisIntervals GetIntervals(ais7PsShema psShema, ais7Nagruzka nagr, ais7DriveDirection dir)
        {
            var ret = base.GetIntervals(psShema, nagr, dir);

            int i = 0;
            foreach (var interval in ret)
            {
                interval.X1 += (0.25 - nagr.Wh) * Convert.ToInt32(psShema.LeftSlWidth(i) < 0.25);
                interval.X2 -= (0.25 - nagr.Wh) * Convert.ToInt32(psShema.RightSlWidth(i) < 0.25);
                i++;
            }
            if (ret.Count(itv => itv.Length > nagr.Width) == 0)
            {
                UseSafetyLine = true;
                ret = base.GetIntervals(psShema, nagr, dir);
            }
            return ret;
        }
    }

    [SxemaID(aisSxemaID.IV)]
    class ais7PcSxema_4 : ais7PcSxema
    {
        public override string SxemaName { get { return "IV. \"Специальная АБ\" движущаяся"; } }
        public override aisSxemaID SxemaId { get { return aisSxemaID.IV; } }

        public ais7PcSxema_4(ais7SourceData sData, ais7Nagruzka nagr, ais7PcSnip snip, int cIsso)
            : base(sData, nagr, snip)
        {
            UsePesh = true;
            UseDynamic = true;
            // Distance is 26 for AB151 and 20 otherwise, minus BodyOv. Interval defaults to width
            // + 1.5; the three AB types instead use width − 2·Wh plus 1.9, 2 or 2.5.
            Distance = (nagr.IdEnum == ais7PcNItemId.AB151 ? 26 : 20) - nagr.BodyOv;
            UseSafetyLine = true;
            Interval = nagr.Width + 1.5;
            switch (nagr.IdEnum)
            {
                case ais7PcNItemId.AB51:
                    Interval = nagr.Width - 2 * nagr.Wh + 1.9;
                    break;
                case ais7PcNItemId.AB74:
                    Interval = nagr.Width - 2 * nagr.Wh + 2;
                    break;
                case ais7PcNItemId.AB151:
                    Interval = nagr.Width - 2 * nagr.Wh + 2.5;
                    break;
            }
        }

        /// <summary>
        /// Both sides move in by x − Wh, with x equal to 1, 1.2 or 1.6 by type. Example: AB74 with
        /// Wh 0.3 moves each side in by 0.9.
        /// </summary>
        public override aisIntervals GetIntervals(ais7PsShema psShema, ais7Nagruzka nagr, ais7DriveDirection dir)
        {
            var ret = base.GetIntervals(psShema, nagr, dir);
            double x = 1;
            switch (nagr.IdEnum)
            {
                case ais7PcNItemId.AB74:
                    x = 1.2;
                    break;
                case ais7PcNItemId.AB151:
                    x = 1.6;
                    break;
            }
            foreach (var itv in ret)
            {
                itv.X1 += x - nagr.Wh;
                itv.X2 -= x - nagr.Wh;
            }
            return ret;
        }
    }

    [SxemaID(aisSxemaID.V)]
    class ais7PcSxema_5 : ais7PcSxema
    {
        public override string SxemaName { get { return "V. \"Специальная АБ\" не движущаяся"; } }
        public override aisSxemaID SxemaId { get { return aisSxemaID.V; } }

        public ais7PcSxema_5(ais7SourceData sData, ais7Nagruzka nagr, ais7PcSnip snip, int cIsso)
            : base(sData, nagr, snip)
        {
            UsePesh = true;
            UseDynamic = true;
            if (nagr.ItemType == ais7PcNType.AClass)
                MaxAtsInColonn = 1;
            else
                MaxAtsInColonn = 3;
            UseSafetyLine = true;
            // Same scheme as IV but with shorter gaps: Distance is 10 or 8 minus BodyOv, and the
            // interval constants are 0.5, 0.7 or 1.
            Distance = (nagr.IdEnum == ais7PcNItemId.AB151 ? 10 : 8) - nagr.BodyOv;
            Interval = nagr.Width + 0.1;
            switch (nagr.IdEnum)
            {
                case ais7PcNItemId.AB51:
                    Interval = nagr.Width - 2 * nagr.Wh + 0.5;
                    break;
                case ais7PcNItemId.AB74:
                    Interval = nagr.Width - 2 * nagr.Wh + 0.7;
                    break;
                case ais7PcNItemId.AB151:
                    Interval = nagr.Width - 2 * nagr.Wh + 1;
                    break;
            }
        }

        /// <summary>
        /// After the base factors are set, the columns are sorted by strain, highest first, and
        /// only the top column's kM is reset to 1. The caller's list is left in this sorted order.
        /// An empty list is left unchanged.
        /// </summary>
        public override void ApplyGDFactor(CheckPoint.ais7CheckPoint cp, ais7PcColumns clList, ais7PcGDFactorData data, ais7Lambda lambda, bool mn)
        {
            base.ApplyGDFactor(cp, clList, data, lambda, mn);
            clList.SortByStrainDesc();
            if (clList.Count > 0)
                clList[0].kM = new ais7PcGDFactorCalculate.GDValue(1);
        }

        /// <summary>
        /// The column with the highest strain keeps all its vehicles. Every other column keeps only
        /// its highest-strain vehicle. The list is sorted again at the end so it leaves in
        /// descending order.
        /// </summary>
        public override void FilterAstInColumns(ais7PcColumns clList)
        {
            clList.SortByStrainDesc();
            for (int i = 1; i < clList.Count; i++)
            {
                clList[i].SortAtsByStrainDesc();
                while (clList[i].AtsCount > 1)
                    clList[i].RemoveAts(clList[i].AtsCount - 1);
            }
            clList.SortByStrainDesc();
        }
    }

    [SxemaID(aisSxemaID.VI)]
    class ais7PcSxema_6 : ais7PcSxema
    {
        public override string SxemaName { get { return "VI. \"Общего назначения\" произв. положение, интервал 0.1"; } }
        public override aisSxemaID SxemaId { get { return aisSxemaID.VI; } }

        public ais7PcSxema_6(ais7SourceData sData, ais7Nagruzka nagr, ais7PcSnip snip, int cIsso)
            : base(sData, nagr, snip)
        {
            UsePesh = false;
            UseDynamic = true;
            UseSafetyLine = true;
            // Uses the same interval rule as scheme V but no vehicle limit and no GetIntervals
            // override.
            Interval = nagr.Width + 0.1;
            switch (nagr.IdEnum)
            {
                case ais7PcNItemId.AB51:
                    Interval = nagr.Width - 2 * nagr.Wh + 0.5;
                    break;
                case ais7PcNItemId.AB74:
                    Interval = nagr.Width - 2 * nagr.Wh + 0.7;
                    break;
                case ais7PcNItemId.AB151:
                    Interval = nagr.Width - 2 * nagr.Wh + 1;
                    break;
            }
        }
    }

    [SxemaID(aisSxemaID.VI_1)]
    class ais7PcSxema_6_1 : ais7PcSxema_6
    {
        public override string SxemaName { get { return "VI(1). Вариант – не более 2-х грузовиков в колонне"; } }
        public override aisSxemaID SxemaId { get { return aisSxemaID.VI_1; } }

        public ais7PcSxema_6_1(ais7SourceData sData, ais7Nagruzka nagr, ais7PcSnip snip, int cIsso)
            : base(sData, nagr, snip, cIsso)
        { MaxAtsInColonn = 2; }
    }

    [SxemaID(aisSxemaID.VII)]
    class ais7PcSxema_7 : ais7PcSxema
    {
        public override string SxemaName { get { return "VII. Произвольное положение"; } }
        public override aisSxemaID SxemaId { get { return aisSxemaID.VII; } }

        public ais7PcSxema_7(ais7SourceData sData, ais7Nagruzka nagr, ais7PcSnip snip, int cIsso)
            : base(sData, nagr, snip)
        {
            UsePesh = false;
            UseDynamic = true;
            MaxAtsInColonn = 1;
            MaxColonnCount = 1;
            UseSafetyLine = true;
        }
    }

    [SxemaID(aisSxemaID.VIII)]
    class ais7PcSxema_8 : ais7PcSxema
    {
        public override string SxemaName { get { return "VIII. Произвольное положение, краем гусеницы на 25см. до края ПЧ"; } }
        public override aisSxemaID SxemaId { get { return aisSxemaID.VIII; } }

        public ais7PcSxema_8(ais7SourceData sData, ais7Nagruzka nagr, ais7PcSnip snip, int cIsso)
            : base(sData, nagr, snip)
        {
            UsePesh = false;
            UseDynamic = true;
            MaxAtsInColonn = 1;
            MaxColonnCount = 1;
            UseSafetyLine = true;
        }

        /// <summary>
        /// Both sides always move in by 0.25 − Wh; a Wh above 0.25 widens the strips instead.
        /// </summary>
        public override aisIntervals GetIntervals(ais7PsShema psShema, ais7Nagruzka nagr, ais7DriveDirection dir)
        {
            var ret = base.GetIntervals(psShema, nagr, dir);
            foreach (var itv in ret)
            {
                itv.X1 += 0.25 - nagr.Wh;
                itv.X2 -= 0.25 - nagr.Wh;
            }
            return ret;
        }
    }

    [SxemaID(aisSxemaID.X)]
    class ais7PcSxema_10 : ais7PcSxema_1
    {
        public override string SxemaName { get { return "X. \"Общего назначения\" и \"АК\" максимально возможное кол-во колонн"; } }
        public override aisSxemaID SxemaId { get { return aisSxemaID.X; } }

        public ais7PcSxema_10(ais7SourceData sData, ais7Nagruzka nagr, ais7PcSnip snip, int cIsso)
            : base(sData, nagr, snip, cIsso)
        {
            MaxColonnCount = -1;
            UseSafetyLine = true;
        }
    }
}
