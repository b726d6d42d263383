/*
 * Acts as a server module whose lifecycle methods only return fixed results, with the real work in
 * GetAssemblyList. That method tags the cached assembly collection with module ids from the
 * sys_module table and from ModulesID, then sorts it by id. It then maps each requested module
 * name to its assembly and collects it together with its dependencies, depth-first and without
 * duplicates.
 */
using AisDatabaseCore;
using AisModuleCore;
using IAis7Connect;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ais7ServerCore
{
    public class ais7AssemblyLoader : IaisServerModule
    {
        private const string XmlFileName = "ais7AssemblyInfo.xml";
        private Dictionary<string, int> ModulesID = new Dictionary<string, int>();

        public aisModuleInitResult Init()
        {
            return aisModuleInitResult.OK;
        }

        public Type getWCFInterface()
        {
            return null;
        }

        public aisStartOrder StartOrder()
        {
            return aisStartOrder.Normal;
        }

        public void UpdateParams(aisModuleParams mParams)
        {
        }

        public bool Start(aisModuleParams mParams)
        {
            return true;
        }

        public void Terminate()
        {
        }

        public void SendMessage(int MessageId, object MessageData)
        {
        }

        public bool Equals(aisModuleParams mParams)
        {
            return true;
        }

        public bool StoreItInCollection()
        {
            return true;
        }


        public ais7AssemblyList GetAssemblyList(List<string> modules)
        {
            var list_cached = ais7Assembly.Assemblyes;
            var DB = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            foreach (System.Data.DataRow row in DB.GetTable("sys_module").Rows)
            {
                // Only the text before the first dot is kept and ".dll" appended, so a name like
                // Reports.Main becomes Reports.dll; the id column must hold an int or the cast
                // throws.
                var k = (row["name"].ToString()).Split('.')[0] + ".dll";
                var v = (int)row["id"];
                list_cached.SetModuleId(k, v);
            }
            // These entries are applied after the database ids.
            foreach (var module in this.ModulesID)
                list_cached.SetModuleId(module.Key, module.Value);

            list_cached.SortByModuleID();

            ais7AssemblyList result = new ais7AssemblyList();
            foreach (var module in modules)
            {
                // Requested names are mapped the same way, so they match the keys the ids were set
                // under.
                var m = module.Split('.')[0] + ".dll";
                AddAssembly(result, list_cached[m]);
            }
            return result;
        }

        private void AddAssembly(ais7AssemblyList list, ais7Assembly assembly)
        {
            // The name check stops repeats and keeps cyclic DependsOn chains from recursing
            // forever; each assembly is added before its dependencies.
            if (assembly != null && !list.AList.Any(i => i.name == assembly.name))
            {
                list.Add(assembly);
                for (int i = 0; i < assembly.DependsOn.Count; i++)
                    AddAssembly(list, assembly.DependsOn[i]);
            }
        }
    }
}
