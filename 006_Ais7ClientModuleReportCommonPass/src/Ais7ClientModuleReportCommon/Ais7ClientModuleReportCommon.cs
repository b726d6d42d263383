namespace Ais7ClientModuleReportCommon
{
    using AisClientModuleReportCore;
    using AisModuleCore;

    /// <summary>
    /// A module with components for report generation.
    /// </summary>
    [aisModulePluginAttribute(typeof(ais7ClientModuleReport))]
    public class ais7ClientModuleReportCommon : aisModulePlugin
    {
        /// <inheritdoc/>
        public override aisAccess GetAccess(System.Security.Principal.WindowsIdentity userIdentity, int dbSet)
        {
            return aisAccess.ViewExport;
        }
    }
}
