/*
 * Acts as the process-wide hub that finds module types in assemblies, creates and starts module
 * instances on demand, and keeps them in a shared list. Startup runs Init first, then
 * LoadModuleTypes. LoadModuleTypes scans the DLLs, creates an instance of each candidate in start
 * order, calls Init on it, and registers it or also starts it. GetModule later reuses a started
 * instance whose parameters match, or creates one from the registered types. AddMouleType and
 * IsModuleTypeLoaded lock on the ModuleTypes list itself, while the started-module list is guarded
 * by modulesLock. The class also exposes facts modules rely on: caller SID and IP, application
 * type and names, data directories, addresses from configuration, and preloading of native
 * libraries on Windows.
 */
using AisLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security.Principal;
using AisConfig;

namespace AisModuleCore
{

    public class aisAppCoordinator
    {
        #region Singleton
        /// <summary>
        /// Stays null until Init runs; Instance, and the reflective GetModule overload that invokes
        /// on it, need Init to be called first.
        /// </summary>
        protected static aisAppCoordinator instance;
        public static aisAppCoordinator Instance { get { return instance; } }
        /// <summary>
        /// Creates the single coordinator only on the first call; later calls keep the existing
        /// instance.
        /// </summary>
        public static void Init()
        {
            if (instance == null)
                instance = new aisAppCoordinator();
        }
        #endregion

       /// <summary>
       /// Returns the first DescriptionAttribute text on the enum member, or the member name when
       /// the attribute or the field is missing; GetModule and IsModuleStarted pass the result to
       /// GetType as a type name.
       /// </summary>
       protected string getEnumDescription(Enum value)
        {
            FieldInfo fi = value.GetType().GetField(value.ToString());
            if (fi != null)
            {
                DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes != null && attributes.Length != 0)
                    return attributes[0].Description;
                else
                    return value.ToString();
            }
            else
                return value.ToString();
        }

        /// <summary>
        /// Static, so the counter is shared by every coordinator.
        /// </summary>
        static int moduleId = 0;
        /// <summary>
        /// Each read increments before returning, so the first read gives 1 and the next gives 2;
        /// any read, even only for display, uses up an id.
        /// </summary>
        public int GetModuleId
        {
            get
            {
                return ++moduleId;
            }
        }

        /// <summary>
        /// Reads the port key from configuration on every access and falls back to 9991 when the
        /// key is missing or not an integer; the failure is logged only when running as server.
        /// </summary>
        public int Port
        {
            get
            {
                int port = 9991;
                try
                {
                   port = int.Parse(AisConfig.aisConfig.keyValue("port"));
                }
                catch (Exception exp)
                {
                    if (instance.IsServer)
                        aisLogger.Write("Ошибка инициализация порта сервера: " + exp.Message, aisLogItemType.Error, aisLogVerbosity.Normal);
                }
                return port;
            }
        }



        public int DatabaseId { get; set; }
        public string DatabaseName { get; set; }

        /// <summary>
        /// Walks a property path recursively by reflection and returns true when obj or any
        /// property along the path is null, e.g. Current, then ServiceSecurityContext, then
        /// WindowsIdentity, then User. Each name must exist as a property on the runtime type of
        /// the value before it.
        /// </summary>
        bool isPropNull(object obj, string[] path)
        {
            if (obj == null)
                return true;

            string funcName = path.First();
            path = path.Skip(1).ToArray();

            PropertyInfo pInfo = obj.GetType().GetProperty(funcName);

            object prop = pInfo.GetValue(obj);
            return prop == null || (path.Length > 0 && isPropNull(prop, path));
        }


