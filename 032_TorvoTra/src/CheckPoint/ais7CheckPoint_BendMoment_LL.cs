/*
 * Variant of the bending check point that uses an ais7SurfaceLL surface. Unless CanBypass is set,
 * it returns a zero control value for restrictions F and HK instead of the base calculation.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using TorvoTra.SfData;
using TorvoTra.PassType;

namespace TorvoTra.CheckPoint
{
	/// <summary>
	/// Контрольная точка класса прочности при плоском изгибе
	/// </summary>
	[DataContract]
	public class ais7CheckPoint_BendMoment_LL : ais7CheckPoint_BendMoment
	{
        [DataMember]
        public bool CanBypass { get; set; }

        /// <summary>
        /// Keeps the plain ais7Surface that the base constructor adds.
        /// </summary>
        public ais7CheckPoint_BendMoment_LL()
        {
        }

        public ais7CheckPoint_BendMoment_LL(CpSubType cpSubType)
            : base(cpSubType)
        {
            // Replaces the plain surface added by the base constructor with an ais7SurfaceLL.
            SfData.Clear();
            SfData.Add(CurrentSurface, new ais7SurfaceLL());
        }

        internal override CnValue ControlValue(Dictionary<ais7SfUse, double> values, ais7PassTypeEnum restriction)
        {
            if (!CanBypass)
            {
                switch (restriction)
                {
                    case ais7PassTypeEnum.F:
                    case ais7PassTypeEnum.HK:
                        return new CnValue(0);
                }
            }

            return base.ControlValue(values, restriction);
        }
    }
}
