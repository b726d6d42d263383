/*
 * Supplies coefficients for the critical-stress formulas, read through aisMathUtils interpolation
 * from small local arrays or from the static 2D tables at the end of the class. The two-argument
 * lookups and Get_z first clamp each input to the first and last node of its axis. The other
 * one-argument lookups pass the value through unchanged. Get_σ_cr turns an effective critical
 * stress into a design value by a per-steel-class curve and the factor m. A bolted rib joint makes
 * Get_χ_X4 and Get_χ9 return constants.
 */
using TallaRel;
using TorvoTra.PsModels;
using System;

namespace TorvoTra.CheckPoint
{
    public static class X_factor
    {
        // Формула (5.13)
        public static double Get_ω1(double ξ_value)
        {
            // At every node ω1 equals 1 + 0.1·ξ, so ξ = 3.0 gives 1.3 and ξ = 4.0 gives 1.4.
            double[] ξ5_v = new double[] { 0.0, 0.5, 1.0, 1.5, 2.0, 3.0, 4.0};
            double[] ω1_v = new double[] { 1.0, 1.05, 1.1, 1.15, 1.2, 1.3, 1.4};
            return aisMathUtils.InterpolAr(ξ5_v, ω1_v, ξ_value);
        }

        // Формула (5.11)
        public static double Get_σ_cr(ais7SteelClass steelClass, double σ_cr_ef_value, double E_value, double m_Value)
        {
            // The 90 % default is kept for low stresses within each listed class and for any steel
            // class not named in the switch.
            double σ_margin = 0.9 * σ_cr_ef_value;

            switch (steelClass)
            {
                case ais7SteelClass.C235:
                    // Within each class the two ifs run in order, so above the upper threshold the
                    // linear curve overwrites the quadratic. Expanded, the quadratic is
                    // -170.7·σ²/E + 0.6375·σ + 0.0004048·E. Example for C235: σ_cr_ef = 150 stays
                    // at 135. σ_cr_ef = 400 with E = 206000 gives 0.03114·400 + 0.0009419·206000 ≈
                    // 12.46 + 194.03 = 206.49.
                    if (σ_cr_ef_value >= 196.0)
                        σ_margin = (-170.7 * Math.Pow(σ_cr_ef_value / E_value, 2.0) + 0.6375 * (σ_cr_ef_value / E_value) + 0.0004048) * E_value;
                    if (σ_cr_ef_value > 385)
                        σ_margin = (0.03114 * (σ_cr_ef_value / E_value) + 0.0009419) * E_value;
                    break;

                case ais7SteelClass.C235_345:
                    // Same two-stage scheme, with thresholds 207 and 524.
                    if (σ_cr_ef_value >= 207.0)
                        σ_margin = (-201.2 * Math.Pow(σ_cr_ef_value / E_value, 2.0) + 1.024 * (σ_cr_ef_value / E_value) + 7.95E-05) * E_value;
                    if (σ_cr_ef_value > 524)
                        σ_margin = (0.03572 * (σ_cr_ef_value / E_value) + 0.00129) * E_value;
                    break;

                case ais7SteelClass.C390:
                    // Thresholds are 229 and 591, and this class's quadratic has a negative
                    // constant term.
                    if (σ_cr_ef_value >= 229.0)
                        σ_margin = (-215.8 * Math.Pow(σ_cr_ef_value / E_value, 2.0) + 1.238 * (σ_cr_ef_value / E_value) - 0.0001091) * E_value;
                    if (σ_cr_ef_value > 591.0)
                        σ_margin = (0.03677 * (σ_cr_ef_value / E_value) + 0.001561) * E_value;
                        break;
            }
            // m scales every branch, including the 0.9 default.
            return σ_margin * m_Value;
        }

        // Формула (5.40)
        public static double Get_χ_X4(double γ_value, RibJoinType ribJoin)
        {
            // A bolted joint skips the table and ignores γ entirely.
            if (ribJoin == RibJoinType.Bolt)
                return 1.4;

            // The last node, 10.01, sits just after 10.0, so the factor steps from 1.63 to 1.65
            // over 0.01 in γ.
            double[] γ4_v = new double[] { 0.25, 0.5, 1.0, 2.0, 4.0, 10.0, 10.01 };
            double[] X4_v = new double[] { 1.21, 1.33, 1.46, 1.55, 1.60, 1.63, 1.65 };
            return aisMathUtils.InterpolAr(γ4_v, X4_v, γ_value);
        }

