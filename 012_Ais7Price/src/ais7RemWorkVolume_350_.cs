/*
 * Shares the ais7RemWorkVolume_340_ area calculation and always applies.
 */
namespace Ais7Price
{
    using AisIssoEnum;

    internal class ais7RemWorkVolume_350_ : ais7RemWorkVolume_340_
    {
        public override bool IsNesessary(int cIsso)
        {
            return true;
        }
    }
}
