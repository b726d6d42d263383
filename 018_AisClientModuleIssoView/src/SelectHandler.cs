/*
 * Delegate for selection events, giving handlers the sender and SelectArgs.
 */
namespace AisClientModuleIssoView
{
	public delegate void SelectHandler(object sender, SelectArgs e);
}
