/*
 * The volume is inherited, and this work applies to every object.
 */
namespace Ais7Price
{
    using AisIssoEnum;

    internal class ais7RemWorkVolume_155_ : ais7RemWorkVolume
    {
        public override bool IsNesessary(int cIsso)
        {
            return true;
        }
    }
}
