/*
 * Reuses the volume and applicability rules of ais7RemWorkVolume_95_ unchanged.
 */
namespace Ais7Price
{
    internal class ais7RemWorkVolume_100_ : ais7RemWorkVolume_95_
    {
    }
}
