/*
 * Exposes the same parameter view, calculation buttons and gabh/ygabh handling as
 * aisIssoPartObject_I_ADP under another class name, adding nothing of its own.
 */
using AisIssoCore;
using DevExpress.XtraGrid.Columns;
using AisIssoEnum;
using Ais7UI.ClientInterface;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;
using AisDatabaseCore;
using AisModuleCore;
using AisConfig;
using AisClientModules;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_V_ADP : aisIssoPartObject_I_ADP
    {
        public aisIssoPartObject_V_ADP(aisIssoViewForm form):
            base(form)
        { }
    }
}
