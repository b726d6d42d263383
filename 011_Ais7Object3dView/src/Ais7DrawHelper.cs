using System;

using System.Drawing;

using TallaRel;

namespace Ais7Object3dView
{
    /// <summary>
    ///   Вспомогательный класс вычисления координат для рисования
    /// </summary>
    public static class ais7DrawHelper
    {
        /// <summary>
        ///  угол между осью абцисс и осью ординат
        /// </summary>
        public static double Alfa { get; set; } = Math.PI / 4;

        /// <summary>
        ///  включен ли псевдо3D режим
        /// </summary>
        public static bool IsPseudo3D { get; set; } = false;

        /// <summary>
        ///  положение центра рисования
        /// </summary>
        public static aisVector2D Location { get; set; } = new aisVector2D(0, 0);

        /// <summary>
        ///  настройки вывода
        /// </summary>
        public static ais7PlaneViewSettings Settings { get; set; }

        /// <summary>
        /// преобразование реальных координат объекта в координаты 2D плоскоси окна
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        private static double GetX2Df(double x, double y, double z)
        {
            double cx2D = IsPseudo3D ? x + y * Math.Cos(Alfa) : x;
            return Location.X + Settings.k * cx2D;
        }

        /// <summary>
        /// преобразование реальных координат объекта в координаты 2D плоскоси окна
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        private static double GetY2Df(double x, double y, double z)
        {
            double cy2D = IsPseudo3D ? z + y * Math.Sin(Alfa) : y;
            return Location.Y - Settings.k * cy2D;
        }

        /// <summary>
        /// преобразование реальных координат объекта в координаты 2D плоскоси окна
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public static int GetX2D(double x, double y, double z)
        {
            return Convert.ToInt32(GetX2Df(x, y, z));
        }


        /// <summary>
        /// преобразование реальных координат объекта в координаты 2D плоскоси окна
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public static int GetY2D(double x, double y, double z)
        {
            return Convert.ToInt32(GetY2Df(x, y, z));
        }

        /// <summary>
        /// преобразование реальных координат объекта в координаты 2D плоскоси окна
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public static System.Drawing.Point GetPt(int x, int y, int z)
        {
            return GetPt((double)x, (double)y, (double)z);
        }

        /// <summary>
        /// преобразование реальных координат объекта в координаты 2D плоскоси окна
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public static System.Drawing.Point GetPt(double x, double y, double z)
        {
            return new System.Drawing.Point(GetX2D(x, y, z), GetY2D(x, y, z));
        }

        /// <summary>
        /// устанавливает точку начала координат и контекст рисования ais7PlaneViewSettings
        /// </summary>
        /// <param name="location"></param>
        /// <param name="settings"></param>
        public static void SetDraw2DSettings(aisVector2D location, ais7PlaneViewSettings settings)
        {
            Location = location;
            Settings = settings;
        }
    }
}
