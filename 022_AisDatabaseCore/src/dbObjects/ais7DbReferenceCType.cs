/*
 * Foreign-key delete/update actions; each member's Description holds the matching SQL phrase.
 */
using AisModuleCore;

namespace AisDatabaseCore.dbObjects
{
    public enum ais7DbReferenceCType
    {
        [System.ComponentModel.Description("no action")]
        NoAction = 0,
        [System.ComponentModel.Description("cascade")]
        Cascade = 1,
    }
}
