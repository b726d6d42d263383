/*
 * Models a solid rectangle of sides b and h. Besides area, first moment and moment of inertia, it
 * checks strength and stability using Owner's Rb, Rs, ns and l0 and the bars in Carcass.
 * clcStrengthCaseI picks one of two strength routines by the number of carcass items. Each routine
 * returns a ratio of Rb and Rs terms over a term built from N. Each routine reads its bar area As
 * from the items with the smallest x.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using TallaRel;

namespace TorvoTra.CheckPoint.OporaCrossSection
{
    /// <summary>
    /// Прямоугольное сплошное (тип А)
    /// </summary>
    [DataContract]
    class ais7OporaCS_typeSolidRect_A : ais7OporaCrossSection
    {
        public override string Description
        {
            get { return "Прямоугольное сплошное (тип А)"; }
        }
        public override ais7CSType CSType
        {
            get { return ais7CSType.GBeton; }
        }
        public override bool Visible
        {
            get { return true; }
        }

        public ais7OporaCS_typeSolidRect_A(ais7CheckPoint parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Статический момент сечения относительно оси X, м3
        /// </summary>
        public override double Sbaa
        {
            get { return Ab * h / 2; }
        }
        /// <summary>
        /// Площадь рабочего сечения, м2
        /// </summary>
        public override double Ab
        {
            get { return b * h; }
        }
        /// <summary>
        /// Момент инерции сечения бетона относительно оси X, м4
        /// </summary>
        public override double Ib
        {
            get { return b * Math.Pow(h, 3) / 12; }
        }

        /// <summary>
        /// Расчёт рабочих сечений по прочности (I случай)
        /// </summary>
        /// <param name="N">Сила сжатия, кН</param>
        /// <param name="e">Эксцентриситет нагрузки, м</param>
        /// <param name="ec">Эксцентриситет ползучести, м</param>
        /// <param name="η">Коэффициент, учитывающий влияние прогиба на эксцентриситет продольной силы</param>
        protected override double clcStrengthCaseI(double N, double e, double ec, double η)
        {
            // A single carcass item goes to clcCaseI_a. An empty Items list also goes there, and
            // Min then throws InvalidOperationException.
            if (Carcass.Items.Count > 1)
                return clcCaseI_b(N, e, ec, η);
            else
                return clcCaseI_a(N, e, ec, η);
        }
        protected double clcCaseI_a(double N, double e, double ec, double η)
        {
            double ω = 0.85 - 0.008 * Owner.Rb;

            // With Rb = 20, ω = 0.69. With Rs = 350, 1 − 0.69/1.1 ≈ 0.373, and times 0.7 that is ≈
            // 0.261, so ξR ≈ 0.547.
            double ξR = ω / (1 + Owner.Rs / 500 * (1 - ω / 1.1));
            double H_as = Height - Carcass.as_;
            double X = N / Owner.Rb / b;
            double ξ = X / H_as;
            // Only the first item at the smallest x supplies As, even when several items share
            // that x.
            double As = Carcass.Items.Where(item => item.x == Carcass.Items.Min(ii => ii.x)).First().As;
            // e = 0.1, ec = 0.2 and η = 1.5 give e_ec = 0.2.
            double e_ec = e + ec * (η - 1);

            if (ξ < ξR)
            {
                if (X >= 2 * Carcass.as_)
                    return (Owner.Rb * b * X * (H_as - 0.5 * X) + Owner.Rs * As * (H_as - Carcass.as_)) / (N * e_ec);
                else
                {
                    // Below 2·as_, X is recomputed with Rs·As added to N, and the next branch is
                    // chosen by this new X.
                    X = (N + Owner.Rs * As) / Owner.Rb / b;
                    if (X >= 2 * Carcass.as_)
                        return Owner.Rs * As * (H_as - Carcass.as_) / N / (e_ec - H_as + Carcass.as_);
                    else
                    {
                        return Owner.Rb * b * X * (H_as - 0.5 * X) / N / e_ec;
                    }
                }
            }
            else
            {

                // Above ξR, ξ is the positive root of ξ² + (a + b_)ξ − b_·ω = 0, and the first
                // branch's ratio is returned with X = ξ·H_as.
                double a = (Owner.Rs * As - N) / (Owner.Rb * b * H_as);
                double b_ = 500 * As / (Owner.Rb * b * H_as * (1 - ω / 1.1));
                ξ = -(a + b_) / 2 + Math.Sqrt(Math.Pow((a + b_) / 2, 2) + b_ * ω);
                X = ξ * H_as;
                return (Owner.Rb * b * X * (H_as - 0.5 * X) + Owner.Rs * As * (H_as - Carcass.as_)) / (N * e_ec);
            }
        }
        protected double clcCaseI_b(double N, double e, double ec, double η)
        {
            double As = Carcass.Items.Where(item => item.x == Carcass.Items.Min(ii => ii.x)).First().As;
            // Carcass.As minus twice As is halved: Carcass.As = 10 and As = 3 give Aa = 2.
            double Aa = (Carcass.As - As * 2) / 2;


            double ω = 0.85 - 0.008 * Owner.Rb;
            double γ = Carcass.as_ / h;
            // Nb, Np and Na divide N, the Aa force and the As force by Rb·b·h. Np also divides by
            // 0.5 − γ, so as_ = h/2 divides by zero.
            double Nb = N / (Owner.Rb * b * h);
            double Np = Owner.Rs * Aa / (Owner.Rb * b * h * (0.5 - γ));
            double Na = Owner.Rs * As / (Owner.Rb * b * h);
            double Ho = h * (Nb + Np) / (1 + 2 * Np / ω);
            double ξ = Ho / h;
            double ξR = ω / (1 + Owner.Rs / 500 * (1 - ω / 1.1));

            if (ξ < ξR)
            {
                if (Ho >= 2 * Carcass.as_)
                {
                    // X0 = ξ/ω, and this branch divides by N·ec·η.
                    double X0 = ξ / ω;
                    double α1mΣ = 0.5 * ξ * (1 - ξ) + Np * (X0 - γ) * (1 - X0 - γ) - 0.05 * Np * Math.Pow(X0, 2) + Na * (1 - 2 * γ);

                    return (Owner.Rb * b * h * h * α1mΣ) / (N * ec * η);

                }
                else
                {
                    // A small Ho repeats clcCaseI_a's low-X steps, with H0 = h − as_ in place of
                    // H_as.
                    double H0 = h - Carcass.as_;
                    double e_ec = e + ec * (η - 1);
                    double X = (N + Owner.Rs * As) / Owner.Rb / b;
                    if (X >= 2 * Carcass.as_)
                        return Owner.Rs * As * (H0 - Carcass.as_) / N / (e_ec - H0 + Carcass.as_);
                    else
                    {
                        Ho = X;
                        return Owner.Rb * b * Ho * (H0 - 0.5 * Ho) / N / e_ec;
                    }
                }
            }
            else
            {
                // α1mΣ0 is α1mΣ taken at ξR and scaled by (αn − Nb)/(αn − Nspr). The factor is 1
                // when Nb equals Nspr and 0 when Nb equals αn.
                double αn = 1 + Owner.Rs * Carcass.As / (Owner.Rb * b * h);
                double ωo = ξR / ω;
                double Nspr = ξR + Np * (2 * ωo - 1);
                double α1mΣ0 = 0.5 * ξR * (1 - ξR) + Np * (ωo - γ) * (1 - ωo - γ) - 0.05 * Np * Math.Pow(ωo, 2) + Na * (1 - 2 * γ);

                return (Owner.Rb * b * h * h * α1mΣ0 * (αn - Nb)) / (αn - Nspr) / (N * ec * η);
            }
        }

        /// <summary>
        /// Расчёт опор на устойчивость
        /// </summary>
        /// <param name="N">Сила сжатия, кН</param>
        /// <param name="Nl">Длительно действующая расчётная продольная сила, кН</param>
        /// <param name="ec">Эксцентриситет, м</param>
        protected override double clcStability(double N, double Nl, double ec)
        {
            φtable φt = new φtable(new double[] { 4, 10, 12, 14, 16, 18, 20, 22, 24, 26, 28, 30, 32, 34, 38, 40, 43 });
            double φ, φl;
            double As = Carcass.Items.Where(item => item.x == Carcass.Items.Min(ii => ii.x)).First().As;
            double Aa = (Carcass.As - As * 2) / 2;
            double i = 2 * (Ib + (Owner.ns - 1) * Carcass.Is) / (Ab + 2 * (Owner.ns - 1) * (As + Aa)) / h;
            double λ = Owner.l0 / b;
            double δ = ec / i;
            φt.Calculate(λ, δ, out φ, out φl);
            // ηs is a weighted harmonic mean of φ and φl with weight Nl/N. Nl = 0 gives φ and Nl =
            // N gives φl.
            double ηs = φ / (Nl * φ / (N * φl) + (N - Nl) / N);
            return ηs * (Owner.Rb * Ab + 2 * Owner.Rs * (As + Aa)) / N;

        }

        protected override aisPolygon<aisPoint> Profile
        {
            get
            {
                // Closed rectangle spanning 0 to b along the first coordinate and ±h/2 along the
                // second.
                return new aisPolygon<aisPoint>(new aisPoint[] { 
                newPoint(0, 0),
                newPoint(0, h / 2), 
                newPoint(b, h / 2), 
                newPoint(b, -h / 2), 
                newPoint(0, -h / 2) });
            }
        }
    }
}
