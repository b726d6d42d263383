/*
 * Reuses the area calculation of ais7RemWorkVolume_140_, which always applies.
 */
namespace Ais7Price
{
    internal class ais7RemWorkVolume_150_ : ais7RemWorkVolume_140_
    {
    }
}
