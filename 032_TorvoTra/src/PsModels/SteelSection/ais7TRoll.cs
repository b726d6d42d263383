/*
 * Models a T-beam that uses one thickness d for both web and flange, with the flange along y 0 and
 * the web rising to h. The half outline is mirrored onto negative x as in the I-beam.
 */
using System;
using TallaRel;

namespace TorvoTra.PsModels.SteelSection
{
    [Serializable]
    public class ais7TRoll : ais7Rolled
    {
        /// <summary>
        /// радиус сопряжения полки и стенки тавра
        /// </summary>
        public double ro { get; set; }

        public ais7TRoll(string assortment, string dataValues)
        {
            Assortment = assortment;
            string[] temp = dataValues.Split(' ');
            // Flange width comes before height in this catalogue line.
            b = Convert.ToDouble(temp[0]) * 0.1; //ShelfDimension1
            h = Convert.ToDouble(temp[1]) * 0.1; //ShelfDimension2
            d = Convert.ToDouble(temp[2]) * 0.1; //ShelfThickness
            R = Convert.ToDouble(temp[3]) * 0.1; //Радиус 
            r = Convert.ToDouble(temp[4]) * 0.1; //Радиус 
            ro = Convert.ToDouble(temp[5]) * 0.1; //Радиус сопряжения
            _A = Convert.ToDouble(temp[6]); //AreaOfSection
            _Ix = Convert.ToDouble(temp[7]); //PolarMomentOfInertia
            _Iy = Convert.ToDouble(temp[8]); //Is.Iy
            _Yo = Convert.ToDouble(temp[9]); //Yo
        }

        public override aisRegion GetLocalRegion()
        {
            var region = new aisRegion();
            double hh = (b - d) / 4;
            // The constructor does not read ShelfDeviation, so unless it is set it stays at 0, and
            // hz at the flange tip and hs at the web face both equal d.
            double hz = d - hh * ShelfDeviation;
            double hs = hz + (b - d) / 2 * ShelfDeviation;
            region.Add(new aisVector2D(0.0, 0.0));
            region.Add(new aisVector2D(b / 2, 0.0));
            region.Add(new aisVector2D(b / 2, hz));
            region.Add(new aisVector2D(d / 2, hs));
            region.Add(new aisVector2D(d / 2, h)); //Точки задавать в порядке, чтобы получалась ломанная линия
            region.Add(new aisVector2D(0.0, h));
            // The web tip 4 takes r, the web root 3 takes R, and the flange tip 2 takes ro.
            region.Conjugation(4, r);
            region.Conjugation(3, R);
            region.Conjugation(2, ro);

            for (int i = region.Count - 2; i > 0; i--)
                region.Add(new aisVector2D(-region[i].X, region[i].Y));
            return region;
        }

        public override double It
        {
            get
            {
                // Adds the value for an h by d web rectangle and the value for a b by d flange
                // rectangle.
                double It1 = aisMathUtils.GetRectangleIkr(h, d);
                double It2 = aisMathUtils.GetRectangleIkr(b, d);
                return It1 + It2;
            }
        }
    }
}