        // Формула 5.12
        public static double Get_ε(double μ_value, double ξ_value)
        {
            double μ5 = μ_value;
            double ξ5 = ξ_value;
            // Bounds of 0.4–2.0 for μ and 0–4 for ξ match the ends of μ5_array and ξ5_array. This
            // keeps the lookup inputs on the table's axes.
            if (μ_value < 0.4)
                μ5 = 0.4;

            if (μ_value > 2.0)
                μ5 = 2.0;

            if (ξ_value < 0.0)
                ξ5 = 0.0;

            if (ξ_value > 4.0)
                ξ5 = 4.0;
            // ξ is passed first because ε5_values has one row per ξ5 node (8) and one column per
            // μ5 node (10).
            return aisMathUtils.InterpolAr2D(ξ5_array, μ5_array, ε5_values, ξ5, μ5);
        }

        // Формула 5.15
        public static double Get_ζ(double ρ_value, double μ_value)
        {
            double μ6 = μ_value;
            double ρ6 = ρ_value;

            // μ is clamped to 0.5–2.0 and ρ to 0.1–0.35, the ends of μ6_array and ρ6_array.
            // ζ6_values has 10 rows by μ and 12 columns by ρ, matching the argument order below.
            if (μ_value < 0.5)
                μ6 = 0.5;

            if (μ_value > 2.0)
                μ6 = 2.0;

            if (ρ_value < 0.1)
                ρ6 = 0.1;

            if (ρ_value > 0.35)
                ρ6 = 0.35;

            return aisMathUtils.InterpolAr2D(μ6_array, ρ6_array, ζ6_values, μ6, ρ6);
        }

        // Формула 5.16
        public static double Get_χ7(double μ_value, double γ_value)
        {
            double μ7 = μ_value;
            double γ7 = γ_value;

            // χ7_values has 5 rows by γ7 and 6 columns by μ7, so γ goes first in the lookup. The
            // clamps to 0.4–2.0 for μ and 0.25–10.0 for γ match those axes.
            if (μ_value < 0.4)
                μ7 = 0.4;

            if (μ_value > 2.0)
                μ7 = 2.0;

            if (γ_value < 0.25)
                γ7 = 0.25;

            if (γ_value > 10.0)
                γ7 = 10.0;

            return aisMathUtils.InterpolAr2D(γ7_array, μ7_array, χ7_values, γ7, μ7);
        }

        // Формула 5.14
        public static double Get_z(double μ_value)
        {
            // Here the parameter itself is overwritten, and 0.4 and 2.5 are the first and last μ
            // nodes below. Example: μ = 3.0 is treated as 2.5 and returns 15.28.
            if (μ_value < 0.4)
                μ_value = 0.4;

            if (μ_value > 2.5)
                μ_value = 2.5;

            double[] μ6_v = new double[] { 0.4, 0.5, 0.6, 0.7, 0.8, 1.0, 1.2, 1.4, 1.6, 1.8, 2.05, 2.5 };
            double[] z6_v = new double[] { 4.88, 5.12, 5.37, 5.59, 5.8, 6.26, 6.87, 7.69, 8.69, 9.86, 11.21, 15.28 };
            return aisMathUtils.InterpolAr(μ6_v, z6_v, μ_value);
        }


        // Формула (5.41)
        
        public static double Get_χ9(double μ_value, double γ_value, RibJoinType ribJoin)
        {
            // A bolted joint returns 1 regardless of μ and γ.
            if (ribJoin == RibJoinType.Bolt)
                return 1;

            double μ9 = μ_value;
            double γ9 = γ_value;

            // Clamps to the χ9 axes, 0.5–2.5 for μ and 0.25–10.5 for γ. χ9_values has 7 rows by γ
            // and 5 columns by μ.
            if (μ_value < 0.5)
                μ9 = 0.5;

            if (μ_value > 2.5)
                μ9 = 2.5;

            if (γ_value < 0.25)
                γ9 = 0.25;

            if (γ_value > 10.5)
                γ9 = 10.5;

            return aisMathUtils.InterpolAr2D(γ9_array, μ9_array, χ9_values, γ9, μ9);
        }

