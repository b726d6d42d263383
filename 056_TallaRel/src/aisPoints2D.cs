/*
 * Treats a list of 2D points as a graph y(x): GetOrdinat interpolates linearly between neighbours
 * and underlies the sublists, sums, positive intervals and extremum filtering. Surface integrates
 * only the part above the X axis, PositiveIntervals splits the X range at sign changes, and
 * GetExtreme finds slope-sign peaks, then keeps the highest one per positive interval. Most
 * routines walk consecutive points, so they assume the list is ordered by X. Mult, AddZeroAtLeft
 * and AddZeroAtRight change this list in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TallaRel
{
    public class aisPoints2D : aisPolygon<aisVector2D>
    {
        #region Constructors

        public aisPoints2D() : base() { }

        /// <summary>
        /// List.AddRange bypasses the duplicate check in aisPolygon.Add, so every source point is
        /// kept.
        /// </summary>
        public aisPoints2D(IEnumerable<aisVector2D> source)
        {
            AddRange(source);
        }

        /// <summary>
        /// With forceCheckDuplicates, each point goes through aisPolygon.Add, and a point equal to
        /// one already stored is dropped.
        /// </summary>
        public aisPoints2D(IEnumerable<aisVector2D> source, bool forceCheckDuplicates)
        {
            if (forceCheckDuplicates == false)
            {
                AddRange(source);
                return;
            }
            foreach (var item in source)
                Add(item);
        }

        #endregion

        #region Indexers

        /// <summary>
        /// Returns the point whose X equals xValue exactly; null when no point or more than one
        /// point has that X, as at a vertical jump.
        /// </summary>
        public aisVector2D this[double xValue]
        {
            get
            {
                var tvs = this.Where(item => item.X == xValue).ToArray();
                return tvs.Length == 1 ? tvs[0] : null;
            }
        }

        public new aisVector2D this[int index]
        {
            get { return base[index]; }
            set { base[index] = value; }
        }

        #endregion

        /// <summary>
        /// Changes Y on the stored point objects themselves, so any other list sharing those
        /// objects sees the scaled values.
        /// </summary>
        public void Mult(double k)
        {
            foreach (var item in this) item.Y *= k;
        }

        /// <summary>
        /// Returns 0 outside [MinX, MaxX] (rounded to 4 decimals) and when no segment brackets X.
        /// Otherwise the first segment with x_i &lt;= X &lt;= x_(i+1) is used; e.g. between (0,0)
        /// and (2,4), X = 1 gives 1 * 4 / 2 + 0 = 2. On a vertical segment X equals x_i, so the
        /// early returns come before the division.
        /// </summary>
        public double GetOrdinat(double X)
        {
            if (X < MinX || X > MaxX) return 0;
            for (int i = 0; i < Count - 1; i++)
            {
                if (X >= this[i].X && X <= this[i + 1].X)
                {
                    if (this[i].Y == this[i + 1].Y) return this[i].Y;
                    if (X == this[i].X) return this[i].Y;
                    if (X == this[i + 1].X) return this[i + 1].Y;
                    var y = (X - this[i].X) * (this[i + 1].Y - this[i].Y) / (this[i + 1].X - this[i].X) + this[i].Y;
                    return Math.Round(y, 6);
                }
            }
            return 0;
        }

        /// <summary>
        /// Unlike GetOrdinat, holds the first or last point's Y beyond the range instead of
        /// returning 0.
        /// </summary>
        public double GetOrdinat2(double X)
        {
            if (X < MinX) return this[0].Y;
            if (X > MaxX) return this[Count - 1].Y;
            return GetOrdinat(X);
        }

        #region Properties

        public double PositiveSurface
        {
            get
            {
                var surface = 0.0;
                foreach (var interval in this.PositiveIntervals)
                    surface += SubList(interval.X1, interval.X2).Surface;
                return surface;
            }
        }

        /// <summary>
        /// Surface counts only area above the axis, and the mirrored copy's Surface is the area
        /// below, so the difference is the signed area. Invert's result is rewrapped because
        /// Surface is defined on aisPoints2D.
        /// </summary>
        public double TotSurface => Surface - new aisPoints2D(Invert()).Surface;

        /// <summary>
        /// Trapezoid rule counting only y &gt; 0: segments with both ends &lt;= 0 are skipped, and
        /// a segment crossing the axis strictly inside is cut there. E.g. (0,2) to (2,-2): x0 = 0 -
        /// 2 / (-4) * 2 = 1, so it becomes (0,2)-(1,0) and adds 0 * 1 + 2 * 1 / 2 = 1.
        /// </summary>
        public double Surface
        {
            get
            {
                double i = 0;
                for (var j = 0; j < Count - 1; j++)
                {
                    var x1 = this[j].X;
                    var y1 = this[j].Y;
                    var x2 = this[j + 1].X;
                    var y2 = this[j + 1].Y;
                    if (y1 <= 0 && y2 <= 0) continue;
                    //если знаки различные, найдём точку пересечения x0,y0 с осью Х    
                    if (y2 != y1)
                    {
                        var x0 = x1 - (x2 - x1) / (y2 - y1) * y1;
                        if (x0 > x1 && x0 < x2) //если точка пересечения лежит между x1 и x2
                            if (y1 > 0)
                            {
                                x2 = x0;
                                y2 = 0;
                            }
                            else
                            {
                                x1 = x0;
                                y1 = 0;
                            }
                    }
                    var dx = x2 - x1;
                    var y0 = Math.Min(y1, y2);
                    var yMore = Math.Max(y1, y2);
                    i += y0 * dx + (yMore - y0) * dx / 2;
                }
                return i;
            }
        }

        /// <summary>
        /// Положительные интервалы
        /// </summary>
        public aisIntervals PositiveIntervals
        {
            // Boundaries are MinX, each point between neighbours whose Ys have product <= 0, and
            // MaxX; each gap whose midpoint has a positive ordinate becomes an interval. E.g.
            // (0,-1),(2,1),(4,-1) gives boundaries 0, 1, 3, 4 and keeps only [1, 3]. The boundary
            // list follows point order and is not sorted.
            get
            {
                var lst = new aisIntervals();
                var lstX = new List<double>() { MinX };
                for (var i = 1; i < Count; i++)
                {
                    var x1 = this[i - 1].X;
                    var x2 = this[i].X;
                    var y1 = this[i - 1].Y;
                    var y2 = this[i].Y;
                    if (y1 * y2 <= 0)
                        lstX.Add(x1 + (x2 - x1) / (y1 - y2) * y1);
                }
                lstX.Add(MaxX);

                for (var i = 1; i < lstX.Count; i++)
                    if (GetOrdinat((lstX[i] + lstX[i - 1]) / 2) > 0)
                        lst.Add(new aisInterval(lstX[i - 1], lstX[i]));
                return lst;
            }
        }

        /// <summary>
        /// Полный интервал абсцисс
        /// </summary>
        public aisInterval Interval
        {
            get
            {
                return new aisInterval(MinX, MaxX);
            }
        }

        /// <summary>
        /// Инвертировать список точек по оси х
        /// </summary>
        public aisPolygon<aisVector2D> Invert()
        {
            // AddNoCheck keeps one scaled copy per source point, in the same order, even where
            // scaled points compare equal.
            aisPoints2D pl = new aisPoints2D();
            foreach (var item in this)
                pl.AddNoCheck(tallaRel.Scale(item, 1, -1));
            return pl;
        }

        /// <summary>
        /// Гауссовая фильтрация
        /// </summary>
        public aisPoints2D GaussFilter(short n)
        {
            // Weighted moving average over n neighbours with Gaussian weights of fixed spread 5,
            // normalised by their sum k; for n = 5, offsets 2, 1, 0, -1, -2 get about 0.92, 0.98,
            // 1, 0.98, 0.92. Lists of n + 2 points or fewer come back as this same instance.
            if (Count <= n + 2) return this;
            double k = 0;
            var m = n / 2;
            var arr = new double[n];
            var ks = new int[n];
            for (var i = 0; i < n; i++)
            {
                ks[i] = m - i;
                arr[i] = Math.Exp(-Math.Pow(ks[i], 2) / (2 * Math.Pow(5, 2)));
                k += arr[i];
            }
            var points = new aisPoints2D();
            // Only indices m to Count - m - 1 have a full window; Add drops a smoothed point equal
            // to one already stored.
            for (var i = m; i < Count - m; i++)
            {
                var sum = 0.0;
                for (var j = 0; j < n; j++)
                    sum += this[i + ks[j]].Y * arr[j];
                points.Add(new aisVector2D(this[i].X, sum / k));
            }
            // The first and last n / 2 points are copied unfiltered; each tail copy goes before
            // the tails already placed, so the end order is kept.
            for (var i = 0; i < n / 2; i++)
            {
                points.Insert(i, new aisVector2D(this[i].X, this[i].Y));
                points.Insert(points.Count - i, new aisVector2D(this[Count - 1 - i].X, this[Count - 1 - i].Y));
            }
            return points;
        }
        /// <summary>
        /// Same window and edge handling as GaussFilter, but with equal weights, so each interior Y
        /// becomes the plain mean of its n neighbours.
        /// </summary>
        public aisPoints2D MedFilter(short n)
        {
            if (Count <= n + 2) return this;
            double k = n;
            var m = n / 2;
            var arr = new double[n];
            var ks = new int[n];
            for (var i = 0; i < n; i++)
            {
                ks[i] = m - i;
                arr[i] = 1;
            }
            var points = new aisPoints2D();
            for (var i = m; i < Count - m; i++)
            {
                var sum = 0.0;
                for (var j = 0; j < n; j++)
                    sum += this[i + ks[j]].Y * arr[j];
                points.Add(new aisVector2D(this[i].X, sum / k));
            }
            for (var i = 0; i < n / 2; i++)
            {
                points.Insert(i, new aisVector2D(this[i].X, this[i].Y));
                points.Insert(points.Count - i, new aisVector2D(this[Count - 1 - i].X, this[Count - 1 - i].Y));
            }
            return points;
        }

        /// <summary>
        /// Все экстремумы
        /// </summary>
        public aisExtreme[] GetExtreme()
        {
            return GetExtreme(0, Count - 1, false);
        }

        /// <summary>
        /// Экстремумы без фильтрации
        /// </summary>
        public aisExtreme[] GetExtremeWoFiltering()
        {
            return GetExtremeWoFiltering(0, Count - 1, false);
        }

        /// <summary>
        /// Все экстремумы
        /// </summary>
        public aisExtreme[] GetExtreme(bool allValues)
        {
            return GetExtreme(0, Count - 1, allValues);
        }

        /// <summary>
        /// Экстремумы
        /// </summary>
        public aisExtreme[] GetExtreme(int iStart, int iEnd, bool allValues)
        {
            // Collects candidate peaks in the range, then FilterExtreme keeps at most one per
            // positive interval.
            var exList = GetExtremeWoFiltering(iStart, iEnd, allValues).ToList();
            return FilterExtreme(exList);
        }

        /// <summary>
        /// Экстремумы без фильтрации
        /// </summary>
        public aisExtreme[] GetExtremeWoFiltering(int iStart, int iEnd, bool allValues)
        {
            // Compares the slope into each point with the slope out of it, both rounded to 6
            // decimals. A rise then a fall marks a peak; a rise then a flat stretch stores its
            // start in x0, and a fall after it yields the midpoint. E.g. Y = 0, 2, 2, 1 at X = 0,
            // 1, 2, 3 sets x0 = 1, then a peak at 1.5. The points at iStart and iEnd are never
            // candidates.
            if (Count < 3)
                return new aisExtreme[0];
            iStart = iStart < 0 ? 0 : iStart;
            iEnd = iEnd >= Count ? Count - 1 : iEnd;
            var exList = new List<aisExtreme>();
            double x0 = double.NaN;
            var y = Math.Round(this[iStart + 1].Y - this[iStart].Y, 6);
            for (int i = iStart + 1; i < iEnd; i++)
            {
                var newY = Math.Round(this[1 + i].Y - this[i].Y, 6);
                // Without allValues, only points with Y > 0 may become peaks, though the slope is
                // still tracked through the others.
                if (allValues || this[i].Y > 0)
                {
                    if (y > 0 && newY <= 0)
                    {
                        if (newY == 0)
                            x0 = this[i].X;
                        else
                            exList.Add(new aisExtreme(this[i].X, this));
                    } //если заостренный экстремум, то эта точка пик
                    if (y == 0 && newY < 0 && !double.IsNaN(x0))
                    {
                        exList.Add(new aisExtreme((this[i].X + x0) / 2, this));
                        x0 = double.NaN;
                    }//если горизонтальный экстремум, то среднее значение
                }
                y = newY;
            }
            return exList.ToArray();
        }

        /// <summary>
        /// Reports each strict sign change between neighbours at the interpolated crossing, and
        /// each point with |Y| &lt; 0.0001 whose Y differs from the previous one; the first point
        /// is never tested on its own.
        /// </summary>
        public aisExtreme[] GetZero()
        {
            if (Count < 2)
                return new aisExtreme[0];
            var exList = new List<aisExtreme>();
            for (int i = 1; i < Count; i++)
            {
                var v1 = this[i];
                var v0 = this[i - 1];
                if (v1.Y * v0.Y < 0)
                {
                    var vv = v1 - v0;
                    var k = -v0.Y / vv.Y;
                    exList.Add(new aisExtreme(v0.X + vv.X * k, this));
                }

                if (Math.Abs(v1.Y) < 0.0001 && v1.Y != v0.Y)
                    exList.Add(new aisExtreme(v1.X, this));
            }
            return exList.ToArray();
        }

        /// <summary>
        /// Фильтрация экстремумов: по одному наибольшему экстремуму в каждом положительном интервале
        /// </summary>
        private aisExtreme[] FilterExtreme(List<aisExtreme> exList)
        {
            // Within each positive interval, picks the candidate X with the largest ordinate,
            // scaled by 1 - PointingError when exactly one stored point has that X. Ties keep the
            // earlier candidate; candidates outside every positive interval are dropped.
            var newExtreme = new List<aisExtreme>();
            var intervals = PositiveIntervals;
            foreach (var ii in intervals)
            {
                var maxExtreme = double.NaN;
                var maxExtremeY = double.NaN;
                foreach (var exItem in exList.Where(item => item.X >= ii.X1 && item.X <= ii.X2))
                {
                    var y = GetOrdinat(exItem.X);
                    if (this[exItem.X] != null)
                        y *= (1 - this[exItem.X].PointingError);
                    if (double.IsNaN(maxExtreme) || y > maxExtremeY)
                    {
                        maxExtreme = exItem.X;
                        maxExtremeY = y;
                    }
                }
                if (!double.IsNaN(maxExtreme))
                    newExtreme.Add(new aisExtreme(maxExtreme, this));
            }
            return newExtreme.ToArray();
        }

        #endregion

        #region Other

        /// <summary>
        /// Получить подсписок по заданному интервалу
        /// </summary>
        public aisPoints2D SubList(double x1, double x2, bool withAppend)
        {
            // Bounds are clamped to the rounded extremes; stored points exactly on a bound are
            // replaced by the interpolated end points.
            x1 = x1 < MinX ? MinX : x1;
            x2 = x2 > MaxX ? MaxX : x2;
            var iPoint2D = new aisPoints2D();
            iPoint2D.AddRange(this.Where(item => item.X > x1 && item.X < x2));
            iPoint2D.Insert(0, new aisVector2D(x1, GetOrdinat(x1)));
            iPoint2D.Add(new aisVector2D(x2, GetOrdinat(x2)));
            // A zero-height point is added at a bound only when the list's rounded MinX or MaxX
            // still lies inside it.
            if (withAppend)
            {
                if (iPoint2D.MinX > x1)
                    iPoint2D.Insert(0, new aisVector2D(x1, 0));
                if (iPoint2D.MaxX < x2)
                    iPoint2D.Add(new aisVector2D(x2, 0));
            }
            return iPoint2D;
        }

        /// <summary>
        /// Получить подсписок по заданному интервалу
        /// </summary>
        public aisPoints2D SubList(double x1, double x2)
        {
            return SubList(x1, x2, false);
        }

        /// <summary>
        /// Получить уникальный список
        /// </summary>
        public aisPoints2D GetDistinct()
        {
            // The comparer's constant hash makes Distinct compare every pair with Equals, so cost
            // grows with the square of the count.
            var pts = this.Distinct(new aisVector2DEqualityComparer());
            return new aisPoints2D(pts);
        }

        /// <summary>
        /// For each neighbour pair whose Xs differ by less than epsilon, moves the left point left
        /// by deltaLeft and the right one right by deltaRight, keeping Y and PointingError; with
        /// defaults (5,0),(5,10) becomes (4.99,0),(5.01,10). New vectors replace the entries, so
        /// this list's points stay unchanged.
        /// </summary>
        public aisPoints2D GetVerticalJumpInclined(double deltaLeft = 0.01, double deltaRight = 0.01, double epsilon = 0.000001)
        {
            var pts = new aisPoints2D(this);
            for (int i = 0; i < pts.Count() - 1; i++)
            {
                if (Math.Abs(pts[i].X - pts[i + 1].X) < epsilon)
                {
                    pts[i] = new aisVector2D(pts[i].X - deltaLeft, pts[i].Y) { PointingError = pts[i].PointingError };
                    pts[i + 1] = new aisVector2D(pts[i + 1].X + deltaRight, pts[i + 1].Y) { PointingError = pts[i + 1].PointingError };
                }
            }
            return pts;
        }

        /// <summary>
        /// Adds two curves on the union of their X values. A curve with no point at an X is
        /// interpolated by GetOrdinat (0 outside its range); pairing first and last points at each
        /// X keeps a jump in either curve as two points, and Distinct drops the copy otherwise.
        /// </summary>
        public static aisPoints2D GetSum(aisPoints2D points1, aisPoints2D points2)
        {
            var p1 = points1.Select(pt => pt.X).Distinct();
            var p2 = points2.Select(pt => pt.X).Distinct();
            var points = p1.Concat(p2).Distinct();

            var listPoints = new List<aisVector2D>();

            foreach (var x in points)
            {
                var listPoint1 = points1.Where((pt) => aisMathExtension.Eq(pt.X, x)).OrderBy(pt => pt).ToList();
                if (listPoint1.Count() == 0)
                    listPoint1.Add(new aisVector2D(x, points1.GetOrdinat(x)));

                var listPoint2 = points2.Where((pt) => aisMathExtension.Eq(pt.X, x)).OrderBy(pt => pt).ToList();
                if (listPoint2.Count() == 0)
                    listPoint2.Add(new aisVector2D(x, points2.GetOrdinat(x)));


                listPoints.Add(new aisVector2D(x, listPoint1.FirstOrDefault().Y + listPoint2.FirstOrDefault().Y));
                listPoints.Add(new aisVector2D(x, listPoint1.LastOrDefault().Y + listPoint2.LastOrDefault().Y));
            }

            // X values stay in first-seen order, points1's before those found only in points2; the
            // result is not sorted by X.
            return new aisPoints2D(listPoints.Distinct().ToArray());
        }
        #endregion

        #region Add

        /// <summary>
        /// Добавить в начало две точки, чтобы у нового графика были нулевые производные
        /// </summary>
        /// <param name="length"></param>
        public void AddZeroAtLeft(double length)
        {
            // The second insert reads MinX after the first: with MinX = 2 and length = 1 the new
            // points are (0.999, 0) then (1.999, 0).
            Insert(0, new aisVector2D(MinX - 0.001, 0));
            Insert(0, new aisVector2D(MinX - length, 0));
        }

        /// <summary>
        /// Добавить в конец две точки, чтобы у нового графика были нулевые производные
        /// </summary>
        public void AddZeroAtRight(double length)
        {
            // The second point uses the updated MaxX: MaxX = 10 and length = 1 give (10.001, 0)
            // then (11.001, 0).
            Add(new aisVector2D(MaxX + 0.001, 0));
            Add(new aisVector2D(MaxX + length, 0));
        }

        #endregion

        #region class comparer
        internal class aisVector2DEqualityComparer : IEqualityComparer<aisVector2D>
        {
            public bool Equals(aisVector2D vector1, aisVector2D vector2)
            {
                return vector1.Equals(vector2);
            }

            public int GetHashCode(aisVector2D obj)
            {
                return 0;
            }
        }
        #endregion
    }
}
