/*
 * Reuses the I_ISSO checker unchanged, with the same group code and checks.
 */
using AisDatabaseCore;
using AisIssoEnum;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using Ais7Sequrity;

namespace Ais7IssoManagement.IssoCheck
{
    class ais7WarningCheckerV_ISSO : ais7WarningCheckerI_ISSO
    {
        
    }
}
