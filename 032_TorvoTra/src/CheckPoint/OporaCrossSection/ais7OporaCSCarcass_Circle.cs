/*
 * Carcass created by the ring section; it only passes its parent to the base.
 */

namespace TorvoTra.CheckPoint.OporaCrossSection
{
	class ais7OporaCSCarcass_Circle : ais7OporaCSCarcass
    {
        public ais7OporaCSCarcass_Circle(ais7OporaCrossSection parent)
            : base(parent)
        {
        }
	}
}
