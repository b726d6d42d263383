/*
 * Drivers for SYS tables. The base marks them as non-information tables, and the SkipExportData
 * branch also skips data export. Every class below that branch inherits it without adding members,
 * so each of them is excluded from data export.
 */
using AisDatabaseCore;

namespace Ais7Database.Drivers
{
    /// <summary>
    /// Differs from the base driver only in returning false for InformationTable.
    /// </summary>
    public class ais7DataTableDriver_SYS : ais7DataTableDriver
    {
        public override bool InformationTable { get { return false; } }

    }

    /// <summary>
    /// Intermediate class that adds the export skip, shared by all the member-less classes below.
    /// </summary>
    public class ais7DataTableDriver_SYS_SkipExportData : ais7DataTableDriver_SYS
    {
        public override bool SkipExportData { get { return true; } }

    }

    /// <summary>
    /// Each of these classes adds no members and behaves exactly like SYS_SkipExportData.
    /// </summary>
    public class ais7DataTableDriver_SYS_OTC_TIMESTAMP : ais7DataTableDriver_SYS_SkipExportData {}
    public class ais7DataTableDriver_SYS_OTC_TIMESTAMP_DETAIL : ais7DataTableDriver_SYS_SkipExportData {}
    public class ais7DataTableDriver_SYS_OTC_TIMESTAMP_PARAM : ais7DataTableDriver_SYS_SkipExportData {}
    public class ais7DataTableDriver_SYS_PLAN_REQUEST : ais7DataTableDriver_SYS_SkipExportData { }

    public class ais7DataTableDriver_SYS_CHANGESET : ais7DataTableDriver_SYS_SkipExportData { }
    public class ais7DataTableDriver_SYS_HISTORY : ais7DataTableDriver_SYS_SkipExportData { }
    public class ais7DataTableDriver_SYS_IMPORTEXPORT : ais7DataTableDriver_SYS_SkipExportData { }
    public class ais7DataTableDriver_SYS_ITEM : ais7DataTableDriver_SYS_SkipExportData { }
    public class ais7DataTableDriver_SYS_ITEMRIGHTS : ais7DataTableDriver_SYS_SkipExportData { }
    public class ais7DataTableDriver_SYS_ROLEACCESS : ais7DataTableDriver_SYS_SkipExportData { }
    public class ais7DataTableDriver_SYS_ROLEMODULE : ais7DataTableDriver_SYS_SkipExportData { }
    public class ais7DataTableDriver_SYS_STATS : ais7DataTableDriver_SYS_SkipExportData { }
    public class ais7DataTableDriver_SYS_USER_STATS : ais7DataTableDriver_SYS_SkipExportData { }

    public class ais7DataTableDriver_SYS_ISSO_CLC_DATA : ais7DataTableDriver_SYS_SkipExportData { }
    public class ais7DataTableDriver_SYS_ISSOUNLOCK : ais7DataTableDriver_SYS_SkipExportData { }
    public class ais7DataTableDriver_SYS_ISSOUNLOCK_ISSO : ais7DataTableDriver_SYS_SkipExportData { }
    public class ais7DataTableDriver_SYS_ISSOUNLOCK_USER : ais7DataTableDriver_SYS_SkipExportData { }

}
