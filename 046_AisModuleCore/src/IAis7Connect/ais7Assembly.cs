/*
 * Describes assemblies on disk by name, directory, version, SHA-256 hash and dependency graph, and
 * keeps lists of them that merge entries by name. A directory scan picks files whose names contain
 * a PrefList entry and hands each file to aisAssemblyInfoLoader. Assemblyes caches the scan of
 * ClnModules in static fields until a newer .dll appears, and writes an XML assembly.cache on each
 * rescan. getExportTypes finds types inside a temporary AppDomain. The file path and base type go
 * in through SetData, type names or an exception come back through GetData, and the domain is
 * unloaded afterwards. Results are memoised per base type under a lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.Serialization;
using AisLog;
using AisModuleCore;

namespace IAis7Connect
{
    [Serializable]
    [DataContract]
    public class ais7Assembly
    {
        /// <summary>
        /// Keys for AppDomain.SetData/GetData shared by getExportTypes on the caller side and
        /// getAssemblyTypes inside the child domain; both sides must use identical strings.
        /// </summary>
        private const string getTypesFileName = "getTypesFileName";
        private const string getTypesBaseType = "getTypesSubtype";
        private const string getTypesBaseTypes = "getTypesBaseTypes";
        private const string getTypesOutput = "getTypesOutput";
        private const string getTypesException = "getTypesException";



        /// <summary>
        /// Searches assemblies already loaded in the current domain, not files, for subclasses of T
        /// that pass the optional checks and whose P attributes satisfy pred. pred gets an empty
        /// array for types without P, so it decides whether such types are kept. If an assembly
        /// throws while its types are enumerated, it is reported to the console and skipped, and
        /// results from the other assemblies are still returned.
        /// </summary>
        public static Type[] GetTypes<T, P>(Func<P[], bool> pred, Func<Type, bool> checks = null, string assemblyName = null) where P : Attribute
        {
            var outList = new List<Type>();
            var currentDomainAssemblyes = AppDomain.CurrentDomain.GetAssemblies();
            // With no assemblyName every loaded assembly qualifies; otherwise the simple name must
            // contain assemblyName and start with a PrefList entry, both case-insensitively, e.g.
            // "conn" matches "AisConnect" but not "MyConnect".
            var myassembly = currentDomainAssemblyes.Where(a => string.IsNullOrEmpty(assemblyName) || (a.GetName().Name.ToLower().Contains(assemblyName.ToLower()) && PrefList.Any(p => a.GetName().Name.ToLower().StartsWith(p)))).ToArray();
            foreach (var assembly in myassembly)
            {
                try
                {
                    // IsSubclassOf excludes T itself and does not match classes that merely
                    // implement an interface T.
                    Type[] inTypes = assembly.GetTypes().Where(i => i.IsSubclassOf(typeof(T)) && ((checks!=null)? checks(i):true)).ToArray();
                    outList.AddRange(inTypes.Where(i => 
                        {
                            P[] at = (P[])Attribute.GetCustomAttributes(i, typeof(P));
                            return pred(at);
                        }
                    ));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("ais7Assembly.GetTypes error loading " + assembly.FullName + " assembly: " + ex.Message);
                }
            }
            return outList.ToArray();
        }

        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string baseDirectory { get; set; }
        [DataMember]
        public string subDirectory { get; set; }
        [DataMember]
        public Version version { get; set; }
        [DataMember]
        public byte[] hash { get; set; }
        [DataMember]
        public string versionStr {
            get
            {
                if (version != null)
                    return version.ToString();
                else
                    return "0.0.0.0";
            }
            set
            {
                version = new Version(value);
            }
        }
        /// <summary>
        /// Both constructors start this at -1; ais7AssemblyList.SetModuleId assigns it and
        /// SortByModuleID orders by it.
        /// </summary>
        [DataMember]
        public int ModuleID { get; set; }

        public static Version MainAppVersion
        {
            get
            {
                var alv = Assembly.GetAssembly(typeof(AisLog.aisLogger)).GetName().Version;
                var acv = Assembly.GetAssembly(typeof(AisModuleCore.aisAppCoordinator)).GetName().Version;
                var cfv = Assembly.GetAssembly(typeof(AisConfig.aisConfig)).GetName().Version;
                var agv = Assembly.GetAssembly(typeof(ais7Assembly)).GetName().Version;
                return new Version(
                    Math.Max(Math.Max(Math.Max(alv.Major, acv.Major), cfv.Major), agv.Major),
                    Math.Max(Math.Max(Math.Max(alv.Minor, acv.Minor), cfv.Minor), agv.Minor),
                    Math.Max(Math.Max(Math.Max(alv.Build, acv.Build), cfv.Build), agv.Build),
                    Math.Max(Math.Max(Math.Max(alv.Revision, acv.Revision), cfv.Revision), agv.Revision)
                );
            }
        }

        /// <summary>
        /// Memo from base type to type names, created lazily by getExportTypes and copied by Clone.
        /// </summary>
        public Dictionary<Type, string[]> exportedTypes { get; set; }

        private object exportedTypesLock = new object();

        /// <summary>
        /// Returns full names of types in baseDirectory\name that derive from type or implement an
        /// interface with its name, optionally narrowed by classNames. The cache is keyed by type
        /// only; classNames takes no part in the lookup. An exception reported by the child domain
        /// is rethrown and logged, and an empty array is returned without caching. A type-load
        /// failure is logged inside the child and leaves no output, so an empty array is cached for
        /// it.
        /// </summary>
        public string[] getExportTypes(Type type, string[] classNames = null)
        {
            string[] cached;
            bool found;
            // The lock covers only dictionary access; the scan runs outside it, so two threads may
            // scan the same type, and the ContainsKey check below keeps the first result.
            lock (exportedTypesLock)
            {
                if (exportedTypes == null)
                    exportedTypes = new Dictionary<Type, string[]>();
                found = exportedTypes.TryGetValue(type, out cached);
            }
            if (found)
                return cached;
            else
            {
                // A separate domain lets the inspected file be unloaded again in the finally
                // block, so the caller's domain does not keep it loaded.
                var domain = AppDomain.CreateDomain("getTypesFrom_" + Path.GetFileNameWithoutExtension(name));
                string[] output = new string[0];
                try
                {
                    domain.SetData(getTypesFileName, baseDirectory + "\\" + name);
                    domain.SetData(getTypesBaseType, type.ToString());
                    domain.SetData(getTypesBaseTypes, classNames);
                    // getAssemblyTypes is static, so it runs in the child domain with only the
                    // SetData values as input.
                    domain.DoCallBack(getAssemblyTypes);
                    if (domain.GetData(getTypesException) != null)
                    {
                        // Rethrows the exception the child stored, so it reaches the catch blocks
                        // below and gets logged.
                        throw (Exception)domain.GetData(getTypesException);
                    }
                    // GetData yields null when the child logged a type-load failure and set no
                    // output; the empty array is kept then.
                    output = (string[])domain.GetData(getTypesOutput) ?? output;
                    lock (exportedTypesLock)
                    {
                        if (!exportedTypes.ContainsKey(type))
                            exportedTypes.Add(type, output);
                    }
                }
                catch (ReflectionTypeLoadException ex)
                {
                    foreach (Exception ex2 in ex.LoaderExceptions)
                        aisLogger.Write(String.Format("Ошибка загрузки сборки {1}: {0}", ex2.Message.ToString(), Path.GetFileName(name)), aisLogItemType.Error, aisLogVerbosity.logNormal);
                }
                catch (Exception ex)
                {
                    aisLogger.Write(ex);
                }
                finally 
                {
                    AppDomain.Unload(domain);
                }
                return output;
            }
        }

        /// <summary>
        /// Filled by aisAssemblyInfoLoader with references whose names start with a PrefList entry;
        /// IsDepend walks it recursively.
        /// </summary>
        public ais7AssemblyList DependsOn { get; set; }

        /// <summary>
        /// Parameterless constructor used by the object initializers in Clone and FromOtherFile.
        /// </summary>
        ais7Assembly()
        {
            DependsOn = new ais7AssemblyList();
            ModuleID = -1;
        }


        /// <summary>
        /// hash, version and the exportedTypes arrays are shared with the source, and only the
        /// dictionary itself is new. DependsOn and ModuleID are not copied and come from the
        /// private constructor as an empty list and -1.
        /// </summary>
        public ais7Assembly Clone{
			get{ 
				return new ais7Assembly{
					baseDirectory=baseDirectory, 
                    subDirectory=subDirectory,
					hash=hash, 
					name=name, 
					version=version,
					exportedTypes=(exportedTypes==null)?null:new Dictionary<Type, string[]>(exportedTypes)
				};
			}
		}
		
		
		
		/// <summary>
		/// Checks direct dependencies first, then recurses into each dependency's own DependsOn;
		/// names compare exactly, case included.
		/// </summary>
		public bool IsDepend(string aName){
			if (DependsOn.AList.Exists(item=>item.name==aName))
				return true;
			foreach (var i in DependsOn.AList)
				if (i.IsDepend(aName))
					return true;
			return false;
		}
		
		/// <summary>
		/// True when any of the names is a direct or indirect dependency; an empty sequence gives
		/// false.
		/// </summary>
		public bool IsDepend(IEnumerable<string> aNames){
			foreach (var i in aNames)
				if (IsDepend(i))
					return true;
			return false;
		}

        /// <summary>
        /// Newest .dll write time in ClnModules at the last scan; together with assemblyListCache
        /// it decides when Assemblyes rescans.
        /// </summary>
        private static DateTime assemblyListCacheDate = DateTime.MinValue;
        private static ais7AssemblyList assemblyListCache = null;

        public static ais7Assembly FromOtherFile(string file, string subDir)
        {
            using (FileStream fs = File.OpenRead(file))
            {
                return new ais7Assembly
                {
                    name = Path.GetFileName(file),
                    version = new Version("0.0.0.0"),
                    subDirectory = subDir,
                    hash = ais7Assembly.GetFileHash(fs)
                };
            }
        }

        /// <summary>
        /// A new array on each call; entries are lowercase, so names must be lowercased before
        /// comparison. Any name containing "iais" also contains "ais".
        /// </summary>
        public static string[] PrefList
        {
            get
            {
                return new string[]{
                    "iais",
                    "ais",
                    "fem",
                    "dg"
                };
            }
        }

        public static string[] ExtList
        {
            get
            {
                return new string[]{
                    ".dll",
                    ".exe"
                };
            }
        }

        /// <summary>
        /// Rescans on first use, or when the newest .dll write time in ClnModules is later than at
        /// the last scan. An empty folder yields DateTime.MinValue, which never exceeds the stored
        /// date. Each rescan overwrites assembly.cache in the app directory with an XML array of
        /// assemblyCache records.
        /// </summary>
        public static ais7AssemblyList Assemblyes
        {
            get
            {
                var dateMax = Directory.GetFiles(aisAppCoordinator.AppDir + "\\ClnModules", "*.dll").ToList().ConvertAll(item => File.GetLastWriteTime(item)).DefaultIfEmpty(DateTime.MinValue).Max();
                if (assemblyListCache == null || dateMax > ais7Assembly.assemblyListCacheDate)
                {
                    assemblyListCache = ais7AssemblyList.ScanDirectory(aisAppCoordinator.AppDir + "\\ClnModules");
                    // assemblyCache.Parse reads each file's creation time from baseDirectory and
                    // name, both set by the loader from the scanned path.
                    var cacheItems = assemblyListCache.AList.Select(i => ais7Assembly.assemblyCache.Parse(i)).ToArray();
                    var cacheFile = Path.Combine(aisAppCoordinator.AppDir, "assembly.cache");
                    var serializer = new XmlSerializer(typeof(ais7Assembly.assemblyCache[]));
                    using (FileStream fs = File.Create(cacheFile))
                        serializer.Serialize(fs, cacheItems);
                    assemblyListCacheDate = dateMax;
                }
                return assemblyListCache;
            }
        }



        #region --- Reflection support functions ---

        /// <summary>
        /// CrossAppDomainDelegate метод для выгрузки аппдомейна при получении списка типов в сборке
        /// </summary>
        private static void getAssemblyTypes()
        {
            // Kept outside try so the ReflectionTypeLoadException handler can log the path.
            string assemblyname = "";
            try
            {
                AppDomain.CurrentDomain.SetupInformation.LoaderOptimization = System.LoaderOptimization.SingleDomain;
                assemblyname = AppDomain.CurrentDomain.GetData(getTypesFileName).ToString();
                string baseTypeName = AppDomain.CurrentDomain.GetData(getTypesBaseType).ToString();
                string[] baseTypeNames = (string[])AppDomain.CurrentDomain.GetData(getTypesBaseTypes);
                // Only the name string crosses domains, so the base type is resolved again inside
                // the child.
                Type baseType = aisAppCoordinator.GetType(baseTypeName);

                Assembly _assembly = Assembly.LoadFrom(assemblyname);
                // GetInterface matches by name, and baseTypeName comes from Type.ToString, so an
                // interface with that full name counts as well as subclasses of baseType.
                List<Type> output = _assembly.GetTypes().Where(i => i.IsSubclassOf(baseType) || i.GetInterface(baseTypeName) != null).ToList();
                if (baseTypeNames != null)
                    output.RemoveAll(i => !baseTypeNames.Contains(aisModulePlugin.BaseModuleClassName(i)));
                // Returns names as strings, so the caller domain never needs to load the inspected
                // assembly's types.
                AppDomain.CurrentDomain.SetData("getTypesOutput", output.ToList().ConvertAll(i => i.ToString()).ToArray());
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Logged here without setting output or an exception, so the caller sees an empty
                // result.
                foreach (Exception ex2 in ex.LoaderExceptions)
                    aisLogger.Write(String.Format("Ошибка загрузки сборки {0}: {1}", assemblyname, ex2.Message.ToString()), aisLogItemType.Error, aisLogVerbosity.logNormal);
            }
            catch (Exception ex)
            {
                // Stored rather than thrown; getExportTypes reads it after DoCallBack and rethrows
                // it in the caller domain.
                AppDomain.CurrentDomain.SetData(getTypesException, ex);
            }
        }

        /// <summary>
        /// Case-insensitive substring match anywhere in the file name, not a prefix test:
        /// "MyDgTool.dll" becomes "mydgtool.dll", which contains "dg", so the result is true.
        /// </summary>
        public static bool IsAisFile(string fileName)
        {
            var iFileName = Path.GetFileName(fileName).ToLower();
            foreach (var i in PrefList)
                if (iFileName.Contains(i))
                    return true;

            return false;
        }

        #endregion

		/// <summary>
		/// Flat record written to assembly.cache by XmlSerializer, which cannot serialize the
		/// Dictionary in exportedTypes, so exportType turns it into an array of name/array pairs.
		/// </summary>
		public class assemblyCache {
			public string FileName{get;set;}
			public DateTime FileCreationTime{get;set;}
			public Version FileVersion{get;set;}
			public int ModuleID{get;set;}
			public class exportType
			{
				public string TypeName{get;set;}
				public string[] ExportTypes{get;set;}
				public static exportType[] Parse(Dictionary<Type,string[]> source)
				{
					if (source==null)
						return null;
					// Null source gives null; TypeName is the key's Type.ToString.
					return source.Keys.Select(i=>new exportType{TypeName=i.ToString(),ExportTypes=source[i]}).ToArray();
				}
			}
			
			public exportType[] ExportTypes{get;set;}
			
			public static assemblyCache Parse(ais7Assembly a)
			{
				return new assemblyCache{
					FileVersion = a.version, 
					FileName = a.name,
					ExportTypes = exportType.Parse(a.exportedTypes), 
					FileCreationTime = File.GetCreationTime(Path.Combine(a.baseDirectory,a.name)),
					ModuleID = a.ModuleID
				};
			}
		}

        #region Загрузка сборки

        /// <summary>
        /// Hashes from the stream's current position to its end.
        /// </summary>
        public static byte[] GetFileHash(Stream source)
        {
            SHA256Managed sha256 = new SHA256Managed();
            return sha256.ComputeHash(source);
        }

        public static byte[] GetFileHash(byte[] source)
        {
            SHA256Managed sha256 = new SHA256Managed();
            return sha256.ComputeHash(source);
        }

        /// <summary>
        /// Reads the whole file into memory before hashing.
        /// </summary>
        public static byte[] GetFileHash(string fileName)
        {
            var source = File.ReadAllBytes(fileName);
            return GetFileHash(source);
        }

        /// <summary>
        /// The hash stays null when LocateFile finds no file. subDirectory is "" even when the file
        /// sits in a subfolder.
        /// </summary>
        public ais7Assembly(string baseDirectory, string n, Version v)
        {
            this.baseDirectory = baseDirectory;
            subDirectory = "";
            name = n;
            hash = null;
            string fullPath=LocateFile(baseDirectory);
            if (fullPath != null)
                hash = GetFileHash(fullPath);
            DependsOn = new ais7AssemblyList();
            ModuleID = -1;
            version = v;
        }

        /// <summary>
        /// Depth-first search: the directory itself is checked first, then each subdirectory in
        /// enumeration order, and the first match wins. Directory.GetDirectories throws when
        /// baseDirectory does not exist.
        /// </summary>
        private string LocateFile(string baseDirectory)
        {
            if (File.Exists(baseDirectory + "\\" + name))
                return baseDirectory + "\\" + name;
            else
            {
                foreach (var bd in Directory.GetDirectories(baseDirectory))
                {
                    var f = LocateFile(bd);
                    if (f != null)
                        return f;
                }
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Отображается строка включая имя сборки и её версию
        /// </summary>
        public override string ToString()
        {
            return $"{name} ({version})";
        }

        /// <summary>
        /// Сравнение сборок предполагается только по их имени
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ais7Assembly;
            // Names compare ignoring case and surrounding spaces, unlike the list indexer and
            // IsDepend, which compare exactly.
            return other != null && name.Trim().ToLower() == other.name.Trim().ToLower();
        }

        public override int GetHashCode()
        {
            return (name ?? "").Trim().ToLower().GetHashCode();
        }
    }

    [Serializable]
    public class ais7AssemblyList
    {
        public const String OtherModulesStr = "OtherModules";
        /// <summary>
        /// Updates the first entry with that exact name; unknown names are ignored.
        /// </summary>
        public void SetModuleId(string moduleName, int id)
        {
            ais7Assembly asm = this[moduleName];
            if (asm != null)
                asm.ModuleID = id;
        }

        [DataMember]
        public List<ais7Assembly> AList { get; set; }

        public ais7AssemblyList()
        {
            AList = new List<ais7Assembly>();
        }

        /// <summary>
        /// With noCheck the item is appended unconditionally. Otherwise an existing entry with the
        /// same exact name only has its version raised to the newer one. The argument is returned
        /// even when the existing entry was kept, and dependencies are not merged.
        /// </summary>
        public ais7Assembly AddItem(ais7Assembly newAssembly, bool noCheck)
        {
            if (noCheck)
            {
                AList.Add(newAssembly);
                return newAssembly;
            }
            else
            {
                ais7Assembly atm = this[newAssembly.name];
                if (atm == null)
                    AList.Add(newAssembly);
                else
                    if (atm.version < newAssembly.version)
                        atm.version = newAssembly.version;
                return newAssembly;
            }
        }

        public ais7Assembly AddItem(ais7Assembly newAssembly)
        {
            return AddItem(newAssembly, false);
        }

        public ais7Assembly Add(ais7Assembly newAssembly)
        {
            return Add(newAssembly, false);
        }

        public void SortByModuleID()
        {
            AList.Sort(new sortByModuleId());
        }

        class sortByModuleId : IComparer<ais7Assembly>
        {
            /// <summary>
            /// Ascending by ModuleID, so entries still at -1 come before assigned non-negative ids.
            /// </summary>
            public int Compare(ais7Assembly x, ais7Assembly y)
            {
                int xx = x.ModuleID;
                int yy = y.ModuleID;

                if (xx > yy)
                    return 1;
                if (xx < yy)
                    return -1;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Интеллектуальное добавление сборки в список.
        /// Если такая сборка есть - то она не добавляется. При этом берётся максимальная версия из всех сборок с одинаковым именем.
        /// В случае если сборки указаны в разных каталогах, сборка просто добавляется
        /// </summary>
        /// <param name="newAssembly"></param>
        internal ais7Assembly Add(ais7Assembly newAssembly, bool noCheck)
        {
            if (noCheck)
            {
                AList.Add(newAssembly);
                return newAssembly;
            }
            else
            {
                // A new name is stored as a Clone, whose DependsOn starts empty and is refilled
                // from newAssembly below; later version raises touch only the clone.
                ais7Assembly entry = this[newAssembly.name];
                if (entry == null)
                {
                    entry = newAssembly.Clone;
                    AList.Add(entry);
                }
                else
                {
                    // Same name but no entry with the same baseDirectory: the argument itself is
                    // appended and returned early, and its dependencies are not merged.
                    if (AList.Where(a => a.name == newAssembly.name && a.baseDirectory == newAssembly.baseDirectory).Count() == 0)
                    {
                        AList.Add(newAssembly);
                        return newAssembly;
                    }
                    // Only the first entry with this name has its version raised.
                    if (entry.version < newAssembly.version)
                        entry.version = newAssembly.version;
                }
                if (newAssembly.DependsOn != null)
                {
                    // Each dependency is merged into this list recursively, then the stored entry
                    // is linked via AddItem, which skips names already present. Adding A that
                    // depends on B to an empty list stores clones A' and B', and A'.DependsOn gets
                    // B'.
                    foreach (var dependency in newAssembly.DependsOn.AList)
                        entry.DependsOn.AddItem(Add(dependency));
                }
                return entry;
            }
        }

        public void AddRange(IEnumerable<ais7Assembly> range)
        {
            AddRange(range, false);
        }

        public void AddRange(IEnumerable<ais7Assembly> range, bool noCheck)
        {
            foreach (ais7Assembly a in range)
                Add(a, noCheck);
        }

        /// <summary>
        /// First entry with an exactly equal name, or null.
        /// </summary>
        public ais7Assembly this[string name]
        {
            get
            {
                return AList.Where(item => item.name == name).FirstOrDefault();
            }
        }

        public ais7Assembly this[int index]
        {
            get
            {
                return AList[index];
            }
            set
            {
                AList[index] = value;
            }
        }

        public int Count
        {
            get
            {
                return AList.Count;
            }
        }

        public int Count2
        {
            get
            {
                return AList.Count(i => i.version > new Version("0.0.0.0"));
            }
        }

        /// <summary>
        /// Возвращает список путей к файлам сборок, фильтруя по совпадению любого элемента префиксного списка
        /// и расширения файла.
        /// </summary>
        /// <param name="path">Каталог для поиска</param>
        /// <returns>Список файлов сборок</returns>
        public static string[] ClnFiles(string path, string[] extList)
        {
            List <string> listOut = new List<string>();
            // A file whose name contains several prefixes is listed once per prefix; "iaisdg.dll"
            // appears three times (iais, ais, dg).
            foreach(var p in extList)
                foreach(var pr in ais7Assembly.PrefList)
                    listOut.AddRange(Directory.GetFiles(path, "*" + p).Where(f => Path.GetFileName(f).ToLower().Contains(pr))); // имена без учета регистра, как в Windows
            return listOut.ToArray();
        }

        /// <summary>
        /// Фильтрация файлов сборок в подкаталоге OtherModule
        /// </summary>
        /// <param name="path">Базовый каталог сборок</param>
        public static string[] OtherModulesFiles(string path)
        {
            // OtherModules is taken as a sibling of path's last segment: "C:\App\ClnModules" gives
            // "C:\App\OtherModules", while a trailing separator makes path itself the parent.
            string workingDir=Path.GetDirectoryName(Path.GetFullPath(path));
            string pathOtherModules = workingDir + "\\" + OtherModulesStr;
            List<string> files=new List<string>();
            List<string> filesOut = new List<string>();
            // Collects every file recursively with no prefix or extension filter; a missing folder
            // yields an empty array.
            if(Directory.Exists(pathOtherModules))
                files = Directory.GetFiles(pathOtherModules, "*.*", SearchOption.AllDirectories).ToList();
            foreach(string file in files){
                string dirPart=file.Substring(file.IndexOf(OtherModulesStr));

                filesOut.Add(file);
            }
            return filesOut.ToArray();
        }

        /// <summary>
        /// Возвращает список путей к файлам сборок с расширением .dll, имена которых содержат
        /// элемент префиксного списка.
        /// </summary>
        /// <param name="path">Путь к каталогу сборок</param>
        /// <returns>Массив путей к файлам</returns>
        public static string[] ClnFiles(string path)
        {
            return ClnFiles(path, new string[]{".dll"});
        }

        /// <summary>
        /// Сканирование сборок в каталоге
        /// </summary>
        public static ais7AssemblyList ScanDirectory(string path, string[] extList)
        {
            ais7AssemblyList asList = new ais7AssemblyList();
            string[] files = ClnFiles(path, extList);
            // Each file is read in its own AppDomain, and the loader adds the result through Add,
            // so duplicate names merge.
            foreach (var i in files)
                aisAssemblyInfoLoader.LoadAssembly(i, asList);
            return asList;
        }



        public static ais7AssemblyList ScanDirectory(string path)
        {
            return ScanDirectory(path, new string[] { ".dll" });
        }

        public ais7Assembly Locate(string name)
        {
            var assembly = AList.Where(item => item.name == name).ToArray();
            if (assembly.Length > 0)
                return assembly[0];
            return null;
        }

        public ais7Assembly Locate(string name, Version ver)
        {
            // Returns the first entry in list order whose version is at least ver, not the highest
            // one.
            var assembly = AList.Where(item => item.name == name && item.version >= ver).ToArray();
            if (assembly.Length > 0)
                return assembly[0];
            return null;
        }
        /// <summary>
        /// Фильтрация сборок по присутсвию в списке aList
        /// Из сборок, указанных в имени, которых нету в списке
        /// </summary>
        /// <param name="aList"></param>
        public void Filter(string[] aList)
        {
            var aaList = aList.ToList();
            AList.RemoveAll(item => !aList.Contains(item.name) &&
                                    ais7Assembly.PrefList.Any(str => item.name.ToLower().Contains(str)) &&
                                    (item.name != "Ais7ClientUpdateUI.exe") && (item.version != new Version("0.0.0.0")));
            
        }

        public override string ToString()
        {
            return string.Join(", ", AList.ConvertAll(i => i.name).ToArray());
        }

        /// <summary>
        /// Удаляет из списка сборки, файлов которых нет в каталоге
        /// </summary>
        /// <param name="directory">Каталог для проверки</param>
        public void Filter(string directory)
        {
            // Looks only directly in directory, not in its subfolders as LocateFile does.
            AList.RemoveAll(i => !File.Exists(directory + "\\" + i.name));
        }


    }

}
