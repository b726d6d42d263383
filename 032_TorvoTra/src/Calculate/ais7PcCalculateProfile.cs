/*
 * ais7PcCalculate variant that scores positions against a 2D profile. The main interval spans the
 * profile's X range, and each wheel's effect is read as the profile ordinate under it.
 */
using TallaRel;
using TorvoTra.SfData;
using AisSysUtils;
using System.Collections.Generic;
using System.Linq;

namespace TorvoTra.Calculate
{
    /// <summary>
    /// Расчет стоимости позиции
    /// </summary>
    internal class ais7PcCalculateProfile : ais7PcCalculate
    {
        /// <summary>
        /// Reads the profile ordinate under each wheel at locationX + X and sums ordinate × S into
        /// Strain. Example: two wheels with S = 1 over ordinates 0.5 and 0.3 give Strain 0.8.
        /// </summary>
        protected override double[] calcAtsStrain(double locationX, ais7Nagruzka.Sxema ats, out double Strain)
        {
            Strain = 0.0;
            List<double> dList = new List<double>();
            foreach (var item in ats.Wheels)
            {
                double weight = Profile.GetOrdinat(locationX + item.X);
                dList.Add(weight);
                Strain += weight * item.S;
            }
            return dList.ToArray();
        }

        internal ais7PcCalculateProfile(aisPoints2D profile, ais7Nagruzka.Sxema nagruzkaSxema, int MaxAts, double Distance)
            : base(null, 0, profile, nagruzkaSxema, MaxAts, Distance)
        {
            Profile = profile;
            MainInterval = new aisInterval(Profile.MinX, Profile.MaxX);
            NagruzkaSxema = nagruzkaSxema;

            // Extremes are searched only where the whole load fits, i.e. the range shrunk by half
            // the load length at each end; ExDataMain is a separate array holding the same
            // extremes.
            ExData = Profile.SubList(MainInterval.X1 + nagruzkaSxema.Length / 2, MainInterval.X2 - nagruzkaSxema.Length / 2).GetExtreme();
            ExDataMain = new List<aisExtreme>(ExData).ToArray();
        }
    }
}
