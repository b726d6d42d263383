/*
 * Колонны нагрузки: одна колонна - положение оси нагрузки поперек проезда (X) и расставленные
 * вдоль него нагрузки (AtsList) с их воздействиями; сосредоточенная и распределенная части
 * воздействия, коэффициенты надежности (kG), динамики (kM) и полосности (KC, KD). Список колонн
 * дает полное воздействие, класс нагрузки по несущей способности и запись в XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using TallaRel;
using TorvoTra.SfData;

namespace TorvoTra.Calculate
{
    public class ais7PcColumn
    {
        /// <summary>
        /// Нагрузка, стоящая началом штампа в Y, с воздействием Weight (по осям - Strains).
        /// </summary>
        public class AtsInfo
        {
            public double Y { get; set; }
            public double Weight { get; set; }
            /// <summary> Основная (первая в колонне) нагрузка </summary>
            public bool Index { get; set; }
            public double[] Strains { get; set; } = new double[0];

            public AtsInfo(double y, bool index) { Y = y; Index = index; }
            public AtsInfo(double y, double weight, bool index, double[] strains) : this(y, index) { Weight = weight; Strains = strains ?? new double[0]; }
            public AtsInfo(AtsInfo source) : this(source.Y, source.Weight, source.Index, (double[])source.Strains.Clone()) { }

            public override string ToString() { return string.Format("y:{0:f3}, w:{1:f3}", Y, Weight); }
        }

        public class AtsInfoList : List<AtsInfo>
        {
            public double SumStrain { get { return this.Sum(i => i.Weight); } }

            public void SortByStrainDesc()
            {
                Sort((a, b) => b.Weight.CompareTo(a.Weight));
            }

            /// <summary>
            /// Убирает нагрузки, штампы которых (с промежутком distance) перекрываются с уже стоящими,
            /// оставляя большие по воздействию; возвращает сумму убранных воздействий.
            /// </summary>
            public double Check4Intersection(ais7Nagruzka.Sxema sxema, double distance, short sign)
            {
                double removed = 0;
                var kept = new List<AtsInfo>();
                foreach (var a in this.OrderByDescending(i => i.Weight * sign).ToList())
                {
                    double len = sxema.GetSxema(a.Index).Length;
                    if (kept.Any(k => a.Y < k.Y + sxema.GetSxema(k.Index).Length + distance && k.Y < a.Y + len + distance))
                    {
                        removed += a.Weight;
                        Remove(a);
                    }
                    else kept.Add(a);
                }
                return removed;
            }
        }

        public double X { get; set; }
        public AtsInfoList AtsList { get; protected set; } = new AtsInfoList();
        /// <summary> Воздействие сосредоточенных нагрузок (сумма по AtsList) </summary>
        public double CStrain { get; set; }
        /// <summary> Воздействие распределенной части нагрузки </summary>
        public double DStrain { get; set; }
        public ais7PcGDFactorCalculate.GDValue kG { get; set; } = new ais7PcGDFactorCalculate.GDValue(1);
        public ais7PcGDFactorCalculate.GDValue kM { get; set; } = new ais7PcGDFactorCalculate.GDValue(1);
        public double KC { get; set; } = 1;
        public double KD { get; set; } = 1;
        public double L1 { get; set; }
        public double L2 { get; set; }
        public int AtsCount { get { return AtsList.Count; } }

        public ais7PcColumn(double x, double dStrain)
        {
            X = x;
            DStrain = dStrain;
        }

        public static ais7PcColumn Zero(double x)
        {
            return new ais7PcColumn(x, 0);
        }

        public void AddAts(AtsInfo ats)
        {
            AtsList.Add(new AtsInfo(ats));
            CStrain += ats.Weight;
        }

        public void RemoveAts(int index)
        {
            CStrain -= AtsList[index].Weight;
            AtsList.RemoveAt(index);
        }

        public void SortAtsByStrainDesc()
        {
            AtsList.SortByStrainDesc();
        }

        static double val(double v) { return double.IsNaN(v) ? 1 : v; }

        /// <summary>
        /// Полное воздействие колонны с ограничением: без динамики при скорости до 10 км/ч,
        /// одиночно - только основная нагрузка без распределенной части.
        /// </summary>
        public double FullStrain(ais7PassTypeEnum restriction)
        {
            double mc = restriction == ais7PassTypeEnum.Speed10 ? 1 : val(kM.cValue);
            double md = restriction == ais7PassTypeEnum.Speed10 ? 1 : val(kM.dValue);
            bool single = restriction == ais7PassTypeEnum.SingleOnly || restriction == ais7PassTypeEnum.SingleOnlyAndPlace;
            double c = single ? AtsList.Where(i => i.Index).Sum(i => i.Weight) : CStrain;
            double d = single ? 0 : DStrain;
            return val(kG.cValue) * mc * KC * c + val(kG.dValue) * md * KD * d;
        }

        /// <summary>
        /// Пересчет под другую нагрузку: weightRatio - отношение полных весов.
        /// </summary>
        internal void Recalculate(double[] axleWeights, double weightRatio)
        {
            foreach (var a in AtsList)
            {
                a.Strains = a.Strains.Select(s => s * weightRatio).ToArray();
                a.Weight *= weightRatio;
            }
            CStrain = AtsList.Sum(i => i.Weight);
        }

        public ais7PcColumn Clone()
        {
            var c = (ais7PcColumn)MemberwiseClone();
            c.AtsList = new AtsInfoList();
            c.AtsList.AddRange(AtsList.Select(i => new AtsInfo(i)));
            return c;
        }
    }

    public class ais7PcColumns : List<ais7PcColumn>
    {
        public enum CalculateCase { Common, EcC_case1, EcC_case2, EcC_case31, EcC_case32 }

        /// <summary>
        /// Сравнение списков колонн по полному воздействию (по убыванию с учетом знака).
        /// </summary>
        public class SortByStrain : IComparer<ais7PcColumns>
        {
            readonly ais7PassTypeEnum restriction; readonly short sign;
            public SortByStrain(ais7PassTypeEnum restriction, short sign) { this.restriction = restriction; this.sign = sign == 0 ? (short)1 : sign; }
            public int Compare(ais7PcColumns a, ais7PcColumns b) { return (sign * b.FullStrain(restriction)).CompareTo(sign * a.FullStrain(restriction)); }
        }

        public ais7Nagruzka Nagruzka { get; set; }
        public ais7PcSnip Snip { get; set; }
        public ais7PcSxema Sxema { get; set; }
        public ais7SfUse SourceDataType { get; set; }
        public CalculateCase ClcCase { get; set; }

        public ais7PcColumns() { }
        public ais7PcColumns(IEnumerable<ais7PcColumn> source) { AddRange(source.Select(i => i.Clone())); }

        public ais7PcColumn[] Clone() { return this.Select(i => i.Clone()).ToArray(); }

        public void SortByStrainDesc()
        {
            Sort((a, b) => b.FullStrain(ais7PassTypeEnum.NoLimit).CompareTo(a.FullStrain(ais7PassTypeEnum.NoLimit)));
        }

        public void SortByX()
        {
            Sort((a, b) => a.X.CompareTo(b.X));
        }

        /// <summary>
        /// Полное воздействие всех колонн; одиночно и в одну полосу - только наибольшая.
        /// </summary>
        public double FullStrain(ais7PassTypeEnum restriction)
        {
            if (Count == 0) return 0;
            switch (restriction)
            {
                case ais7PassTypeEnum.SingleOnly:
                case ais7PassTypeEnum.SingleOnlyAndPlace:
                case ais7PassTypeEnum.OneWay:
                case ais7PassTypeEnum.OneWayFullWght:
                    return this.Max(i => i.FullStrain(restriction));
                default:
                    return this.Sum(i => i.FullStrain(restriction));
            }
        }

        public double Strain4NColumns(int n)
        {
            return Strain4NColumns(n, ais7PcLineFactor.GetKList(n, 1));
        }

        public double Strain4NColumns(int n, double k)
        {
            return Strain4NColumns(n, ais7PcLineFactor.GetKList(n, k));
        }

        /// <summary>
        /// Сумма воздействий n наибольших колонн с коэффициентами k.
        /// </summary>
        public double Strain4NColumns(int n, double[] k)
        {
            var s = this.Select(i => i.FullStrain(ais7PassTypeEnum.NoLimit)).OrderByDescending(i => i).Take(n).ToArray();
            double rv = 0;
            for (int i = 0; i < s.Length; i++) rv += s[i] * (i < k.Length ? k[i] : k.LastOrDefault());
            return rv;
        }

        /// <summary>
        /// Колонны, стоящие на полосах: по убыванию воздействия, не ближе ширины нагрузки и
        /// расстояния между колоннами друг к другу, не более maxCount (-1 - без ограничения).
        /// </summary>
        public ais7PcColumns BestColumns(aisIntervals intervals, double width, double distance, int maxCount)
        {
            var rv = new ais7PcColumns() { Nagruzka = Nagruzka, Sxema = Sxema, Snip = Snip };
            foreach (var c in this.Where(i => i.AtsCount > 0 && intervals.Any(ii => FitsInInterval(ii, i.X, width)))
                                  .OrderByDescending(i => i.FullStrain(ais7PassTypeEnum.NoLimit)))
            {
                if (maxCount != -1 && rv.Count >= maxCount) break;
                if (rv.All(r => Math.Abs(r.X - c.X) >= width + distance - 1e-6)) rv.Add(c.Clone());
            }
            return rv;
        }

        static bool FitsInInterval(aisInterval i, double x, double width) { return x - width / 2 >= i.X1 - 1e-6 && x + width / 2 <= i.X2 + 1e-6; }

        /// <summary>
        /// Воздействие сосредоточенных нагрузок колонн на другую поверхность (линию) влияния.
        /// </summary>
        public double GetCStrain(ais7SourceData sd, ais7PassTypeEnum restriction)
        {
            double rv = 0;
            foreach (var c in this)
            {
                double s = 0;
                foreach (var a in c.AtsList)
                {
                    if (restriction == ais7PassTypeEnum.SingleOnly && !a.Index) continue;
                    double str;
                    if (sd is ais7Surface) Nagruzka.GetCStrain((ais7Surface)sd, c.X, a.Y, out str);
                    else if (sd is ais7PlotData) Nagruzka.LSxema().GetCStrain(new aisPoints2D(((ais7PlotData)sd).PointsList), a.Y, out str);
                    else str = 0;
                    s += str;
                }
                double m = restriction == ais7PassTypeEnum.Speed10 || double.IsNaN(c.kM.cValue) ? 1 : c.kM.cValue;
                rv += (double.IsNaN(c.kG.cValue) ? 1 : c.kG.cValue) * m * c.KC * s;
            }
            return rv;
        }

        /// <summary>
        /// Воздействие распределенной части нагрузки на поверхность sfTarget, загруженной по участкам,
        /// где поверхность sfSource имеет знак sign.
        /// </summary>
        public double GetDStrain(ais7SourceData sfSource, ais7SourceData sfTarget, short sign, ais7PassTypeEnum restriction)
        {
            if (Nagruzka == null || Nagruzka.DLoad == 0 || restriction == ais7PassTypeEnum.SingleOnly) return 0;
            double rv = 0;
            foreach (var c in this)
            {
                aisPoints2D src = profile(sfSource, c.X), trg = profile(sfTarget, c.X);
                if (src == null || trg == null || src.Count == 0) continue;
                if (sign < 0) src = new aisPoints2D(src.Invert());
                double area = 0;
                foreach (var i in src.PositiveIntervals)
                    area += trg.SubList(i.X1, i.X2).Surface;
                rv += Nagruzka.DLoad * c.KD * (double.IsNaN(c.kG.dValue) ? 1 : c.kG.dValue) * area;
            }
            return rv;
        }

        static aisPoints2D profile(ais7SourceData sd, double x)
        {
            if (sd is ais7Surface) return ((ais7Surface)sd).GetProfileY(x);
            if (sd is ais7PlotData) return new aisPoints2D(((ais7PlotData)sd).PointsList);
            return null;
        }

        /// <summary>
        /// Класс нагрузки по несущей способности: во сколько раз класс нагрузки можно изменить,
        /// чтобы воздействие сравнялось с несущей способностью (без пешеходов - с их долей).
        /// </summary>
        public CheckPoint.cpClassData Class(double strength, double pesh, ais7Nagruzka nagr, ais7SourceData sd, bool mn)
        {
            double full = FullStrain(ais7PassTypeEnum.NoLimit);
            if (Math.Abs(full) < 1e-9) return CheckPoint.cpClassData.Empty;
            double k = (strength + pesh) / full;
            return new CheckPoint.cpClassData() { Class = nagr.Class * k, Weight = nagr.FullWeight * k };
        }

        #region XML
        /// <summary>
        /// Данные колонн для записи в XML.
        /// </summary>
        public class xmlSaver
        {
            public class atsData { public double Y; public double Weight; public bool Index; public double[] Strains; }
            public class columnData
            {
                public double X, DStrain, KC, KD, L1, L2, kGc, kGd, kMc, kMd;
                public List<atsData> Ats = new List<atsData>();
            }
            public List<columnData> Columns = new List<columnData>();
            public int Nagruzka;
            public short Snip;
            public int SourceDataType;

            public static xmlSaver fromObject(ais7PcColumns value)
            {
                var rv = new xmlSaver() { Nagruzka = value.Nagruzka == null ? 0 : value.Nagruzka.Id, Snip = (short)value.Snip, SourceDataType = (int)value.SourceDataType };
                foreach (var c in value)
                {
                    var cd = new columnData() { X = c.X, DStrain = c.DStrain, KC = c.KC, KD = c.KD, L1 = c.L1, L2 = c.L2, kGc = c.kG.cValue, kGd = c.kG.dValue, kMc = c.kM.cValue, kMd = c.kM.dValue };
                    cd.Ats.AddRange(c.AtsList.Select(a => new atsData() { Y = a.Y, Weight = a.Weight, Index = a.Index, Strains = a.Strains }));
                    rv.Columns.Add(cd);
                }
                return rv;
            }
        }

        public static ais7PcColumns FromBytes(CheckPoint.ais7CheckPoint cp, byte[] data)
        {
            var x = (xmlSaver)new XmlSerializer(typeof(xmlSaver)).Deserialize(new MemoryStream(data));
            var rv = new ais7PcColumns() { Nagruzka = ais7Nagruzka.Create(x.Nagruzka), Snip = (ais7PcSnip)x.Snip, SourceDataType = (ais7SfUse)x.SourceDataType };
            foreach (var cd in x.Columns)
            {
                var c = new ais7PcColumn(cd.X, cd.DStrain) { KC = cd.KC, KD = cd.KD, L1 = cd.L1, L2 = cd.L2,
                    kG = new ais7PcGDFactorCalculate.GDValue(cd.kGc, cd.kGd), kM = new ais7PcGDFactorCalculate.GDValue(cd.kMc, cd.kMd) };
                foreach (var a in cd.Ats) c.AddAts(new ais7PcColumn.AtsInfo(a.Y, a.Weight, a.Index, a.Strains));
                rv.Add(c);
            }
            return rv;
        }
        #endregion
    }
}

namespace TorvoTra
{
    /// <summary>
    /// Запись объекта в XML (байты UTF-8).
    /// </summary>
    public static class aisXmlSerializer
    {
        public static byte[] ToBytes(object value)
        {
            var ms = new MemoryStream();
            new XmlSerializer(value.GetType()).Serialize(ms, value);
            return ms.ToArray();
        }
    }

    /// <summary>
    /// Общие настройки расчета: способ вычисления ординат под колесом и показа поверхностей.
    /// </summary>
    public static class ais7PcGlobal
    {
        public enum OCMethod { SingleStrength, DistributedStrength }
        public enum SSMethod { Source, Adaptive }
        public static OCMethod OrdinatCalculateMethod { get; set; } = OCMethod.SingleStrength;
        public static SSMethod SurfaceShowMethod { get; set; } = SSMethod.Source;
    }

    /// <summary>
    /// Число потоков расчета: все процессоры в режиме turbo=true, иначе один.
    /// </summary>
    public static class ais7Multithread
    {
        public static short MaxProcessesCount
        {
            get { return aisPcCalculateUtils.Turbo ? (short)Math.Max(1, Environment.ProcessorCount) : (short)1; }
        }
    }
}
