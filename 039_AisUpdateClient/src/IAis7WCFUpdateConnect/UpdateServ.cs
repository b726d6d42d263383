/*
 * Models the modules an update offers and works out which of them a peer needs. The modules are
 * server assemblies, client assemblies from ClnModules, and other files from an OtherModules tree.
 * ScanDirectory fills these lists from a folder. Difference compares them with the peer's modules
 * by version, keeps the selected items, adds items whose IsDepend test matches a kept name, and
 * appends every other file without a check. JoinedList flattens the result into one list.
 * ais7ScriptInfo builds a database script from a data row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IAis7Connect;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;

namespace IAis7WCFUpdateConnect
{
    [DataContract]
    public class ais7AssemblyData
    {        /// <summary>
        /// Сборки для установки на клиенте
        /// </summary>
        [DataMember]
        public ais7AssemblyList ClientData { get; protected set; }

        /// <summary>
        /// Сборки для установки на сервере
        /// </summary>
        [DataMember]
        public ais7AssemblyList ServerData { get; protected set; }

        /// <summary>
        /// Прочие файлы
        /// </summary>
        [DataMember]
        public ais7AssemblyList OtherData { get; protected set; }
        /// <summary>
        /// Full paths of the files under OtherModules. This property has no DataMember attribute,
        /// so the data contract serializer leaves it out.
        /// </summary>
        public List<string> OtherDataEx { get; protected set; }
        public ais7AssemblyList OtherDataExAsAssembly
        {
            get
            {
                ais7AssemblyList res = new ais7AssemblyList();

                foreach (var item in OtherDataEx)
                {
                    string d = Path.GetDirectoryName(item);
                    d = d.Substring(d.IndexOf("OtherModules") + "OtherModules".Length);
                    res.AList.Add(ais7Assembly.FromOtherFile(item, d));
                }

                return res;
            }
        }


        /// <summary>
        /// Starts every list empty, so callers and Difference can append without null checks.
        /// </summary>
        public ais7AssemblyData()
        {
             ClientData = new ais7AssemblyList();
             ServerData = new ais7AssemblyList();
             OtherData = new ais7AssemblyList();
             OtherDataEx = new List<string>();
        }

        /// <summary>
        /// The server list comes first in the parameter order, even though ClientData is assigned
        /// first.
        /// </summary>
        public ais7AssemblyData(ais7AssemblyList servData, ais7AssemblyList clnData)
        {
            ClientData = clnData;
            ServerData = servData;
            OtherData = new ais7AssemblyList();
            OtherDataEx = new List<string>();
        }

        /// <summary>
        /// Reads server assemblies from the root of path and client assemblies from its ClnModules
        /// subfolder, both filtered by ais7Assembly.ExtList. OtherData stays empty, and the other
        /// files are kept as paths in OtherDataEx.
        /// </summary>
        static public ais7AssemblyData ScanDirectory(string path)
        {
            ais7AssemblyData res = new ais7AssemblyData();
            res.ServerData = ais7AssemblyList.ScanDirectory(path, ais7Assembly.ExtList);
            res.ClientData =  ais7AssemblyList.ScanDirectory(path + @"\ClnModules", ais7Assembly.ExtList);
            res.OtherData = new ais7AssemblyList();
            res.OtherDataEx = ais7AssemblyList.OtherModulesFiles(path).ToList(); 
            return res;
        }

        /// <summary>
        /// Adds the assembly's name, then recursively the names of everything in its DependsOn
        /// tree. A shared dependency is added once for each item that reaches it, so names may
        /// repeat.
        /// </summary>
        private void AddList(List<string> list, ais7Assembly aa) 
        {
            list.Add(aa.name);
            foreach (var item in aa.DependsOn.AList)
                AddList(list, item);
        }

        /// <summary>
        /// Возвращает список сборок, версии сборок в котором больше, чем в переданном
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public ais7AssemblyData Difference(ais7AssemblyList source)
        {
            // Works on copies of both lists and later removes the unselected items from the
            // copies, so this object's lists are not changed.
            ais7AssemblyData res = new ais7AssemblyData();
            res.ClientData.AList.AddRange(ClientData.AList);
            res.ServerData.AList.AddRange(ServerData.AList);

            List<string> aName = new List<string>();

            foreach (ais7Assembly item in ClientData.AList)
                if ((source[item.name] == null) ||
                    (source[item.name].version < item.version))
                {
                    // Names are trimmed and lower-cased, so the RemoveAll below matches them
                    // regardless of case or surrounding spaces.
                    aName.Add(item.name.Trim().ToLower());
                    AisLog.aisLogger.Write(String.Format("Сборка {0} версия {1}/{2} - требуется обновление",
                        item.name,
                        source[item.name] != null ? source[item.name].version.ToString() : "[сборка отсутствует]",
                        item.version));
                }
            res.ClientData.AList.RemoveAll(item => !aName.Contains(item.name.Trim().ToLower()));

            aName.Clear();

            foreach (ais7Assembly item in ServerData.AList)
                if ((source[item.name] == null) ||
                    (source[item.name].version < item.version))
                {
                    aName.Add(item.name.Trim().ToLower());
                    AisLog.aisLogger.Write(String.Format("Сборка {0} версия {1}/{2} - требуется обновление",
                        item.name,
                        source[item.name] != null ? source[item.name].version.ToString() : "[сборка отсутствует]",
                        item.version));
                }
            res.ServerData.AList.RemoveAll(item => !aName.Contains(item.name.Trim().ToLower()));

            // Adds any item whose IsDepend test matches a selected name, even if its own version
            // is current. The name list is fixed before the loop, so items added here do not pull
            // in more items.
            aName = res.ClientData.AList.ConvertAll<string>(item => item.name);
            foreach (var item in ClientData.AList)
                if (item.IsDepend(aName) && !res.ClientData.AList.Contains(item))
                    res.ClientData.AList.Add(item);

            aName = res.ServerData.AList.ConvertAll<string>(item => item.name);
            foreach (var item in ServerData.AList)
                if (item.IsDepend(aName) && !res.ServerData.AList.Contains(item))
                    res.ServerData.AList.Add(item);

            // Other files are included in full, with no version check.
            res.OtherData.AList.AddRange(this.OtherDataExAsAssembly.AList);

            return res;
        }


        /// <summary>
        /// Unlike the list overload, this does not select an item the peer lacks. It selects only
        /// items the peer has at a lower version, and AddList then adds the names of their whole
        /// DependsOn tree.
        /// </summary>
        public ais7AssemblyData Difference(ais7AssemblyData source)
        {
            ais7AssemblyData res = new ais7AssemblyData();
            res.ClientData.AList.AddRange(ClientData.AList);
            res.ServerData.AList.AddRange(ServerData.AList);

            List<string> aName = new List<string>();

            foreach (ais7Assembly item in ClientData.AList)
                if ((source.ClientData[item.name] != null) &&
                    (source.ClientData[item.name].version < item.version))
                    AddList(aName, item);

            // Matches names exactly and with case, so an item kept only because its name came from
            // a DependsOn tree must spell its name the same way.
            res.ClientData.AList.RemoveAll(item => aName.IndexOf(item.name)==-1);

            aName.Clear();

            foreach (ais7Assembly item in ServerData.AList)
                if ((source.ServerData[item.name] != null) && 
                    (source.ServerData[item.name].version < item.version))
                        AddList(aName, item);
            res.ServerData.AList.RemoveAll(item => aName.IndexOf(item.name) == -1);
            
            aName = res.ClientData.AList.ConvertAll<string>(item => item.name);
            foreach (var item in ClientData.AList)
                if (item.IsDepend(aName) && !res.ClientData.AList.Contains(item))
                    res.ClientData.AList.Add(item);

            aName = res.ServerData.AList.ConvertAll<string>(item => item.name);
            foreach (var item in ServerData.AList)
                if (item.IsDepend(aName) && !res.ServerData.AList.Contains(item))
                    res.ServerData.AList.Add(item);

            res.OtherData.AList.AddRange(this.OtherDataExAsAssembly.AList);

            return res;
        }

        /// <summary>
        /// Получить сборки клиента и сервера в одном списке
        /// </summary>
        public ais7AssemblyList JoinedList
        {
            get
            {
                // Other files are appended only when at least one client or server assembly is
                // present. An update with no assembly changes therefore gives an empty list.
                ais7AssemblyList res = new ais7AssemblyList();
                res.AddRange(ClientData.AList);
                res.AddRange(ServerData.AList);
                if (res.Count > 0)
                    res.AddRange(OtherData.AList);
                return res;
            }
        }

        public int Count
        {
            get
            {
                // Counts only client and server assemblies and ignores other files, matching the
                // emptiness check in JoinedList.
                return ClientData.Count + ServerData.Count;
            }
        }
    }



    [DataContract]
    public class ais7ScriptInfo
    {
        [DataMember]
        public String PgBody { get; protected set; }
        [DataMember]
        public Version Version { get; protected set; }
        [DataMember]
        public bool NeedRestart { get; protected set; }

        public ais7ScriptInfo()
        {
        }

        /// <summary>
        /// Builds the version as 7.14.id, so two scripts compare by id alone. For example, id 12
        /// gives 7.14.12, which is newer than 7.14.5. The id column must hold a boxed int, or the
        /// cast throws. A DBNull NeedRestart is read as true.
        /// </summary>
        public static ais7ScriptInfo FromRow(System.Data.DataRow row)
        {
            return new ais7ScriptInfo()
            {
                PgBody = row["pg_body"].ToString(),
                Version = new Version(7, 14, (int)row["id"]),
                NeedRestart = row["NeedRestart"] == DBNull.Value ? true : Convert.ToBoolean(row["NeedRestart"])
            };
        }
    }

}
