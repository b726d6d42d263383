/*
 * Returns a fixed volume of 100 for any object; applicability is inherited.
 */
namespace Ais7Price
{
    using AisIssoEnum;

    internal class ais7RemWorkVolume_40_ : ais7RemWorkVolume
    {
        public override double Calculate(int cIsso)
        {
            return 100.0;
        }
    }
}
