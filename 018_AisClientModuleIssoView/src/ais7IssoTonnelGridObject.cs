/*
 * Sets up the single-row parameter group for the I_TONNEL and V_TONNEL views. After the base setup
 * it turns off grid flipping and attaches an aisColumnsHider, keyed by the node table name, to the
 * root grid. The V_ class only forwards its constructor, so it inherits all of this.
 */
using AisClientModuleIssoView.ais7GridControl;
using AisClientModuleIssoView.ColumnsHider;
using AisDatabaseCore;
using AisIssoCore;
using AisModuleCore;
using AisSysUtils;
using DevExpress.XtraBars;
using System;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_TONNEL : aisIssoPartObjectSingleRow
    {

        /// <summary>
        /// Holds the hider created in Init, so it stays referenced for as long as this part object
        /// lives.
        /// </summary>
        aisColumnsHider clHider;

        public aisIssoPartObject_I_TONNEL(aisIssoViewForm form)
            : base(form)
        {
        }

        public override void Init(int CIsso, AisIssoCore.IssoTree.aisIssoTreeTable myObject, DevExpress.XtraBars.Ribbon.RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);
            (rootGrid as ais7VGridControl).FlipEnabled = false;
            // Object.NodeTable.Name is only usable after base.Init, which is why the hider is
            // built last.
            clHider = new aisColumnsHider(Object.NodeTable.Name, rootGrid as ais7VGridControl);
        }
    }
    public class aisIssoPartObject_V_TONNEL : aisIssoPartObject_I_TONNEL
    {
        public aisIssoPartObject_V_TONNEL(aisIssoViewForm form)
            : base(form)
        {

        }
    }
}
