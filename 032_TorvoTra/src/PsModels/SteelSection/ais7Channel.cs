/*
 * Models a channel whose flanges may taper. The constructor reads eleven catalogue values, and
 * GetLocalRegion builds the closed outline from the web back at x 0 out to the flange tips at x b.
 * The delta and It properties both use the flange thickness t.
 */
using System;
using TallaRel;

namespace TorvoTra.PsModels.SteelSection
{
    /// <summary>
    /// Швеллер нормальный по ГОСТ 8240-97
    /// </summary>
    [Serializable]
    public class ais7Channel : ais7Rolled
    {
        /// <summary>
        /// толщина полки швелера
        /// </summary>
        public double t { get; set; }
        
        public ais7Channel(string assortment, string dataValues)
        {
            Assortment = assortment;
            string[] temp = dataValues.Split(' ');
            h = Convert.ToDouble(temp[0]) * 0.1; //ShelfDimension1
            b = Convert.ToDouble(temp[1]) * 0.1; //ShelfDimension2
            d = Convert.ToDouble(temp[2]) * 0.1; //ShelfThickness
            _A = Convert.ToDouble(temp[3]); //AreaOfSection
            _Ix = Convert.ToDouble(temp[4]); //PolarMomentOfInertia
            _Iy = Convert.ToDouble(temp[5]); //Is.Iy
            _Xo = Convert.ToDouble(temp[6]); //Xo
            t = Convert.ToDouble(temp[7]) * 0.1; //Толщина полки
            R = Convert.ToDouble(temp[8]) * 0.1; //Радиус 
            r = Convert.ToDouble(temp[9]) * 0.1; //Радиус 
            // A value of 0 gives parallel flanges; a positive value makes each flange thicker
            // toward the web.
            ShelfDeviation = Convert.ToDouble(temp[10]); //Отклонения полки
        }

        public override aisRegion GetLocalRegion()
        {
            var region = new aisRegion();
            // t is the thickness midway along the flange overhang; hs is the thickness at the tip
            // and hz the thickness at the web face. For example, b 8, d 0.5, t 0.9 and
            // ShelfDeviation 0.1 give hh 3.75, hs 0.525 and hz 1.275.
            double hh = (b - d) / 2;
            double hs = t - hh * ShelfDeviation;
            double hz = hs + (b - d) * ShelfDeviation;
            region.Add(new aisVector2D(0.0, 0.0));
            region.Add(new aisVector2D(b, 0.0));
            region.Add(new aisVector2D(b, hs));
            region.Add(new aisVector2D(d, hz));
            region.Add(new aisVector2D(d, h - hz)); //Точки задавать в порядке, чтобы получалась ломанная линия
            region.Add(new aisVector2D(b, h - hs));
            region.Add(new aisVector2D(b, h));
            region.Add(new aisVector2D(0.0, h));
            // The flange tips 5 and 2 get r, and the web roots 4 and 3 get R, rounded from the
            // highest index down.
            region.Conjugation(5, r);
            region.Conjugation(4, R);
            region.Conjugation(3, R);
            region.Conjugation(2, r);
            return region;
        }

        public override double delta
        {
            get
            {
                return t;
            }
        }

        public override double It
        {
            get
            {
                double It1 = aisMathUtils.GetRectangleIkr(h, d);
                // The web rectangle is added once and the flange rectangle twice, one for each
                // flange.
                double It2 = 2 * aisMathUtils.GetRectangleIkr(b, t);
                return It1 + It2;
            }
        }
    }
}
