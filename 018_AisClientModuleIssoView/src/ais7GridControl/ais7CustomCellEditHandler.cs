/*
 * Delegate taking the sender and ais7CustomCellEditArgs for custom cell editing events.
 */
namespace AisClientModuleIssoView.ais7GridControl
{
    public delegate void ais7CustomCellEditHandler(object sender, ais7CustomCellEditArgs e);
}
