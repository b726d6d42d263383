/*
 * Shows a structure's change history as a section whose AllowEdit is always false. The portaluser
 * column is the exception: it gets a RepositoryItemPortalUser editor with read-only cleared, in
 * both the horizontal column and the vertical row of the grid.
 */
using AisDatabaseCore;
using AisModuleCore;
using DevExpress.XtraBars.Ribbon;
using System.Windows.Forms;
using Ais7PortalIntegration;
using AisClientModuleIssoView.ais7GridControl;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_CHANGES : aisIssoPartObject
    {
        public override bool AllowEdit
        {
            get
            {
                return false;
            }
        }

        public aisIssoPartObject_I_CHANGES(aisIssoViewForm form)
            : base(form)
        { }

        public override void Init(int CIsso, AisIssoCore.IssoTree.aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);

            // The column is adjusted in both layouts because the grid keeps a separate column
            // object and row object for it.
            var PortalUser = (rootGrid as ais7VGridControl).GridColumns["portaluser"];
            PortalUser.HGridColumn.OptionsColumn.ReadOnly = false;
            PortalUser.HGridColumn.ColumnEdit = new Ais7UI.ClientInterface.RepositoryItemPortalUser();

            PortalUser.VGridRow.Properties.ReadOnly = false;
            PortalUser.VGridRow.Properties.RowEdit = new Ais7UI.ClientInterface.RepositoryItemPortalUser();
        }
    }
}
