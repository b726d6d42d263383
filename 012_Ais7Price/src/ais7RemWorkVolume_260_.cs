/*
 * Reuses the volume and applicability rules of ais7RemWorkVolume_250_ unchanged.
 */
namespace Ais7Price
{
    internal class ais7RemWorkVolume_260_ : ais7RemWorkVolume_250_
    {
    }
}
