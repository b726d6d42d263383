/*
 * Stores a closed outline as a mutable list of 2D points and computes its section properties:
 * area, first moments, centroid, moments of inertia about the origin and about the centroid,
 * principal moments and their angle, radii of gyration and bounds. Every property walks the points
 * with a wrap-around edge from the last point back to the first, so the results depend on point
 * order, and counterclockwise order gives a positive area. The transform methods change the points
 * in place. Rotation, scaling about a point and mirroring each shift the pivot to the origin, act
 * there, and then shift back. Conjugation replaces one vertex with a fillet arc, and GetSxUpper
 * cuts the outline at a horizontal line to get the first moment of the part above it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TallaRel
{
    /// <summary>
    /// Представляет примитив - регион - набор точек образующий замкнутую линию
    /// </summary>
    [Serializable()]
    public class aisRegion : System.Collections.Generic.List<aisVector2D>
    {
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public aisRegion()
        {
            
        }

        /// <summary>
        /// Конструктор - из набора точек контура
        /// </summary>
        /// <param name="Profile">Набор точек контура</param>
        public aisRegion(IEnumerable<aisPoint> Profile)
        {
            // Each source point is copied into a new aisVector2D, so later edits to the region
            // leave the source collection untouched.
            this.AddaisPoint(Profile);

            //Обход контура должен быть против часовой стрелки
            if (this.A < 0)
            {
                // A negative A means clockwise order; reversing the list flips the sign of every
                // cross-product term in A, so the outline becomes counterclockwise.
                this.Reverse();
                if (this.A < 0) this.Reverse();
            }
        }

        /// <summary>
        /// Признак "замкнутости" контура
        /// </summary>
        public bool IsClosed
        {
            get
            {
                // Both ends are narrowed to float before comparing, so coordinates that differ
                // only beyond float precision count as equal; an empty region throws from the list
                // indexer.
                return (float)this[0].X == (float)this[this.Count - 1].X && (float)this[0].Y == (float)this[this.Count - 1].Y;
            }
        }

        /// <summary>
        /// Замкнуть контур
        /// </summary>
        public void Close()
        {
            // The closing point is a new instance, because Translate moves every element and a
            // shared instance would be shifted twice; once the ends match, further calls add
            // nothing.
            if (!this.IsClosed) this.Add(new aisVector2D(this[0].X, this[0].Y));
        }

        /// <summary>
        /// Добавить точки 
        /// </summary>
        /// <param name="Profile">Набор точек</param>
        public void AddaisPoint(IEnumerable<aisPoint> Profile)
        {
            foreach (var pt in Profile) this.Add(new aisVector2D(pt.X, pt.Y));
        }

        /// <summary>
        /// Добавить точки
        /// </summary>
        /// <param name="profile">Набор точек</param>
        public void AddPoints2D(aisVector2D[] profile)
        {
            // The array's instances are added as they are, so the caller and the region share them
            // and later transforms also move the caller's points.
            this.AddRange(profile);
        }

        /// <summary>
        /// Получить массив точек
        /// </summary>
        /// <returns>Массив точек</returns>
        public aisPoint[] GetProfile()
        {
            // Closing changes the region itself, so calling this appends the first point to the
            // list when the ends differ.
            this.Close();
            aisPoint[] result = new aisPoint[this.Count];
            for (int i = 0; i < this.Count; i++)
            {
                result[i] = new aisPoint((float)this[i].X, (float)this[i].Y);
            }
            return result;
        }

        /// <summary>
        /// Произвести трансляцию (перемещение) компонента на значение deltaX, deltaY
        /// </summary>
        /// <param name="deltaX">Перемещение на данное значение по оси абсцисс</param>
        /// <param name="deltaY">Перемещение на данное значение по оси ординат</param>
        public void Translate(double deltaX, double deltaY)
        {
            // Changing pt inside foreach works because the elements are reference objects; the
            // list itself is not changed, so enumeration stays valid.
            foreach (var pt in this)
            {
                pt.X += deltaX;
                pt.Y += deltaY;
            }
        }

        /// <summary>
        /// Перемещение из точки startPoint в точку endPoint
        /// </summary>
        /// <param name="startPoint">Начальная точка</param>
        /// <param name="endPoint">Конечная точка</param>
        public void Translate(aisVector2D startPoint, aisVector2D endPoint)
        {
            // The shift is endPoint minus startPoint: moving from (1,2) to (4,0) adds (3,−2) to
            // every point.
            this.Translate(endPoint.X - startPoint.X, endPoint.Y - startPoint.Y);
        }

        /// <summary>
        /// Поворот на заданный угол в радианax, положительный угол - против часовой стрелки относительно заданной точки
        /// </summary>
        /// <param name="startPoint">Точка относительно которой производится поворот</param>
        /// <param name="angle">Угол поворота в радианах</param>
        public void Rotate(aisVector2D startPoint, double angle)
        {
            // Moving the pivot to the origin lets the formulas below turn the points about it; the
            // last Translate undoes the shift.
            this.Translate(-startPoint.X, -startPoint.Y);
            foreach (var pt in this)
            {
                // The old X and Y are saved because the new Y needs the old X, which is
                // overwritten one line earlier.
                double X = pt.X;
                double Y = pt.Y;
                // Counterclockwise rotation matrix: for example, (1,0) turned by π/2 gives (0,1)
                // up to rounding.
                pt.X = X * Math.Cos(angle) - Y * Math.Sin(angle);
                pt.Y = X * Math.Sin(angle) + Y * Math.Cos(angle);
            }
            this.Translate(startPoint.X, startPoint.Y);
        }

        /// <summary>
        /// Произвести масштабирование компонента
        /// </summary>
        /// <param name="scaleFactor">Коэффициент масштабирования</param>
        public void Scale(double scaleFactor)
        {
            this.Scale(scaleFactor, scaleFactor);
        }

        /// <summary>
        /// Произвести масштабирование компонента с разными коэффициентами по осям абсцисс и ординат
        /// </summary>
        /// <param name="scaleFactorX">Коэффициент масштабирования по оси х</param>
        /// <param name="scaleFactorY">Коэффициент масштабирования по оси y</param>
        public void Scale(double scaleFactorX, double scaleFactorY)
        {
            foreach (var pt in this)
            {
                // Scales about the origin, so a region away from the origin also moves; a negative
                // factor mirrors the region and reverses the sign of A.
                pt.X *= scaleFactorX;
                pt.Y *= scaleFactorY;
            }
        }

        /// <summary>
        /// Произвести масштабирование компонента с разными коэффициентами по осям абсцисс и ординат относительно заданной точки
        /// </summary>
        /// <param name="basePoint">Точка относительно которой производится масштабирование</param>
        /// <param name="scaleFactorX">Коэффициент масштабирования по оси х</param>
        /// <param name="scaleFactorY">Коэффициент масштабирования по оси y</param>
        public void Scale(aisVector2D basePoint, double scaleFactorX, double scaleFactorY)
        {
            // The base point is shifted to the origin, scaled, and shifted back, so it stays
            // fixed. With base (1,1) and factor 2, the point (2,1) goes to (1,0), then (2,0), then
            // (3,1).
            this.Translate(new aisVector2D(basePoint.X, basePoint.Y), new aisVector2D(0,0));
            this.Scale(scaleFactorX, scaleFactorY);
            this.Translate(new aisVector2D(0, 0), new aisVector2D(basePoint.X, basePoint.Y));
        }

        /// <summary>
        /// Отражение по оси x относительно прямой y = y
        /// </summary>
        /// <param name="y">Значение параметра y прямой</param>
        public void MirrorX(double y)
        {
            // Shifting by −y puts the mirror line on the x axis, where negating Y reflects; the
            // reflection turns counterclockwise order into clockwise, so A changes sign.
            this.Translate(0, -y);
            this.ForEach(pt => pt.Y *= -1);
            this.Translate(0, y);
        }

        /// <summary>
        /// Отражение по оси x относительно прямой х = х
        /// </summary>
        /// <param name="x">Значение параметра x прямой</param>
        public void MirrorY(double x)
        {
            // Same steps as MirrorX, for the vertical line at x.
            this.Translate(-x, 0);
            this.ForEach(pt => pt.X *= -1);
            this.Translate(x, 0);
        }

        /// <summary>
        /// Произвести скругление угла (чтобы не возникало проблем из-за громоздкости алгоритма применяется следующая логика) через точку заданного радиуса
        /// </summary>
        /// <param name="point">Скругляемая точка</param>
        /// <param name="radius">Радиус скругления</param>
        public void Conjugation(aisVector2D point, double radius)
        {
            // A vertex matches when both coordinate differences pass IsZero with 1e-06; the first
            // match in list order is the one rounded.
            var indx = this.FindIndex(_pt => (_pt.X - point.X).IsZero(1e-06) && (_pt.Y - point.Y).IsZero(1e-06));
            if (indx == -1)
            {
                throw new Exception(String.Format("Не найдена точка с координатами: x = {0}, y = {1} для скругления.", point.X, point.Y));
            }
            this.Conjugation(indx, radius);
        }

        /// <summary>
        /// Произвести скругление угла (чтобы не возникало проблем из-за громоздкости алгоритма применяется следующая логика) через точку заданного радиуса
        /// </summary>
        /// <param name="VertexIndex">Индекс скругляемой точки</param>
        /// <param name="radius">Радиус скругления</param>
        public void Conjugation(int VertexIndex, double radius)
        {
            // A corner needs at least three points, so that the vertex has two distinct
            // neighbours.
            if (this.Count < 3 || VertexIndex < 0 || VertexIndex > this.Count - 1)
            {
                throw new ArgumentException();
            }
            aisPoint pt1, pt2, result = new aisPoint(0, 0);
            aisVector2D off1, off2;
            int I = VertexIndex;
            aisPoint point = (this[I]);
            // Neighbours wrap around: after the last index comes 0, and before index 0 comes the
            // last point.
            aisPoint plus = (this[I == this.Count - 1? 0 : I+1]);
            // v1 points from the vertex to the next point and v2 from the vertex to the previous
            // one.
            var v1 = new aisVector2D(plus.X, plus.Y) - new aisVector2D(point.X, point.Y);
            aisPoint minus = (this[I == 0? this.Count-1 : I-1]);
            var v2 = new aisVector2D(minus.X, minus.Y) - new aisVector2D(point.X, point.Y);
            float angle = (float)aisVector2D.AngleBetween(v1, v2);
            // The sign of the angle picks which perpendicular of each edge to use, so that both
            // offsets turn toward the same side of the corner.
            if (angle < 0)
            {
                off1 = new aisVector2D(v1.Y, -v1.X);
                off2 = new aisVector2D(-v2.Y, v2.X);
            }
            else
            {
                off1 = new aisVector2D(-v1.Y, v1.X);
                off2 = new aisVector2D(v2.Y, -v2.X);
            }
            // After normalizing and scaling, each offset is a perpendicular of length radius, so
            // pt1 and pt2 lie on lines parallel to the two edges at distance radius.
            off1.Normalize();
            off2.Normalize();
            off1 *= radius;
            off2 *= radius;
            aisPoint _pt;
            _pt = this[I];
            pt1 = new aisPoint((float)(_pt.X + off1.X), (float)(_pt.Y + off1.Y));
            pt2 = new aisPoint((float)(_pt.X + off2.X), (float)(_pt.Y + off2.Y));
            // These are double divisions, so a vertical edge gives an infinite or NaN slope
            // instead of throwing; the branches below handle vertical and horizontal edges
            // separately.
            var k1 = v1.Y / v1.X;
            var k2 = v2.Y / v2.X;
            // The fillet centre is where the two offset lines meet. Example: vertex (0,0), next
            // (10,0), previous (0,10), radius 2, with offsets (0,2) and (2,0). Here v1.Y is zero
            // and k2 is infinite, so X = 2/∞ + 2 = 2 and Y = 2, giving the centre (2,2).
            if (v1.X.IsZero(1e-06))
            {
                result.X = pt1.X;
                result.Y = (float)(k2 * (pt1.X - pt2.X) + pt2.Y);
            }
            else if (v1.Y.IsZero(1e-06))
            {
                result.X = (float)((pt1.Y - pt2.Y) / k2 + pt2.X);
                result.Y = pt1.Y;
            }
            else if (v2.X.IsZero(1e-06))
            {
                result.X = pt2.X;
                result.Y = (float)(k1 * (pt2.X - pt1.X) + pt1.Y);
            }
            else if (v2.Y.IsZero(1e-06))
            {
                result.X = (float)((pt2.Y - pt1.Y) / k1 + pt1.X);
                result.Y = pt2.Y;
            }
            else
            {
                // The general case solves pt1.Y + k1(x − pt1.X) = pt2.Y + k2(x − pt2.X) for x and
                // puts that x back into the first line to get y.
                result.X = (float)((pt2.Y - pt1.Y + k1 * pt1.X - k2 * pt2.X) / (k1 - k2));
                result.Y = (float)(pt1.Y + k1 * (result.X - pt1.X));
            }
            // Stepping back from the centre by each offset gives the tangent points on the
            // original edges; in the example, pt1 = (2,0) lies toward the next vertex and pt2 =
            // (0,2) toward the previous one.
            off1.Negate();
            off2.Negate();
            pt1 = new aisPoint((float)(result.X + off1.X), (float)(result.Y + off1.Y));
            pt2 = new aisPoint((float)(result.X + off2.X), (float)(result.Y + off2.Y));
            angle = (float)aisVector2D.AngleBetween(off2, off1);    //Угол круга в рад.
            // The number of arc points is the arc angle divided by 7.5, rounded to the nearest
            // integer by Convert.ToInt32, and da is the step between them; when n is 0 or 1, the
            // loop inserts no intermediate points.
            var n = Convert.ToInt32(Math.Abs(angle) / 7.5); //Кол-во точек
            var da = angle / n;
            this.Remove(this[I]);
            // pt1 is skipped when it compares equal to the next vertex, so a radius that reaches
            // that neighbour adds no duplicate point.
            if (plus != pt1) this.Insert(I, new aisVector2D(pt1.X, pt1.Y));
            for (int i = n - 1; i >= 1; i--)
            {
                // Each arc point is the offset from the centre to pt2, turned by da·i and moved
                // back by the centre. All points are inserted at the same index from i = n−1 down
                // to 1, so the final order is pt2, arc points 1…n−1, pt1, then the next vertex.
                var pt = new aisVector2D(pt2.X - result.X, pt2.Y - result.Y);
                pt.Rotate(da * i);
                this.Insert(I, new  aisVector2D(pt.X + result.X, pt.Y + result.Y));
            }

            // pt2 goes in last at index I, so it ends up first, right after the previous vertex;
            // it is skipped when equal to that vertex.
            if (minus != pt2) this.Insert(I, new aisVector2D(pt2.X, pt2.Y));
        }

        /// <summary>
        /// Площадь фигуры
        /// </summary>
        public double A
        {
            get
            {
                // Shoelace formula: half the sum of xi·yj − xj·yi over all edges, with j wrapping
                // to 0. The unit square (0,0),(1,0),(1,1),(0,1) gives 0+1+1+0 = 2, so A = 1, while
                // clockwise order gives −1. A closing duplicate point adds a zero term.
                double result = 0;
                for (int i = 0; i <= this.Count - 1; i++)
                {
                    int j = i + 1;
                    if (i == this.Count - 1) j = 0;
                    result = result + this[i].X * this[j].Y - this[j].X * this[i].Y;
                }
                return 0.5 * result;
            }
        }

        /// <summary>
        /// Статистический момент площади относительно оси x
        /// </summary>
        public double Sx
        {
            get
            {
                // Each edge adds (yi + yj) times the same cross product used in A, and the sum is
                // divided by 6. For the unit square the terms are 0, 1, 2 and 0, so Sx = 0.5; like
                // A, its sign follows the winding.
                double result = 0;
                for (int i = 0; i <= this.Count - 1; i++)
                {
                    int j = i + 1;
                    if (i == this.Count - 1) j = 0;
                    result = result + (this[i].Y + this[j].Y) * (this[i].X * this[j].Y - this[j].X * this[i].Y);
                }
                return result / 6;
            }
        }

        /// <summary>
        /// Статистический момент площади относительно оси у
        /// </summary>
        public double Sy
        {
            get
            {
                // Same sum with x in place of y; the unit square gives Sy = 0.5.
                double result = 0;
                for (int i = 0; i <= this.Count - 1; i++)
                {
                    int j = i + 1;
                    if (i == this.Count - 1) j = 0;
                    result = result + (this[i].X + this[j].X) * (this[i].X * this[j].Y - this[j].X * this[i].Y);
                }
                return result / 6;
            }
        }

        public double SxUpper
        {
            get
            {
                // Uses the region's own centroid height as the cutting line.
                return this.GetSxUpper(this.Cy);
            }
        }

        public double GetSxUpper(double y)
        {
            //Получаем верхнюю часть региона

            aisRegion UpperPart = new aisRegion();
            // This long horizontal segment at height y cuts the edges; an edge crossing y outside
            // x = ±10000 gets no cut point.
            var startNaklonpoint = new aisVector2D(-10000, y);
            var endNaklonpoint = new aisVector2D(10000, y);
            for (int i = 0; i <= this.Count - 1; i++)
            {
                // Vertices on or above y are kept in their original order.
                if (this[i].Y >= y) UpperPart.Add(new aisVector2D(this[i].X, this[i].Y));

                int j = i == this.Count-1 ? 0 : i+1;
                // Only strict crossings add a cut point, because an endpoint lying exactly on y
                // was already kept above, and it must not be added twice.
                if ((this[i].Y < y && this[j].Y > y) || (this[i].Y > y && this[j].Y < y))
                {
                    var intersection = aisVector2D.SegmentIntersectionPoint(this[i], this[j], startNaklonpoint, endNaklonpoint);

                    if (intersection != null)
                    {
                        // The cut point is placed exactly at y, which drops any rounding in the
                        // intersection's Y.
                        UpperPart.Add(new aisVector2D(intersection.X, y));
                    }
                }

            }

            // The piece is shifted down by the whole region's centroid height, so Sx is taken
            // about that centroidal axis instead of the global x axis.
            UpperPart.Translate(0, -this.Cy);
            return UpperPart.Sx;
        }

        public double GetSxLower(double y)
        {
            // The constructor copies the points, so mirroring leaves this region unchanged; it
            // also reorders the copy to counterclockwise if needed.
            aisRegion LowerPart = new aisRegion(this.ConvertAll(p => (aisPoint)p));
            // Mirroring about y = 0 turns the part below y into the part above −y, so GetSxUpper
            // can be reused.
            LowerPart.MirrorX(0);
            return LowerPart.GetSxUpper(-y);
        }

        /// <summary>
        /// Координата x центра масс
        /// </summary>
        public double Cx
        { 
            get 
            {
                // Cx = Sy / A, which is 0.5 for the unit square; a near-zero area returns 0
                // instead of dividing by zero.
                return this.A.IsZero(1e-06) ? 0 : this.Sy / this.A;
            }
        }

        /// <summary>
        /// Координата y центра масс
        /// </summary>
        public double Cy
        { 
            get 
            {
                // Cy = Sx / A, for example 0.5 / 1 = 0.5 for the unit square, with the same
                // zero-area guard.
                return this.A.IsZero(1e-06) ? 0 : this.Sx / this.A;
            }
        }

        /// <summary>
        /// Момент инерции относительно оси x
        /// </summary>
        public double Ix0
        {
            get
            {
                // Each edge adds (yi² + yi·yj + yj²) times the cross product, and the sum is
                // divided by 12. For the unit square the terms are 1 and 3, so Ix0 = 4/12 = 1/3.
                double result = 0;
                for (int i = 0; i <= this.Count - 1; i++)
                {
                    int j = i + 1;
                    if (i == this.Count - 1) j = 0;
                    result = result + (Math.Pow(this[i].Y, 2) + this[i].Y * this[j].Y + Math.Pow(this[j].Y, 2)) * (this[i].X * this[j].Y - this[j].X * this[i].Y);
                }
                return result / 12;
            }
        }

        /// <summary>
        /// Момент инерции относительно оси y
        /// </summary>
        public double Iy0
        {
            get
            {
                // Same sum with x in place of y; the unit square gives Iy0 = 1/3.
                double result = 0;
                for (int i = 0; i <= this.Count - 1; i++)
                {
                    int j = i + 1;
                    if (i == this.Count - 1) j = 0;
                    result = result + (Math.Pow(this[i].X, 2) + this[i].X * this[j].X + Math.Pow(this[j].X, 2)) * (this[i].X * this[j].Y - this[j].X * this[i].Y);
                }
                return result / 12;
            }
        }
        
        /// <summary>
        /// Центробежный момент инерции
        /// </summary>
        public double Ixy0
        {
            get
            {
                // Product of inertia about the global axes, with the sum divided by 24; the unit
                // square gives terms 3 and 3, so Ixy0 = 6/24 = 0.25.
                double result = 0;
                for (int i = 0; i <= this.Count - 1; i++)
                {
                    int j = i + 1;
                    if (i == this.Count - 1) j = 0;
                    result = result + (this[i].X * this[j].Y + 2 * this[i].X * this[i].Y + 2 * this[j].X * this[j].Y + this[j].X * this[i].Y) * (this[i].X * this[j].Y - this[j].X * this[i].Y);
                }
                return result / 24;
            }
        }
        
        /// <summary>
        /// Момент инерции относительно оси x при повороте осей на угол a
        /// </summary>
        public double Ix
        {
            get
            {
                // The parallel-axis shift moves the reference to the centroid: 1/3 − 0.5²·1 = 1/12
                // for the unit square.
                return this.Ix0 - Math.Pow(this.Cy, 2) * this.A;
            }
        }
        
        /// <summary>
        /// Момент инерции относительно оси y при повороте осей на угол a
        /// </summary>
        public double Iy
        {
            get
            {
                // Same shift using Cx, which also gives 1/12 for the unit square.
                return this.Iy0 - Math.Pow(this.Cx, 2) * this.A;
            }
        }

        /// <summary>
        /// Центробежный момент инерции при повороте осей на угол a
        /// </summary>
        public double Ixy
        {
            get
            {
                // The unit square gives 0.25 − 0.5·0.5·1 = 0, as expected for a section symmetric
                // about both centroidal axes.
                return this.Ixy0 - this.Cx * this.Cy * this.A;
            }
        }
        
        /// <summary>
        /// Максимальный момент инерции при повороте осей на угол a
        /// </summary>
        public double Iv
        {
            get
            {
                // Iv is the mean of Ix and Iy plus √(((Ix−Iy)/2)² + Ixy²). With Ix = 4, Iy = 2 and
                // Ixy = 1, this gives 3 + √2 ≈ 4.414.
                return ((this.Ix + this.Iy) / 2) + Math.Sqrt(Math.Pow(((this.Ix - this.Iy) / 2), 2) + Math.Pow(this.Ixy, 2));
            }
        }
        
        /// <summary>
        /// Минимальный момент инерции при повороте осей на угол a
        /// </summary>
        public double Iu
        {
            get
            {
                // Iu subtracts the same root, so Iv + Iu always equals Ix + Iy; the example above
                // gives Iu ≈ 1.586.
                return ((this.Ix + this.Iy) / 2) - Math.Sqrt(Math.Pow(((this.Ix - this.Iy) / 2), 2) + Math.Pow(this.Ixy, 2));
            }
        }
        
        /// <summary>
        /// Угол поворота осей координат, относительно главных моментов инерции
        /// </summary>
        public double Alfa_v
        {
            get
            {
                // Atan2 returns an angle between −π and π.
                return Math.Atan2(this.Ixy, this.Iv - this.Iy);
            }
        }

        /// <summary>
        /// Радиус инерции относительно оси x
        /// </summary>
        public double ix
        {
            get
            {
                // Radius of gyration, √(Ix/A): about 0.289 for the unit square, and 0 when the
                // area is near zero.
                return this.A.IsZero(1e-06) ? 0 : Math.Sqrt(this.Ix / this.A);
            }
        }

        /// <summary>
        /// Радиус инерции относительно оси y
        /// </summary>
        public double iy
        {
            get
            {
                return this.A.IsZero(1e-06) ? 0 : Math.Sqrt(this.Iy / this.A);
            }
        }

        /// <summary>
        /// Угол между осью x и направлением максимального главного момента инерции
        /// </summary>
        public double alfa_v
        {
            get
            {
                // Same as Alfa_v but with Ixy negated, so the two angles have opposite signs for
                // the same section.
                return Math.Atan2(-Ixy, this.Iv - this.Iy);
            }
        }

        /// <summary>
        /// Максимальное значение координаты x
        /// </summary>
        public double Xmax
        {
            // Enumerable.Max and Min throw InvalidOperationException on an empty region, and so do
            // the three properties below.
            get { return this.Max(pt => pt.X); }
        }

        /// <summary>
        /// Минимальное значение координаты x
        /// </summary>
        public double Xmin
        {
            get { return this.Min(pt => pt.X); }
        }

        /// <summary>
        /// Максимальное значение координаты y
        /// </summary>
        public double Ymax
        {
            get { return this.Max(pt => pt.Y); }
        }

        /// <summary>
        /// Минимальное значение координаты y
        /// </summary>
        public double Ymin
        {
            get { return this.Min(pt => pt.Y); }
        }

        /// <summary>
        /// Ограничить область. Получить левый верхний и правый нижний углы контура
        /// </summary>
        /// <param name="LeftTop">Левый верхний угол</param>
        /// <param name="RightBottom">Правый нижний угол</param>
        public void Bounds(out aisVector2D LeftTop, out aisVector2D RightBottom)
        {
            // LeftTop gets the smallest x and y, and RightBottom gets the largest.
            LeftTop = new aisVector2D(this.Xmin, this.Ymin);
            RightBottom = new aisVector2D(this.Xmax, this.Ymax);
        }

        /// <summary>
        /// Признак попадания точки в данный регион
        /// </summary>
        /// <param name="mPoint">Координата точки</param>
        /// <returns>True: Точка в регионе. False: Точка вне региона</returns>
        /// <remarks>https://en.wikipedia.org/wiki/Point_in_polygon</remarks>
        public Boolean IsPointInside(aisVector2D mPoint)
        {
            bool result = false;
            int j, I;
            int nvert = this.Count;
            for (I = 0, j = nvert - 1; I < nvert; j = I++)
            {
                // An edge counts when it straddles the horizontal line through the point and
                // crosses that line to the right of the point. The straddle test ensures the two Y
                // values differ, so the division is never by zero. Each crossing toggles result,
                // so an odd count means inside.
                if (((this[I].Y > mPoint.Y) != (this[j].Y > mPoint.Y)) && (mPoint.X < (this[j].X - this[I].X) * (mPoint.Y - this[I].Y) / (this[j].Y - this[I].Y) + this[I].X))
                    result = !result;
            }
            return result;
        }
    }
}
