/*
 * Delegate taking the sender and ais7CustomCellPaintArgs for custom cell painting events.
 */
namespace AisClientModuleIssoView.ais7GridControl
{
    public delegate void ais7CustomCellPaintHandler(object sender, ais7CustomCellPaintArgs e);
}
