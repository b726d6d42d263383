using AisIssoManagement;
using AisIssoManagement.Commands;
using AisIssoManagement.PartObjects;
using AisIssoManagement.dbObjects;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using Ais7Sequrity.DataAccess;
using AisClientModuleIssoView.ViewControls;
using AisClientModuleIssoView.ioEcmRosIntegrationProxy;
using AisClientModuleIssoView.PriznXarLos;
using System.Windows.Forms;
using AisKniga;
using AisIssoEnum;
using AisClientModuleFoto.BridgeViewPhotoerHost;
using AisShortIsso.ViewCommands;
using AisClientModuleShortIsso.IssoNumberLX;
using AisClientModuleIssoView.ColumnsHider;
using TorvoTra;
using TorvoTra.CheckPoint;
using AisClientModuleIssoView.ais7GridControl;
using AisClientModuleIssoView.ais7GridControl.Editors;
using AisDatabaseCore.dbObjects.classes.AppRoles;
using AisClientModuleIssoView.ais7GridControl.GridView;
using AisKniga.ValueList;
using AisSysUtils;
using DevExpress.Utils;
using Ais7ReportCore.ais7ReportControl;
using DevExpress.XtraEditors.Controls;
using Ais7_3d.GeometryEditor;
using Ais7_3d.GeometryEditor.Cameras.FreeCamera;
using LannoVan;
using DevExpress.Data;
using System.ServiceModel;
using Ais7PortalIntegration;
using AisIssoCore.PlanningSection;
using AisIssoCore.WorkAcceptanceSection;
using Ais7Utils;
using Ais7UIControls.Editors.TableEditor;
using Ais7IssoManagement.PassConditions;
using AisIssoManagement.PassConditions;
using AisDatabaseCore.dbIntf.MetaData;
using Ais7IssoManagement;

using I_LOS_ISSO=AisClientModuleIssoView.dbObjectsOld.viewIssoTreeItem;

namespace AisClientModuleIssoView
{
    /// <summary>
    /// Single-row part object for the tree-item view; all behaviour comes from
    /// aisIssoPartObjectSingleRow, and this type only ties it to the I_LOS_ISSO alias.
    /// </summary>
    public class aisIssoPartObject_I_LOS_ISSO : aisIssoPartObjectSingleRow
    {
        
        /// <summary>
        /// The form is passed straight to the base constructor; no state of its own is kept.
        /// </summary>
        public aisIssoPartObject_I_LOS_ISSO(aisIssoViewForm form)
            : base(form)
        {
        }

    }

}
