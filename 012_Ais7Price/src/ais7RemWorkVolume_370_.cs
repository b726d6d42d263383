/*
 * Shares the ais7RemWorkVolume_360_ volume and always applies.
 */
namespace Ais7Price
{
    using AisIssoEnum;

    internal class ais7RemWorkVolume_370_ : ais7RemWorkVolume_360_
    {
        public override bool IsNesessary(int cIsso)
        {
            return true;
        }
    }
}
