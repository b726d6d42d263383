/*
 * Reuses the volume and applicability rules of ais7RemWorkVolume_100_ unchanged.
 */
namespace Ais7Price
{
    internal class ais7RemWorkVolume_1115_ : ais7RemWorkVolume_100_
    {
    }
}
