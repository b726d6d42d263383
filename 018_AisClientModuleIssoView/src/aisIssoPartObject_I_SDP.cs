/*
 * Uses the single-row part object base, and its Init only forwards its arguments to the base Init
 * without further setup.
 */
using AisDatabaseCore;
using AisDatabaseCore.Drivers;

using AisIssoCore.IssoTree;

using AisModuleCore;

using DevExpress.XtraBars.Ribbon;


namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_SDP : aisIssoPartObjectSingleRow
    {
        public aisIssoPartObject_I_SDP(aisIssoViewForm form)
            : base(form)
        {
        }

        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);
        }
    }
}
