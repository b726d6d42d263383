/*
 * After the base part is set up, builds an aisColumnsHider for the vertical grid, keyed by the
 * name of the node table's database object. The field is protected, so derived parts can reach it.
 */
using AisClientModuleIssoView.ColumnsHider;
using AisClientModuleIssoView.ais7GridControl;
using AisDatabaseCore;
using AisIssoCore;
using AisIssoCore.IssoTree;
using DevExpress.XtraBars.Ribbon;
using Ais7ReportCore;
using System;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_D_SH : aisIssoPartObject
    {
        protected aisColumnsHider clHider;

        public aisIssoPartObject_I_D_SH(aisIssoViewForm form)
            : base(form)
        {
        }
        
        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);

            clHider = new aisColumnsHider(((aisDbObject)Object.NodeTable).Name, (rootGrid as ais7VGridControl));
        }
    }
}
