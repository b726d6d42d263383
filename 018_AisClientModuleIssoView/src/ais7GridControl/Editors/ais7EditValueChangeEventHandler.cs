/*
 * Signature shared by the before-change and after-change events of custom editors.
 */
namespace AisClientModuleIssoView.ais7GridControl.Editors
{
    public delegate void ais7EditValueChangeEventHandler(object sender, ais7EditValueChangeEventArgs e);
}
