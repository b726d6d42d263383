using System;
using System.Drawing;

namespace AisClientModuleIssoView {
  /// <summary>
  /// Линия - отрезок прямой
  /// </summary>
  public class Line {
    /// <summary>
    /// Первая точка, задающая отрезок
    /// </summary>
    public Point pt1 = Point.Empty;

    /// <summary>
    /// Вторая точка, задающая отрезок
    /// </summary>
    public Point pt2 = Point.Empty;


    /// <summary>
    /// Длина линии
    /// </summary>
    public double Length {
      get {
        return Math.Sqrt(Math.Pow(pt1.X - pt2.X, 2) + Math.Pow(pt1.Y - pt2.Y, 2));
      }
    }


    /// <summary>
    /// Конструктор по 2 точкам
    /// </summary>
    /// <param name="pt1">Первая точка</param>
    /// <param name="pt2">Вторая точка</param>
    public Line (Point pt1, Point pt2) {
      this.pt1 = pt1;
      this.pt2 = pt2;
    }


    /// <summary>
    /// Проверка, находится ли точка на прямой
    /// </summary>
    /// <param name="point">Точка</param>
    public bool IsOnLine (Point point) {
      for (int x = point.X - 2; x <= point.X + 2; ++x)
        for (int y = point.Y - 2; y <= point.Y + 2; ++y)
          if (isOnLineInt(new Point(x, y)))
            return true;
      return false;
    }

    /// <summary>
    /// Вспомогательный метод
    /// </summary>
    /// <param name="point">Точка</param>
    private bool isOnLineInt (Point point) {
      // Уравнение прямой: ax + by + c = 0
      double a0 = pt2.Y - pt1.Y;
      double b0 = pt1.X - pt2.X;
      double c0 = -a0 * pt1.X - b0 * pt1.Y;

      //Сначала проверим простое уравнение для точки, не требующее погрешности
      if (Math.Abs(a0 * point.X + b0 * point.Y + c0) < 0.001)
        return point.X >= Math.Min(pt1.X, pt2.X) && point.X <= Math.Max(pt1.X, pt2.X)
            && point.Y >= Math.Min(pt1.Y, pt2.Y) && point.Y <= Math.Max(pt1.Y, pt2.Y);

      //Затем будем работать с точкой на отрезке по координате x. Это задаётся параметром t
      double t = (double) (point.X - pt2.X) / (pt1.X - pt2.X);

      //Вторая координата этой точки - по y, тоже определяется этим параметром
      double ptY = (double) (point.Y - pt2.Y) / (pt1.Y - pt2.Y);

      return Math.Abs(t - ptY) < 0.1 && t >= 0 && t <= 1;
    }
  }
}
