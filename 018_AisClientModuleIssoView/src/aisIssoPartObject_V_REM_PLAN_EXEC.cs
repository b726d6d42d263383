/*
 * Reuses the repair-plan execution tab unchanged through an empty subclass, so this object type
 * gets the same tree, footer and computed grades.
 */
using AisDatabaseCore;
using AisIssoCore;
using AisIssoCore.IssoTree;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Nodes;
using AisSysUtils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_V_REM_PLAN_EXEC : aisIssoPartObject_I_REM_PLAN_EXEC
    {
        public aisIssoPartObject_V_REM_PLAN_EXEC(aisIssoViewForm form) : base(form) { }
    }
}
