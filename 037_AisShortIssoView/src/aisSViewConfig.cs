/*
 * Builds short-view configurations, each a list of items that pair a table with the columns to
 * show. Total reads the construction groups from the database, FromFile reads one XML file of
 * table and column pairs, and Default merges every embedded resource ending in ".asq". The file
 * and resource paths both go through fromSaver, which groups the columns by table and adds an
 * i_defect item if none was given.
 */
using AisDatabaseCore;
using AisModuleCore;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace AisShortIssoView
{
    public class aisSViewConfig
    {
        public string name { get; set; }
        public string description { get; set; }
        public aisSViewConfigItem[] items { get; set; }

        /// <summary>
        /// Group ids of the items, in item order.
        /// </summary>
        public int[] cRgConstrs => items.Select(i => i.cGrConstr).ToArray();

        /// <summary>
        /// Returns the first item for the group, or null if no item has it.
        /// </summary>
        public aisSViewConfigItem this[int cGrConstr] => items.FirstOrDefault(i => i.cGrConstr == cGrConstr);

        public static aisSViewConfig Total()
        {
            // Keeps groups under 1000 for which a table exists whose name is i_ followed by the
            // group name from its third character on, skipping parent_view -1 and the listed
            // codes, ordered by group code.
            var items = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(
                @"select s_gr_constr.c_gr_constr, vtoi(n_gr_constr)
                from s_gr_constr 
	                left outer join pg_catalog.pg_tables on pg_tables.tablename = 'i_'||substring(n_gr_constr, 3)
                where c_gr_constr < 1000 and pg_tables.tablename is not null and 
	                (parent_view <> -1 or parent_view is null) and 
	                c_gr_constr not in (318, 540, 560, 600, 650, 682, 683, 700, 720, 750, 760, 770, 780, 782, 790, 900)
                order by c_gr_constr")
                .Select()
                .Select(i => new Tuple<int, string>(Convert.ToInt32(i[0]), i[1].ToString()))
                .ToArray();

            return new aisSViewConfig
            {
                name = "Полный набор",
                items = items.Select(i => aisSViewConfigItem.Total(i.Item1)).ToArray()
            };
        }

        private static aisSViewConfig fromSaver(Saver saver)
        {
            var result = new aisSViewConfig();
            var items = new System.Collections.Generic.List<aisSViewConfigItem>();
            // Each table name is taken once, in first-seen order; Split keeps the text after the
            // last dot, so "public.i_defect" becomes "i_defect".
            foreach (var tname in saver.Items.Select(i => i.ParentTableName).Distinct())
            {
                // Columns for one table are gathered from every entry that names it.
                string[] columns = saver.Items.Where(i => i.ParentTableName == tname).Select(i => i.ColumnName).ToArray();
                items.Add(new aisSViewConfigItem(tname.Split('.').Last(), columns));
            }
            // Makes sure the defect list is always part of the view, showing at least the n_def
            // column.
            if (!items.Any(i => i.tableInfo.Name == "i_defect"))
                items.Add(new aisSViewConfigItem("i_defect", new string[] { "n_def" }));
            result.items = items.ToArray();
            return result;
        }

        public static aisSViewConfig FromFile(string file)
        {
            var ser = new XmlSerializer(typeof(Saver));
            Saver save;
            using (TextReader reader = new StreamReader(file))
            {
                save = (Saver)ser.Deserialize(reader);
            }
            return fromSaver(save);
        }

        private static string[] getResFiles()
        {
            // Resources are looked up in the assembly whose code called this method.
            Assembly _assembly = Assembly.GetCallingAssembly();
            var fName = ".asq";
            // Only resource names ending in ".asq" are treated as query files.
            return _assembly.GetManifestResourceNames().Where(str => str.EndsWith(fName)).ToArray();
        }

        private static string getDefaultFile(string resourceName)
        {
            Assembly _assembly = Assembly.GetCallingAssembly();

            Stream stream = _assembly.GetManifestResourceStream(resourceName);
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        public static aisSViewConfig Default()
        {
            Saver saver = new Saver();

            var fNames = getResFiles();

            foreach (var f in fNames)
            {
                var ser = new XmlSerializer(typeof(Saver));
                using (TextReader reader = new StringReader(getDefaultFile(f)))
                {
                    // A resource that fails to deserialize, or whose items cannot be added, is
                    // reported on the console and skipped, and the remaining resources are still
                    // merged.
                    try
                    {
                        var save = (Saver)ser.Deserialize(reader);
                        saver.AddRange(save.Items);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine("Error parsing " + f + ": " + ex.Message);
                    }
                }
            }
            // Pairs repeated across several resources are removed before grouping, so no table
            // lists the same column twice.
            return fromSaver(saver.Distinct());
        }
    }
}
