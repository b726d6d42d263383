/*
 * Header-less tree list that, on Fill, builds a tree for the given cIsso using the settings passed
 * at construction and loads that tree into itself through the tree UI helper.
 */
using DevExpress.XtraTreeList;
using AisModuleCore;
using AisIssoCore;
using AisIssoCore.IssoTree;

namespace AisIssoManagementUI.ShortView
{
    public class aisShortViewControl : TreeList
    {
        private aisShortViewSettings Settings = null;

        public aisShortViewControl(aisShortViewSettings settings)
        {
            OptionsView.ShowColumns = false;
            OptionsView.ShowIndicator = false;
            Settings = settings;
        }

        public void Fill(int cIsso)
        {
            aisAppCoordinator.Instance.GetModule<aisIssoTree>();
            
            IssoTree.aisIssoTreeUI.MakeTree(this, aisIssoTree.MakeTree(cIsso, Settings));
        }
    }
}
