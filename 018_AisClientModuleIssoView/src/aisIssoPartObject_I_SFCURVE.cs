/*
 * Curve-scheme area that keeps every scheme button and behaviour of its base; its Init only
 * delegates to the base.
 */
using AisIssoCore.IssoTree;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_SFCURVE : aisIssoPartObject_CONCRETE_SFCURVE
    {
        public aisIssoPartObject_I_SFCURVE(aisIssoViewForm form)
            : base(form)
        {
        }

        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);
        }
    }
}
