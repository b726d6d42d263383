/*
 * Checker for the I_ISSO group: the constructor takes the group code and its caption from the
 * security module's table info, and message building is left to the base class.
 */
using System.Collections.Generic;
using AisDatabaseCore;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using AisIssoEnum;
using Ais7Sequrity;

namespace Ais7IssoManagement.IssoCheck
{
    class ais7WarningCheckerI_ISSO : ais7WarningChecker
    {
        public ais7WarningCheckerI_ISSO()
        {
            issoGrKod = "I_ISSO";
            issoGrName = aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo(issoGrKod).Caption;
        }


        /// <summary>
        /// Adds nothing to the base result, so this group reports exactly what the inherited
        /// implementation returns.
        /// </summary>
        public override List<ais7WarningItem> GetMessages(int cIsso)
        {            
            return base.GetMessages(cIsso);
        }
    }
}
