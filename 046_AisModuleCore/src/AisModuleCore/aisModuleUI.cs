/*
 * Declares an internal aisModule subclass with no members of its own.
 */
namespace AisModuleCore
{
    internal class aisModuleUI : aisModule
    {
    }
}
