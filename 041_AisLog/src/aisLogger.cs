/*
 * Writes timestamped log lines to the console, colored by kind, and appends them to a file, then
 * returns the line. File paths resolve through getDefDirectory, which picks a directory once and
 * caches it in defDirectory. It uses the assembly's folder if a log file there opens for writing,
 * and otherwise a per-version folder under local application data. Clear, ClearLogFiles,
 * LogFileName and GetFullLog all use the same directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Globalization;
using System.Threading;

namespace AisLog
{
    public static class aisLogger
    {
        private const string defaultFileName = "AisLog.Log";
        private const int maxRetryCount = 100;

        /// <summary>
        /// Empty until getDefDirectory first succeeds; after that, calls return it without probing
        /// again.
        /// </summary>
        private static string defDirectory;

        private static void ConsoleWrite(string text, ConsoleColor color)
        {
            Console.ForegroundColor = color;
            Console.WriteLine(text);
            Console.ForegroundColor = ConsoleColor.Gray;
        }

        /// <summary>
        /// Joins the same version-info parts as getDefDirectory's fallback, but with forward
        /// slashes, and neither creates the folder nor uses the cache.
        /// </summary>
        public static string GetDataPath()
        {
            var info = FileVersionInfo.GetVersionInfo((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
            string formatString = "{0}/{1}/{2}/{3}";
            string companyName = info.CompanyName;
            string prodName = info.ProductName;
            string version = info.ProductVersion;
            var LocalApl = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            object[] args = new object[] { LocalApl, companyName, prodName, version };
            string path = string.Format(CultureInfo.CurrentCulture, formatString, args);
            return (path);
        }
        /// <summary>
        /// Ochistit log
        /// </summary>
        public static void Clear(string filename = defaultFileName)
        {


            // Resolving the directory may itself create the log file or the fallback folder.
            string Directory = getDefDirectory();

            // WriteAllText truncates the file to zero bytes, creating it if absent; a rooted
            // filename makes Path.Combine ignore the directory.
            File.WriteAllText(Path.Combine(Directory, filename), string.Empty);
        }

        /// <summary>
        /// Zapisat dannii v log i vernutj zapisanii text
        /// </summary>
        /// <param name="message">soobsh</param>
        public static string Write(string file, string message)
        {
            return Write(file, message, aisLogItemType.Info, aisLogVerbosity.Verbose);
        }

        public static string LogFileName
        {
            get
            {
                var directory = getDefDirectory();
                return Path.Combine(directory, defaultFileName);
            }
        }
        /// <summary>
        /// Удалить файлы журналов старше заданного числа месяцев
        /// </summary>
        public static void ClearLogFiles(int months)
        {
            // Example: with months = 3, a .log file last written more than three months before now
            // is deleted; months = 0 removes those written before this moment.
            foreach (var file in new DirectoryInfo(getDefDirectory()).GetFiles("*.log"))
                if (file.LastWriteTime < DateTime.Now.AddMonths(-months))
                    file.Delete();
        }

        private static string getDefDirectory()
        {
            if (!string.IsNullOrEmpty(defDirectory)) return defDirectory;
            // This is the folder holding this assembly's module, which can differ from the entry
            // assembly's folder.
            string defCurrDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            try
            {

                var filename = Path.Combine(defCurrDirectory, defaultFileName);
                // OpenWrite creates the file if it is missing; opening and closing it at once only
                // shows the folder is writable before the folder is cached.
                using (File.OpenWrite(filename))
                {
                    defDirectory = defCurrDirectory;
                    return defDirectory;
                }
            }
            catch
            {
                // Any failure of the probe lands here. The fallback is
                // LocalApplicationData/company/product/version, created if needed, and both paths
                // are echoed to the console.
                FileVersionInfo info;
                string companyName, productName, productVersion, localAppData;
                info = FileVersionInfo.GetVersionInfo((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
                companyName = info.CompanyName;
                productName = info.ProductName;
                productVersion = info.ProductVersion;
                localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                Console.Write(localAppData);
                var dataDirectory = Path.Combine(localAppData, companyName, productName, productVersion);
                Console.Write(dataDirectory);
                if (!Directory.Exists(dataDirectory)) Directory.CreateDirectory(dataDirectory);
                aisLogger.defDirectory = dataDirectory;
                return aisLogger.defDirectory;
            }
        }

        /// <summary>
        /// Passing null for the file selects the default directory and AisLog.Log.
        /// </summary>
        public static string Write(string message, aisLogItemType type, aisLogVerbosity verbosity = aisLogVerbosity.Normal)
        {
            return Write(null, message, type, verbosity);
        }
        public static string Write(string logFile, string message, aisLogItemType type, aisLogVerbosity verbosity = aisLogVerbosity.Verbose)
        {

            string s = "";

            ConsoleColor color = ConsoleColor.Gray;
            switch (type)
            {
                case aisLogItemType.Error:
                    s = "[e]";
                    color = ConsoleColor.Red;
                    break;
                case aisLogItemType.Info:
                    s = "[i]";
                    break;
                case aisLogItemType.Warning:
                    s = "[w]";
                    color = ConsoleColor.Yellow;
                    break;
                case aisLogItemType.Success:
                    s = "[s]";
                    color = ConsoleColor.Green;
                    break;
                case aisLogItemType.Unknown:
                    s = "[u]";
                    color = ConsoleColor.Gray;
                    break;
            }
            // Builds dd.MM.yyyy and HH:mm:ss with zero padding, so the text does not depend on
            // culture.
            string str_date = string.Format("{0}.{1}.{2}", DateTime.Now.Day.ToString("00"), DateTime.Now.Month.ToString("00"), DateTime.Now.Year);
            string str_time = string.Format("{0}:{1}:{2}", DateTime.Now.Hour.ToString("00"), DateTime.Now.Minute.ToString("00"), DateTime.Now.Second.ToString("00"));
            string line = string.Format("{0} {1} {2} {3}", str_date, str_time, s, message);

            ConsoleWrite(line, color);

            {
                // For a rooted logFile, Path.Combine below returns logFile itself, so the
                // directory only matters for relative or null names.
                var directory = System.IO.Path.IsPathRooted(logFile) ? Path.GetDirectoryName(logFile) : getDefDirectory();
                // Up to maxRetryCount attempts, 10 ms apart, cover a file held by another writer;
                // if all 100 fail, the line is still shown on the console and returned but not
                // stored.
                UInt16 count = 0;
                while (count < maxRetryCount)
                {
                    try
                    {
                        StreamWriter writer = new StreamWriter(Path.Combine(directory, logFile == null ? defaultFileName : logFile), true);
                        writer.WriteLine(line);
                        writer.Close();
                        // Pushes count past maxRetryCount to leave the loop after a successful
                        // write.
                        count = ushort.MaxValue;
                    }
                    catch
                    {
                        count++;
                        Thread.Sleep(10);
                    }
                }
            }


            return (line);
        }

        /// <summary>
        /// Zapisat soobshenie v log i vernutj zapisanii teskt
        /// </summary>
        /// <param name="message">text soobsheniya</param>
        /// <returns></returns>
        public static string Write(string message)
        {
            return Write(message, aisLogItemType.Info);
        }

        /// <summary>
        /// Zapisat ob bshibke v log i vernutj zapisanii teskt
        /// </summary>
        /// <param name="ex">exseption object</param>
        /// <returns></returns>
        public static string Write(Exception ex)
        {
            // Each exception yields one Error line with its message and stack trace; inner
            // exceptions recurse, so result joins the lines from outermost to innermost.
            string result = Write(ex.Message + ", stack trace:" + ex.StackTrace, aisLogItemType.Error);
            if (ex.InnerException != null) result += Write(ex.InnerException);
            if (ex is System.Reflection.ReflectionTypeLoadException)
            {
                // This header line is logged but not added to result, while each loader message is
                // logged as Info and appended.
                Write("\tLoader exceptions:");
                foreach (Exception subEx in (ex as System.Reflection.ReflectionTypeLoadException).LoaderExceptions)
                    result += Write("\t" + subEx.Message);
            };
            return result;
        }

        public static MemoryStream GetFullLog()
        {
            return GetFullLog(null);
        }

        public static MemoryStream GetFullLog(string logFile)
        {

            string Directory = getDefDirectory();

            try
            {
                // Reads the whole file into memory; on failure the exception is logged to the
                // default file and null is returned, so callers must check.
                MemoryStream result = new MemoryStream(File.ReadAllBytes(Path.Combine(Directory, logFile == null ? defaultFileName : logFile)));
                return result;
            }
            catch (Exception ex)
            {
                aisLogger.Write(ex);
                return null;
            }
        }


    }
}
