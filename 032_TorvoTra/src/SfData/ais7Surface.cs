/*
 * Holds a surface as a 3D point cloud in PointsList plus triangles in TriangList, and answers
 * height, cross-section, slope, area and volume queries over them. The loaders (binary stream,
 * older binary layout, CSV, point array) fill PointsList and usually shift it so the smallest
 * stored X and Y become zero. They then detect a regular symmetric grid with isSymmetric and build
 * triangles with Triangulate. Public X arguments are relative: methods add LeftObLocation before
 * comparing with stored coordinates. Longitudinal profiles from GetProfileY are cached per rounded
 * X in profileCache, which loaders and Triangulate clear. GetProfileY throws until triangles
 * exist, and most height, area and volume members are built on it.
 */
namespace TorvoTra.SfData
{
    using MimeBex;
    using AisLog;
    using TallaRel;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using TriangleNet;
    using TriangleNet.Geometry;
    using TriangleNet.Meshing;
    using TriangleNet.Topology;

    /// <summary>
    /// Дорожное покрытие или земляное полотно карты обнаружения следа.
    /// </summary>
    [DataContract]
    public partial class ais7Surface : ais7SourceData
    {
        #region Конструктор

        /// <summary>
        /// Starts with empty point and triangle lists and not extrapolated. IsTriangulated and
        /// IsSymmetric stay at their default false until a loader runs.
        /// </summary>
        public ais7Surface()
            : base()
        {
            this.PointsList = new aisPolygon<aisVector3D>();
            this.TriangList = new aisPolygon<ais7Triang3D>();
            this.IsExtrapolated = false;
        }

        /// <summary>
        /// Overridable hook that receives a load; the base implementation does nothing.
        /// </summary>
        internal virtual void PrepareSurface(ais7Nagruzka n)
        {

        }

        #endregion

        #region Свойства класса

#pragma warning disable
        /// <summary>
        /// Массив исходных 3D-точек
        /// </summary>
        [DataMember]
        private List<aisVector3D> cachedOrdinat = new List<aisVector3D>();

        /// <summary>
        /// Longitudinal profiles keyed by absolute X rounded to 4 decimals, as produced by
        /// GetProfileY. Every access locks this dictionary. LoadFromStream and Triangulate clear it
        /// because cached profiles describe the old triangles.
        /// </summary>
        [DataMember]
        private Dictionary<double, ais7ProfileCache> profileCache = new Dictionary<double, ais7ProfileCache>();

        /// <summary>
        /// Левая граница дорожного покрытия на карте обнаружения следа.
        /// </summary>
        [DataMember]
        public virtual double LeftObLocation { get; set; }

        // Поля
        [DataMember]
        private bool gridRegular = false;

        /// <summary>
        /// Added to half the width in DeltaX; set directly or through SetCoverHight.
        /// </summary>
        [DataMember]
        public double CoverHeight { get; set; }

        public double kZ { get; set; }

        /// <summary>
        /// Multiplies half the width plus CoverHeight by ex.dX. For example, wx = 0.4, CoverHeight
        /// = 0.1 and dX = 0.5 give (0.2 + 0.1) × 0.5 = 0.15.
        /// </summary>
        public override double DeltaX(aisExtreme ex, double wx)
        {
            return (wx / 2 + CoverHeight) * ex.dX;
        }

        /// <summary>
        /// Cached result of GlobalExtremum; null means not yet computed. LoadFromStream and
        /// Triangulate set it back to null.
        /// </summary>
        private aisVector2D ge = null;

        public virtual void SetCoverHight(double value)
        {
            this.CoverHeight = value;
        }

        /// <summary>
        /// Slope of the lower boundary across the surface, in radians. Takes the smallest Y on the
        /// first and last X columns (X matched to 3 decimals) and returns the arctangent of their
        /// difference over the X span. For example, left 2, right 0 and span 20 give atan(0.1) ≈
        /// 0.0997. Triangulate uses a zero result to decide whether to split rows into bands.
        /// </summary>
        public double AngleAtYMin
        {
            get
            {
                // MinX and MaxX are relative, so LeftObLocation is added back before comparing
                // with stored X.
                var minx = MinX + LeftObLocation;
                var maxx = MaxX + LeftObLocation;
                var minyL = PointsList.Where(i => i.X.Eq(minx, 3)).Min(i => i.Y);
                var minyR = PointsList.Where(i => i.X.Eq(maxx, 3)).Min(i => i.Y);

                return Math.Atan((minyL - minyR) / (maxx - minx));
            }
        }
        /// <summary>
        /// Same idea for the upper boundary, but read from the longitudinal profiles at MinX and
        /// MaxX, whose MaxX is the largest Y they reach. Returns 0 before triangulation because
        /// GetProfileY would throw.
        /// </summary>
        public double AngleAtYMax
        {
            get
            {
                if (!IsTriangulated)
                    return 0;
                var profMaxL = this.GetProfileY(MinX);
                var profMaxR = this.GetProfileY(MaxX);

                var nx = (profMaxL.MaxX - profMaxR.MaxX) / (this.MaxX - this.MinX);

                return Math.Atan(nx);
            }
        }
        /// <summary>
        /// Compares the smallest Y of two profiles taken 2 units either side of the centre X,
        /// giving the slope over 4 units. For example, a shift of 0.4 gives atan(0.1).
        /// </summary>
        public double AngleAtCenter
        {
            get
            {
                if (!IsTriangulated)
                    return 0;
                var prof1 = this.GetProfileY((MinX + MaxX) / 2 - 2);
                var prof2 = this.GetProfileY((MinX + MaxX) / 2 + 2);

                var nx = (prof2.MinX - prof1.MinX) / 4;

                return Math.Atan(nx);
            }
        }


        /// <summary>
        /// Average profile length over every distinct stored X column, rounded to 3 decimals; 0
        /// when there are no points. Stored X is absolute, so LeftObLocation is subtracted here and
        /// added back inside GetProfileY.
        /// </summary>
        public override double Length
        {
            get
            {
                if (this.PointsList.Length == 0) return 0;

                return Math.Round(this.PointsList
                    .ConvertAll(ii => ii.X)
                    .Distinct()
                    .ToList()
                    .ConvertAll(x => this.GetProfileY(x - this.LeftObLocation).Length)
                    .Average(), 3);
            }
        }

        /// <summary>
        /// Points in absolute coordinates. The loaders that normalize shift them so the minimum X
        /// and Y are zero.
        /// </summary>
        [DataMember]
        public aisPolygon<aisVector3D> PointsList { get; set; }

        /// <summary>
        /// Overridable view read by the bound properties, MaxZ_inDX, MinZ_inDX and GlobalExtremum;
        /// the base returns PointsList itself.
        /// </summary>
        public virtual aisPolygon<aisVector3D> PointsToDraw { get { return this.PointsList; } }