        /// <summary>
        /// Security SID Id of Control machine. 
        /// "linked" SID using to make difference from different machines with same user name
        /// </summary>
        public virtual string UserSid
        {
            get
            {
                string[] path = new string[] { "ServiceSecurityContext", "WindowsIdentity", "User" };

                try
                {
                    // Outside a service call, or when the caller has no Windows identity, the SID
                    // of the account running this process is used instead.
                    if (isPropNull(OperationContext.Current, path))
                        return WindowsIdentity.GetCurrent().User.ToString();
                    else
                        return OperationContext.Current.ServiceSecurityContext.WindowsIdentity.User.ToString();
                }
                catch (Exception ex) when (ex is NotImplementedException || ex is TargetInvocationException) // Mono: SID нет, идентифицируем по имени пользователя
                {
                    return WindowsIdentity.GetCurrent().Name;
                }
            }
        }


        /// <summary>
        /// Ключ сессии аутенификации пользователя
        /// </summary>
        public long KeyID { get; set; }


        /// <summary>
        /// Gives the calling client's address during a service call, otherwise an address of this
        /// machine.
        /// </summary>
        public string UserIpAddress 
        { 
            get
            {
                OperationContext context = OperationContext.Current;

                // пример для локальной машины
                if ( context == null)
                {
                    string myHost = "localhost";
                    // Without a service context, the first IPv4 address of the local host is
                    // returned; the literal localhost is returned only when the host has none.
                    IPHostEntry ipHostInfo = Dns.GetHostEntry(Dns.GetHostName());

                    foreach (IPAddress ipAddress in ipHostInfo.AddressList)
                    {
                        if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                            return ipAddress.ToString(); 
                    }

                    return myHost;
                }

                // when selfhosted
                MessageProperties messageProperties = context.IncomingMessageProperties;
                // Inside a service call, the remote endpoint property of the incoming message
                // supplies the address.
                RemoteEndpointMessageProperty endpointProperty = (RemoteEndpointMessageProperty)messageProperties[RemoteEndpointMessageProperty.Name];
                string ipAdress = endpointProperty.Address;

                if (ipAdress.IndexOf(":") >= 0) //IPv6 support
                {
                    // An address containing a colon is resolved through DNS and the first IPv4
                    // result is returned; if resolving fails or yields no IPv4 address, the
                    // original text is returned unchanged.
                    try
                    {
                        foreach (var i in System.Net.Dns.GetHostAddresses(ipAdress))
                        {
                            if (i.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                return i.ToString();
                        }
                    }
                    catch
                    { }

                    return ipAdress;
                }
                else
                    return ipAdress;
            }
        }

        public static string AppDir
        {
            // Directory of the executing assembly's file, with any file:\ prefix removed.
            get => Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location).Replace(@"file:\", "");
        }

        /// <summary>
        /// Директория который приложению разрешено использовать для хранения данных
        /// </summary>
        public static string UserAppDir
        {
            get
            {
                // The directory comes from the logger's data path and is created on access, so
                // callers can write to it at once.
                string path = aisLogger.GetDataPath();
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                return path;
            }

        }
        public string TempAppDir
        {
            get
            {
                // Appends a temp subfolder with a backslash separator and creates it on demand, so
                // ClearTempAppDir always has a directory to list.
                string path = aisLogger.GetDataPath() + @"\temp";
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                return path;
            }
        }

        public void ClearTempAppDir()
        {
            // Deletes only top-level files; subdirectories stay, and a file that cannot be
            // deleted, for example one in use, is skipped silently.
            foreach (var file in Directory.GetFiles(TempAppDir, "*.*"))
            {
                try
                {
                    File.Delete(file);
                }
                catch
                {

                }
            }
        }


        /// <summary>
        /// Registry of module types known to the coordinator, filled by LoadModuleTypes and
        /// AddModule; GetModule creates only types that pass a check against this list.
        /// </summary>
        protected List<Type> ModuleTypes = new List<Type>();
        /// <summary>
        /// Lists registered types that derive from T or implement interface T; unlike AddMouleType,
        /// it reads the list without taking the lock.
        /// </summary>
        public IEnumerable<Type> AvailableTypes<T>() => ModuleTypes.Where(i => i.IsSubclassOf(typeof(T)) || i.GetInterfaces().Contains(typeof(T)));

        public void AddMouleType(Type moduleType)
        {
            lock (ModuleTypes)
            {
                ModuleTypes.Add(moduleType);
            }
        }

        /// <summary>
        /// Started module instances; most access goes through modulesLock, while SendMessage and
        /// the Modules getter use the list directly.
        /// </summary>
        protected List<IaisModule> modules = new List<IaisModule>();


        public List<IaisModule> Modules
        {
            get
            {
                // Returns the live list rather than a copy, so callers see later additions and
                // removals.
                return modules;
            }
        }


        /// <summary>
        /// Broadcasts to every started module except the sender, compared by reference; the loop
        /// reads Count again on each pass.
        /// </summary>
        public void SendMessage(IaisModule sender, int messageId, object messageData = null)
        {
            for (int i = 0; i < modules.Count; i++)
            {
                if (modules[i] != sender)
                    modules[i].SendMessage(messageId, messageData);
            }
        }
        public bool IsModuleTypeLoaded(Type mType, bool withSubclass = false)
        {
            bool result = false;

            if (mType == null)
                return false;


            lock(ModuleTypes)
            {
                // A type counts as loaded when it is registered exactly, or a registered type
                // implements an interface whose full name equals mType's, or, when withSubclass is
                // set or mType is abstract, a registered type derives from it; null always gives
                // false.
                result = ModuleTypes.Any(item => item == mType || item.GetInterface(mType.ToString()) != null || ((withSubclass || mType.IsAbstract) && item.IsSubclassOf(mType)));
            }

            return result;
        }


        /// <summary>
        /// Maps the enum member to a type name through its Description and resolves it with
        /// GetType; a name that cannot be resolved becomes null and so returns false.
        /// </summary>
        public bool IsModuleTypeLoaded(aisModuleEnum mType, bool withSubclass = false)
        {
            string typeName = getEnumDescription(mType);
            return IsModuleTypeLoaded(GetType(typeName), withSubclass);
        }

        public bool IsModuleStarted<T>(aisModuleParams mParams, bool withSubclass = false)
        {
            lock(modulesLock)
            {
                // A started module matches when it is a T and its own Equals accepts mParams.
                return modules.Any(i => (i is T || (withSubclass && i.GetType().IsSubclassOf(typeof(T)))) && i.Equals(mParams));
            }


        }

        /// <summary>
        /// Checks with an empty parameter set.
        /// </summary>
        public bool IsModuleStarted<T>() => IsModuleStarted<T>(new aisModuleParams());

        public bool IsModuleStarted(aisModuleEnum typeName, aisModuleParams mParams, bool withSubclass = false)
        {
            Type mType = GetType(getEnumDescription(typeName));

            lock (modulesLock)
            {
                // Unlike the generic form, this matches only the exact runtime type unless
                // withSubclass is set.
                return modules.Any(i => (i.GetType() == mType || (withSubclass && i.GetType().IsSubclassOf(mType))) && i.Equals(mParams));

            }
        }

        public bool IsModuleStarted(aisModuleEnum typeName, bool withSubclass = false) => IsModuleStarted(typeName, new aisModuleParams(), withSubclass);


        /// <summary>
        /// Raised with the new module as sender only after GetModule starts an instance;
        /// LoadModuleTypes does not raise it.
        /// </summary>
        public event EventHandler ModuleStarted;
        /// <summary>
        /// Raised by RemoveModule with the removed module as sender.
        /// </summary>
        public event EventHandler ModuleClosed;

        public virtual T GetModule<T>(aisModuleParams mParams, bool noActive = false, bool withSubclass = false)
        {
            // Refuses unregistered types by logging and returning default, so LoadModuleTypes or
            // AddModule must have registered the type first.
            if (!IsModuleTypeLoaded(typeof(T), withSubclass))
            {
                aisLogger.Write(string.Format("Работа с модулем {0} невозможна", typeof(T).ToString()), aisLogItemType.Error, aisLogVerbosity.Normal);
                return default(T);
            }


            IaisModule module;

            lock (modulesLock)
            {
                // Reuse comes first: the earliest started module whose type fits and whose Equals
                // accepts mParams is returned as it is.
                module = modules.FirstOrDefault(i => (i is T || (withSubclass && i.GetType().IsSubclassOf(typeof(T)))) && i.Equals(mParams));
            }

            if (module != null)
                return (T)module;


            try
            {
                Type tp = typeof(T);

                // For an interface T, the first registered type implementing it is instantiated;
                // if there is none, tp becomes null and CreateInstance throws, which ends in the
                // log entry and default(T).
                if (typeof(T).IsInterface)
                {
                    lock(ModuleTypes)
                    {
                        tp = ModuleTypes.Find(item => item.GetInterface(typeof(T).ToString()) != null);
                    }
                }

                IaisModule newModule = (IaisModule)Activator.CreateInstance(tp);
                // Only a module whose Start succeeds is returned; StoreItInCollection decides
                // whether later calls can find it again or create a fresh instance each time.
                if (newModule.Start(mParams))
                {
                    if (newModule.StoreItInCollection())
                        lock (modulesLock)
                        {
                            modules.Add(newModule);
                        }
                    if (ModuleStarted != null)
                        ModuleStarted(newModule, new EventArgs());
                    return (T)newModule;
                }

                // A failed Start becomes an exception that the general handler below logs, so the
                // caller receives default(T) rather than an exception.
                throw new Exception("Ошибка запуска модуля " + typeof(T).ToString());

            }
            catch(aisUserNotifyException ex)
            {
                // User notification exceptions pass through to the caller instead of being logged.
                throw ex;
            }
            catch (Exception ex)
            {
                aisLogger.Write(ex);
            }

            return default(T);
        }



        public T GetModule<T>(bool noActive) => GetModule<T>(new aisModuleParams(), noActive);
        public T GetModule<T>() => GetModule<T>(new aisModuleParams(), false);


        public IaisModule GetModule(aisModuleEnum moduleType, aisModuleParams mParams) => GetModule(moduleType, mParams, false);


        /// <summary>
        /// Resolves the enum's type, then calls the generic GetModule&lt;T&gt;(aisModuleParams,
        /// bool, bool) by reflection on the singleton, so the enum path shares the same reuse and
        /// creation logic.
        /// </summary>
        public IaisModule GetModule(aisModuleEnum moduleType, aisModuleParams mParams, bool noActive, bool withSubclass = false)
        {
            Type type = GetType(getEnumDescription(moduleType));

            if (type == null)
            {
                aisLogger.Write("Error creating module " + getEnumDescription(moduleType), aisLogItemType.Error, aisLogVerbosity.Normal);
                return null;
            }

            // Exceptions thrown inside, such as aisUserNotifyException, reach the caller wrapped
            // in TargetInvocationException because the call goes through Invoke.
            return (IaisModule)typeof(aisAppCoordinator).GetMethod("GetModule", new Type[] { typeof(aisModuleParams), typeof(bool), typeof(bool) }).MakeGenericMethod(type).Invoke(instance, new object[] { mParams, noActive, withSubclass });
        }

        public IaisModule GetModule(aisModuleEnum moduleType) => GetModule(moduleType, new aisModuleParams());

        /// <summary>
        /// Removes the first entry the list considers equal to obj and appends obj, so the
        /// replacement always ends up last.
        /// </summary>
        public void ReplaceModule(IaisModule obj)
        {
            lock (modulesLock)
            {
                if (modules.IndexOf(obj) != -1)
                    modules.Remove(obj);

                modules.Add(obj);
            }
        }

        /// <summary>
        /// Registers the module's type when no registered type matches it, then stores the
        /// instance; ModuleStarted is not raised.
        /// </summary>
        public void AddModule(IaisModule obj)
        {
            if (IsModuleTypeLoaded(obj.GetType()) == false)
                AddMouleType(obj.GetType());

            ReplaceModule(obj);
        }



        /// <summary>
        /// ModuleClosed fires even when the module was not in the list.
        /// </summary>
        public void RemoveModule(IaisModule module)
        {
            lock (modulesLock)
            {
                modules.Remove(module);
            }

            if (ModuleClosed != null)
                ModuleClosed(module, new EventArgs());
        }

        /// <summary>
        /// A candidate found while scanning assemblies; the constructor already creates an
        /// instance, so every candidate type is instantiated before the skip rules are applied.
        /// </summary>
        class startModule
        {
            public Type ModuleType { get; protected set; }
            public aisStartOrder StartOrder { get; protected set; }
            public IaisModule Instance { get; protected set; }

            public startModule(Type mType)
            {
                ModuleType = mType;
                Instance = (IaisModule)Activator.CreateInstance(mType);
                StartOrder = (mType.GetInterface(typeof(IaisModule).ToString()) != null) ? Instance.StartOrder() : aisStartOrder.Simple;
            }

            public override string ToString()
            {
                return string.Format("[{1}] {0}", ModuleType.ToString(), StartOrder);
            }
        }

        class startModuleSorter : IComparer<startModule>
        {
            public int Compare(startModule x, startModule y)
            {
                // Orders by StartOrder ascending, then by full type name; e.g. two modules with
                // equal order named A.X and A.Y put A.X first.
                return x.StartOrder == y.StartOrder ? (x.ModuleType.ToString().CompareTo(y.ModuleType.ToString()) < 0 ? -1 : 1) : (x.StartOrder < y.StartOrder ? -1 : 1);
            }
        }


        /// <summary>
        /// Guards the started-module list; it is held only briefly and never while a module's Start
        /// runs.
        /// </summary>
        protected object modulesLock = new object();

        /// <summary>
        /// Loads each DLL, collects the concrete types that derive from baseModuleType or implement
        /// it by full name, wraps each in startModule and returns them sorted by start order. A
        /// load failure is logged, along with each loader exception, and rethrown, so one bad DLL
        /// aborts the whole scan.
        /// </summary>
        private static startModule[] GetModulesToStart(Type baseModuleType, List<string> dllList, bool isServer)
        {
            List<startModule> mdlsSet = new List<startModule>();

            try
            {
                foreach (string dll in dllList)
                {
                    Assembly assembly = Assembly.LoadFrom(dll);
                    Type[] types = assembly.GetTypes();
                    mdlsSet.AddRange(types.Where(tp => !tp.IsAbstract && (tp.IsSubclassOf(baseModuleType) || tp.GetInterface(baseModuleType.ToString()) != null)).ToList().ConvertAll(i => new startModule(i)));
                }
            }
            catch (ReflectionTypeLoadException rex)
            {
                foreach (Exception ex in rex.LoaderExceptions)
                    aisLogger.Write(ex);
                throw rex;
            }
            catch (Exception ex)
            {
                aisLogger.Write(ex);
                throw ex;
            }
            mdlsSet.Sort(new startModuleSorter());
            return mdlsSet.ToArray();
        }


        /// <summary>
        /// Converts enum skip entries to types through their descriptions; a description that
        /// cannot be resolved becomes a null entry.
        /// </summary>
        public bool LoadModuleTypes(Type baseModuleType, List<string> dllList, aisModuleEnum[] skipTypes, bool withStart) =>
            LoadModuleTypes(baseModuleType, dllList, skipTypes.Select(i => GetType(i.GetEnumDescription())).ToArray(), withStart);


        /// <summary>
        /// Initialises candidates in start order; a type is skipped when it, or any interface it
        /// implements, is in skipTypes.
        /// </summary>
        public bool LoadModuleTypes(Type baseModuleType, List<string> dllList, Type[] skipTypes, bool withStart)
        {
            int errCounter = 0;

            foreach (startModule sModule in GetModulesToStart(baseModuleType, dllList, withStart))
                if (skipTypes == null || (!skipTypes.Contains(sModule.ModuleType) &&
                    sModule.ModuleType.GetInterfaces().All(i => skipTypes.Contains(i) == false)))
                {
                    try
                    {
                        IaisModule module = sModule.Instance;
                        // Only Success registers the type, and with withStart the module is also
                        // started and kept; an Error result is logged but not counted, so the
                        // return value reflects only exceptions.
                        switch (module.Init())
                        {
                            case aisModuleInitResult.Success:
                                {
                                    AddMouleType(sModule.ModuleType);
                                    // When withStart is false or Start fails, the type stays
                                    // registered but no instance is kept, and only a registration
                                    // message is logged.
                                    if (withStart && module.Start(new aisModuleParams()))
                                    {
                                        lock (modulesLock)
                                        {
                                            modules.Add(module);
                                        }
                                        aisLogger.Write(string.Format("Модуль {0} запущен", sModule.ModuleType.ToString()));
                                    }
                                    else
                                        aisLogger.Write(string.Format("Тип модуля {0} зарегистрирован", sModule.ModuleType.ToString()));
                                }
                                break;
                            case aisModuleInitResult.Error:
                                {
                                    aisLogger.Write(string.Format("Ошибка инициализации модуля {0}", sModule.ModuleType.ToString()), aisLogItemType.Error, aisLogVerbosity.Normal);
                                }
                                break;
                        }
                    }
                    catch (ReflectionTypeLoadException exLoader)
                    {
                        foreach (Exception ex in exLoader.LoaderExceptions)
                            aisLogger.Write(string.Format("Ошибка загрузки сборки {1}: {0}", ex.Message.ToString(), sModule.ModuleType), aisLogItemType.Error, aisLogVerbosity.Normal);
                        errCounter++;
                    }
                    catch (Exception ex)
                    {
                        aisLogger.Write(string.Format("Ошибка загрузки сборки {1}: {0}", ex.Message, sModule.ModuleType), aisLogItemType.Error, aisLogVerbosity.Normal);
                        errCounter++;
                    }
                }

            // True only when no candidate threw during Init or Start.
            return errCounter == 0;
        }

        public bool LoadModuleTypes(Type baseModuleType, List<string> dllList, bool withStart) => LoadModuleTypes(baseModuleType, dllList, (Type[])null, withStart);
        public bool LoadModuleTypes(Type baseModuleType, Type[] skipTypes, bool withStart)
        {
            // Candidate files are those in AppDir matching Ais*.dll, plus the entry assembly when
            // there is one.
            List<string> dlls = Directory.GetFiles(AppDir, "Ais*.dll").ToList();
            if (Assembly.GetEntryAssembly() != null) dlls.Add(Assembly.GetEntryAssembly().Location); // под Mono MainModule - сам mono

            return LoadModuleTypes(baseModuleType, dlls.ToList(), skipTypes, withStart);
        }

        public bool LoadModuleTypes(Type baseModuleType, bool withStart)
        {
            List<string> dlls = Directory.GetFiles(AppDir, "Ais*.dll").ToList();
            if (Assembly.GetEntryAssembly() != null) dlls.Add(Assembly.GetEntryAssembly().Location); // под Mono MainModule - сам mono

            return LoadModuleTypes(baseModuleType, dlls.ToList(), (Type[])null, withStart);
        }

        /// <summary>
        /// Resolves a type name in stages: Type.GetType first; then, for a name without a dot, a
        /// search of the loaded assemblies for a type whose full name ends with the text;
        /// otherwise, an assembly named by the first segment of the name.
        /// </summary>
        static public Type GetType(string typeName)
        {
            Type type = Type.GetType(typeName);
            if (type != null)
                return type;

            if (typeName.IndexOf('.') == -1)
            {
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    // This search is outside the try below, so an assembly whose types cannot be
                    // loaded throws to the caller.
                    Type tp = asm.GetTypes().ToList().FirstOrDefault(i => i.ToString().EndsWith(typeName));
                    if (tp != null)
                        return tp;
                }
                return null;
            }

            // E.g. AisConfig.aisConfig gives AisConfig.dll, taken from AppDir when it exists there
            // and otherwise from UserAppDir.
            var dllname = typeName.Substring(0, typeName.IndexOf('.')) + ".dll";
            var dllfullname = File.Exists(Path.Combine(aisAppCoordinator.AppDir, dllname)) ? AppDir + @"\" + dllname : aisAppCoordinator.UserAppDir + @"\" + dllname;

            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

            // An assembly with that name that is already loaded is preferred over loading the
            // file.
            Assembly assembly = Array.Find(assemblies, t => t.GetName().Name == typeName.Substring(0, typeName.IndexOf('.')));

            try
            {
                if (assembly != null)
                    return assembly.GetType(typeName);

                if (File.Exists(dllfullname))
                {
                    assembly = Assembly.LoadFrom(dllfullname);

                    if (assembly != null)
                        return assembly.GetType(typeName);
                }
                return null;
            }
            catch
            {
                // Any failure, including a load error, gives null, so callers treat the type as
                // unavailable.
                return null;
            }
        }

