/*
 * Builds an I-section outline from the web height and thickness and from two flange widths and
 * thicknesses. y runs from 0 at the bottom of the second flange to hw at the top of the first.
 */
using TallaRel;

namespace TorvoTra.PsModels
{
	public static class aisSectionExtentions
	{
		public static aisShape GetIShape(double _hw, double _tw, double _bf1, double _tf1, double _bf2, double _tf2)
		{
			var hw = _hw;
			var tw = _tw;
			var bf1 = _bf1;
			var tf1 = _tf1;
			var bf2 = _bf2;
			var tf2 = _tf2;
			aisRegion l = new aisRegion();

			// Eight points trace the right half from (0,0) to (0,hw). The loop mirrors points 6
			// down to 1 to negative x, so the outline has 14 points and each point on the axis
			// appears once.
			l.Add(new aisVector2D(0, 0));
			l.Add(new aisVector2D(bf2 / 2, 0));
			l.Add(new aisVector2D(bf2 / 2, tf2));
			l.Add(new aisVector2D(tw / 2, tf2));
			l.Add(new aisVector2D(tw / 2, hw - tf1));
			l.Add(new aisVector2D(bf1 / 2, hw - tf1));
			l.Add(new aisVector2D(bf1 / 2, hw));
			l.Add(new aisVector2D(0, hw));

			for (int i = l.Count - 2; i > 0; i--)
				l.Add(new aisVector2D(-l[i].X, l[i].Y));

			return new aisShape(l);
		}
	}
}
