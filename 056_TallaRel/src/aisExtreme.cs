/*
 * Describes a local extreme of a 2D profile at position X by the slope angles, in degrees, toward
 * its neighbouring profile points on each side. From these angles it derives whether the extreme
 * is a peak and whether one side's angle dwarfs the other's. Equality is by X within 0.0001.
 */
using TallaRel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TallaRel
{
    public class aisExtreme
    {
        public double X { get; set; }
        public double GradAtLeft { get; set; }
        public double GradAtRight { get; set; }
        /// <summary>
        /// A positive left angle with a negative right angle means Y rises into X and falls after
        /// it, a peak, giving 1; every other case gives -1.
        /// </summary>
        public int Sign { get { return GradAtLeft > 0 && GradAtRight < 0 ? 1 : -1; } }
        public int dX
        {
            get
            {
                // Returns 1 when the right angle exceeds seven times the left in magnitude, -1 for
                // the reverse, else 0. A zero left angle makes the first ratio infinite, so the
                // result is 1 unless both angles are zero, where NaN fails both tests.
                if (Math.Abs(GradAtRight / GradAtLeft) > 7) return 1;
                if (Math.Abs(GradAtLeft / GradAtRight) > 7) return -1;
                return 0;
            }
        }
        public class EqualityComparer : IEqualityComparer<aisExtreme>
        {
            public bool Equals(aisExtreme x, aisExtreme y)
            {
                return Math.Abs(x.X - y.X) < 0.0001;
            }

            public int GetHashCode(aisExtreme obj)
            {
                // A constant hash sends every instance to one bucket, so hash-based sets fall back
                // to the tolerance comparison in Equals.
                return 0;
            }
        }
        public aisExtreme(double x, aisPoints2D profile)
        {
            X = x;
            double Y = profile.GetOrdinat(X);
            // Each angle is atan(horizontal gap / dY) in degrees, measured from the vertical: a
            // neighbour one unit away and one unit lower gives 45 on the left and -45 on the
            // right. A rise under 0.0001 gives 90, and a missing neighbour gives 0. The neighbours
            // are the last point before X and the first after it in the profile's enumeration
            // order.
            aisVector2D leftPoint = profile.Where(i => i.X < X).LastOrDefault();
            aisVector2D rightPoint = profile.Where(i => i.X > X).FirstOrDefault();
            if (leftPoint != null)
            {
                double dY = Y - leftPoint.Y;
                GradAtLeft = Math.Abs(dY) > 0.0001 ? Math.Atan(Math.Abs(leftPoint.X - X) / dY) / Math.PI * 180 : 90;
            }
            else GradAtLeft = 0;
            if (rightPoint != null)
            {
                double dY = rightPoint.Y - Y;
                GradAtRight = Math.Abs(dY) > 0.0001 ? Math.Atan(Math.Abs(rightPoint.X - X) / dY) / Math.PI * 180 : 90;
            }
            else GradAtRight = 0;
        }
        public override bool Equals(object obj)
        {
            return obj is aisExtreme ? (Math.Abs((obj as aisExtreme).X - X) < 0.0001) : false;
        }
        public override int GetHashCode()
        {
            return 0;
        }
    }
    public static class ais7ExtremeStatic
    {
        public static bool Contains(this IEnumerable<aisExtreme> source, double x)
        {
            // Compares X exactly, unlike the tolerance used by Equals.
            return source.ToList().ConvertAll(i => i.X).Contains(x);
        }
    }

}