        /// <summary>
        /// Application command line args
        /// </summary>
        public string[] AppArgs { get; set; }



        #region Префикс адреса сервера

        public string PortalAddress
        {
            get
            {
                // Asks the Config module for the Portal key through its KeyValueString method,
                // found by reflection; this GetModule call may create and start that module. With
                // no module, the local configuration key is used, and when both give null a fixed
                // value applies for ABDM and an empty string otherwise.
                var configModule = GetModule(aisModuleEnum.Config);
                // модуль конфигурации еще не загружен (модули, стартующие раньше него) - ключ из своего .config
                var result = configModule?.GetType().GetMethod("KeyValueString", new Type[] { typeof(string) }).Invoke(configModule, new object[] { "Portal" }) ?? AisConfig.aisConfig.keyValue("Portal");
                return result != null ? result.ToString() : AppType == aisApplicationType.ABDM ? "https://portal.example": "" ;
            }
        }
        
        public string SupportAddress
        {
            get
            {
                string result = null;
                var configModule = GetModule(aisModuleEnum.Config);
                // The support address is read only from the Config module, without the local
                // configuration fallback, and defaults to PortalAddress.
                if (configModule!=null && configModule.GetType().GetMethod("KeyValueString", new Type[] { typeof(string) }) != null)
                    result = (string)configModule.GetType().GetMethod("KeyValueString", new Type[] { typeof(string) }).Invoke(configModule, new object[] { "SupportAddress" });
                return result ?? PortalAddress;
            }
        }

