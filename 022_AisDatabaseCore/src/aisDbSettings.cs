/*
 * Holds session settings that are written into a temporary session table. Each property tagged
 * with DbID becomes one row: its id is the attribute number and its value is the property's text.
 * SettingsSqlText emits the drop, create and insert script. DatabaseID and ExecuteTimeout carry no
 * DbID, so they travel in the data contract but never reach the session table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisModuleCore;
using AisSysUtils;
using System.Reflection;
using System.Runtime.Serialization;

namespace AisDatabaseCore
{
    /// <summary>
    /// Marks a property for the session table. Id becomes the row id, which is the table's primary
    /// key, so it must be unique among the marked properties.
    /// </summary>
    internal class DbID : Attribute
    {
        public int Id { get; protected set; }

        public DbID(int id)
        {
            Id = id;
        }
    }

    // DataContract: при приеме по WCF объект создается без конструктора (он читает ключ и SID вызывающего)
    [DataContract]
    public class aisDbSettings
    {
        [DbID(0), DataMember]
        public int SkipTriggers { get; set; } = 0;

        [DbID(10), DataMember]
        public string UserID { get; set; } = "";

        [DbID(20), DataMember]
        public long KeyID { get; set; } = 0;

        [DbID(21), DataMember]
        public int ContractId { get; set; } = 0;

        [DbID(10000), DataMember]
        public bool UseFullDorName { get; set; } = true;

        [DbID(30), DataMember]
        public int IssoByMaterial { get; set; } = 0;

        /// <summary>
        /// The initializer reads the coordinator on every construction; both constructors then
        /// overwrite KeyID and UserID.
        /// </summary>
        [DataMember]
        public int DatabaseID { get; set; } = aisAppCoordinator.Instance.DatabaseId;

        [DataMember]
        public int ExecuteTimeout { get; set; } = 600;

        public aisDbSettings()
        {
            // The key comes from the system-id module found through the coordinator.
            KeyID = aisAppCoordinator.Instance.GetModule<IaisSystemId>().GetKey();
            UserID = aisAppCoordinator.Instance.UserSid;
        }

        public aisDbSettings(long keyId)
        {
            KeyID = keyId;
            UserID = aisAppCoordinator.Instance.UserSid;
        }

        public override string ToString()
        {
            return SettingsSqlText;
        }

        /// <summary>
        /// The value column holds at most 100 characters, so each property's text has to fit that
        /// width for the insert to succeed.
        /// </summary>
        public string SettingsSqlText => insertSqlText != null ? "drop table if exists session;\r\n" +
                   "                       CREATE TEMPORARY TABLE session (\r\n" +
                   "                         id integer NOT NULL PRIMARY KEY,\r\n" +
                   "                         value character varying(100)\r\n" +
                   "                       ); \r\n" +
                   "                       insert into session values " + insertSqlText + ";" : null;



        private string insertSqlText
        {
            get
            {
                List<string> inserValues = new List<string>();
                foreach (PropertyInfo info in GetType().GetProperties())
                {
                    DbID[] rvalues = (DbID[])info.GetCustomAttributes(typeof(DbID), false);
                    // Each value is written via ToString and quoted with inner quotes doubled, so
                    // SkipTriggers 0 gives (0, '0') and UseFullDorName true gives (10000, 'True').
                    if (rvalues.Length > 0)
                        inserValues.Add($"({rvalues.First().Id}, '{(info.DeclaringType.IsEnum ? ((int)info.GetValue(this)).ToString() : info.GetValue(this).ToString()).Replace("'", "''")}')");
                }
                return inserValues.Count > 0 ? string.Join(",", inserValues) : null;
            }
        }
    }
}
