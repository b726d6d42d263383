/*
 * Approximates the double integral of a function over a rectangle with a tensor-product rule,
 * applying one 1D rule from the quadrature table along X and along Y.
 */
using System;
using System.Collections.Generic;

namespace TallaRel
{
    public enum aisIntegrals { Gauss2, Gauss3, Gauss4, Gauss5, Simpson }

    public class aisIntegrate
    {
        /// <summary>
        /// Each entry is a node on [-1, 1] and its weight, and every rule's weights add up to 2,
        /// the length of that interval. A Gauss rule with n nodes is exact for polynomials up to
        /// degree 2n-1 in each variable; Simpson is exact for cubics.
        /// </summary>
        public static Dictionary<aisIntegrals, List<double[]>> quadrature = new Dictionary<aisIntegrals, List<double[]>>()
            {
                {aisIntegrals.Gauss2,new List<double[]>(){new double[]{-0.577350269,1},new double[]{0.577350269,1}} },
                 {aisIntegrals.Gauss3,new List<double[]>(){new double[]{-7.745966692e-1,5.555555555e-1},new double[]{0,8.888888889e-1},new double[]{7.745966692e-1,5.555555555e-1}} },
                                  {aisIntegrals.Gauss4,new List<double[]>(){new double[]{-0.8611363115940526, 3.4785484513745385e-1},
                                                                            new double[]{ -3.3998104358485626e-1, 6.521451548625461e-1 },
                                                                            new double[]{  3.3998104358485626e-1, 6.521451548625461e-1 },
                                                                            new double[]{  8.611363115940526e-1, 3.4785484513745385e-1 }} },
                 {aisIntegrals.Gauss5,new List<double[]>(){new double[]{-9.06179845938664e-1, 2.3692688505618908e-1},
                                                                            new double[]{ -5.384693101056831e-1, 4.7862867049936647e-1 },
                                                                            new double[]{  0, 5.688888888888889e-1 },
                                                                            new double[]{  5.384693101056831e-1, 4.7862867049936647e-1 },
                                                                            new double[]{ 9.06179845938664e-1, 2.3692688505618908e-1 }} },
                 {aisIntegrals.Simpson,new List<double[]>(){new double[]{-1,1.0/3},new double[]{0,4.0/3},new double[]{1,1.0/3}} }
            };

        public static double Integrate(aisRect rect, aisIntegrals method, Func<aisVector2D, double> func)
        {
            // Every aisIntegrals value has an entry, so the lookup finds a rule for any enum
            // member.
            List<double[]> integ = quadrature[method];
            double res = 0;
            double midX = (rect.leftBottom.X + rect.rightTop.X) / 2, midY = (rect.leftBottom.Y + rect.rightTop.Y) / 2;
            for (int i = 0; i < integ.Count; i++)
            {
                // Nodes map from [-1, 1] onto the rectangle around its midpoint, which is taken
                // from the leftBottom and rightTop corners.
                double x = midX + integ[i][0] * rect.SizeX / 2;
                for (int j = 0; j < integ.Count; j++)
                {
                    double y = midY + integ[j][0] * rect.SizeY / 2;
                    // Each grid point is weighted by the product of its X and Y weights, so an
                    // n-node rule calls func n² times.
                    res += integ[i][1] * integ[j][1] * func(new aisVector2D(x, y));
                }
            }
            // Scales by the Jacobian of the mapping. Example: func = 1 on a 2 by 3 rectangle with
            // Gauss2 sums four unit weights to 4, and 4 × 1 × 1.5 gives the area 6.
            res *= (rect.SizeX / 2) * (rect.SizeY / 2);
            return res;
        }

    }
}