        #endregion

        #region Тип приложения
        /// <summary>
        /// Starts as ServerABDM, so IsServer is true until something assigns another type.
        /// </summary>
        protected aisApplicationType appType = aisApplicationType.ServerABDM;
        public virtual aisApplicationType AppType
        {
            get => appType == aisApplicationType.ServerABDM ? aisApplicationType.ServerABDM : appType;
            set
            {
                // Every assignment, even of the same value, raises AppTypeChanged with a null
                // sender.
                appType = value;

                if (AppTypeChanged != null)
                    AppTypeChanged(null, new EventArgs());
            }
        }
        public virtual bool IsServer
        {
            // True only for ServerABDM.
            get => new aisApplicationType[] { aisApplicationType.ServerABDM }.Contains(AppType);
        }
        public event EventHandler AppTypeChanged;

        #endregion

        #region Запуск приложения

        /// <summary>
        /// Имя приложения
        /// </summary>
        public string AppDescr => AppType == aisApplicationType.ABDM ? "Автоматизированная система управления и обработки информации по искусственным дорожным сооружениям агентства «Пример»": "";

        /// <summary>
        /// Empty for the server; otherwise the Description of the enum member, or the member name
        /// when it has none.
        /// </summary>
        public string AppName
        {
            get
            {
                if (AppType == aisApplicationType.ServerABDM)
                    return "";

                FieldInfo fi = typeof(aisApplicationType).GetField(AppType.ToString());

                if (fi != null)
                {
                    DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    if (attributes != null && attributes.Length != 0)
                        return attributes[0].Description;
                    else
                        return AppType.ToString();
                }
                else
                    return AppType.ToString();
            }
        }

