/*
 * Holds the service channel that Start assigns, and a ClcData cache list that starts empty.
 */
using System.Collections.Generic;
using static LannoVan.ais7SenseLockFem;
using LannoVan.ServerModule;

namespace AisClientModules
{
    public partial class aisSenseLockClient:Iais7SenseLock
    {
        private Iais7SenseLock proxy = null;
        protected List<ClcData> clcDataCache = new List<ClcData>();
    }
}
