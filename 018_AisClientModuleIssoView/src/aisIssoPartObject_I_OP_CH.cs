/*
 * Editor for the I_OP_CH part, which adds the ".I_OP_CH" help suffix. After the base Init it
 * creates a column hider keyed by the node's table name over the root grid.
 */
using System;
using System.Windows.Forms;
using TallaRel;
using AisDatabaseUI;
using AisDatabaseCore;
using AisIssoCore.IssoTree;
using AisClientModuleIssoView.ColumnsHider;
using AisClientModuleIssoView.ais7GridControl;
using DevExpress.XtraTab;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_OP_CH : aisIssoPartObject
    {
        public override string HelpAddress => ".I_OP_CH";
        protected aisColumnsHider clHider;

        public aisIssoPartObject_I_OP_CH(aisIssoViewForm form) : base(form) { }


        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);

            // Must run after base.Init, which sets Object. The "as" cast passes null to the hider
            // when rootGrid is not an ais7VGridControl.
            clHider = new aisColumnsHider(Object.NodeTable.Name, rootGrid as ais7VGridControl);
        }
    }
}
