/*
 * On start, builds the ISSO table tree with aisIssoTree.MakeTree and keeps its root in RootNode
 * before the base start. StoreItInCollection returns true.
 */
using AisDatabaseCore;
using AisIssoCore;
using AisIssoCore.IssoTree;
using AisModuleCore;

namespace AisQueryCore
{
    public class aisQueryManagerModule : aisClientModule
    {
        public aisIssoTreeTable RootNode { get; set; }

        public override bool Start(aisModuleParams mParams)
        {
            RootNode = aisIssoTree.MakeTree();
            return base.Start(mParams);
        }

        public override bool StoreItInCollection()
        {
            return true;
        }
    }
}
