/*
 * Reuses the volume and applicability rules of ais7RemWorkVolume_120_ unchanged.
 */
namespace Ais7Price
{
    internal class ais7RemWorkVolume_1160_ : ais7RemWorkVolume_120_
    {
    }
}
