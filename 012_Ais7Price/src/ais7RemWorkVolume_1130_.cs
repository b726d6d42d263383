/*
 * Reuses the volume and applicability rules of ais7RemWorkVolume_180_ unchanged.
 */
namespace Ais7Price
{
    internal class ais7RemWorkVolume_1130_ : ais7RemWorkVolume_180_
    {
    }
}
