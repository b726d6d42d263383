/*
 * Reuses the volume and applicability rules of ais7RemWorkVolume_60_ without change.
 */
namespace Ais7Price
{
    using AisIssoCore;
    using AisIssoEnum;

    internal class ais7RemWorkVolume_1080_ : ais7RemWorkVolume_60_
    {
    }
}
