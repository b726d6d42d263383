/*
 * Delegate taking the sender and ais7CanAddOrDeleteArgs for add or delete events.
 */
namespace AisClientModuleIssoView.ais7GridControl
{
    public delegate void ais7CanAddOrDeleteHandler(object sender, ais7CanAddOrDeleteArgs e);
}
