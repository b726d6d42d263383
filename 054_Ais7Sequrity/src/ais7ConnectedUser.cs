/*
 * Represents one connected client session. The constructor creates a new GUID, stores it as
 * moduleGuid, passes it back to the caller through the out parameter, and records the connect and
 * activity times. ModuleList works out which client modules the session may open. It combines
 * fixed admin entries with role-based rows from sys_rolemodule and sys_module. It then keeps only
 * names that loaded assemblies export as aisClientModule types and appends matching
 * aisModulePlugin types. ToShort produces a compact summary of the session.
 */
using Ais7Admin.WCF;
using AisDatabaseCore;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using IAis7Connect;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Ais7Sequrity
{
    public class ais7ConnectedUser
    {
        public ais7UserRoleList roleList { get; protected set; }
        /// <summary>
        /// The security server module treats a dbId of zero as admin when it computes table access
        /// (user.dbId == 0).
        /// </summary>
        public int dbId { get; set; } = 0;

        public Queue<aisMessage4User> Messages { get; protected set; }
        public Guid moduleGuid { get; protected set; }
        public DateTime connected { get; protected set; }
        public DateTime lastActivity { get; set; }
        public String userName { get; protected set; }
        public String userSid { get; protected set; }
        public String ipAddress { get; protected set; }
        /// <summary>
        /// userGuid receives the same GUID that is stored in moduleGuid, so the caller can identify
        /// this session by it later.
        /// </summary>
        public ais7ConnectedUser(out Guid userGuid, String userName, String userSid, String ipAddress, ais7UserRoleList roleList)
        {
            Messages = new Queue<aisMessage4User>();
            this.roleList = roleList;
            moduleGuid = Guid.NewGuid();
            this.userSid = userSid;
            userGuid = moduleGuid;
            connected = DateTime.Now;
            lastActivity = DateTime.Now;
            this.userName = userName;
            this.ipAddress = ipAddress;
        }

        public ais7UserConnectedInfoShort ToShort()
        {
            return new ais7UserConnectedInfoShort(moduleGuid, userName, ipAddress, connected, lastActivity);
        }

        /// <summary>
        /// Pads the number with leading zeros to five characters, e.g. 42 becomes "00042". Numbers
        /// that are already longer are left unchanged. The padded id is put in front of module
        /// names so that the later string sort orders them by id.
        /// </summary>
        private String digit(int c)
        {
            String s = c.ToString();
            while (s.Length < 5) s = "0" + s;
            return s;
        }
        
        public List<String> ModuleList()
        {
            List<String> lst = new List<string>();
            // Admin logins get five fixed module names. They have no id prefix and no '_', so the
            // prefix stripping below leaves them whole.
            if (roleList.isAdminLogin)
            {
                lst.Add("Ais7ClientModuleAdmin.ais7ClientModuleAdmin");
                lst.Add("Ais7ClientModuleCallback.ais7ClientModuleCallback");
                lst.Add("Ais7ClientModuleHelp.ais7ClientModuleHelp");
                lst.Add("Ais7ClientModuleDatabaseHistory.ais7ClientModuleDatabaseHistory");
                lst.Add("Ais7ClientModuleCatalogEdit.ais7ClientModuleCatalogEdit");
            }
            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // First pass: modules whose lowest c_access over the ToString(true) roles is above 2
            // are added as keys such as "00042_name".
            string roles = roleList.ToString(true);
            DataTable dt = db.ExecSQLReader(String.Format("select m.name, m.id, min(rm.c_access) from sys_rolemodule rm, sys_module m                 " +
                "where rm.id_module=m.id and rm.c_role in ({0}) group by m.name, m.id having min(rm.c_access)>2 order by 2",roles));

            foreach (DataRow dr in dt.Rows)
                lst.Add(digit(Convert.ToInt32(dr[1])) + '_' + dr[0].ToString());

            // The second pass uses the ToString(false) roles and adds only keys not yet present.
            // The third query removes any key whose lowest access under these same roles is 2 or
            // less, even if the first pass added it.
            roles = roleList.ToString(false);
            dt = db.ExecSQLReader(String.Format("select m.name, m.id, min(rm.c_access) from sys_rolemodule rm, sys_module m                 " +
                "where rm.id_module=m.id and rm.c_role in ({0}) group by m.name, m.id having min(rm.c_access)>2 order by 2", roles));

            foreach (DataRow dr in dt.Rows)
                if (lst.IndexOf(digit(Convert.ToInt32(dr[1])) + '_' + dr[0].ToString()) == -1)
                    lst.Add(digit(Convert.ToInt32(dr[1])) + '_' + dr[0].ToString());

            dt = db.ExecSQLReader(String.Format("select m.name, m.id, min(rm.c_access) from sys_rolemodule rm, sys_module m                 " +
                "where rm.id_module=m.id and rm.c_role in ({0}) group by m.name, m.id having min(rm.c_access)<=2 order by 2", roles));

            foreach (DataRow dr in dt.Rows)
                if (lst.IndexOf(digit(Convert.ToInt32(dr[1])) + '_' + dr[0].ToString()) != -1)
                    lst.Remove(digit(Convert.ToInt32(dr[1])) + '_' + dr[0].ToString());

            // Sorting the padded keys orders the entries by module id. Everything up to and
            // including the first '_' is then dropped, e.g. "00042_A.B" becomes "A.B".
            lst.Sort();
            lst = lst.ConvertAll<String>(item => item.Substring(item.IndexOf('_') + 1));

            // -- Проверяем есть ли файл модуля
            List<string> files = new List<string>();
            foreach (var asm in ais7Assembly.Assemblyes.AList)
                if (asm.getExportTypes(typeof(aisClientModule), null) != null)
                    files.AddRange(asm.getExportTypes(typeof(aisClientModule), null).Select(i => i.ToLower()));

            // Only names that some loaded assembly exports as an aisClientModule type are kept.
            // The comparison ignores case.
            lst.RemoveAll(i => !files.Contains(i.ToLower()));

            // -- Проверяем есть ли файлы Plugin
            files.Clear();
            foreach (var asm in ais7Assembly.Assemblyes.AList)
            {
                // Plugin types are looked up against the surviving module names and appended.
                // Distinct then removes any repeats from either source.
                var aux = asm.getExportTypes(typeof(aisModulePlugin), lst.ToArray());
                if (aux != null && aux.Length > 0)
                    files.AddRange(aux);
            }

            lst.AddRange(files);

            return lst.Distinct().ToList();
        }
    }
}
