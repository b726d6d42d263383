/*
 * Shares the area calculation and constant applicability of ais7RemWorkVolume_140_.
 */
namespace Ais7Price
{
    internal class ais7RemWorkVolume_157_ : ais7RemWorkVolume_140_
    {
    }
}
