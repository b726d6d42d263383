/*
 * Reuses the volume and applicability rules of ais7RemWorkVolume_200_ unchanged.
 */
namespace Ais7Price
{
    internal class ais7RemWorkVolume_1140_ : ais7RemWorkVolume_200_
    {
    }
}
