/*
 * Models a rolled angle. The constructor parses a space-separated catalogue line, GetLocalRegion
 * draws the L outline with rounded tips and root, and It sums the torsion constants of the two
 * legs. Reversed swaps which leg lies along each axis, and it affects only the outline.
 */
using System;
using TallaRel;

namespace TorvoTra.PsModels.SteelSection
{
    [Serializable]
    public class ais7Corner : ais7Rolled
    {
        /// <summary>
		/// Радиус инерции наименьший, Гид. 0,0001 (сортамент РФ)
		/// </summary>
		public double _r_min { get; set; }

		/// <summary>
		/// Uglie было перевернуто или нет. Нужно для оптимизации и отрисовке 3D
		/// </summary>
		public bool Reversed { get; set; }

		/// <summary>
		/// Sets only the leg sizes, the thickness and the orientation; area, inertia and radii stay
		/// at 0.
		/// </summary>
		private ais7Corner(double _h, double _b, double _d, bool _reversed = false)
        {
			h = _h;
			b = _b;
			d = _d;
			Reversed = _reversed;
		}

        public ais7Corner(string assortment, string dataValues)
        {
            Assortment = assortment;
            string[] temp = dataValues.Split(' ');
            h = Convert.ToDouble(temp[0]) * 0.1; //ShelfDimension1
            b = Convert.ToDouble(temp[1]) * 0.1; //ShelfDimension2
            d = Convert.ToDouble(temp[2]) * 0.1; //ShelfThickness
            _A = Convert.ToDouble(temp[3]); //AreaOfSection
            _Ix = Convert.ToDouble(temp[4]); //PolarMomentOfInertia
            _Iy = Convert.ToDouble(temp[5]); //Is.Iy
            _r_min = Convert.ToDouble(temp[6]); //LessRadiusOfGyration
            _Xo = Convert.ToDouble(temp[7]); // Xo
            _Yo = Convert.ToDouble(temp[8]); // Yo
            R = Convert.ToDouble(temp[9]) * 0.1; //R1
            // The tip radius is not in the catalogue line; it is taken as half the root radius, so
            // R 1.2 gives r 0.6.
            r = R / 2;
        }

        public override aisRegion GetLocalRegion()
        {
			double searchH = h;
			double searchB = b;
			if (Reversed)
			{
				searchH = b;
				searchB = h;
			}
			var region = new aisRegion();
			region.Add(new aisVector2D(0.0, 0.0));
			region.Add(new aisVector2D(searchB, 0.0));
			region.Add(new aisVector2D(searchB, d));
			region.Add(new aisVector2D(d, d));
			region.Add(new aisVector2D(d, searchH)); //Точки задавать в порядке, чтобы получалась ломанная линия
			region.Add(new aisVector2D(0.0, searchH));
			// Vertices 4 and 2 are the leg tips and vertex 3 is the inner root. Rounding runs from
			// the highest index down, so added points cannot shift the vertices still to be
			// rounded.
			region.Conjugation(4, r);
			region.Conjugation(3, R);
			region.Conjugation(2, r);
			return region;
		}


		public override double It
		{
			get
			{
				double It1 = aisMathUtils.GetRectangleIkr(h, d);
				double It2 = aisMathUtils.GetRectangleIkr(b, d);
				return It1 + It2;
			}
		}
	}
}