        // Формула (5.42)
        public static double Get_χ10(double γ_value)
        {
            // γ is passed without clamping, unlike the two-argument lookups.
            double[] γ10_v = new double[] { 0.5, 1.0, 2.0, 5.0, 10.0 };
            double[] χ10_v = new double[] { 1.16, 1.22, 1.27, 1.31, 1.35 };
            return aisMathUtils.InterpolAr(γ10_v, χ10_v, γ_value);
        }

        // Формула 5.17
        public static double Get_χ12(double μ_value, double γ_value)
        {
            double μ12 = μ_value;
            double γ12 = γ_value;

            // γ12_array holds only the nodes 2 and 4, so γ is clamped to that narrow range. μ is
            // clamped to 0.5–3.0.
            if (μ_value < 0.5)
                μ12 = 0.5;

            if (μ_value > 3.0)
                μ12 = 3.0;

            if (γ_value < 2.0)
                γ12 = 2.0;

            if (γ_value > 4.0)
                γ12 = 4.0;

            return aisMathUtils.InterpolAr2D(γ12_array, μ12_array, χ12_values, γ12, μ12);
        }

        // Формула (5.20)
        public static double Get_χ13(double a_div_hef_value, PlateType plateType)
        {
            double[] a_1hef_v   = new double[] { 0.4, 0.5, 0.6, 0.7, 0.8, 1.0, 1.5, 2.0 };
            double[] χ13_261_v  = new double[] { 1240.0, 1380.0, 1520.0, 1650.0, 1820.0, 2240.0, 3860.0, 6300.0 };
            double[] χ13_262_v  = new double[] { 920.0, 970.0, 1020.0, 1060.0, 1100.0, 1190.0, 1530.0, 2130.0 };

            // Any plate type other than JoinToTenstionBelt falls through to the second value set.
            // At a/h_ef = 1.0 the two sets give 2240 and 1190.
            if (plateType == PlateType.JoinToTenstionBelt)
                return aisMathUtils.InterpolAr(a_1hef_v, χ13_261_v, a_div_hef_value);

            return aisMathUtils.InterpolAr(a_1hef_v, χ13_262_v, a_div_hef_value);
        }

        /// <summary>
        /// The rows of ε5_values follow these 8 ξ nodes and the columns follow the 10 μ nodes. Its
        /// last row is constant at 95.7, so at ξ = 4 μ has no effect.
        /// </summary>
        private static double[] ξ5_array = new double[] { 0.0, 0.67, 0.8, 1.0, 1.33, 2.0, 3.0, 4.0 };
        private static double[] μ5_array = new double[] { 0.4, 0.5, 0.6, 0.67, 0.75, 0.8, 0.9, 1.0, 1.5, 2.0 };
        private static double[,] ε5_values = new double[,]
        {
            { 8.41, 6.25, 5.14, 4.75, 4.36, 4.2, 4.04, 4.0, 4.34, 4.0 },
            { 10.8, 8.0, 7.1, 6.6, 6.1, 6.0, 5.9, 5.8, 6.1, 5.8 },
            { 13.3, 9.6, 8.3, 7.7, 7.1, 6.9, 6.7, 6.6, 7.1, 6.6 },
            { 15.1, 11.0, 9.7, 9.0, 8.4, 8.1, 7.9, 7.8, 8.4, 7.8 },
            { 18.7, 14.2, 12.9, 12.0, 11.0, 11.2, 11.1, 11.0, 11.5, 11.0 },
            { 29.1, 25.6, 24.1, 23.9, 24.1, 24.4, 25.6, 24.1, 24.1, 23.9 },
            { 54.3, 54.5, 58.0, 53.8, 53.8, 53.8, 53.8, 53.8, 53.8, 53.8 },
            { 95.7, 95.7, 95.7, 95.7, 95.7, 95.7, 95.7, 95.7, 95.7, 95.7 }
        };

