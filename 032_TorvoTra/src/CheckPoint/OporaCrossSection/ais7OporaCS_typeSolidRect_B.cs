/*
 * Variant B of the solid rectangle: it changes only Description and inherits every property,
 * strength and stability calculation from type A.
 */
using System.Runtime.Serialization;
using TallaRel;

namespace TorvoTra.CheckPoint.OporaCrossSection
{
    /// <summary>
    /// Прямоугольное сплошное (тип Б)
    /// </summary>
    [DataContract]
    class ais7OporaCS_typeSolidRect_B : ais7OporaCS_typeSolidRect_A
    {
        public override string Description
        {
            get { return "Прямоугольное сплошное (тип Б)"; }
        }

        public ais7OporaCS_typeSolidRect_B(ais7CheckPoint parent)
            : base(parent)
        {
        }
    }
}
