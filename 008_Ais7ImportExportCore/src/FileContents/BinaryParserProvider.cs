/*
 * Chooses a parser class by file version. On first use it scans the executing assembly for classes
 * that carry VersionSupportedAttribute and derive from BinaryParserBase, and caches them in
 * parserTypes. Create instantiates the first class whose FileVersion matches the requested
 * version. MaxFileVersion reports the highest version found, or 0 when there is none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Ais7ImportExportCore.FileContents
{
    class BinaryParserProvider
    {
        public static BinaryParserBase Create(int fileVer)
        {
            if (parserTypes.Count == 0)
                InitTypes();
            
            foreach (var t in parserTypes)
            {
                var attr = (VersionSupportedAttribute)(t.GetCustomAttributes(typeof(VersionSupportedAttribute), false).First());
                if (attr.FileVersion == fileVer)
                    return (BinaryParserBase)Activator.CreateInstance(t);
            }

            // Reached when no cached class declares fileVer, for example 2 when only 0 and 1 are
            // present; BinaryParserBackup has no such attribute and is never a candidate.
            throw new UnsupportedFileVersionException();
        }

        private static void InitTypes()
        {
            // Passing false means only attributes declared on the class itself count, not ones
            // inherited from a base parser.
            var AllTypes = Assembly.GetExecutingAssembly().GetTypes().Where(t => t.IsClass && (t.GetCustomAttributes(typeof(VersionSupportedAttribute), false).Count() > 0));
            foreach (var t in AllTypes)
            {
                if (t.IsSubclassOf(typeof(BinaryParserBase)))
                {
                    parserTypes.Add(t);
                }
            }
        }

        public static int MaxFileVersion
        {
            get
            {
                var res = 0;
                if (parserTypes.Count == 0)
                    InitTypes();

                foreach (var t in parserTypes)
                {
                    var attr = (VersionSupportedAttribute)(t.GetCustomAttributes(typeof(VersionSupportedAttribute), false).First());
                    res = (res > attr.FileVersion) ? res : attr.FileVersion;
                }

                return res;
            }
        }

        static List<Type> parserTypes = new List<Type>();
    }
}
