/*
 * Describes one module in the update exchange. A module with no version string, or one that parses
 * to 0.0, counts as an additional resource. Any other module is a main one.
 */
using System;

namespace AisUpdateClient
{
    public class aisUpdateAssembly
    {
        public string Name { get; set; }

        /// <summary>
        /// Parsed again on every read. Null or empty gives 0.0, and a malformed string makes the
        /// Version constructor throw.
        /// </summary>
        public Version Version { get { return string.IsNullOrEmpty(VersionStr) ? new Version() : new Version(VersionStr); } }

        public string VersionStr { get; set; }

        public string SubDirectory { get; set; }

        public byte[] Hash{get;set;}

        /// <summary>Дополнительный ресурс</summary>
        public bool Another { get { return Version == new Version(); } }

        /// <summary>Основной ресурс</summary>
        public bool Main { get { return !Another; } }

        public override string ToString()
        {
            return Main ? Name + " (" + VersionStr + ")" : Name;
        }
    }
}
