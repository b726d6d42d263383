/*
 * Finds, for one cross-section of a surface at coordinate x, the placement of a loading scheme (a
 * base vehicle followed by child vehicles) that gives the greatest strain. The constructor takes
 * the profile at x and the profiles under the left and right wheels, and turns the profile over
 * for a negative Sign. It also trims the analysed interval at steep edges and collects the
 * profile's extremes as candidate wheel positions. Calculate then either splits the positive
 * intervals into separate sub-engines and joins their best positions, or grows PosTree recursively
 * through loadLine. Each branch of that tree puts one more vehicle at an interval edge, under a
 * wheel over an extreme, or at a lane edge. Call the constructor, then a Calculate overload, then
 * MaxPosition, which reads the filled PosTree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TallaRel;

using TorvoTra.SfData;

namespace TorvoTra.Calculate
{
    //
    //расчет массива загружений одного сечения профиля поверхности реальным штампом
    //
    internal class ais7PcCalculate
    {
        //профиль вдоль оси X в текущей точке Y
        protected aisPoints2D  Profile;
        //профиль под левым колесом
        protected aisPoints2D ProfileL;
        //профиль под правым колесом
        protected aisPoints2D ProfileR;
        //данные о поверхности в целом
        protected ais7Surface Surface;
        //экстремумы профиля с учетом положения колес нагрузки
        protected aisExtreme[] ExData;
        //экстремумы профиля без учета положения колес нагрузки
        protected aisExtreme[] ExDataMain;
        //схема нагружения
        internal ais7Nagruzka.Sxema NagruzkaSxema;
        //координата расчетного сечения по оси Y
        internal double X { get; set; }
        //интервал анализируемого участка
        internal aisInterval MainInterval { get; set; }
        //максимальный прогиб
        private ais7PcCalculatePosition maxPosition {
            get {
                // Multiplying by Sign makes the search work for both signs: for strains -3 and -5
                // with Sign -1 the products are 3 and 5, so maxStrain is 5 and the item with
                // Strain -5 is returned. An empty tree gives null.
                double maxStrain = PosTree.Count == 0 ? 0: PosTree.Max(mItem => mItem.Strain*Sign);
                return PosTree.Where(item => item.Strain == maxStrain* Sign).ToArray().FirstOrDefault();
            }
        }

        /// <summary>
        /// Gives an alternative criterion, computed for one position under the given load, by which
        /// MaxPosition ranks the positions.
        /// </summary>
        internal delegate double GetPCharacter(ais7Nagruzka nagr, ais7PcCalculatePosition pos);

        internal ais7PcCalculatePosition MaxPosition(GetPCharacter func)
        {
            // Without a criterion the position with the largest signed strain is chosen.
            if (func == null) return maxPosition;

            ais7PcCalculatePosition rsl = null;
            double maxReact = double.NaN;
            foreach (var item in PosTree)
            {
                double itemReact = func(Nagruzka, item);
                // The first item is always taken, and a NaN maximum is replaced. The strict
                // comparison keeps the earliest position on ties. The criterion value is compared
                // as it is, without Sign.
                if (rsl == null || double.IsNaN(maxReact) || itemReact > maxReact)
                {
                    rsl = item;
                    maxReact = itemReact;
                }
            }
            return rsl;
        }

        internal ais7PcCalculatePosition MaxPosition()
        {
            return MaxPosition(null);
        }

        //минимальное расстояние между автомобилями
        internal double Distance { get; set; }
        //схема нагрузки с асфальтобетоном
        internal ais7Nagruzka Nagruzka { get { return NagruzkaSxema.Nagruzka; } }
        //знак нагрузки для более универсального исполнения алгоритма
        internal Int16 Sign = 1;
        //дерево расчета
        private ais7PcCalculatePositions PosTree = new ais7PcCalculatePositions();
        //максимально возможное число автомобилей в составе поезда
        protected int MaxAts = -1;

        //
        //конструктор класса
        //
        public ais7PcCalculate(ais7Surface surface, Int16 Sign, double x, ais7Nagruzka.Sxema nagruzkaSxema, int MaxAts, double Distance)
        {
            // If the profile at x is empty, it is taken half the maximum wheel distance to the
            // left, then to the right, so that wheels resting on the purlin ends still see a
            // profile.
            Profile = surface!=null ? surface.GetProfileY(x) : null;
            
            if (Profile.Count == 0)
            {
                //  ПРИЧИНА: колесо наезжает на торцы прогонов
                double dx = nagruzkaSxema.Nagruzka.MaxWheelsDistance / 2;
                Profile = surface.GetProfileY(x - dx);
                if(Profile.Count == 0) Profile = surface.GetProfileY(x + dx);
            }

            this.Sign = Sign;
            // The profile is inverted for a negative Sign, so every later step searches for
            // positive ordinates whatever the load sign.
            if (Sign < 0) Profile = Profile.Invert() as aisPoints2D;

            MainInterval = new aisInterval(Profile.MinX, Profile.MaxX);

            var aL = surface.AngleAtYMin;
            var aR = surface.AngleAtYMax;

            // Above about 5 degrees of slope at the low-Y edge, the left bound is shifted right by
            // val. Example: for tan(aL)=0.2027, MaxWheelsDistance=2 and first wheel X=0, val =
            // round(0.2027+0.005, 2) = 0.21. The shift is kept only if the strain there is greater
            // than at the unshifted start.
            if (Math.Abs(aL) > 0.087) //5 градусов
            {
                var _plX = nagruzkaSxema.Wheels[0].X;
                double val = Math.Round(Math.Tan(aL) * nagruzkaSxema.Nagruzka.MaxWheelsDistance / 2 - _plX+0.005, 2);
                double str; nagruzkaSxema.Nagruzka.GetCStrain(surface, x, MainInterval.X1-_plX, out str);
                double str2; nagruzkaSxema.Nagruzka.GetCStrain(surface, x, MainInterval.X1 + val, out str2);
                if (str < str2) MainInterval.X1 += val;
            }
            if (Math.Abs(aR) > 0.087) //5 градусов
            {
                // This mirrors the left edge, using the last wheel and the scheme length. X2 moves
                // left by val only when that placement gives more strain.
                double _plX = nagruzkaSxema.Wheels[nagruzkaSxema.Wheels.Length-1].X;
                double val = Math.Round(nagruzkaSxema.Length - _plX-Math.Tan(aR) * nagruzkaSxema.Nagruzka.MaxWheelsDistance / 2 + 0.005, 2);
                double str; nagruzkaSxema.Nagruzka.GetCStrain(surface, x, MainInterval.X2 - _plX, out str);
                double str2; nagruzkaSxema.Nagruzka.GetCStrain(surface, x, MainInterval.X2 - _plX - val, out str2);
                if (str < str2) MainInterval.X2 -= val;
            }

            this.MaxAts = MaxAts;
            this.Distance = Distance;
            NagruzkaSxema = nagruzkaSxema;
            Surface = surface;
            X = x;

            //  экстремумы, соответствующие положению колес нагрузки ниже и выше проектной линии
            var exData = Profile.GetExtreme().ToList();

            // обработка особых случаев, когда нагрузка располагается между двумя соседними элементами
            // ПРИЧИНА: пересечения прогонов (экстремумы появляются по осям симметрии выступов прогонов в обе стороны
            double pL = x - nagruzkaSxema.WheelsDelta; double pR = x + nagruzkaSxema.WheelsDelta;
            // The side profiles at x ± WheelsDelta get their Y multiplied by Sign, so they face
            // the same way as the (possibly inverted) main profile.
            ProfileL = new aisPoints2D(surface.GetProfileY(pL).ConvertAll(i => new aisVector2D(i.X, i.Y * Sign)));
            ProfileR = new aisPoints2D(surface.GetProfileY(pR).ConvertAll(i => new aisVector2D(i.X, i.Y * Sign)));

            // With no extremes on the main profile, the side profile whose extreme ordinates add
            // up to more replaces it; a tie picks the right one. MainInterval is rebuilt from that
            // profile, which drops the edge trimming above.
            if (exData.Count == 0)
            {
                var exL = ProfileL.GetExtreme();
                var exR = ProfileR.GetExtreme();

                double sumL = exL.ToList().Sum(i => ProfileL.GetOrdinat(i.X));
                double sumR = exR.ToList().Sum(i => ProfileR.GetOrdinat(i.X));

                if (sumL > sumR)
                {
                    exData.AddRange(exL);
                    Profile = ProfileL;
                }
                else
                {
                    exData.AddRange(exR);
                    Profile = ProfileR;
                }
                MainInterval = new aisInterval(Profile.MinX, Profile.MaxX);
            }
            else
            {
                // Side extremes are added only when that side profile correlates weakly (below
                // 0.7) with the main one, that is, when it really differs.
                if (correlL < 0.7) exData.AddRange(ProfileL.GetExtreme());
                if (correlR < 0.7) exData.AddRange(ProfileR.GetExtreme());
            }


            // Duplicates are removed by aisExtreme.EqualityComparer. ExData is later filtered or
            // extended by Calculate, while ExDataMain keeps this first set.
            ExData = exData.Distinct(new aisExtreme.EqualityComparer()).ToArray();
            ExDataMain = exData.Distinct(new aisExtreme.EqualityComparer()).ToArray();
        }

        //
        //конструктор класса для учета стыковых соединений
        //
        protected ais7PcCalculate(ais7Surface surface, double x, aisPoints2D profile, ais7Nagruzka.Sxema nagruzkaSxema, int MaxAts, double Distance)
        {
            // Used for one sub-interval: the profile comes in already cut and oriented, and the
            // side profiles are cut to its X range. Sign keeps its default of 1 here, and the
            // caller sets it and inverts the side profiles afterwards.
            Profile = profile;
            ProfileL = surface==null ? profile : surface.GetProfileY(x - nagruzkaSxema.WheelsDelta).SubList(profile.MinX, profile.MaxX);
            ProfileR = surface == null ? profile : surface.GetProfileY(x + nagruzkaSxema.WheelsDelta).SubList(profile.MinX, profile.MaxX);
            MainInterval = new aisInterval(Profile.MinX, Profile.MaxX);
            this.MaxAts = MaxAts;
            this.Distance = Distance;
            NagruzkaSxema = nagruzkaSxema;
            Surface = surface;
            X = x;
            ExData = Profile.GetExtreme();
            var exLst = new List<aisExtreme>(ExData);
            if (surface != null)
            {
                // Besides the profile's own extremes, a candidate is added at the surface's global
                // extremum coordinate.
                var _exY = surface.GlobalExtremum.Y;
                exLst.Add(new aisExtreme(_exY, surface.GetProfileX(_exY)));
            }
            ExData = exLst.Distinct(new aisExtreme.EqualityComparer()).ToArray();
            ExDataMain = exLst.Distinct(new aisExtreme.EqualityComparer()).ToArray();

        }

        /// <summary>
        /// The correlations are recomputed on every read, against the current Profile, ProfileL and
        /// ProfileR. They therefore follow any later change to these profiles.
        /// </summary>
        double correlL { get { return Profile.Correl(ProfileL); } }
        double correlR { get { return Profile.Correl(ProfileR); } }

        /// <summary>
        /// Pairs an interval with the area of the profile over it, which clearIntervals uses to
        /// decide what to drop.
        /// </summary>
        private class intervalInfo
        {
            public aisInterval interval  {get;set;}
            public double info { get; set; }
        }
        //
        //очистка ненужных интервалов по критерию кумулятивной площади
        //
        private void clearIntervals(aisIntervals iiList)
        {
            // A single interval is always kept.
            if (iiList.Count == 1) return;
            
            //накопление информации
            var info = iiList.
                ConvertAll(i => new intervalInfo { interval = i, info = Profile.SubList(i.X1,i.X2).Surface }).ToList();
            double total = info.Sum(i => i.info);

            // Only when the total area exceeds 0.1 are small intervals dropped: those under 2% of
            // the total area and shorter than 5. Example: with a total of 10, an interval of area
            // 0.15 and length 3 is removed, and one of length 6 is kept.
            if (total > 0.1 )
            {
                foreach (var item in info.Where(item=> item.info < total*0.02 && item.interval.Length<5))
                {
                    iiList.Remove(item.interval);
                }
            }
        }
        //
        //расчет сечения
        //
        internal void Calculate(bool ExpandInterval)
        {
            // The same flag expands both sides, and no sub-interval is given.
            Calculate(ExpandInterval, ExpandInterval, null);
        }

        internal void Calculate(bool ExpandInterval, GetPCharacter pch)
        {
            Calculate(ExpandInterval, ExpandInterval, null, pch);
        }
        //
        // расчет сечения
        // ExpandOnLeft = true - интервал для расчета был расширен влево
        // ExpandOnRight = true - интервал для расчета был расширен вправо
        //
        internal void Calculate(bool ExpandOnLeft, bool ExpandOnRight, aisInterval positiveInterval)
        {
            Calculate(ExpandOnLeft, ExpandOnRight, positiveInterval, null);
        }

        internal void Calculate(bool ExpandOnLeft, bool ExpandOnRight, aisInterval positiveInterval, GetPCharacter pch)
        {

            // The profile's positive intervals are thinned by area. Extremes lying outside every
            // remaining interval are then discarded.
            var iiList = Profile.PositiveIntervals;
            if (iiList.Count > 1)
            {
                clearIntervals(iiList);
                ExData = ExData.ToList().Where(i => iiList.Any(ii => ii.Contains(i))).ToArray();
            }

            // A given sub-interval filters the extremes. Otherwise the minima of the profile
            // (extremes of its inverse, unfiltered) and the extreme X positions let iiList.Divide
            // split the intervals, using the train length plus the gap.
            if (positiveInterval != null) ExData = positiveInterval.Filter(ExData, Profile);
            else
            {
                var exData = new aisPoints2D(Profile.Invert()).GetExtremeWoFiltering(0, Profile.Count - 1, true);
                iiList.Divide(exData.ToList().ConvertAll(i => i.X).ToArray(), ExData.ToList().ConvertAll(i => i.X).ToArray(), Nagruzka.Length+Distance);
            }


            //достаточно ли данных в ProfileL и ProfileR
            bool mainProfileR = correlL < 0.7 || correlR < 0.7;

     
            // For several intervals at the top level, each interval, widened by the scheme length
            // on both sides, is solved by its own engine. Only the first interval may expand left
            // and only the last may expand right.
            if (positiveInterval == null && iiList.Count > 1)
            {
                var _pcLst = new List<ais7PcCalculatePosition>();
     
                for (int i_interval = 0; i_interval < iiList.Count; i_interval++)
                {
                    var lstr = Profile.SubList(iiList[i_interval].X1 - NagruzkaSxema.Length, iiList[i_interval].X2 + NagruzkaSxema.Length, true);

                    var eng = Surface == null? 
                        new ais7PcCalculateProfile(lstr, NagruzkaSxema, MaxAts, Distance) as ais7PcCalculate:
                        new ais7PcCalculate(Surface, X, lstr, NagruzkaSxema, MaxAts, Distance);
                    eng.Sign = Sign;
                    
                    // The sub-engine constructor reads the side profiles straight from the
                    // surface, so for a negative Sign they are inverted here to match the already
                    // inverted profile.
                    if (Surface != null && Sign < 0) { eng.ProfileL = eng.ProfileL.Invert() as aisPoints2D; eng.ProfileR = eng.ProfileR.Invert() as aisPoints2D; }
                    eng.Calculate(i_interval == 0,  i_interval == iiList.Count - 1, iiList[i_interval]);
                    _pcLst.Add(eng.MaxPosition(pch));
                }

                //  если нагрузка основная содержит две оси, то на пересечении интервалов в первом случае в рассчет входят две соседних оси шасси базовой оси
                //  такой расчет соответсвует бОльшей загрузке и поэтому не соответтвует принципам СНиП для нагрузок НК
                //  повторяем расчет для всех интервалов, кроме максимального, со схемой дочерней нагрузки
                if (!(NagruzkaSxema.Nagruzka.Id == NagruzkaSxema.Child.Nagruzka.Id))   // рассчитывается только для не базовых нагрузок
                {
                    int maxIntervalIndex = -1;
                    // The strongest interval is the one whose best position has the largest
                    // Strain*Sign; the first one wins ties.
                    for (int i_interval = 0; i_interval < _pcLst.Count; i_interval++)
                    if (maxIntervalIndex == -1 || _pcLst[i_interval].Strain * Sign > _pcLst[maxIntervalIndex].Strain * Sign) maxIntervalIndex = i_interval;
                    var xSxema = NagruzkaSxema.Child.Nagruzka.LSxema();
                    var newPC = new List<ais7PcCalculatePosition>();
                    for (int i_interval = 0; i_interval < iiList.Count; i_interval++) if (i_interval != maxIntervalIndex)
                    {
                        var lstr = Profile.SubList(iiList[i_interval].X1 - NagruzkaSxema.Length, iiList[i_interval].X2 + NagruzkaSxema.Length, true);

                        var eng = Surface == null ?
                            new ais7PcCalculateProfile(lstr, xSxema, MaxAts, Distance) as ais7PcCalculate :
                            new ais7PcCalculate(Surface, X, lstr, xSxema, MaxAts, Distance);
                        eng.Sign = Sign;
                        if (Surface != null && Sign < 0) { eng.ProfileL = eng.ProfileL.Invert() as aisPoints2D; eng.ProfileR = eng.ProfileR.Invert() as aisPoints2D; }
                        eng.Calculate(i_interval == 0, i_interval == iiList.Count - 1, iiList[i_interval]);
                        // These re-runs pick their best position by strain.
                        newPC.Add(eng.MaxPosition());
                    }
                    else newPC.Add(_pcLst[i_interval]);

                    _pcLst = newPC;
                }
                
            // The best positions of all intervals are joined into one. With a vehicle limit, the
            // vehicles are sorted by strain in descending order and the weakest are dropped until
            // MaxAts remain. This single position is the whole result, and no tree search follows.
            var pc = new ais7PcCalculatePosition(this);
                foreach (var p in _pcLst) pc.Join(p);
                if (MaxAts != -1)
                {
                    pc.AtsList.SortByStrainDesc();
                    while (pc.AtsCount > MaxAts) pc.RemoveAts(pc.AtsCount - 1);
                }
                PosTree.Add(pc);
            

                return;
            }
   
            var firstPos = new ais7PcCalculatePosition(this);
            // With no intervals nothing is added, and PosTree is left as it was.
            if (firstPos.IntervalCount == 0) return;

            // Expanding pads the profiles with zeros for a scheme length, so a vehicle can stand
            // partly outside the interval. A new extreme is added at the interval edge unless one
            // is already there, but only when side data matter or the edge ordinate exceeds 0.001.
            // It comes from ProfileL if that differs, else from ProfileR, else from the main
            // profile.
            if ((ExpandOnLeft | ExpandOnRight))
            {
                var exLst = new List<aisExtreme>(ExData);
                if (ExpandOnLeft)
                {
                    Profile.AddZeroAtLeft(NagruzkaSxema.Length);
                    ProfileL.AddZeroAtLeft(NagruzkaSxema.Length);
                    ProfileR.AddZeroAtLeft(NagruzkaSxema.Length);
                    firstPos.Intervals[0].X1 -= NagruzkaSxema.Length;
                    if ((mainProfileR || Profile.GetOrdinat(MainInterval.X1) > 0.001) && !ais7ExtremeStatic.Contains(ExData, MainInterval.X1))
                    {
                        if (correlL < 0.7) exLst.Add(new aisExtreme(MainInterval.X1, ProfileL));
                        else if (correlR < 0.7) exLst.Add(new aisExtreme(MainInterval.X1, ProfileR));
                        else exLst.Add(new aisExtreme(MainInterval.X1, Profile));
                    }
                }
                if (ExpandOnRight)
                {
                    Profile.AddZeroAtRight(NagruzkaSxema.Length);
                    ProfileL.AddZeroAtRight(NagruzkaSxema.Length);
                    ProfileR.AddZeroAtRight(NagruzkaSxema.Length);
                    firstPos.Intervals[0].X2 += NagruzkaSxema.Length;
                    if ((mainProfileR || Profile.GetOrdinat(MainInterval.X2) > 0.001) && !ais7ExtremeStatic.Contains(ExData, MainInterval.X2))
                    {
                        if (correlL < 0.7) exLst.Add(new aisExtreme(MainInterval.X2, ProfileL));
                        else if (correlR < 0.7) exLst.Add(new aisExtreme(MainInterval.X2, ProfileR));
                        else exLst.Add(new aisExtreme(MainInterval.X2, Profile));
                    }
                }

                ExData = exLst.ToArray();
            }
            // The tree starts again from the single empty position.
            PosTree.Clear();
            PosTree.Add(firstPos);

            // A profile of fewer than 3 points leaves only the empty position.
            if (Profile.Count < 3) return;

            loadLine(firstPos);
        }

        /// <summary>
        /// This overload uses the given intervals unchanged: no thinning, no expansion and no
        /// point-count check.
        /// </summary>
        internal void Calculate(aisIntervals intervals)
        {
            PosTree.Clear();
            var firstPos = new ais7PcCalculatePosition(this);
            firstPos.Intervals = intervals;
            PosTree.Add(firstPos);

            loadLine(firstPos);
        }

        //
        //получение массива из всех возможных нагружений
        private void loadLine(ais7PcCalculatePosition curPos)
        {
            // Once the vehicle limit is reached, the branch stops.
            if (MaxAts >= 0 && curPos.AtsCount >= MaxAts) return;
            ais7PcColumn.AtsInfoList pl = new ais7PcColumn.AtsInfoList();
            // For an unlimited train that already has a vehicle, checkInt tries to fill all
            // intervals with lines of vehicles at once. If it finds any, they are added to a copy
            // of the position, and the search continues only if that position is new.
            if ((MaxAts == -1) && (curPos.AtsCount > 0) && checkInt(curPos, pl))
            {
                var newps = new ais7PcCalculatePosition(curPos);
                for (int i = 0; i < pl.Count; i++)
                {
                    newps.AddAts(pl[i], GetAtsSxema(curPos).Length);
                }

                if (!PosTree.IsPositionCalculated(newps))
                {
                    PosTree.Add(newps);
                    loadLine(newps);
                }
            }
            else
            {
               
                // Otherwise the tree branches on every candidate place: interval edges (-1), each
                // wheel over each extreme, and lane edges. A null result from AddNewPosition ends
                // that branch.
                var ats = GetAtsSxema(curPos);
                foreach (var plA in getATSplace(-1, curPos))
                {
                    var newpos = PosTree.AddNewPosition(curPos, plA, ats.Length);
                    if (newpos != null)  loadLine(newpos);
                }

                for (short j = 0; j < ats.Wheels.Length; j++)
                {
                    foreach (var plA in getATSplace(j, curPos))
                    {
                        var newpos = PosTree.AddNewPosition(curPos, plA, ats.Length);
                        if (newpos != null)  loadLine(newpos);
                    }
                }

                foreach (var plA in getATSplaceWy(curPos))
                {
                    var newpos = PosTree.AddNewPosition(curPos, plA, ats.Length);
                    if (newpos != null) loadLine(newpos);
                }
                

            }
        }

        /// <summary>
        /// Lane-edge placements exist only for ais7SurfaceLL, a single carriageway lane checked
        /// against its source surface. wyL puts the first wheel half its width plus CoverHeight
        /// inside MinY, and wyR does the same for the last wheel at MaxY. A placement is kept only
        /// if one interval holds the whole vehicle span.
        /// </summary>
        private ais7PcColumn.AtsInfoList getATSplaceWy(ais7PcCalculatePosition curPos)
        {
            var rsl = new ais7PcColumn.AtsInfoList();

            // исключение - одна полоса проезжей части; для расчета создается ais7SurfaceLL - координаты проверяются по базовой поверхности 
            if (Surface is ais7SurfaceLL)
            {
                var ls = Surface as ais7SurfaceLL;
                var ns = GetAtsSxema(curPos);
                
                double wyL = ls.SourceSurface.MinY + ns.Wheels.First().Wy/2+ls.CoverHeight - ns.Wheels.First().X;
                double wyR = ls.SourceSurface.MaxY - ns.Wheels.Last().Wy / 2 - ls.CoverHeight - ns.Wheels.Last().X;
                if (curPos.Intervals.Any(i => i.Contains(new aisInterval(wyL, wyL + ns.Length))))
                    rsl.Add(new ais7PcColumn.AtsInfo(wyL, GetAtsIndex(curPos)));

                if (curPos.Intervals.Any(i => i.Contains(new aisInterval(wyR, wyR + ns.Length))))
                    rsl.Add(new ais7PcColumn.AtsInfo(wyR, GetAtsIndex(curPos)));

                return rsl;
            }
            else
               return rsl;

        }
        /// <summary>
        /// проверка наличия стыкового соединения
        /// </summary>
        /// <param name="curPos">текущее положение нагрузки</param>
        /// <param name="atsP">расчетная схема, для которой осуществляется поиск стыкового соединения</param>
        /// <returns>false - если нет стыкового соединения</returns>
        private bool checkInt(ais7PcCalculatePosition curPos, ais7PcColumn.AtsInfoList atsP)
        {

            // Only intervals long enough for the next vehicle count: the child length once a
            // vehicle is placed, otherwise the base length.
            foreach (var curInt in curPos.Intervals) if (curInt.Length >= (curPos.AtsCount > 0 ? NagruzkaSxema.Child.Length : NagruzkaSxema.Length))
            {
                var curProf = Profile.SubList(curInt.X1, curInt.X2);
                var extr = (curProf.Invert() as aisPoints2D).GetExtreme();
                // A leading positive extreme of the inverted sub-profile (a dip) counts as a
                // joint. Lines are then laid on each side of it, overlaps are resolved, and the
                // result is compared with one line across the whole interval. The set with the
                // larger signed total strain is kept.
                if (extr.Length > 0 && extr.First().Sign>0)  //стыковое соединение есть 
                {

                    //расчет с одной стороны экстремума
                    var tmpProfL = new ais7PcColumn.AtsInfoList();
                    var y1 = Profile.SubList(curInt.X1, extr[0].X);
                    setLineATS(curPos, atsP.Count, y1, tmpProfL);
                    //расчет с другой стороны экстремума
                    var y2 = Profile.SubList(extr[0].X, curInt.X2);
                    setLineATS(curPos, atsP.Count, y2, tmpProfL);
                    //проверка на перекрытия

                    tmpProfL.Check4Intersection(NagruzkaSxema, Distance, Sign);

                    var tmpProfS = new ais7PcColumn.AtsInfoList();
                    setLineATS(curPos, atsP.Count, Profile.SubList(curInt.X1, curInt.X2), tmpProfS);

                    // Passing atsP.Count as nAts numbers the new vehicles after those already
                    // found in earlier intervals.
                    atsP.AddRange(tmpProfL.SumStrain * curPos.Sign > tmpProfS.SumStrain * curPos.Sign ? tmpProfL : tmpProfS);
                }
                else setLineATS(curPos, atsP.Count, curProf, atsP); //стыкового соединения НЕТ
            }
            // True when at least one vehicle was placed in any interval.
            return atsP.Count > 0;
        }
        
        
       
        //
        //получение схемы нагружения (вагона и серии вагонов)
        //nAts - номер расчетного автомобиля (0 - база)
        //
        private ais7Nagruzka.Sxema GetAtsSxema(int nAts)
        {
            // Number 0 is the base scheme, and every other number gets the child scheme.
            return (nAts > 0) ? NagruzkaSxema.Child : NagruzkaSxema;
        }
        private ais7Nagruzka.Sxema GetAtsSxema(ais7PcCalculatePosition pos)
        {
            return GetAtsSxema(pos.AtsCount);
        }
        //
        //признак того, что расчетный вагон - базовый
        //nAts - текущий вагон
        //
        private bool GetAtsIndex(int nAts)
        {
            // Only the first vehicle is the base one.
            return nAts == 0;
        }
        private bool GetAtsIndex(ais7PcCalculatePosition pos)
        {
            return GetAtsIndex(pos.AtsCount);
        }
        //
        //расчет прогиба сечения
        //curPos - параметры текущего сечения
        //nAts - номер текущего автомобиля
        //data - профиль загружаемого участка
        //atsP - массив расчитанных нагружений
        //
        private void setLineATS(ais7PcCalculatePosition curPos, int nAts, aisPoints2D data, ais7PcColumn.AtsInfoList atsP)
        {
            // The line starts from the higher end of the data, moving right from MinX or left from
            // MaxX minus one vehicle length. curAts is at least 1, so each scheme looked up below
            // is the child scheme.
            double dataLength = data.MaxX - data.MinX;
            double dxAts = 1d;
            double xAts;
            if (data[0].Y > data[data.Count - 1].Y)
            {
                xAts = data.MinX;
            }
            else
            {
                xAts = data.MaxX- GetAtsSxema(curPos.AtsCount + 1).Length; 
                dxAts = -1d;
            }

            int curAts = curPos.AtsCount + nAts + 1;
            bool isFirstAts = true;
            
            // The loop runs while the remaining length, rounded to 4 decimals, holds the next
            // vehicle plus the gap, with no gap before the first one. Example: length 30, vehicle
            // 10, Distance 5: 10 fits (20 left), 15 fits (5 left), 15 does not, giving two
            // vehicles at 0 and 15.
            while (Math.Round(dataLength, 4) >= Math.Round(GetAtsSxema(curAts).Length + Distance * Convert.ToInt32(!isFirstAts), 4)
                && ((curAts <= MaxAts) || MaxAts == -1)
                )
            {
               
                double pStr = 0;
                var rct = calcAtsStrain(xAts, GetAtsSxema(curPos.AtsCount+curAts), out pStr);
                // The first vehicle whose strain is not positive after the sign is applied ends
                // the whole line.
                if (pStr * curPos.Sign > 0)
                {
                    //атрибуты точки приложения первой оси
                    atsP.Add(new ais7PcColumn.AtsInfo(xAts, pStr, GetAtsIndex(curPos.AtsCount + curAts), rct));

                    xAts += (GetAtsSxema(curAts).Length + Distance) * dxAts;
                    dataLength -= GetAtsSxema(curAts).Length + Distance * Convert.ToInt32(!isFirstAts);
                    curAts++;
                    isFirstAts = false;
                }
                else return;
            }
        }

        /// <summary>
        /// расчет реакций в опорах от заданно штампа
        /// </summary>
        /// <param name="locationX"></param>
        /// <param name="index"></param>
        /// <param name="Strain"></param>
        /// <returns></returns>
        internal double[] calcAtsStrain(double locationX, bool index, out double Strain)
        {
            // The flag picks the base or the child scheme through GetSxema.
            return calcAtsStrain(locationX, NagruzkaSxema.GetSxema(index), out Strain);
        }

        protected virtual double[] calcAtsStrain(double locationX, ais7Nagruzka.Sxema ats, out double Strain)
        {
            // Without a load, the reactions are the profile ordinates under each wheel, and the
            // strain is their sum weighted by S. Example: ordinates 0.3 and 0.1 with S=1 give 0.4.
            // With a load, its GetCStrain is used on the profile or on the surface at section X.
            Strain = 0;
            List<double> rsl = new List<double>();
            if (Nagruzka == null)
            {
                foreach (var item in ats.Wheels)
                {
                    double str = Profile.GetOrdinat(locationX + item.X);
                    rsl.Add(str);
                    Strain += str * item.S;
                }
            }
            else
            {
                if (Surface == null) rsl.AddRange(ats.GetCStrain(Profile, locationX, out Strain));
                else rsl.AddRange(ats.GetCStrain(Surface, X, locationX, out Strain));
            }
            

            return rsl.ToArray();
        }
        //
        //получение координат всех возможных ответвлений в дереве рассчетов
        //n - номер колеса. Если -1 - то берем начало каждого интервала
        //curPos - текущие параметры нагружения
        //
        private ais7PcColumn.AtsInfoList getATSplace(Int16 n, ais7PcCalculatePosition curPos)
        {
            ais7PcColumn.AtsInfoList rslt = new ais7PcColumn.AtsInfoList();
            var ats = (curPos.AtsCount > 0) ? NagruzkaSxema.Child : NagruzkaSxema;

            // Edge placements use each interval clipped to MainInterval, with a 1e-08 tolerance.
            // Example: interval [0,20], MainInterval [2,18], length 10 gives starts at 2 and at
            // 18-10=8.
            if (n < 0)
            {
                foreach (var item in curPos.Intervals)
                {
                    double x1 = Math.Max(item.X1, MainInterval.X1);
                    double x2 = Math.Min(item.X2, MainInterval.X2);
                    
                    if (item.X2-x1+1e-08 >= ats.Length)
                        rslt.Add(new ais7PcColumn.AtsInfo(x1, GetAtsIndex(curPos)));

                    if (x2 - item.X1 + 1e-08 >= ats.Length) 
                        rslt.Add(new ais7PcColumn.AtsInfo(x2 - GetAtsSxema(curPos).Length, GetAtsIndex(curPos)));
                }
            }
            else
            {
                // Wheel n is placed over an extreme only if there is room of dw before it and
                // Length-dw after it within one interval; DeltaX adds the lateral wheel
                // correction. Example: wheel X 3, length 10, extreme 12 in [5,25] gives start 9.
                double dw = ats.Wheels[n].X;
                double dwr = ats.Length - dw;
                foreach (var item in ExData)
                {
                    double dWy = Surface==null ? 0 : Surface.DeltaX(item, ats.Wheels[n].Wy);
                    var curIntr = curPos.Intervals.Locate(item.X);

                    if (curIntr != null && ((item.X - curIntr.X1 - dw + 1e-08 >= 0) && (curIntr.X2 - item.X - dwr + 1e-08 >= 0)))
                        rslt.Add(new ais7PcColumn.AtsInfo(item.X - dw+ dWy, GetAtsIndex(curPos)));
                }
            }
            return rslt;
        }
    }
}
