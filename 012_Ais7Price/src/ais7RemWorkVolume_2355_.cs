namespace Ais7Price
{
    /// <summary>
    /// Reuses ais7RemWorkVolume_2350_ unchanged: same volume, same applicability check.
    /// </summary>
    internal class ais7RemWorkVolume_2355_ : ais7RemWorkVolume_2350_
    {
    }
}
