/*
 * Reads PostgreSQL connection settings from application config sections named "DbConnect_" plus a
 * DatabaseType member name, and turns them into Npgsql connection strings. Items missing from the
 * requested section are filled from the Main section, and the port finally falls back to its
 * DefaultValue attribute. getConfigItems does this merging for the instance constructor and for
 * both static ConnectionFromConfig methods.
 */
using AisLog;
using AisSysUtils;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;

namespace Ais7Database
{
    /// <summary>
    /// Инкапсулирующий класс для конфигурации. Есть возможность получить 
    /// </summary>
    public class aisDatabaseConfig
    {
        //возможно, для будущего использование
        public class DatabaseName : Attribute
        {
            /// <summary>
            /// Stores a display name attached to DatabaseType members; nothing in this class reads
            /// it.
            /// </summary>
            public DatabaseName(string name)
            {
                Name = name;
            }

            public string Name { get; protected set; }
        }

        //Имена в секции конфигурации
        internal enum dbConfigItem
        {
            dbHost,
            /// <summary>
            /// This DefaultValue is the only default declared, and getConfigItems applies it when
            /// neither section supplies a port.
            /// </summary>
            [DefaultValueAttribute("5432")]
            dbPort,
            dbName,
            dbUser,
            dbPass
        };

        /// <summary>
        /// Тип окружения, для которого можно читать конфигурацию.
        /// </summary>
        //Если добавлять тип, то обязательно нужно добавлять и секцию конфига для Npgsql в файле AisSystem.exe.config.
        //Атрибуты аналогичны описанию секции конфига. Необязательные поля: dbPass, dbPort, DefaultValue можно добавить только в конфиг, но не в элипические скобки.
        public enum DatabaseType
        {
            /// <summary>
            /// Sections are looked up by the member name, such as DbConnect_Main; the Description
            /// values are not read here, and Portal and Phobos share the same description.
            /// </summary>
            [Description("main")]
            [DatabaseName("Основная")]
            Main,
            [Description("portal")]
            [DatabaseName("Портал")]
            Portal,
            [Description("catalogue")]
            Catalogue,
            [Description("statistics")]
            Statistics,
            [Description("portal")]
            [DatabaseName("Фобос")]
            Phobos,
            [Description("aisisso")]
            [DatabaseName("АисИссо-Н")]
            AisIsso,
            [Description("notes")]
            [DatabaseName("Заметки Иссо")]
            Notes,
            Server
        };

        //Здесь хранятся считанные значения
        internal Dictionary<dbConfigItem, string> Values { get; set; }
        

        /// <summary>
        /// Получить конфигурацию по типу из секции конфига.
        /// </summary>
        internal string this[dbConfigItem item] { get => Values[item]; }

        /// <summary>
        /// When neither section exists, Values is empty and the indexer throws KeyNotFoundException
        /// for any item.
        /// </summary>
        internal aisDatabaseConfig(DatabaseType dbType)
        {
            Values = getConfigItems(dbType);
        }

        public static bool DbConfigExists(DatabaseType dbType)
        {
            // True only when the section exists and was parsed as a NameValueCollection.
            return ConfigurationManager.GetSection($"DbConnect_{dbType.ToString()}") is NameValueCollection;
        }

        public static string ConnectionFromConfig(DatabaseType dbType)
        {
            // With no section at all the dictionary is empty, so the defaults here apply: empty
            // strings and port 5432. Otherwise every key is present and its value is passed on as
            // read.
            var values = getConfigItems(dbType);
            
            return ConnectionFromValues(host: values.ContainsKey(dbConfigItem.dbHost) ? values[dbConfigItem.dbHost] : "",
                                        port: values.ContainsKey(dbConfigItem.dbPort) ? Convert.ToInt32(values[dbConfigItem.dbPort]) : 5432,
                                        name: values.ContainsKey(dbConfigItem.dbName) ? values[dbConfigItem.dbName] : "", 
                                        user: values.ContainsKey(dbConfigItem.dbUser) ? values[dbConfigItem.dbUser] : "", 
                                        pass: values.ContainsKey(dbConfigItem.dbPass) ? values[dbConfigItem.dbPass] : "");
        }

        public static string ConnectionFromValues(string host, int port, string name, string user, string pass)
        {
            NpgsqlConnectionStringBuilder csb = new NpgsqlConnectionStringBuilder();
            csb.Host = host;
            csb.Port = port;
            csb.Username = user;
            csb.Password = pass;
            csb.Database = name;
            csb.Enlist = false; // Mono оставляет на главном потоке открытую транзакцию после открытия хоста WCF
            // A trailing ';' is appended to the builder's output.
            return csb.ToString() + ';';
        }

        public static string ConnectionFromConfig(string dbName)
        {
            // Always reads the Main section; a non-empty dbName replaces only the database name.
            var values = getConfigItems(DatabaseType.Main);
            return ConnectionFromValues(host: values.ContainsKey(dbConfigItem.dbHost) ? values[dbConfigItem.dbHost] : "",
                                        port: values.ContainsKey(dbConfigItem.dbPort) ? Convert.ToInt32(values[dbConfigItem.dbPort]) : 5432,
                                        name: string.IsNullOrEmpty(dbName) ? (values.ContainsKey(dbConfigItem.dbName) ? values[dbConfigItem.dbName] : "") : dbName,
                                        user: values.ContainsKey(dbConfigItem.dbUser) ? values[dbConfigItem.dbUser] : "",
                                        pass: values.ContainsKey(dbConfigItem.dbPass) ? values[dbConfigItem.dbPass] : "");
        }

        #region Приватный функции

        //Получение конфигурационных значений
        static Dictionary<dbConfigItem, string> getConfigItems(DatabaseType dbType)
        {
            Dictionary<dbConfigItem, string> returning = new Dictionary<dbConfigItem, string>();
            //ищем конфиг для указанного типа
            NameValueCollection source = ConfigurationManager.GetSection($"DbConnect_{dbType.ToString()}") as NameValueCollection;
            //ищем конфиг для основной базы для заполнения нулов
            NameValueCollection sourceMain = (dbType == DatabaseType.Main ? source : ConfigurationManager.GetSection($"DbConnect_{DatabaseType.Main.ToString()}") as NameValueCollection);

            // If neither the requested section nor Main exists, an empty dictionary is returned.
            if (source != null || sourceMain != null)
                foreach (dbConfigItem item in Enum.GetValues(typeof(dbConfigItem)))
                {
                    //достаем из основного, и, если есть, переписываем на указанный
                    string val = source != null ? source[item.ToString()] : sourceMain[item.ToString()];
                    if (string.IsNullOrEmpty(val))
                        val = sourceMain != null ? sourceMain[item.ToString()] : null;
                    if (string.IsNullOrEmpty(val) && aisEnum.GetEnumAttibute<DefaultValueAttribute>(item) != null)
                        val = aisEnum.GetEnumAttibute<DefaultValueAttribute>(item).Value?.ToString();

                    // Each enum item is added exactly once, and its value may still be null when
                    // no source has it and no default is declared.
                    returning.Add(item, val);
                }

            return returning;
        }

        #endregion
    }
}