        /// <summary>
        /// Стиль обложки и справочника приложения
        /// </summary>
        public string AppTheme => AppType == aisApplicationType.ABDM ? "Office 2016 Colorful" : "Default";

        #endregion

        /// <summary>
        /// Preloads every file under AppDir/x64 through LoadLibrary, and returns true at once
        /// without loading unless the x64 folder exists, the process is 64-bit and the OS is
        /// Windows NT. Returns false when any file fails to load.
        /// </summary>
        public bool LoadNativeLibraries()
        {
            aisLogger.Write(@"Директория расположения приложения: " + AppDir);
            string suffics = @"/";

            // вне Windows нет kernel32: нативные библиотеки находит сам Mono (dllmap в .config сборок)
            if (!Directory.Exists(Path.Combine(AppDir, "x64")) || IntPtr.Size != 8 || Environment.OSVersion.Platform != PlatformID.Win32NT)
                return true;

            if (IntPtr.Size == 8)
                suffics = @"/x64/";
      

            int errCount = 0;
            string txt = "";

            if (IntPtr.Size == 8)
                txt = "x64/";

            aisLogger.Write("Загрузка нативных библиотек" + (String.IsNullOrEmpty(txt) ? "" : " (из директории " + txt + ")"));

            // Every file in the folder is tried, not only DLLs, and failures are counted without
            // stopping the loop.
            foreach (var lib in Directory.GetFiles(AppDir + suffics))
            {
                if (!NativeLibraryLoader.LoadNativeLibrary(lib))
                {
                    errCount++;
                    aisLogger.Write("Библиотека " + AppDir + "/" + lib + " не загружена", aisLogItemType.Error, aisLogVerbosity.Normal);
                }
            }

            if (errCount > 0)
                aisLogger.Write("Загрузка нативных библиотек выполнена с ошибками", aisLogItemType.Error, aisLogVerbosity.Normal);

            return errCount == 0;
        }


