/*
 * Holds a description, a creation date and a list of (group id, column name) pairs, with a
 * built-in Default and conversion to and from XML text. Groups derives the distinct group ids from
 * Items. Filter maps those ids to group names read from the database and keeps only the matching
 * names of a given list. ToXml and FromXml go through XmlSerializer and swallow errors, returning
 * an empty string or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisSysUtils;
using AisIssoCore;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using AisModuleCore;
using AisDatabaseCore;
using System.Data;

namespace AisIssoCore.IssoTree
{
    public class aisShortViewSettings
    {
        public const string noValue = "[нет значения]";
        
        /// <summary>
        /// Parameterless constructors, here and on Item, let XmlSerializer rebuild objects. Items
        /// is created in every constructor, so a new object starts with an empty list.
        /// </summary>
        public aisShortViewSettings()
        {
            Items = new List<Item>();
        }

        public aisShortViewSettings(DateTime DateCreate, string Description)
        {
            Items = new List<Item>();
            this.DateCreate = DateCreate;
            this.Description = Description;
        }

        /// <summary>
        /// XmlIgnore keeps Groups and Id out of the XML, so a deserialized object has Id 0 until it
        /// is set. Repeated group ids appear once: the Default gives 10, 70, 190, 200 and 640.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public int[] Groups
        {
            get
            {
                return Items.ConvertAll<int>(i => i.SourceGroup).Distinct().ToArray();
            }
        }

        public List<Item> Items { get; set; }

        [System.Xml.Serialization.XmlIgnore()]
        public int Id { get; set; }
        public DateTime DateCreate { get; set; }
        public string Description { get; set; }

        public class Item
        {
            public int SourceGroup { get; set; }
            public String SourceCoulumn { get; set; }

            public Item(int group, string column)
            {
                SourceGroup = group;
                SourceCoulumn = column;
            }

            public Item() { }
            
        }

        /// <summary>
        /// Builds a fresh instance on every access, so a caller can change it without affecting
        /// later reads.
        /// </summary>
        public static aisShortViewSettings Default
        {
            get
            {
                aisShortViewSettings item = new aisShortViewSettings();
                item.Description = "[По умолчанию]";
                item.Id = 0;
                item.Items.Add(new Item(10, "UPR"));
                item.Items.Add(new Item(10, "SuperType"));
                item.Items.Add(new Item(10, "C_TYPISSO"));
                item.Items.Add(new Item(70, "CXEMA"));
                item.Items.Add(new Item(70, "K_POLOS"));
                item.Items.Add(new Item(190, "C_MPSBM"));
                item.Items.Add(new Item(190, "C_TYPPRCH"));
                item.Items.Add(new Item(200, "B_MP"));
                item.Items.Add(new Item(640, "OTC_EXP"));
                return item;
            }
        }

        /// <summary>
        /// Queries the database module each time it is read. When VtoI changes a group's name, both
        /// spellings are added under the same id, so either form can match in Filter.
        /// </summary>
        private List<AisSysUtils.aisListItem<int>> CGroups
        {
            get
            {
                IaisDatabase database = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                List<AisSysUtils.aisListItem<int>> Result = new List<aisListItem<int>>();
                DataRow[] rows = database.ExecSQLReader("select C_GR_CONSTR, N_GR_CONSTR, VtoI(N_GR_CONSTR) as N_GR_CONSTR2 from V_GR_CONSTR_MAIN").Select();
                foreach (DataRow row in rows)
                {
                    if (row["N_GR_CONSTR"].ToString() != row["N_GR_CONSTR2"].ToString())
                    {
                        Result.Add(new aisListItem<int>(Convert.ToInt32(row["C_GR_CONSTR"]), row["N_GR_CONSTR"].ToString()));
                        Result.Add(new aisListItem<int>(Convert.ToInt32(row["C_GR_CONSTR"]), row["N_GR_CONSTR2"].ToString()));
                    }
                    else
                        Result.Add(new aisListItem<int>(Convert.ToInt32(row["C_GR_CONSTR"]), row["N_GR_CONSTR"].ToString()));

                }
                return Result;
            }
        }

        /// <summary>
        /// Keeps the entries of dependsOn that equal a name of any group used by Items, preserving
        /// their order and repeats. With Items only in group 70, names belonging to every other
        /// group are dropped.
        /// </summary>
        internal List<string> Filter(List<string> dependsOn)
        {
            List<string> сGroups = CGroups.Where(i => this.Groups.Contains(i.Id)).ToList().ConvertAll<string>(i=>i.Name).ToList();
            return dependsOn.Where(i => сGroups.Contains(i)).ToList();
        }

        /// <summary>
        /// Any serialization failure is swallowed and yields an empty string.
        /// </summary>
        public string ToXml()
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(aisShortViewSettings));
                StringWriter writer = new StringWriter();
                serializer.Serialize(writer, this);
                return writer.ToString();
            }
            catch { }
            return "";
        }

        /// <summary>
        /// DTDs are prohibited and no resolver is set, so a document containing a DTD fails to
        /// parse. That, or any other error, returns null; so does a root element whose type is not
        /// aisShortViewSettings.
        /// </summary>
        public static aisShortViewSettings FromXml(string xmlText)
        {
            try
            {
                System.IO.StringReader reader = new StringReader(xmlText);
                XmlSerializer serializer = new XmlSerializer(typeof(aisShortViewSettings));
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (XmlReader xmlReader = XmlReader.Create(reader, settings))
                    return serializer.Deserialize(xmlReader) as aisShortViewSettings;
            }
            catch { }
            return null;
        }
    }

}
