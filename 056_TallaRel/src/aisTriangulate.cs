/*
 * Builds a Delaunay triangulation of 3D points on a worker thread, using only X and Y for the
 * geometry. The constructor stores the points and bounds and starts the thread immediately; Join
 * blocks until the thread ends and then returns the triangles. The worker assigns Result at its
 * start and fills it as it runs, so reading Result before Join can give a partial set. Each point
 * inside the bounds is inserted by removing the triangles whose circumcircle contains it and
 * connecting the edges of the resulting hole to the point.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TallaRel
{
    /// <summary>
    /// Класс предназначен для создания триангуляции Делоне
    /// </summary>
    public class aisTriangulate
    {
        aisPolygon<aisVector3D> pList;
        double x1, x2, y1, y2;
        System.Threading.Thread clcThread;
        public aisPolygon<ais7Triang3D> Result { get; private set; }
        /// <summary>
        /// Конструктор - инициализация триангуляции
        /// </summary>
        /// <param name="pList">Набор точек с которыми производится работа</param>
        /// <param name="x1">Окончания области триангуляции</param>
        /// <param name="x2">Окончания области триангуляции</param>
        /// <param name="y1">Окончания области триангуляции</param>
        /// <param name="y2">Окончания области триангуляции</param>
        public aisTriangulate(aisPolygon<aisVector3D> pList, double x1, double x2, double y1,  double y2)
        {
            this.pList = pList;
            this.x1 = x1;
            this.x2 = x2;
            this.y1 = y1;
            this.y2 = y2;
            // All fields are set before Start, because doTriang reads them on the new thread.
            clcThread = new System.Threading.Thread(doTriang);
            clcThread.Start();
        }
        
        /// <summary>
        /// Дождаться окончания расчета и получить результат
        /// </summary>
        /// <returns>Полигон, составленный из треугольников</returns>
        public aisPolygon<ais7Triang3D> Join()
        {
            // Join returns at once if the thread has already finished, so calling it repeatedly is
            // harmless.
            clcThread?.Join();
            return Result == null ? new aisPolygon<ais7Triang3D>() : Result;
        }

        private void doTriang()
        {
            //Ограничиваем набор точек умышленной области
            var list = new aisPolygon<aisVector3D>(pList.Where(i => i.X.Beetween(x1, x2) && i.Y.Beetween(y1, y2)));
            // c1 holds the filtered points plus the three enclosing-triangle vertices added below.
            var c1 = new aisPolygon<aisVector3D>();
            //Оприходываем данные
            c1.AddRange(list.ToArray());
            //Результирующий набор треугольников
            Result = new aisPolygon<ais7Triang3D>();
            // The enclosing triangle is centred on the bounds and sized from their larger side.
            // For bounds 0..10 in both x and y, maxSize = 10 and the centre is (5,5), giving
            // vertices (−15,−5), (5,25) and (25,−5), which contain the whole box with margin.
            double maxSize = Math.Max(x2 - x1, y2 - y1);
            var c2 = new aisVector2D((x1 + x2) / 2, (y1 + y2) / 2);
            var s1 = c1.Add(new aisVector3D(c2.X - 2 * maxSize, c2.Y - maxSize, 0));
            var s2 = c1.Add(new aisVector3D(c2.X, c2.Y + 2 * maxSize, 0));
            var s3 = c1.Add(new aisVector3D(c2.X + 2 * maxSize, c2.Y - maxSize, 0));
            // This first triangle contains every filtered point, so the first insertion always
            // finds a circumcircle that holds it.
            Result.Add(new ais7Triang3D(s1, s2, s3) { JustRealPoints = false});
            foreach (var pt in list)
            {
                //Для текущей точки нужно найти все треугольныйи содержащие её в своем описанном круге
                //Ищем в цикле
                var buffer = new aisPolygon<ais7Line3D>();
                // i advances only when a triangle is kept, because Remove shifts the next triangle
                // into slot i.
                for (int i = 0; i < Result.Count;)
                {
                    var tri = Result[i];
                    // The point is cast to 2D, so only X and Y decide the circumcircle test; the
                    // edges of every removed triangle are collected in buffer.
                    if (!tri.JustRealPoints && tri.IsInCircumcircle((aisVector2D)pt))
                    {
                        //Найден т-к содержащий текущую точку в описанном круге
                        buffer.Add(tri.line1, true);
                        buffer.Add(tri.line2, true);
                        buffer.Add(tri.line3, true);
                        Result.Remove(tri);
                    }
                    else i++;
                }
                //Если есть треугольники удаляем общие стороны
                try
                {
                    // An edge shared by two removed triangles appears twice with its endpoints
                    // swapped, and both copies are cleared, leaving only the outline of the hole.
                    for (int i = 0; i < buffer.Count - 1; i++)
                    {
                        // Edges with a null endpoint are skipped, both here and when the new
                        // triangles are built.
                        if (buffer[i].point1 == null || buffer[i].point2 == null) continue;
                        for (int j = i + 1; j < buffer.Count; j++)
                        {
                            if (buffer[j].point1 == null || buffer[j].point2 == null) continue;
                            if (buffer[i].point1.Equals(buffer[j].point2) && buffer[i].point2.Equals(buffer[j].point1))
                            {
                                buffer[i].Clear();
                                buffer[j].Clear();
                                // The search stops at the first match, since an edge borders at
                                // most two triangles.
                                break;
                            }
                        }
                    }
                } catch(Exception e)
                {
                    // The exception is written to the console and then rethrown on the worker
                    // thread.
                    Console.WriteLine(e);
                    throw e;
                }
                foreach (var item in buffer)
                {
                    if (item.point1 == null || item.point2 == null) continue;
                    // Each remaining outline edge, joined to the new point, forms a new triangle.
                    Result.Add(new ais7Triang3D(item.point1, item.point2, pt) { JustRealPoints = false});
                }
            }
            // Triangles that touch a vertex of the enclosing triangle are dropped from the result.
            for (int i = 0; i < Result.Count;)
            {
                var tri = Result[i];
                if (new[] { tri.line1, tri.line2, tri.line3 }.Any(l =>
                    (l.point1 != null && (l.point1.Equals(s1) || l.point1.Equals(s2) || l.point1.Equals(s3))) ||
                    (l.point2 != null && (l.point2.Equals(s1) || l.point2.Equals(s2) || l.point2.Equals(s3)))))
                    Result.Remove(tri);
                else i++;
            }
        } 
    }
}