        /// <summary>
        /// Builds lower and upper boundary polylines from the X columns that hold many points;
        /// FilterTriangles uses them. Returns null when there are no points or a boundary jumps too
        /// far between neighbouring columns.
        /// </summary>
        public aisPoints2D[] Edges
        {
            get
            {
                var gist = this.Gistogramms();

                var xs = new aisPoints2D(gist.Item1);

                if (xs.Count == 0)
                    return null;

                // Columns with fewer points than a third of the fullest column are dropped. For
                // example, with at most 9 points per column, only columns of 3 or more points are
                // kept.
                var maxY = xs.ConvertAll(item => item.Y).Max() / 3;

                xs.RemoveAll(item => item.Y < maxY);
                xs.SortPointsByX();

                var xvalues = xs.ConvertAll(item => item.X);
                var result = new aisPoints2D[2];

                // For each kept column, result[0] takes the smallest Y and result[1] the largest
                // Y, giving (X, Y) boundary points.
                result[0] = new aisPoints2D(xvalues.ConvertAll(
                    x => new aisVector2D(x, this.PointsList.Where(item => item.X == x).Min(item => item.Y))
                    ));

                result[1] = new aisPoints2D(xvalues.ConvertAll(
                    x => new aisVector2D(x, this.PointsList.Where(item => item.X == x).Max(item => item.Y))
                    ));

                result[0].SortPointsByX();
                result[1].SortPointsByX();

                var max = 0.0;

                // Finds the largest Y step between neighbouring boundary points on either
                // polyline.
                for (int i = 0; i < result[0].Count - 1; i++)
                    max = Math.Max(max, Math.Abs(result[0][i + 1].Y - result[0][i].Y));

                for (int i = 0; i < result[1].Count - 1; i++)
                    max = Math.Max(max, Math.Abs(result[1][i + 1].Y - result[1][i].Y));

                if (max > 4) // если огибающие сдвинуты на неприлично большие расстояния - выходим
                    return null;

                while (result[0].Count > 4) result[0].RemoveAt(2);
                while (result[1].Count > 4) result[1].RemoveAt(2);

                // Before returning, each polyline was trimmed to at most four points by repeatedly
                // removing index 2, so only the first two and last two remain. For example,
                // [a,b,c,d,e,f] becomes [a,b,e,f].
                return result;
            }
        }

        /// <summary>
        /// Multiplying by Sign() finds the point farthest out on the dominant side: the highest Z
        /// when the Z values sum positive, the lowest when they sum negative. If the sum rounds to
        /// 0, every product is 0 and the first point is returned.
        /// </summary>
        public aisVector3D PointAtMaxZ
        {
            get
            {
                var sign = this.Sign();
                var maxZ = this.PointsList.Max(ii => sign * ii.Z);
                return this.PointsList.FirstOrDefault(item => sign * item.Z == maxZ);
            }
        }

        /// <summary>
        /// Three points are the minimum Triangulate accepts; it throws below that.
        /// </summary>
        public override bool Valid
        {
            get
            {
                return this.PointsList.Count >= 3;
            }
        }
        /// <summary>
        /// Массив индексов точек тройки
        /// </summary>
        [DataMember]
        public aisPolygon<ais7Triang3D> TriangList { get; set; }

        /// <summary>
        /// Overridable like PointsToDraw; the base returns the stored triangles.
        /// </summary>
        public virtual aisPolygon<ais7Triang3D> TriangToDraw { get { return this.TriangList; } }
#pragma warning restore

        /// <summary>
        /// Strip width along X used by GetVolume and by the strip sums in VolumePlus and
        /// VolumeMinus.
        /// </summary>
        private const double volStep = 0.05;
        #endregion

        #region Методы класса

