/*
 * Declares the server-side check that maps a Windows identity and database set to user roles.
 */
using System.Security.Principal;
using AisDatabaseCore;
using AisModuleCore;
using AisSysUtils;

namespace Ais7Sequrity
{
    public interface Iais7SequrityServer
    {
        ais7UserRoleList CheckUser(WindowsIdentity userIdentity,int dbSet, out ais7SecurityItems itemsToCheck);
    }
}
