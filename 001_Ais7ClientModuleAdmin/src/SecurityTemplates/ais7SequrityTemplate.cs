/*
 * Abstract base for security templates: it keeps the security form and the host ribbon button,
 * whose drop-down menu derived classes extend with their own items in their constructors.
 */
using System.Windows.Forms;
using AisIssoManagementUI.IssoTree;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList.Nodes;
using AisModuleCore;
using AisIssoCore.IssoTree;
using AisSysUtils;
using Ais7ClientModuleAdmin.Forms;

namespace Ais7ClientModuleAdmin.SecurityTemplates
{
    public abstract class ais7SequrityTemplate
	{
        public FrmAis7Security form { get; protected set; }
		public BarButtonItem button{get; protected set;}
		    
        public ais7SequrityTemplate(FrmAis7Security form, BarButtonItem button,RibbonPage page)
		{
		    this.button =button;
            this.form = form;
        }

        
	}


    
}
