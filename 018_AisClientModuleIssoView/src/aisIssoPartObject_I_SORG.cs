/*
 * Shows the I_SORG parameter group. Editing is further limited by the "AllowEditI_SORG"
 * configuration key, and after each save of the root grid the structure title and the structure
 * list are refreshed.
 */
using AisClientModuleIssoView.ais7GridControl;
using AisClientModuleIssoView.ais7GridControl.Editors;
using AisConfig;
using AisDatabaseCore;
using AisDatabaseCore.Drivers;
using AisIssoCore;
using AisModuleCore;
using AisSysUtils;
using System;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_SORG : aisIssoPartObject
    {
        public aisIssoPartObject_I_SORG(aisIssoViewForm form)
            : base(form)
        {
        }

        public override void Init(int CIsso, AisIssoCore.IssoTree.aisIssoTreeTable myObject, DevExpress.XtraBars.Ribbon.RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);
            rootGrid.AfterSave += rootGrid_AfterSave;
        }

        public override bool AllowEdit
        {
            get
            {
                // Editing is blocked when the key is empty or parses as false. "true" allows
                // editing, and so does any non-empty value that does not parse as a boolean.
                // Either way, base.AllowEdit must also be true.
                string access = aisAppCoordinator.Instance.GetModule<IaisConfig>().KeyValueString("AllowEditI_SORG");

                bool allow;
                bool f = (String.IsNullOrEmpty(access) || (Boolean.TryParse(access, out allow) && !allow));

                return base.AllowEdit && !f;
            }
        }
        /// <summary>
        /// A save can change data shown in the title and the list, so both are refreshed.
        /// </summary>
        void rootGrid_AfterSave(object sender, EventArgs e)
        {
            myModuleForm.RefreshIssoTitle();
            myModuleForm.IssoModule.RefreshIssoList();
        }
    }
}
