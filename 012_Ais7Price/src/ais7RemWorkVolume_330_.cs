/*
 * Counts I_OPORA rows like ais7RemWorkVolume_320_ and always applies.
 */
namespace Ais7Price
{
    internal class ais7RemWorkVolume_330_ : ais7RemWorkVolume_320_
    {
        public override bool IsNesessary(int cIsso)
        {
            return true;
        }
    }
}
