/*
 * Reuses the volume and applicability rules of ais7RemWorkVolume_90_ unchanged.
 */
namespace Ais7Price
{
    internal class ais7RemWorkVolume_1100_ : ais7RemWorkVolume_90_
    {
    }
}
