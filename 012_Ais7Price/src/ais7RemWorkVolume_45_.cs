/*
 * Passes the volume straight to the inherited calculation and marks the work as applicable to
 * every object.
 */
namespace Ais7Price
{
    using AisIssoEnum;

    internal class ais7RemWorkVolume_45_ : ais7RemWorkVolume
    {
        public override double Calculate(int cIsso)
        {
            return base.Calculate(cIsso);
        }

        public override bool IsNesessary(int cIsso)
        {
            return true;
        }
    }
}
