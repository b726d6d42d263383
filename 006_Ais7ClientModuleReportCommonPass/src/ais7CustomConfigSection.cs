/*
 * Stores one string under the "TitlePath" key in a per-user configuration section, which is
 * reached through AisConfig.aisConfig under the class's full type name. LoadFromConfig returns
 * null when no section is found, and returns "" when the section exists but holds no value.
 * SaveToConfig always builds a fresh section, so it replaces any stored value.
 */
using System.Configuration;

namespace Ais7ClientModuleReportCommon.Passport
{
    internal class ais7CustomConfigSection : ConfigurationSection
    {
        public ais7CustomConfigSection()
        {
            // MachineToLocalUser allows the section to be defined at user level, which the
            // per-user get and set calls rely on.
            this.SectionInformation.AllowExeDefinition = System.Configuration.ConfigurationAllowExeDefinition.MachineToLocalUser;
        }

        [ConfigurationProperty("TitlePath", DefaultValue = null)]
        public string FilePath
        {
            get
            {
                // An unset value is read as "" rather than null.
                return (this["TitlePath"] == null) ? "" : this["TitlePath"].ToString();
            }
            set
            {
                this["TitlePath"] = value;
            }
        }

        public static string LoadFromConfig()
        {
            string sectionName = typeof(ais7CustomConfigSection).ToString();
            ais7CustomConfigSection section = (ais7CustomConfigSection)AisConfig.aisConfig.GetUserSection(sectionName);
            if (section != null)
                return section.FilePath;
            return null;
        }


        public static void SaveToConfig(string s)
        {
            string sectionName = typeof(ais7CustomConfigSection).ToString();
            ais7CustomConfigSection section = new ais7CustomConfigSection();
            section.FilePath = s;
            AisConfig.aisConfig.SetUserSection(sectionName, section);
        }
    }
}
