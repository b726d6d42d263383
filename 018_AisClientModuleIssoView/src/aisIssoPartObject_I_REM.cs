/*
 * Adds no behaviour of its own; AlignButtons is overridden only to call the base version.
 */
using AisDatabaseCore;
using AisModuleCore;

using Ais7UI.ClientInterface;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_REM : aisIssoPartObject
    {
        public aisIssoPartObject_I_REM(aisIssoViewForm form)
            : base(form)
        {
        }

        public override void AlignButtons()
        {
            base.AlignButtons();
        }
    }
}
