/*
 * Delegate through which ais7DataProcessingEventArgs data reaches processing event subscribers.
 */
namespace AisClientModuleIssoView.ais7GridControl
{
    public delegate void ais7DataProcessingEventHandler(object sender, ais7DataProcessingEventArgs e);
}
