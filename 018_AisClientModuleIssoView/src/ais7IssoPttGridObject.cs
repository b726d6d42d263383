/*
 * Disables flipping on the root grid of the single-row parameter group for both the I_PTT and
 * V_PTT views. The V_ class adds nothing but its constructor, so it behaves exactly like the I_
 * class.
 */
using AisClientModuleIssoView.ais7GridControl;
using AisClientModuleIssoView.ColumnsHider;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_PTT : aisIssoPartObjectSingleRow
    {
        public aisIssoPartObject_I_PTT(aisIssoViewForm form)
            : base(form)
        {
        }

        public override void Init(int CIsso, AisIssoCore.IssoTree.aisIssoTreeTable myObject, DevExpress.XtraBars.Ribbon.RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);
            (rootGrid as ais7VGridControl).FlipEnabled = false;
        }
    }
    public class aisIssoPartObject_V_PTT : aisIssoPartObject_I_PTT
    {
        public aisIssoPartObject_V_PTT(aisIssoViewForm form)
            : base(form)
        {

        }
    }
}
