/*
 * Uses the ais7RemWorkVolume_270_ volume and likewise always applies.
 */
namespace Ais7Price
{
    using AisIssoEnum;

    internal class ais7RemWorkVolume_280_ : ais7RemWorkVolume_270_
    {
        public override bool IsNesessary(int cIsso)
        {
            return true;
        }
    }
}
