/*
 * Геометрические характеристики бетонного сечения опоры по его контуру (Profile): площадь,
 * момент инерции относительно центральной оси и статический момент относительно нижней грани;
 * проверка устойчивости (по умолчанию не ограничивает).
 */
using System;
using System.Linq;
using TallaRel;

namespace TorvoTra.CheckPoint.OporaCrossSection
{
    abstract partial class ais7OporaCrossSection
    {
        /// <summary> Площадь бетона, м2 </summary>
        public virtual double Ab { get { return Profile.A(); } }
        /// <summary> Момент инерции бетона относительно центральной оси, м4 </summary>
        public virtual double Ib { get { return Profile.Ix(); } }
        /// <summary> Статический момент бетона относительно нижней грани, м3 </summary>
        public virtual double Sbaa { get { return Profile.Count == 0 ? 0 : Ab * (Profile.Center_y() - Profile.Min(i => i.Y)); } }

        /// <summary>
        /// Запас по устойчивости; без своего расчета сечение его не ограничивает.
        /// </summary>
        protected virtual double clcStability(double N, double Nl, double ec)
        {
            return double.MaxValue;
        }
    }
}