        /// <summary>
        /// Default server host is the loopback address; as a public field, callers may overwrite
        /// it.
        /// </summary>
        public string ServerHost = "127.0.0.1";

        private static class NativeLibraryLoader
        {
            /// <summary>
            /// SetLastError lets Marshal.GetLastWin32Error report why LoadLibrary returned a zero
            /// handle.
            /// </summary>
            [DllImport("kernel32.dll", SetLastError = true)]
            static extern IntPtr LoadLibrary(string libraryName);

            [DllImport("kernel32.dll")]
            static extern bool FreeLibrary(IntPtr hModule);

            [DllImport("kernel32.dll")]
            public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);
            public static bool LoadNativeLibrary(string libraryName)
            {
                IntPtr LibraryPtr = LoadLibrary(libraryName);

                // Records the handle per path, zero on failure; Dictionary.Add throws when the
                // same path is loaded a second time.
                Handle.Add(libraryName, LibraryPtr);

                if (LibraryPtr == IntPtr.Zero)
                {
                    int errorCode = Marshal.GetLastWin32Error();

                    aisLogger.Write(string.Format("Ошибка при загрузке библиотеки {0} (ErrorCode: {1})", libraryName, errorCode));
                    return false;
                }

                aisLogger.Write("Библиотека " + libraryName + " загружена");

                return true;
            }

            public static bool UnloadNativeLibrary(IntPtr Handle)
            {
                // Zero handles are not passed to FreeLibrary and yield false.
                if (Handle != IntPtr.Zero)
                    return FreeLibrary(Handle);

                return false;
            }

            public static string[] NativeLibraries = new string[] { "sense4.dll", "freeglut.dll", "fpdfsdk.dll", "DevIL.dll" };

            public static Dictionary<string, IntPtr> Handle = new Dictionary<string, IntPtr>();
        }

    }

    class PortalAddress : System.Attribute
    {
        public string Address { get; set; }
        public PortalAddress(string address)
        {
            Address = address;
        }

    }

    public class CaptionAttribute : System.Attribute
    {
        public string Caption { get; protected set; }
        public CaptionAttribute(string caption) => Caption = caption;
    }

}