        /// <summary>
        /// Загрузить данные
        /// </summary>
        public bool LoadFromStreamV6(BinaryReader reader)
        {
            // Older layout: a vertex count followed by X, Y, Z doubles per vertex, with no flags
            // or triangles. Symmetry and triangles are therefore always rebuilt below.
            this.PointsList.Clear();
            this.TriangList.Clear();

            var vcount = reader.ReadInt32();

            for (int i = 0; i < vcount; i++)
                this.PointsList.AddNoCheck(new aisVector3D(
                    reader.ReadDouble(),
                    reader.ReadDouble(),
                    reader.ReadDouble()
                ));

            // Captured once before the loop because MinX and MinY are recomputed from the very
            // points the loop moves. The shift makes the smallest stored X and Y zero; for
            // example, X from 12.5 to 20 becomes 0 to 7.5.
            var minX = MinX + LeftObLocation;
            var minY = MinY;

            foreach (var ptx in this.PointsList)
            {
                ptx.X -= minX;
                ptx.Y = ptx.Y - minY;
            }

            // Reset first so that an exception inside isSymmetric leaves the flag false.
            this.IsSymmetric = false;

            // Any failure in symmetry detection or triangulation is logged and reported as false;
            // the shifted points stay loaded.
            try
            {
                this.IsSymmetric = this.isSymmetric();
                this.IsTriangulated = this.Triangulate();
            }
            catch (Exception e)
            {
                // The log entry names the reflected type and current method, followed by the
                // exception text.
                System.Reflection.MethodBase mb = System.Reflection.MethodInfo.GetCurrentMethod();
                aisLogger.Write(string.Format("{0}.{1}: {2}", mb.ReflectedType.Name, mb.Name, e));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hook called at the end of LoadFromStream and LoadFromPoints; empty here.
        /// </summary>
        protected virtual void onAfterLoad() { }

        /// <summary>
        /// Загрузить данные
        /// </summary>
        public override bool LoadFromStream(aisBinaryIStream reader)
        {
            // Clears points, triangles, the cached extremum and the profile cache so no value from
            // the previous surface survives.
            this.PointsList.Clear();
            this.TriangList.Clear();
            this.ge = null;
            lock (this.profileCache) this.profileCache.Clear();

            // поля

            this.IsSymmetric = reader.ReadBool();
            // The read order matches SaveToStream: two flags, vertex count, X/Y/Z doubles,
            // triangle count, then three vertex indices per triangle.
            this.gridRegular = reader.ReadBool();

            // вершины

            var vcount = reader.ReadInt32();

            for (int i = 0; i < vcount; i++)
                this.PointsList.AddNoCheck(new aisVector3D(
                    reader.ReadDouble(),
                    reader.ReadDouble(),
                    reader.ReadDouble()
                ));

            // триангуляция
            vcount = reader.ReadInt32();

            // vcount now holds the stored triangle count; it is checked again below to tell
            // whether the stream carried any triangles.
            for (int i = 0; i < vcount; i++)
            {
                var i1 = reader.ReadInt32();
                var i2 = reader.ReadInt32();
                var i3 = reader.ReadInt32();
                // A triangle with any index outside the point list is skipped rather than failing
                // the load.
                if (i1 >= 0 && i2 >= 0 && i3 >= 0 && i1 < this.PointsList.Count && i2 < this.PointsList.Count && i3 < this.PointsList.Count)
                    this.TriangList.AddNoCheck(
                        new ais7Triang3D(
                            i1, i2, i3
                            , this.PointsList
                        ));
            }

            // Triangles outside the boundary envelopes are dropped before IsTriangulated is
            // derived from what remains.
            this.FilterTriangles();
            this.IsTriangulated = this.TriangList.Count > 0;
            
            // если чтение из файла завершилось неудачей, попробуем перестроить триангуляцию
            if (this.PointsList.Count > 3 && vcount == 0)
            {
                // Runs only when the stream held no triangles and more than three points,
                // rebuilding symmetry and triangles from scratch. A failure is logged, but the
                // method still returns true.
                this.IsSymmetric = false;

                try
                {
                    this.IsSymmetric = this.isSymmetric();
                    this.IsTriangulated = this.Triangulate();
                }
                catch (Exception e)
                {
                    System.Reflection.MethodBase mb = System.Reflection.MethodInfo.GetCurrentMethod();
                    aisLogger.Write(string.Format("{0}.{1}: {2}", mb.ReflectedType.Name, mb.Name, e));
                }
            }
            // The hook runs even when the rebuild failed.
            this.onAfterLoad();
            return true;
        }
#pragma warning disable
        /// <summary>
        /// Сохранить данные
        /// </summary>
        public override bool SaveToStream(aisBinaryOStream writer)
        {
            // поля

            writer.Write(this.IsSymmetric);
            // Writes exactly what LoadFromStream reads, in the same order; triangles are stored as
            // indices into PointsList, not as coordinates.
            writer.Write(this.gridRegular);

            // вершины

            writer.Write(this.PointsList.Count);

            foreach (var ptx in this.PointsList)
            {
                writer.Write(ptx.X);
                writer.Write(ptx.Y);
                writer.Write(ptx.Z);
            }

            // триангуляция
            writer.Write(this.TriangList.Count);

            foreach (var tr in this.TriangList)
            {
                writer.Write(tr.point1Index(this.PointsList));
                writer.Write(tr.point2Index(this.PointsList));
                writer.Write(tr.point3Index(this.PointsList));
            }

            return true;
        }

        public override void SaveToCSV(string fileName)
        {
            // Writes one line per point: X;Y with four fixed decimals, then Z in exponential form
            // with four decimals. string.Format uses the current culture, so the decimal separator
            // follows it. No header is written.
            var fs = new FileStream(fileName, FileMode.Create);
            var sw = new StreamWriter(fs);

            foreach (var pt in this.PointsList)
                sw.WriteLine(string.Format("{0:f4};{1:f4};{2:e4}", // шаблон: X Y Z
                    pt.X,
                    pt.Y,
                    pt.Z));

            sw.Close();
            fs.Close();
        }

        public virtual IEnumerable<Tuple<string, aisLogItemType>>
            LoadFromPoints(aisVector3D[] points, bool normalize = true)
        {
            // Errors from symmetry detection or triangulation come back as messages instead of
            // being thrown.
            var result = new List<Tuple<string, aisLogItemType>>();

            this.PointsList.Clear();

            foreach (aisVector3D ptx in points)
                PointsList.Add(ptx);

            // With normalize set to false, coordinates stay as given; SurfaceByBounds and
            // SurfaceByBoundsY rely on this to stay in the parent's coordinate frame.
            if (normalize)
            {
                var minX = MinX + LeftObLocation;
                var minY = MinY;

                foreach (var ptx in this.PointsList)
                {
                    ptx.X -= minX;
                    ptx.Y = ptx.Y - minY;
                }
            }

            this.IsSymmetric = false;

            try
            {
                this.IsSymmetric = this.isSymmetric();
                this.IsTriangulated = this.Triangulate();
            }
            catch (Exception e)
            {
                result.Add(new Tuple<string, aisLogItemType>(e.Message, aisLogItemType.Error));
            }
            this.onAfterLoad();
            return result;
        }

        public override IEnumerable<Tuple<string, aisLogItemType>> LoadFromCSV(string fileName)
        {
            // Reads one point per nonblank line through aisVector3D.FromString after removing
            // every space. n counts nonblank lines, so lines that parse to null make n exceed the
            // point count.
            var result = new List<Tuple<string, aisLogItemType>>();
            var sr = new StreamReader(fileName);

            this.PointsList.Clear();
            var n = 0;

            try
            {
                while (!sr.EndOfStream)
                {
                    var str = sr.ReadLine();

                    while (str.IndexOf(' ') >= 0)
                        str = str.Replace(" ", string.Empty);

                    if (str.Length > 0)
                    {
                        var pt = aisVector3D.FromString(str);
                        if (pt != null) PointsList.Add(pt);
                        n++;
                    }
                }
            }
            catch (Exception e)
            {
                // A read or parse exception stops reading; points parsed before it are kept and
                // processing continues.
                result.Add(new Tuple<string, aisLogItemType>
                    ("Ошибка чтения файла: " + e.Message, aisLogItemType.Error));
            }

            sr.Close();

            // Unparsed lines are logged as a warning but returned with the Ok item type. For
            // example, 10 nonblank lines yielding 8 points report 2.
            if (n != this.PointsList.Count)
            {
                var str = string.Format("При чтении файла поверхности влияния не обработано {0} строк",
                    n - this.PointsList.Count);

                aisLogger.Write(str, aisLogItemType.Warning, aisLogVerbosity.Normal);
                result.Add(new Tuple<string, aisLogItemType>(str, aisLogItemType.Ok));
            }

            // Same shift to zero-based X and Y as the other loaders, done before triangulation.
            var minX = MinX + LeftObLocation;
            var minY = MinY;

            foreach (var ptx in this.PointsList)
            {
                ptx.X -= minX;
                ptx.Y = ptx.Y - minY;
            }

            this.IsSymmetric = false;

            try
            {
                this.IsSymmetric = this.isSymmetric();
                this.IsTriangulated = this.Triangulate();
            }
            catch (Exception e)
            {
                result.Add(new Tuple<string, aisLogItemType>(e.Message, aisLogItemType.Error));
            }

            return result;
        }
#pragma warning restore
        /// <summary>
        /// Координата Z на УС, лежащей на пересечении осей
        /// </summary>
        public virtual double GetOrdinat(aisVector2D point, aisSize wheelSize)
        {
            // The base returns the height at the point through GetZ; wheelSize is there for
            // overrides.
            return this.GetZ(point);
        }

        /// <summary>
        /// Reads the height from the longitudinal profile through point.X, whose X holds surface Y
        /// and whose Y holds Z. Y is rounded to 6 decimals first. Throws like GetProfileY on a
        /// surface without triangles.
        /// </summary>
        public double GetZ(aisVector2D point)
        {
            var profile = this.GetProfileY(point.X);
            return profile.GetOrdinat(Math.Round(point.Y, 6));
        }

        /// <summary>
        /// Полный "профиль" дорожного покрытия для поперечного к оси УС сечения
        /// </summary>
        public aisPoints2D GetProfileX(double Y)
        {
            // Full cross-section at constant Y over the whole X extent. The bounds are passed as
            // relative values because the overload adds LeftObLocation.
            if (this.PointsList.Count == 0)
                return new aisPoints2D();

            return this.GetProfileX(Y, this.PointsList.MinX - LeftObLocation, this.PointsList.MaxX - LeftObLocation);
        }

        /// <summary>
        /// Срез дорожного покрытия для любого поперечного к оси УС сечения (от оси xStart до оси xEnd).
        /// </summary>
        public aisPoints2D GetProfileX(double Y, double xStart, double xEnd)
        {
            // Unlike GetProfileY, the result is not cached, and the returned X values are absolute
            // because the range filter compares them with absolute bounds.
            xStart += LeftObLocation;
            xEnd += LeftObLocation;

            if (this.PointsList.Count == 0)
                return new aisPoints2D();

            var pts = new aisPolygon<aisVector2D>();
            // return cross points

            if (this.gridRegular)
            {
                // On a regular grid, each triangle spanning Y contributes one crossing from its
                // LineOrtY.
                var q = this.TriangList.Where(item =>
                    item.LineOrtY != null &&
                    item.MinY <= Y && item.MaxY >= Y);

                foreach (var i in q)
#pragma warning disable
                    pts.Add(i.LineOrtY.CrossPointOnYPlane(Y));
#pragma warning restore
            }
            else
            {
                var maxY = this.TriangList.Max(item => item.MaxY);
                var minY = this.TriangList.Min(item => item.MaxY);

                // Otherwise, every edge of each spanning triangle that itself spans Y is
                // intersected with the plane.
                var q1 = this.TriangList.Where(item =>
                    item.MinY <= Y && item.MaxY >= Y);

                foreach (var t in q1)// все треугольники в диапазоне minY в maxY
                {
                    foreach (var l in t.Lines)
                        if (Y >= l.MinY && Y <= l.MaxY)
                            pts.Add(l.CrossPointOnYPlane(Y));
                }
            }

            var xy = new aisPoints2D();

            // Keeps crossings inside the absolute X window and sorts them by X.
            xy.AddRange(pts.Where(item => item.X >= xStart && item.X <= xEnd).ToArray());
            xy.SortPointsByX();

            return xy;
        }

        /// <summary>
        /// Distinct stored Y values, in point order and unsorted.
        /// </summary>
        public double[] DistinctY
        {
            get
            {
                return this.PointsList.ConvertAll(i => i.Y).Distinct().ToArray();
            }
        }

        /// <summary>
        /// Distinct absolute X values sorted ascending; Extrapolation and AbleToExtrapolate use the
        /// first two and the last two.
        /// </summary>
        double[] distinctX
        {
            get
            {
                return this.PointsList.ConvertAll(i => i.X).Distinct().OrderBy(i => i).ToArray();
            }
        }

        /// <summary>
        /// Distinct X values converted to relative coordinates, in point order and unsorted.
        /// </summary>
        public virtual double[] DistinctX(ais7Nagruzka n)
        {
            return this.PointsList.ConvertAll(i => i.X - LeftObLocation).Distinct().ToArray();
        }

        /// <summary>
        /// Полный "профиль" дорожного покрытия для продольного к оси УС сечения
        /// </summary>
        public aisPoints2D GetProfileY(double X)
        {
            // The range is unbounded, so ais7ProfileCache.Filter returns every cached point.
            return this.GetProfileY(X, double.MinValue, double.MaxValue);
        }

        /// <summary>
        /// Returns the cached profile for an already rounded absolute X, or null.
        /// </summary>
        private ais7ProfileCache getCachedProfile(double X)
        {
            lock (profileCache)
            {
                return this.profileCache.ContainsKey(X) ? this.profileCache[X] : null;
            }
        }

        /// <summary>
        /// Срез дорожного покрытия для любого продольного к оси УС сечения (от оси yStart до оси yEnd).
        /// </summary>
        public aisPoints2D GetProfileY(double X, double yStart, double yEnd)
        {
            // Throws only when the surface is neither flagged as triangulated nor holds triangles.
            // A flagged surface with no triangles goes on to compute and gets an empty profile.
            if (!this.IsTriangulated && (this.TriangList == null || this.TriangList.Count == 0))
                throw new Exception("ais7Surface.GetProfileY can not be called on non triangulated surface!");

            // Rounding the absolute X to 4 decimals lets near-equal inputs share one cache entry.
            // For example, 1.23456 and 1.23458 both map to 1.2346.
            X = Math.Round(X + LeftObLocation, 4);

            var pts = new aisPolygon<aisVector2D>();
            var cached = this.getCachedProfile(X);

            // An empty cached profile counts as a miss and is recomputed.
            if (cached?.Count > 0)
                pts.AddRange(cached.ToArray());
            else
            {
                // Regular grids take one crossing per spanning triangle from its LineOrtX.
                if (this.gridRegular)
                {
                    var q = this.TriangList.Where(item =>
                        item.LineOrtX != null &&
                        item.MinX <= X && item.MaxX >= X);

                    foreach (var i in q)
#pragma warning disable
                        pts.Add(i.LineOrtX.CrossPointOnXPlane(X));
#pragma warning restore
                }
                else
                {
                    // Otherwise, each spanning triangle's edges that span X are intersected. A
                    // crossing from the triangle's LineOrtX gets PointingError 0; any other
                    // crossing gets 0.1.
                    var q = this.TriangList.Where(item =>
                    item.MinX <= X && item.MaxX >= X);

                    foreach (var t in q)// все треугольники в диапазоне minX в maxX
                    {
                        foreach (var l in t.Lines)
                            if (X >= l.MinX && X <= l.MaxX)
                                pts.Add(l.CrossPointOnXPlane(X)).PointingError
                                    = (t.LineOrtX != null) && l.Equals(t.LineOrtX) ? 0.0 : 0.1;
                    }
                }
                // Crossings with NaN coordinates are dropped, then the points are ordered by
                // profile X, which is surface Y.
                pts.RemoveAll(item => double.IsNaN(item.X) || double.IsNaN(item.Y));
                pts.SortPointsByX();

                // The profile was computed outside the lock, so another thread may have stored
                // this key meanwhile. Removing it first keeps Dictionary.Add from throwing on a
                // duplicate key.
                lock (this.profileCache)
                {
                    if (this.profileCache.ContainsKey(X))
                        this.profileCache.Remove(X);

                    this.profileCache.Add(X, cached = new ais7ProfileCache(pts));
                }
            }

            // Filter returns a new list, so adding or removing points in the result leaves the
            // cached list untouched.
            return cached.Filter(yStart, yEnd);
        }

        /// <summary>
        /// Uses the full Y extent, MinY to MaxY.
        /// </summary>
        public double GetPositiveProfileS(double X, short sign, double wx)
        {
            return this.GetPositiveProfileS(X, sign, this.MinY, this.MaxY, wx);
        }

        /// <summary>
        /// For sign &gt; 0, returns the PositiveSurface of the clipped profile. Any other sign,
        /// including 0, returns the PositiveSurface of the inverted profile. wx is there for
        /// overrides.
        /// </summary>
        public virtual double GetPositiveProfileS(double X, short sign, double yStart, double yEnd, double wx)
        {
            var prof = this.GetProfileY(X, yStart, yEnd);

            return sign > 0
                ? prof.PositiveSurface
                : new aisPoints2D(prof.Invert()).PositiveSurface;
        }

        /// <summary>
        /// Поверхностная плотность
        /// </summary>
        /// <param name="X">Сечение X=const</param>
        public double GetProfileS(double X, double wx)
        {
            return this.GetProfileS(X, this.MinY, this.MaxY, wx);
        }

        /// <summary>
        /// Returns the Surface of the profile clipped to yStart..yEnd; wx is there for overrides.
        /// </summary>
        public virtual double GetProfileS(double X, double yStart, double yEnd, double wx)
        {
            var prof = this.GetProfileY(X, yStart, yEnd);

            return prof.Surface;
        }
        #endregion
        /// <summary>
        /// Средняя высота ВП в диапазоне
        /// </summary>
        public double Avg(double xStart, double xEnd)
        {
            // Averages stored Z over points whose absolute X lies in the rounded, inclusive range;
            // returns 0 when no point qualifies.
            xStart = Math.Round(xStart + LeftObLocation, 4);
            xEnd = Math.Round(xEnd + LeftObLocation, 4);

            var ii = this.PointsList.Where(item => item.X >= xStart && item.X <= xEnd);

            return ii.Count() > 0 ? ii.Average(item => item.Z) : 0;
        }

        /// <summary>
        /// Знак поверхности влияния
        /// </summary>
        public short Sign(double xStart, double xEnd)
        {
            // Sign of the summed Z in the range after rounding the sum to 4 decimals, so a tiny
            // net sum such as 0.00004 gives 0. An empty range also gives 0.
            xStart = Math.Round(xStart + LeftObLocation, 4);
            xEnd = Math.Round(xEnd + LeftObLocation, 4);

            var z = this.PointsList.Where(item => item.X >= xStart && item.X <= xEnd).Sum(item => item.Z);
            z = Math.Round(z, 4);

            return (short)Math.Sign(z);
        }

        /// <summary>
        /// Covers the whole X extent; PointAtMaxZ uses it.
        /// </summary>
        public short Sign()
        {
            return this.Sign(this.MinX, this.MaxX);
        }

        /// <summary>
        /// True when the first and last X columns span the same Y range within 0.01 and no point
        /// lies more than 0.01 outside that range. FilterTriangles is skipped when this holds.
        /// </summary>
        bool GridSquare
        {
            get
            {
                var minx = this.MinX;
                var maxx = this.MaxX;

                // Column points become (Y, Z) pairs, so pts1.MinX and pts1.MaxX below are Y
                // bounds.
                var pts1 = new aisPoints2D(this.PointsList.Where(i => i.X.Eq(minx)).ToList()
                    .ConvertAll(i => new aisVector2D(i.Y, i.Z)));
                var pts2 = new aisPoints2D(this.PointsList.Where(i => i.X.Eq(maxx)).ToList()
                    .ConvertAll(i => new aisVector2D(i.Y, i.Z)));

                var squared = Math.Abs(pts1.MinX - pts2.MinX) < 0.01 && Math.Abs(pts1.MaxX - pts2.MaxX) < 0.01;

                if (squared)
                {
                    var minY = pts2.MinX;
                    var maxY = pts2.MaxX;

                    var n = this.PointsList.Count(item => item.Y > maxY + 0.01 || item.Y < minY - 0.01);
                    if (n > 0) squared = false;
                }

                return squared;
            }
        }
        /// <summary>
        /// Read and written by the binary stream, and recomputed by isSymmetric whenever a loader
        /// rebuilds triangles.
        /// </summary>
        [DataMember]
        public bool IsSymmetric { get; set; }
        /// <summary>
        /// Guards GetProfileY and the AngleAtYMax, AngleAtCenter and Volume2 members.
        /// </summary>
        [DataMember]
        public bool IsTriangulated { get; set; }

        /// <summary>
        /// Set by Extrapolation to the result of re-triangulation.
        /// </summary>
        [DataMember]
        public bool IsExtrapolated { get; set; }
        /// <summary>
        /// Получить новый список точек, у которых координата Х одинакова и равна заданной
        /// </summary>
        private aisPoints2D getPointsList(double x)
        {
            // Collects (Y, Z) pairs of points whose X equals x exactly (the difference must be
            // below double.Epsilon), sorted by Y. isSymmetric passes X values taken from the same
            // points, so exact matching finds them.
            var points = new aisPoints2D();

            foreach (var p in this.PointsList)
                if (Math.Abs(p.X - x) < double.Epsilon)
                    points.Add(new aisVector2D(p.Y, p.Z));

            points.SortPointsByX();

            return points;
        }
        /// <summary>
        /// Проверка наличия точки в массиве points
        /// </summary>
        private bool locatePoint(aisVector3D sourcePoint)
        {
            // Searches for a stored point equal to sourcePoint by Equals. The reference check
            // excludes the same object; isSymmetric passes freshly built mirror points, so any
            // equal stored point counts.
            foreach (var p in this.PointsList)
                if ((object)p != (object)sourcePoint && p.Equals(sourcePoint))
                    return true;

            return false;
        }
        /// <summary>
        /// Гистограмма повторения значения X и Y
        /// </summary>
        private Tuple<aisVector2D[], aisVector2D[]> Gistogramms()
        {
            // Item1 pairs each distinct X with how many points share it (compared with Eq), and
            // Item2 does the same for Y. Each count scans all points, so the cost grows with
            // points × distinct values.
            return new Tuple<aisVector2D[], aisVector2D[]>(
                this.PointsList.ConvertAll(i => i.X).Distinct().ToList()
                    .ConvertAll(i => new aisVector2D(i, this.PointsList.Count
                        (j => j.X.Eq(i))))
                    .ToArray(),
                this.PointsList.ConvertAll(i => i.Y).Distinct().ToList()
                    .ConvertAll(i => new aisVector2D(i, this.PointsList.Count
                        (j => j.Y.Eq(i))))
                    .ToArray()
                    );
        }
        /// <summary>
        /// Проверка факта симметричности поверхности влияния относительно линии Y=const
        /// </summary>
        private bool isSymmetric()
        {
            // дополнительный метод для определения симметричности на стадии загрузки

            this.gridRegular = false;

            // A surface without points counts as symmetric.
            if (this.PointsList.Count == 0)
                return true;

            var gist = this.Gistogramms();

            var X = gist.Item1;
            var Y = gist.Item2;

            // Smallest count among the X columns and among the Y rows, read through Yi.
            var minX = X.Min(i => i.Yi);
            var minY = Y.Min(i => i.Yi);

            // A column or row holding a single point, or counts that differ between columns or
            // between rows, mean the points do not form a full rectangular grid.
            if (minX == 1 || minY == 1)
                return false;

            if (X.Max(i => i.Yi) != minX || Y.Max(i => i.Yi) != minY)
                return false;

            // From here the grid counts as regular even if the symmetry test below fails, so
            // GetProfileX and GetProfileY take the LineOrt paths.
            this.gridRegular = true;

            var ptsGist = new aisPoints2D();

            foreach (var g in X)
            {
                // Each column's (Y, Z) profile must have at most one extreme, and its Y is tallied
                // in ptsGist. A column with no extreme is retried on its inverted profile.
                var res = this.getPointsList(g.X).GetExtreme();

                if (res.Length > 1)
                    return false;

                if (res.Length == 1)
                {
                    var f = false;

                    // Adds one to the tally of a matching extreme Y, or starts a new tally at 1.
                    foreach (var n in ptsGist)
                        if (Math.Abs(n.X - res[0].X) < double.Epsilon)
                        {
                            n.Y += 1;
                            f = true;
                        }

                    if (!f)
                        ptsGist.Add(new aisVector2D(res[0].X, 1));
                }
                else
                {
                    res = ((aisPoints2D)(object)this.getPointsList(g.X).Invert()).GetExtreme();

                    if (res.Length > 1)
                        return false;

                    if (res.Length == 1)
                    {
                        var f = false;

                        foreach (var n in ptsGist)
                            if (Math.Abs(n.X - res[0].X) < double.Epsilon)
                            {
                                n.Y += 1;
                                f = true;
                            }

                        if (!f)
                            ptsGist.Add(new aisVector2D(res[0].X, 1));
                    }
                }
            }

            // проверка всех точек на наличие симметричных

            if (ptsGist.Count == 1 && ptsGist[0].Y == X.Length)
            {
                // Reached only when every column has its single extreme at the same Y, which
                // becomes the symmetry line. Each point off the line then needs a mirror twin. For
                // example, with symPtY = 5, a point at (X, 3, Z) needs a stored point equal to (X,
                // 7, Z).
                var symPtY = ptsGist[0].X;

                foreach (var po in this.PointsList)
                {
                    if (Math.Abs(po.Y - symPtY) <= double.Epsilon)
                        continue; // не отображаем точки для которых Y=0

                    var pt = new aisVector3D(po.X, symPtY * 2 - po.Y, po.Z);

                    if (!this.locatePoint(pt))
                        return false;

                }
            }
            else
                return false;

            return true;
        }

        /// <summary>
        /// Крайняя точка с максимальной осадкой
        /// </summary>
        public aisVector2D GlobalExtremum
        {
            // Computed once and kept in ge until LoadFromStream or Triangulate resets it. The
            // value is the first point of PointsToDraw with the largest Z, reduced to 2D, or (0,
            // 0) when there are no points. The nested Max is re-evaluated for each point scanned.
            get
            {
                if (this.ge == null)
                    this.ge = this.PointsToDraw.Count > 0
                      ? this.PointsToDraw.Where(i => i.Z == this.PointsToDraw.Max(i2 => i2.Z)).First().To2D()
                      : new aisVector2D(0, 0);
                return this.ge;
            }
        }

        // минимальное значение X и Y
        public override double MinX
        {
            // Relative to LeftObLocation and rounded to 4 decimals; after normalization the stored
            // minimum is 0, so MinX equals -LeftObLocation. MaxX rounds the same way, while MinY
            // and MaxY are rounded but not shifted.
            get
            {
                return Math.Round(this.PointsToDraw.MinX - LeftObLocation, 4);
            }
        }
        public override double MaxX
        {
            get
            {
                return Math.Round(this.PointsToDraw.MaxX - LeftObLocation, 4);

            }
        }

        public override double MinY
        {
            get
            {
                return Math.Round(this.PointsToDraw.MinY, 4);
            }
        }
        public override double MaxY
        {
            get
            {
                return Math.Round(this.PointsToDraw.MaxY, 4);
            }
        }

        // минимум и максимум по Z
        public override double MinZ
        {
            get
            {
                // Z bounds keep 6 decimals instead of 4.
                return Math.Round(this.PointsToDraw.MinZ, 6);
            }
        }
        public override double MaxZ
        {
            get
            {
                return Math.Round(this.PointsToDraw.MaxZ, 6);
            }
        }

        public double MaxZ_inDX(double xStart, double xEnd)
        {
            // Largest Z among points whose absolute X lies in the inclusive relative range, or 0
            // when none do. MinZ_inDX below mirrors this with the smallest Z.
            var maxZ = this.PointsToDraw.Count > 0 && this.PointsToDraw.Where(item => item.X >= xStart + LeftObLocation && item.X <= xEnd + LeftObLocation).Count() > 0
                ? this.PointsToDraw.Where(item => item.X >= xStart + LeftObLocation && item.X <= xEnd + LeftObLocation).Max(item => item.Z)
                : 0;

            return maxZ;
        }

        public double MinZ_inDX(double xStart, double xEnd)
        {
            var minZ = this.PointsToDraw.Count > 0 && this.PointsToDraw.Where(item => item.X >= xStart + LeftObLocation && item.X <= xEnd + LeftObLocation).Count() > 0
                ? this.PointsToDraw.Where(item => item.X >= xStart + LeftObLocation && item.X <= xEnd + LeftObLocation).Min(item => item.Z)
                : 0;

            return minZ;
        }

        /// <summary>
        /// Signed volume under a wheelSize rectangle centred on point, summed in strips close to
        /// volStep wide.
        /// </summary>
        public double GetVolume(aisVector2D point, aisSize wheelSize)
        {
            return this.getVolume2(point, wheelSize, ais7Surface.volStep);
        }
        /// <summary>
        /// Положительный или отрицательный объём в круге
        /// </summary>
        internal double getVolume2(aisVector2D point, aisSize wheelSize, double step)
        {
            var volume = 0.0;
            // x and end are the absolute X bounds of the window; Width runs along X and Height
            // along Y.
            var x = point.X + LeftObLocation - wheelSize.Width / 2;
            var end = point.X + LeftObLocation + wheelSize.Width / 2;

            // The width is split into a whole number of equal strips no narrower than step. For
            // example, width 0.33 with step 0.05 gives 6 strips of 0.055.
            var stepX = (end - x) / (int)Math.Truncate((end - x) / step);

            while (x < end)
            {
                // Each strip uses the profile at its left edge, clipped to the window's Y range.
                var profile = this.GetProfileY(x - LeftObLocation).SubList(
                    point.Y - wheelSize.Height / 2,
                    point.Y + wheelSize.Height / 2);
#pragma warning disable
                var surfacePlus = profile.PositiveSurface;
                var surfaceMinus = (aisPoints2D)(object)profile.Invert();
#pragma warning restore

                // The positive area minus the positive area of the inverted profile gives the net
                // area, which is multiplied by the strip width.
                volume += (surfacePlus - surfaceMinus.PositiveSurface) * stepX;

                x += stepX;
            }

            return volume;
        }
        /// <summary>
        /// Положительный или отрицательный объём в круге (для симметричного случая)
        /// </summary>
        internal double getVolume2Sym2(aisVector2D point, aisSize wheelSize, double step)
        {
            var x1 = point.X + LeftObLocation - wheelSize.Width / 2;
            var x2 = point.X + LeftObLocation + wheelSize.Width / 2;
            var y1 = point.Y - wheelSize.Height / 2;
            var y2 = point.Y + wheelSize.Height / 2;

            var volume = 0.0;

            // Integrates GetZ over the window rectangle with aisIntegrals.Simpson in a single
            // call.
            volume += aisIntegrate.Integrate(new aisRect(x1, x2, y1, y2), aisIntegrals.Simpson, this.GetZ);

            return volume;
        }

        internal double getVolume2Sym(aisVector2D point, aisSize wheelSize, double step)
        {
            var x1 = point.X + LeftObLocation - wheelSize.Width / 2;
            var x2 = point.X + LeftObLocation + wheelSize.Width / 2;
            var y1 = point.Y - wheelSize.Height / 2;
            var y2 = point.Y + wheelSize.Height / 2;

            // Keeps grid X and Y values strictly inside the window; the strict bounds stop them
            // duplicating the window edges added below.
            var xlst = this.PointsList.Where(i => i.X > x1 && i.X < x2 && y1 < i.Y && i.Y < y2)
                .ToList().ConvertAll(i => i.X).Distinct().ToList();
            var ylst = this.PointsList.Where(i => i.X > x1 && i.X < x2 && y1 < i.Y && i.Y < y2)
                .ToList().ConvertAll(i => i.Y).Distinct().ToList();

            xlst.AddRange(new[] { x1, x2 }); // границы добавить на всякий случай, если даже если линий не будет
            ylst.AddRange(new[] { y1, y2 }); // добавим и для линий поперёк
            xlst.Sort();
            ylst.Sort();
            // получаем отрезки
            // по границам делаем прямоугольнички

            // решаем интегрирование для всего окна по частям с учётом сетки поверхности влияния

            var volume = 0.0;

            // Integrates cell by cell so that no cell spans a grid line. For example, a window
            // 0..1 with a grid line at 0.5 gives X cuts [0, 0.5, 1], so two columns of cells per
            // row.
            for (var i = 0; i < xlst.Count - 1; i++)
                for (var j = 0; j < ylst.Count - 1; j++)
                {
                    var xc = xlst[i];
                    var xc1 = xlst[i + 1];

                    var yc = ylst[j];
                    var yc1 = ylst[j + 1];

                    volume += aisIntegrate.Integrate(new aisRect(xc, xc1, yc, yc1), aisIntegrals.Simpson, this.GetZ);
                }

            return volume;
        }

        /// <summary>
        /// Net volume: the positive part minus the magnitude of the negative part.
        /// </summary>
        public double Volume => this.VolumePlus - this.VolumeMinus;

        public double VolumePlus
        {
            get
            {
                var volume = 0.0;

                // Starts half a step past the relative position of stored X = 0, so each strip is
                // sampled at its centre (-L + 0.025, -L + 0.075, and so on) up to MaxX.
                var x = -LeftObLocation + ais7Surface.volStep / 2;

                while (x < this.MaxX)
                {
                    var profile = this.GetProfileY(x);
                    var surface = profile.PositiveSurface;

                    volume += surface * ais7Surface.volStep;

                    x += ais7Surface.volStep;
                }

                return volume;
            }

        }

        public double VolumeMinus
        {
            get
            {
                var volume = 0.0;

                // Same midpoint strips as VolumePlus, but sums the positive area of the inverted
                // profiles.
                var x = -LeftObLocation + ais7Surface.volStep / 2;

                while (x < this.MaxX)
                {
                    var profile = this.GetProfileY(x);
                    var surface = (aisPoints2D)(object)profile.Invert();

                    volume += surface.PositiveSurface * ais7Surface.volStep;

                    x += ais7Surface.volStep;
                }

                return volume;
            }

        }

        /// <summary>
        /// Triangulates the XY projection with Triangle.NET using default constraint and quality
        /// options, and uses vertex IDs as indices into sourcePoints. Returns null when the result
        /// is not a Mesh.
        /// </summary>
        internal static List<ais7Triang3D> TriangulatePoints(List<aisVector3D> sourcePoints)
        {
            var plgn = new Polygon(sourcePoints.Count);
            sourcePoints.ForEach(pt => plgn.Add(new Vertex(pt.X, pt.Y)));

            var c = new ConstraintOptions();
            var q = new QualityOptions();

            var mesh = plgn.Triangulate(c, q) as Mesh;

            if (mesh == null)
                return null;

            var result = new aisPolygon<ais7Triang3D>();

            foreach (var tr in mesh.Triangles)
                result.Add(new ais7Triang3D(tr.GetVertexID(0), tr.GetVertexID(1), tr.GetVertexID(2), sourcePoints));

            return result;
        }

        internal bool Triangulate()
        {
            // Needs at least three points. Clearing the triangles, the extremum and the profile
            // cache first makes every later query rebuild from the new triangles.
            if (!this.Valid)
                throw new Exception("Для выполнения триангуляции поверхность должна содержать не менее 3-х точек.");

            this.TriangList.Clear();
            this.ge = null;
            lock (this.profileCache) this.profileCache.Clear();

            var minx = this.PointsList.MinX;
            var maxx = this.PointsList.MaxX;

            var edges = new[] { minx, maxx };

            // vertXs holds the distinct Y values of the points.
            var vertXs = this.PointsList
                .ConvertAll(item => item.Y)
                .Distinct()
                .ToList();

            // Удаляем линии за пределами (только для пересечений линий с осями)
            vertXs.RemoveAll(y =>
            {
                // A Y value is kept only when its row has points at both minx and maxx, that is,
                // rows running across the whole X extent.
                var xa = this.PointsList
                    .Where(pl => pl.Y.Eq(y))
                    .ToList()
                    .ConvertAll(ii => ii.X);

                return xa.Count == 0 || !Array.TrueForAll(edges, e => xa.Any(pp => pp.Eq(e)));
            });

            // The overall Y bounds are always added so the bands cover the full extent.
            vertXs.AddRange(new[] { this.PointsList.MinY, this.PointsList.MaxY });
            vertXs = vertXs.Distinct().ToList();

            vertXs.Sort();

            // нужно разбить вертикальные прямые на диапазоны, при переходе через которые могут меняться уклоны.
            // Это значимо для известняковой (в частности) поверхности, где уклоны регламентированы и именно на таких диапазонах

            var n = 4; // границ в каждом диапазоне
            // When AngleAtYMin is zero, the sorted Y values are grouped in fours: counter starts
            // at 4, so the keys run 1,1,1,1,2,… Otherwise a single group holds all values. Each
            // later group is then prefixed with the previous group's last value so neighbouring
            // bands share a boundary; for example, [0..6] becomes [0,1,2,3] and [3,4,5,6].
            var counter = n;
            var groups = this.AngleAtYMin.Eq(0) ? vertXs
                .GroupBy((x) => counter++ / n, (k, v) => v.ToList()).ToArray()
                : new List<double>[] { vertXs };

            // опять же особенность IstvestSurface. Необходимо, чтобы было по две линии на каждом интервале.
            // поэтому границы удваиваются (для IstvestSurface) - одна линия заканчивает текущий интервал, вторая начинает следующий
            for (int k = 1; k < groups.Count(); k++)
                groups[k].Insert(0, groups[k - 1].Last());

            // Each band is meshed by aisTriangulate between minx and maxx and its own Y minimum
            // and maximum, and the pieces are appended in band order.
            var triang = groups.ToList().ConvertAll(
                item => new aisTriangulate(this.PointsList, minx, maxx, item.Min(), item.Max())
                ).ToArray();

            foreach (var t in triang)
                this.TriangList.AddRange(t.Join());

            // Removes triangles that reference a point not found in PointsList. The index advances
            // only when a triangle stays, because Remove shifts the remaining items down.
            for (int i = 0; i < this.TriangList.Count;)
            {
                var item = this.TriangList[i];

                if (this.PointsList.IndexOf(item.point1) == -1
                   || this.PointsList.IndexOf(item.point2) == -1
                   || this.PointsList.IndexOf(item.point3) == -1)
                    this.TriangList.Remove(item);
                else
                    i++;
            }

            // Returns true whenever it finishes; failures surface as exceptions.
            return true;
        }

        /// <summary>
        /// Удалить триугольники, расположенные за пределами интервала, ограниченного
        /// линиями, построенными по Y.Min и Y.Max и проходящих через вершины ВП с координатой X.Max
        /// </summary>
        private void FilterTriangles()
        {
            // Skipped for regular or square grids, and when Edges yields no envelopes.
            if (this.gridRegular || this.GridSquare)
                return;

            var edges = this.Edges;

            if (edges == null)
                return;

            var triangsToRemove = new List<ais7Triang3D>();

            foreach (var tr in this.TriangList)
            {
                var inbounds = true;

                // A triangle is kept only if each point of LinesCenterPoints lies between the
                // lower and upper envelopes at its X, with a 0.02 tolerance after rounding to 4
                // decimals. For example, lower 1.00 and upper 3.00 accept Y from 0.98 to 3.02.
                foreach (var lnPt in tr.LinesCenterPoints)
                {
                    var yc1 = Math.Round(edges[0].GetOrdinat(lnPt.X), 4);
                    var yc2 = Math.Round(edges[1].GetOrdinat(lnPt.X), 4);

                    inbounds &= Math.Round(lnPt.Y, 4) - yc1 + 0.02 >= 0 &&
                        Math.Round(lnPt.Y, 4) - yc2 - 0.02 <= 0;
                }

                if (!inbounds)
                    triangsToRemove.Add(tr);
            }

            // Removal waits until after the loop because the list cannot change while it is being
            // enumerated.
            this.TriangList.RemoveAll(item => triangsToRemove.Contains(item));
        }

        public bool AbleToExtrapolate
        {
            get
            {
                // Extrapolation pairs profile points by index, so the two outermost columns on
                // each side must have equal point counts. Fewer than two distinct X values gives
                // false.
                var x = this.distinctX;

                if (x.Length < 2)
                    return false; // если продольных сечений нет, то и выполнять экстраполяцию нету смысла

                var p1 = this.GetProfileY(x[0] - LeftObLocation);
                var p2 = this.GetProfileY(x[1] - LeftObLocation);

                if (p1.Count != p2.Count)
                    return false;

                p1 = this.GetProfileY(x[x.Length - 2] - LeftObLocation);
                p2 = this.GetProfileY(x[x.Length - 1] - LeftObLocation);

                if (p1.Count != p2.Count)
                    return false;

                return true;
            }
        }

        public void Extrapolation(double leftConsole, double rightConsole)
        {
            var x = this.distinctX;

            if (x.Length < 2)
                return; // если продольных сечений нет, то и выполнять экстраполяцию нету смысла

            #region Левый консоль
            // A console of 0.001 or less counts as absent.
            if (leftConsole > 0.001)
            {
                var fs = x[0];
                var sn = x[1];
                // distinctX values are absolute, so LeftObLocation is subtracted before calling
                // GetProfileY.
                var fn = this.GetProfileY(fs - LeftObLocation);
                var sc = this.GetProfileY(sn - LeftObLocation);

                var points = new List<aisVector3D>();

                var xe = fs - leftConsole;

                for (int i = 0; i < fn.Count; i++)
                {
                    var y1 = fn[i].Y;
                    var y2 = sc[i].Y;
                    // Extends each profile point's Z linearly through the first two columns. For
                    // example, fs = 0, sn = 1, Z values 2 and 3 and a 0.5 console put a new column
                    // at X = -0.5 with Z = 2 + (2 - 3) / 1 × 0.5 = 1.5. The new point's Y is the
                    // profile's X.
                    var y = y1 + (y1 - y2) / (sn - fs) * (fs - xe);

                    points.Add(new aisVector3D(xe, fn[i].X, y));
                }

                this.PointsList.AddRange(points);
            }
            #endregion

            #region Правый консоль
            if (rightConsole > 0.001)
            {
                var pn = x[x.Length - 2];
                var ps = x[x.Length - 1];
                var pn1 = this.GetProfileY(pn - LeftObLocation);
                var ps1 = this.GetProfileY(ps - LeftObLocation);

                var points = new List<aisVector3D>();

                var newx = ps + rightConsole;

                for (int i = 0; i < pn1.Count; i++)
                {
                    var y1 = pn1[i].Y;
                    var y2 = ps1[i].Y;

                    // Same extension past the last column. For example, pn = 9, ps = 10, Z values
                    // 3 and 2 and a console of 1 give X = 11 and Z = 2 + (3 - 2) / 1 × (10 - 11) =
                    // 1.
                    var y = y2 + (y1 - y2) / (ps - pn) * (ps - newx);

                    points.Add(new aisVector3D(newx, pn1[i].X, y));
                }

                this.PointsList.AddRange(points);
            }
            #endregion

            // Re-triangulation clears the profile cache, so later profiles include the new
            // columns; both flags take its result.
            this.IsExtrapolated = this.Triangulate();
            this.IsTriangulated = this.IsExtrapolated;
        }

        /// <summary>
        /// Relative position of the peak along its profile, folded into the half nearer an end.
        /// </summary>
        public double GetAlfa()
        {
            // удобный алгоритм для вычисления координаты X
            var x = this.PointsList.Where(pt => Math.Abs(pt.Z - this.PointsList.MaxZ) < 0.0001).Select(pt => pt.X).FirstOrDefault();
            x -= this.LeftObLocation;
            // а потом всё равно ищем точки в профиле по Y
            var pt2D = this.GetProfileY(x);
            // Takes the profile through the X of the first highest point and measures how far its
            // highest Z lies from the profile start, as a share of the profile length. For
            // example, a profile from Y = 2 to 12 with its peak at Y = 5 gives 0.3, and a peak at
            // 9 gives 0.7, folded to 0.3.
            var l = pt2D.MaxX - pt2D.MinX;
            x = pt2D.Where(pt => Math.Abs(pt.Y - pt2D.MaxY) < 0.0001).Select(pt => pt.X).FirstOrDefault();
            x -= pt2D.MinX;
            var res = x / l;
            return res <= 0.5 ? res : 1 - res;
        }

        /// <summary>
        /// Builds a new surface limited to Y between the bounds, clamped to MinY..MaxY.
        /// Cross-sections at both bounds supply edge points with absolute X and interior points are
        /// kept. Loading without normalization keeps the parent's frame and LeftObLocation.
        /// </summary>
        public ais7Surface SurfaceByBoundsY(double startBoundY, double endBoundY)
        {
            var sY = Math.Max(startBoundY, this.MinY);
            var eY = Math.Min(endBoundY, this.MaxY);

            var sP = this.GetProfileX(sY);
            var eP = this.GetProfileX(eY);

            var pts = new List<aisVector3D>();

            foreach (var ps in sP)
                pts.Add(new aisVector3D(ps.X, sY, ps.Y));

            foreach (var pe in eP)
                pts.Add(new aisVector3D(pe.X, eY, pe.Y));

            // The strict comparison excludes points exactly on a bound, since the cross-sections
            // supply points along those lines.
            pts.AddRange(this.PointsList.Where(pt => pt.Y > sY && pt.Y < eY));

            var surf = new ais7Surface { LeftObLocation = this.LeftObLocation };

            surf.LoadFromPoints(pts.ToArray(), false);

            return surf;
        }

        /// <summary>
        /// Same idea for an X range. lX and rX are relative, so edge points from the two
        /// longitudinal profiles get LeftObLocation added, and each profile (Y, Z) pair becomes the
        /// point's Y and Z.
        /// </summary>
        public ais7Surface SurfaceByBounds(double leftBoundX, double rightBoundX)
        {
            var lX = Math.Max(leftBoundX, this.MinX);
            var rX = Math.Min(rightBoundX, this.MaxX);

            var lP = this.GetProfileY(lX);
            var rP = this.GetProfileY(rX);

            var pts = new List<aisVector3D>();

            foreach (var pl in lP)
                pts.Add(new aisVector3D(lX + this.LeftObLocation, pl.X, pl.Y));

            foreach (var pr in rP)
                pts.Add(new aisVector3D(rX + this.LeftObLocation, pr.X, pr.Y));

            pts.AddRange(this.PointsList.Where(pt => pt.X > lX + this.LeftObLocation && pt.X < rX + this.LeftObLocation));

            var surf = new ais7Surface { LeftObLocation = this.LeftObLocation };

            surf.LoadFromPoints(pts.ToArray(), false);

            return surf;
        }

        /// <summary>
        /// Sums over all triangles the signed XY area from the vertex coordinates times the mean Z
        /// of the three vertices, which is a prism volume. The sign of each area follows the vertex
        /// order. Returns 0 before triangulation.
        /// </summary>
        public double Volume2
        {
            get
            {
                if (!IsTriangulated) return 0;
                double v = 0;

                foreach (var tr in this.TriangList)
                {
                    // в формуле ниже надо чтобы порядок был против часовой стрелки
                    var dX = 0.5 * ((tr.point3.X - tr.point2.X) * (tr.point2.Y - tr.point1.Y)
                        - (tr.point2.X - tr.point1.X) * (tr.point3.Y - tr.point2.Y));
                    v += dX * (tr.point1.Z + tr.point2.Z + tr.point3.Z) / 3;
                }

                return v;
            }
        }
    }
}
