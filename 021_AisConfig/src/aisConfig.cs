/*
 * Reads application settings by key from the process's app config, falling back to a built-in
 * defaults table. It also stores per-user configuration sections in a separate "<entry
 * assembly>.config.user" file under a per-application data folder. Keys with exactly one dot
 * address a named section read as a name/value collection, and all other keys go to appSettings.
 * The user-file path is built by getDataPath, created by userAppDir and named by userConfFile, and
 * each Get/SetUserSection call opens that file again. The ConfigurationSection subclasses use the
 * generic overloads, which key each section by its full type name.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Collections.Specialized;
using System.Globalization;

namespace AisConfig
{
	public class aisConfig
	{
		public static string keyValue(string keyName)
		{
			string retVal = null;
			// Exactly one dot selects a section lookup: "PlanningModule.OwnerMode" reads key
			// "OwnerMode" from section "PlanningModule". "a.b.c" (three parts) or "MasterPort"
			// read appSettings with the whole name. The section object is cast to
			// NameValueCollection, so a section of any other type throws here.
			if (keyName.Split('.').Length == 2)
			{
			  var sectionObject = ConfigurationManager.GetSection(keyName.Split('.').First());
				if (sectionObject != null)
                    retVal = ((NameValueCollection)sectionObject)[keyName.Split('.').Last()];
			}
			else
				retVal = ConfigurationManager.AppSettings[keyName];
			// A missing value falls back to the defaults table under the full key name, matched
			// case-insensitively. Defaults are returned untrimmed, and null when the key has no
			// default.
			if (retVal == null)
				return defaultValue(keyName);
			return retVal.Trim();
		}

        /// <summary>
        /// Fallback values, held as strings, for keys missing from config. The OrdinalIgnoreCase
        /// comparer lets "syncport" find "SyncPort".
        /// </summary>
        private static Dictionary<string, string> defaultCVars = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
          { "SmtpServer", "mail.nic.ru" },
          { "MasterHost", "server.example" },
          { "MasterPort", "9992" },
          { "1DGHost",    "server.example" },
          { "1DGPort",    "9992" },
          { "SyncEnabled",   "true" },
          { "SyncPort",   "9992" },
          { "SyncSkipSSync", "false" },
          { "SpellChecker", "true" },
          { "skipUpdate",   "false" },
          { "DemoServer", "false" },
          { "adminMail", "" },
          { "appType", "None" },
          { "IssoCheckHost", "server.example" },
          { "IssoCheckPort", "7779" },
          { "portGIS", "5101" },
          { "PcServer", "5030" },
          { "PcServersCount", "0" },
          { "skipTables", "" },
          { "PlanningHost", "10.10.1.13" },
          { "PlanningPort", "9996" },
          { "PlanningModule.OwnerMode", "false" },
          { "KGroupPort", "9998" },
          { "database", "10" },
          { "ForceKill", "false" },
          { "ServiceName", "AisServer;AbdmServer" },
          { "skipBackup", "false" },
          { "SkipDbUpdate", "false" },
          { "ExportMailList", "" },
          { "WinServerHost", "" },
          { "WinServerPort", "" },
          { "EmulateKeyID", "0" }
        };

		private static string defaultValue(string keyName)
		{
			if (defaultCVars.ContainsKey(keyName))
				return defaultCVars[keyName];
			return null;
		}

		/// <summary>
		/// Converts the table's string to T with Convert.ChangeType, e.g. "9992" to 9992 for int or
		/// "false" to false for bool. A key not in the table gives default(T) (0, false or null). A
		/// string that does not parse as T throws.
		/// </summary>
		private static T DefaultValue<T>(string keyName)
		{
			if (defaultCVars.ContainsKey(keyName))
				return (T)Convert.ChangeType(defaultCVars[keyName], typeof(T));
			return default(T);
		}

		/// <summary>
		/// A non-empty LogDir appSetting is used as is. Otherwise the path is
		/// LocalApplicationData\company\product\version, taken from the entry assembly's file
		/// version info, so each product version gets its own folder.
		/// </summary>
		static string getDataPath()
		{
			string logBasePath = ConfigurationManager.AppSettings["LogDir"];
            if (String.IsNullOrEmpty(logBasePath))
            {
                var assInfo = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
                var pathFmt = @"{0}\{1}\{2}\{3}";
                var company = assInfo.CompanyName;
                var product = assInfo.ProductName;
                var version = assInfo.ProductVersion;
                var basePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				return String.Format(CultureInfo.CurrentCulture, pathFmt, basePath, company, product, version);
            }
            else
                return logBasePath;
		}

		/// <summary>
		/// Creates the data folder if it is missing; every access checks again and returns the same
		/// path.
		/// </summary>
		private static string userAppDir
		{
			get
			{
        var dataPath = getDataPath();
				if (!Directory.Exists(dataPath)) Directory.CreateDirectory(dataPath);
				return dataPath;
			}
		}

		private static string userConfFile
		{
			get
			{
				// GetEntryAssembly is checked first so that userAppDir, which dereferences it,
				// runs only when an entry assembly exists. For an entry assembly named App the
				// file is "App.config.user" in that folder.
				return Assembly.GetEntryAssembly() != null ? Path.Combine(userAppDir, Assembly.GetEntryAssembly().GetName().Name + ".config.user") : null;
			}
		}

		/// <summary>
		/// Returns null when there is no entry assembly or when reading the named section throws.
		/// Errors while opening the file itself are not caught here.
		/// </summary>
		public static ConfigurationSection GetUserSection(string name)
		{
			ExeConfigurationFileMap map = new ExeConfigurationFileMap();
			try
			{
				if (map != null)
				{
					if (userConfFile != null) map.ExeConfigFilename = userConfFile;
					else return null;
					var fileCfg = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
					try
					{
						return fileCfg.Sections[name];
					}
					catch { }
					return null;
				}
				return null;
			}
			finally { }
		}

		/// <summary>
		/// Looks the section up under typeof(T).ToString(), the namespace-qualified name such as
		/// "AisConfig.aisConfigPrice", which is the key SetUserSection&lt;T&gt; writes. A failed
		/// lookup or cast is swallowed and yields null.
		/// </summary>
		public static T GetUserSection<T>() where T: ConfigurationSection
		{
			ExeConfigurationFileMap map = new ExeConfigurationFileMap();
			map.ExeConfigFilename = userConfFile;
      Configuration fileCfg = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
      T retVal = default(T);
      try
			{
				return (T)fileCfg.Sections[typeof(T).ToString()];
			}
			catch { }
			return retVal;
		}

    public static void SetUserSection(string name, ConfigurationSection section)
    {
      ExeConfigurationFileMap map = new ExeConfigurationFileMap();
      map.ExeConfigFilename = userConfFile;
      Configuration fileCfg = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
      ConfigurationSection cs = null;
      // A section that fails to load is removed so that the Add below can replace it.
      try
      {
        cs = fileCfg.GetSection(name);
      }
      catch
      {
        fileCfg.Sections.Remove(name);
      }
      // When a section of the same type already exists, its public writable properties, inherited
      // ones included, are copied from the argument instead of adding the argument object itself.
      if (cs != null && cs.GetType() == section.GetType())
      {
        foreach (PropertyInfo pi in cs.GetType().GetProperties())
          if (pi.CanWrite)
            pi.SetValue(cs, pi.GetValue(section, null), null);
      }
      else
      {
        // cs?.GetType() is null when no section exists, so this runs then too before the new
        // section is added under name.
        if (cs?.GetType() != section.GetType()) 
          fileCfg.Sections.Remove(name);
        fileCfg.Sections.Add(name, section);
      }
      // Save writes the user file; RefreshSection drops ConfigurationManager's cached copy of that
      // section name.
      fileCfg.Save();
      ConfigurationManager.RefreshSection(name);
    }

		public static void SetUserSection<T>(ConfigurationSection section) where T: ConfigurationSection
		{
			ExeConfigurationFileMap map = new ExeConfigurationFileMap();
			map.ExeConfigFilename = userConfFile;
			Configuration fileCfg = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
			// Same key as GetUserSection<T>, so a saved section is found again on load.
			var cs = fileCfg.GetSection(typeof(T).ToString());
			if (cs != null)
			{
				// Properties are enumerated from T but read from section, so section is expected
				// to be a T.
				foreach (PropertyInfo pi in typeof(T).GetProperties())
				{
					if (pi.CanWrite)
						pi.SetValue(cs, pi.GetValue(section, null), null);
				}
			}
			else
				fileCfg.Sections.Add(typeof(T).ToString(), section);
			fileCfg.Save();
			ConfigurationManager.RefreshSection(typeof(T).ToString());
		}

		public static T KeyValue<T>(string keyName)
		{
			// The default is looked up and converted before the config value is read, so a default
			// that cannot be converted to T throws even when the key is set.
			return KeyValue<T>(keyName, DefaultValue<T>(keyName));
		}

		/// <summary>
		/// Resolves the key the same way as keyValue but returns defValue, not the table entry,
		/// when nothing is found. A found value is trimmed and converted with the current culture,
		/// e.g. " 8000 " as int gives 8000.
		/// </summary>
		public static T KeyValue<T>(string keyName, T defValue)
		{
			string retVal = null;
			if (keyName.Split('.').Length == 2)
			{
				var sectionObject = ConfigurationManager.GetSection(keyName.Split('.').First());
				if (sectionObject != null)
					retVal = ((NameValueCollection)sectionObject)[keyName.Split('.').Last()];
			}
			else
				retVal = ConfigurationManager.AppSettings[keyName];
			if (retVal == null)
				return defValue;
			return (T)Convert.ChangeType(retVal.Trim(), typeof(T));
		}

	}

	/// <summary>
	/// Per-user pricing settings, each stored as a double attribute defaulting to 0.0 and read and
	/// written through the base-class indexer.
	/// </summary>
	public class aisConfigPrice : ConfigurationSection
	{
		public aisConfigPrice()
		{
			// MachineToLocalUser allows this section to be declared in per-user configuration
			// files as well as in machine and application ones.
			SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
		}

		[ConfigurationPropertyAttribute("overheads", DefaultValue = 0.0, IsRequired = false), System.ComponentModel.Description("Накладные расходы, % от ФОТ")]
		public double Overheads
		{
			get { return (double)this["overheads"]; }
			set { this["overheads"] = value; }
		}

		[ConfigurationPropertyAttribute("profit", DefaultValue = 0.0, IsRequired = false), System.ComponentModel.Description("Прибыль, % от ФОТ")]
		public double Profit
		{
			get { return (double)this["profit"]; }
			set { this["profit"] = value; }
		}

		[ConfigurationPropertyAttribute("nds", DefaultValue = 0.0, IsRequired = false), System.ComponentModel.Description("НДС, %")]
		public double NDS
		{
			get { return (double)this["nds"]; }
			set { this["nds"] = value; }
		}

		[ConfigurationPropertyAttribute("hd_value", DefaultValue = 0.0, IsRequired = false), System.ComponentModel.Description("Стоимость одного чел./дня, руб.")]
		public double HD_value
		{
			get { return (double)this["hd_value"]; }
			set { this["hd_value"] = value; }
		}

		/// <summary>
		/// Property names offered for editing, in this order; a new array is built on each access.
		/// </summary>
		public string[] PropsToEdit { get { return new string[] { "HD_value", "Overheads", "Profit", "NDS" }; } }

		/// <summary>
		/// Falls back to a new instance holding the attribute defaults when the user file has no
		/// readable section.
		/// </summary>
		public static aisConfigPrice LoadConfig()
		{
			aisConfigPrice cfg = aisConfig.GetUserSection<aisConfigPrice>();
			return cfg != null ? cfg : new aisConfigPrice();
		}

		public void SaveConfig()
		{
			// Stored under the full type name, which LoadConfig reads back.
			aisConfig.SetUserSection<aisConfigPrice>(this);
		}
	}

	public class aisConfigPerson : ConfigurationSection
	{
		public aisConfigPerson()
		{
			SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
		}

		/// <summary>
		/// PersonName and PersonEmail are marked required and PersonPhone is optional; all three
		/// default to an empty string.
		/// </summary>
		[ConfigurationPropertyAttribute("personName", DefaultValue = "", IsRequired = true)]
		public string PersonName
		{
			get { return (string)this["personName"]; }
			set { this["personName"] = value; }
		}

		[ConfigurationPropertyAttribute("personEmail", DefaultValue = "", IsRequired = true)]
		public string PersonEmail
		{
			get { return (string)this["personEmail"]; }
		    set { this["personEmail"] = value; }
		}

		[ConfigurationPropertyAttribute("personPhone", DefaultValue = "", IsRequired = false)]
		public string PersonPhone
		{
			get { return (string)this["personPhone"]; }
			set { this["personPhone"] = value; }
		}

		public static aisConfigPerson LoadConfig()
		{
			aisConfigPerson cfg = aisConfig.GetUserSection<aisConfigPerson>();
			return cfg != null ? cfg : new aisConfigPerson();
		}

		public void SaveConfig()
		{
			aisConfig.SetUserSection<aisConfigPerson>(this);
		}
	}

	public class aisFormConfig : ConfigurationSection
	{
		public aisFormConfig()
		{
			SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
		}

		/// <summary>
		/// Width and height default to -1 when not stored.
		/// </summary>
		[ConfigurationPropertyAttribute("formWidth", DefaultValue = -1, IsRequired = true)]
		public int FormWidth
		{
			get { return (int)this["formWidth"]; }
			set { this["formWidth"] = value; }
		}

		[ConfigurationPropertyAttribute("formHeight", DefaultValue = -1, IsRequired = true)]
		public int FormHeight
		{
			get { return (int)this["formHeight"]; }
			set { this["formHeight"] = value; }
		}
	}

    public class aisSxemaConfig : ConfigurationSection
    {
        public aisSxemaConfig()
        {
            SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
        }

        /// <summary>
        /// Holds one theme name, empty by default.
        /// </summary>
        [ConfigurationPropertyAttribute("themeName", DefaultValue = "")]
        public string ThemeName
        {
            get { return (string)this["themeName"]; }
            set { this["themeName"] = value; }
        }
    }

    /// <summary>
    /// Plain name/value holder with no behaviour of its own.
    /// </summary>
    public class ConfigValue<T>
  {
		public T Value { get; set; }
		public string Name { get; set; }
	}
}
