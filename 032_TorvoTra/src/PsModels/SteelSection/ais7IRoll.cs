/*
 * Models an I-beam whose outline is built as the right half and mirrored onto negative x, with the
 * web centred on x 0. The constructor reads ten catalogue values in its own order, with the
 * thicknesses and radii before area and inertia.
 */
using System;
using TallaRel;

namespace TorvoTra.PsModels.SteelSection
{
    [Serializable]
    public class ais7IRoll : ais7Rolled
    {
        /// <summary>
        /// толщина полки двутавра
        /// </summary>
        public double t { get; set; }

        public ais7IRoll(string assortment, string dataValues)
        {
            Assortment = assortment;
            string[] temp = dataValues.Split(' ');
            h = Convert.ToDouble(temp[0]) * 0.1; //ShelfDimension1
            b = Convert.ToDouble(temp[1]) * 0.1; //ShelfDimension2
            d = Convert.ToDouble(temp[2]) * 0.1; //ShelfThickness
            t = Convert.ToDouble(temp[3]) * 0.1; //Толщина полки
            R = Convert.ToDouble(temp[4]) * 0.1; //Радиус 
            r = Convert.ToDouble(temp[5]) * 0.1; //Радиус 
            ShelfDeviation = Convert.ToDouble(temp[6]); //Отклонения полки
            _A = Convert.ToDouble(temp[7]); //AreaOfSection
            _Ix = Convert.ToDouble(temp[8]); //PolarMomentOfInertia
            _Iy = Convert.ToDouble(temp[9]); //Is.Iy
        }

        public override aisRegion GetLocalRegion()
        {
            var region = new aisRegion();
            // hh is half of one flange overhang, so t is the thickness at the middle of the
            // overhang. For example, b 10, d 0.5, t 0.8 and ShelfDeviation 0.12 give hh 2.375, hs
            // 0.515 at the tip and hz 1.085 at the web.
            double hh = (b - d) / 4;
            double hs = t - hh * ShelfDeviation;
            double hz = hs + (b - d) / 2 * ShelfDeviation;
            region.Add(new aisVector2D(0.0, 0.0));
            region.Add(new aisVector2D(b / 2, 0.0));
            region.Add(new aisVector2D(b / 2, hs));
            region.Add(new aisVector2D(d / 2, hz));
            region.Add(new aisVector2D(d / 2, h - hz)); //Точки задавать в порядке, чтобы получалась ломанная линия
            region.Add(new aisVector2D(b / 2, h - hs));
            region.Add(new aisVector2D(b / 2, h));
            region.Add(new aisVector2D(0.0, h));
            region.Conjugation(5, r);
            region.Conjugation(4, R);
            region.Conjugation(3, R);
            region.Conjugation(2, r);

            // Walks back from the next-to-last point to index 1 and appends each as (-x, y), so
            // the boundary continues down the left side. The points on x 0 at the top and bottom
            // are not duplicated.
            for (int i = region.Count - 2; i > 0; i--)
                region.Add(new aisVector2D(-region[i].X, region[i].Y));
                return region;
        }

        public override double It
        {
            get
            {
                // Sums the value for an h by d web rectangle and twice the value for one b by t
                // flange rectangle.
                double It1 = aisMathUtils.GetRectangleIkr(h, d);
                double It2 = aisMathUtils.GetRectangleIkr(b, t);
                return It1 + 2 * It2;
            }
        }
    }
}
