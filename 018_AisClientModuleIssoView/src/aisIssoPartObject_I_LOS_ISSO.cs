/*
 * Declares a part object with no members of its own, so everything it does is inherited from
 * aisIssoPartObjectSingleRow; its single constructor only forwards the view form to that base.
 */
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using System.Windows.Forms;
using AisKniga;
using AisIssoEnum;
using AisClientModuleIssoView.ColumnsHider;
using TorvoTra;
using TorvoTra.CheckPoint;
using AisClientModuleIssoView.ais7GridControl;
using AisClientModuleIssoView.ais7GridControl.Editors;
using AisSysUtils;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using LannoVan;
using System.ServiceModel;
using Ais7PortalIntegration;
using Ais7Utils;
using Ais7IssoManagement;


namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_LOS_ISSO : aisIssoPartObjectSingleRow
    {
        
        /// <summary>
        /// Adds no setup beyond what the base constructor does with the given form.
        /// </summary>
        public aisIssoPartObject_I_LOS_ISSO(aisIssoViewForm form)
            : base(form)
        {
        }

    }

}