        private static double[] μ6_array = new double[] { 0.5, 0.6, 0.7, 0.8, 0.9, 1.0, 1.2, 1.4, 1.5, 2.0 };
        private static double[] ρ6_array = new double[] { 0.1, 0.11, 0.12, 0.13, 0.14, 0.15, 0.16, 0.18, 0.2, 0.25, 0.3, 0.35 };
        private static double[,] ζ6_values = new double[,]
        {
            { 1.7, 1.67, 1.65, 1.63, 1.61, 1.6, 1.6, 1.6, 1.6, 1.6, 1.6, 1.6 },
            { 1.98, 1.93, 1.89, 1.85, 1.82, 1.8, 1.79, 1.78, 1.76, 1.72, 1.71, 1.69 },
            { 2.23, 2.17, 2.11, 2.06, 2.02, 1.98, 1.96, 1.93, 1.89, 1.82, 1.79, 1.76 },
            { 2.43, 2.35, 2.28, 2.22, 2.17, 2.12, 2.1, 2.05, 2.01, 1.91, 1.86, 1.82 },
            { 2.61, 2.51, 2.43, 2.36, 2.3, 2.24, 2.21, 2.16, 2.11, 1.98, 1.92, 1.87 },
            { 2.74, 2.64, 2.55, 2.47, 2.4, 2.34, 2.31, 2.24, 2.17, 2.04, 1.97, 1.91 },
            { 2.79, 2.68, 2.59, 2.51, 2.43, 2.37, 2.33, 2.26, 2.19, 2.05, 1.98, 1.91 },
            { 2.84, 2.73, 2.63, 2.54, 2.46, 2.39, 2.35, 2.28, 2.21, 2.05, 1.98, 1.91 },
            { 2.86, 2.75, 2.65, 2.56, 2.48, 2.41, 2.37, 2.3, 2.22, 2.07, 1.99, 1.91 },
            { 2.86, 2.75, 2.65, 2.55, 2.47, 2.4, 2.36, 2.28, 2.2, 2.05, 1.96, 1.88 }
        };

        /// <summary>
        /// As in every 2D table here, the first axis array passed to the lookup indexes the rows.
        /// </summary>
        private static double[] γ7_array = new double[] { 0.25, 0.5, 1.0, 4.0, 10.0 };
        private static double[] μ7_array = new double[] { 0.4, 0.6, 0.8, 1.0, 1.5, 2.0 };
        private static double[,] χ7_values = new double[,]
        {
            { 1.19, 1.19, 1.2, 1.2, 1.19, 1.18 },
            { 1.24, 1.29, 1.3, 1.32, 1.32, 1.32 },
            { 1.28, 1.36, 1.41, 1.47, 1.52, 1.56 },
            { 1.32, 1.45, 1.57, 1.73, 1.97, 2.21 },
            { 1.34, 1.49, 1.65, 1.88, 2.51, 2.95 }
        };

        private static double[] γ9_array = new double[] { 0.25, 0.5, 1.0, 2.0, 5.0, 10.0, 10.5 };
        private static double[] μ9_array = new double[] { 0.5, 0.67, 1.0, 2.0, 2.5 };
        private static double[,] χ9_values = new double[,]
        {
            { 1.014, 1.063, 1.166, 1.17, 1.192 },
            { 1.016, 1.075, 1.214, 1.26, 1.3 },
            { 1.017, 1.081, 1.252, 1.358, 1.416 },
            { 1.018, 1.085, 1.275, 1.481, 1.516 },
            { 1.018, 1.088, 1.292, 1.496, 1.602 },
            { 1.018, 1.088, 1.298, 1.524, 1.636 },
            { 1.018, 1.089, 1.303, 1.552, 1.68 }
        };

        /// <summary>
        /// χ12_values has just two rows, one for each γ node, and eight columns for the μ nodes.
        /// </summary>
        private static double[] γ12_array = new double[] { 2.0, 4.0 };
        private static double[] μ12_array = new double[] { 0.5, 0.6, 0.9, 1.0, 1.5, 2.0, 2.5, 3.0 };
        private static double[,] χ12_values = new double[,]
        {
            { 1.06, 1.07, 1.13, 1.17, 1.31, 1.32, 1.29, 1.25 },
            { 1.06, 1.07, 1.14, 1.19, 1.38, 1.44, 1.43, 1.39 }
        };
    }
}
