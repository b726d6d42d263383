/*
 * Computes critical stresses of a plate panel from its thickness t, one panel dimension (h_ef, a
 * or d), the modulus E and coefficients supplied by the caller. Every method has the form constant
 * × coefficients × (100·t/dimension)² × E. Each returns 0.0 when its divisor passes the
 * IsZero(1E-6) check, so a zero size gives no stress instead of a division by zero. Example: t =
 * 10 and h_ef = 1000 make the squared term 1.
 */
using TallaRel;
using System;

namespace TorvoTra.CheckPoint
{
    public static class EffectiveStress
    {
        // 5.2.1 Критическое напряжение изгиба
        public static double Get_σxcr_ef(double χ, double ε, double t, double h_ef, double E)
        {
            return h_ef.IsZero(1E-6) ? 0.0 : 9.05E-05 * χ * ε * Math.Pow(100.0 * t / h_ef, 2.0) * E;
        }

        // 5.2.2 Критическое напряжение сжатия при X13
        public static double Get_σycr_ef_X13(double ζ, double χ, double z, double t, double a, double E)
        {
            return a.IsZero(1E-6) ? 0.0 : 9.05E-05 * ζ * χ * z * Math.Pow(100.0 * t / a, 2.0) * E;
            
        }

        // 5.2.3 Критическое напряжение сдвига при X14
        public static double Get_τxycr_ef_X14(double χ, double μ1, double t, double d, double E)
        {
            // The guard tests μ1·d because μ1 is also squared in a divisor. With μ1 = 1 the
            // bracket is 1020 + 760 = 1780.
            return (μ1 * d).IsZero(1E-6) ? 0.0 : 4.76E-07 * χ * (1020.0 + 760.0 / Math.Pow(μ1, 2)) * Math.Pow(100.0 * t / d, 2.0) * E;
        }

        // 5.2.4. Критическое напряжение сжатия при X16
        public static double Get_σycr_ef_X16(double χ, double μ, double t, double a, double E)
        {
            // β doubles below μ = 0.7. Both μ = 1 (β = 1) and μ = 0.5 (β = 2) give μ²β² = 1 and a
            // ratio of (1+1)²/1 = 4.
            double β = μ >= 0.7 ? 1.0 : 2.0;
            return (a * μ).IsZero(1E-6) ? 0.0 : 9.05E-05 * χ * (Math.Pow(1 + μ * μ * β * β, 2.0) / (μ * μ * β * β)) * Math.Pow(100.0 * t / a, 2.0) * E;
        }

        // 5.2.5. Критическое напряжение сжатия при X18
        public static double Get_σycr_ef_X18(double δ, double t, double a, double E)
        {
            return a.IsZero(1E-6) ? 0.0 : 4.76E-07 * δ * Math.Pow(100.0 * t / a, 2.0) * E;
        }

        // 5.2.7. Критическое напряжение сдвига при X19
        public static double Get_τxycr_ef_X19(double μ1, double t, double d, double E)
        {
            return (μ1 * d).IsZero(1E-6) ? 0.0 : 4.76E-07 * (1250.0 + 950.0 / Math.Pow(μ1, 2)) * Math.Pow(100.0 * t / d, 2.0) * E;
        }

        // 5.2.8. Критическое напряжение сдвига при X20
        public static double Get_τxycr_ef_X20(double μ1, double t, double d, double E)
        {
            return (μ1 * d).IsZero(1E-6) ? 0.0 : 4.76E-07 * (1020.0 + 760.0 / Math.Pow(μ1, 2.0)) * Math.Pow(100 * t / d, 2.0) * E;
        }
    }
}
