/*
 * Holds one user's application settings as a map from the Param enum to boxed values, and moves
 * them between the per-user configuration section, the database settings object and typed
 * properties. Attributes on each Param member drive the mapping: ConfigurationParameter names the
 * configuration property used by Save and Load, EditableParameter gives the editor provider and
 * group, and DataBaseParameter marks database-side values. Each typed property reads through the
 * indexer, which for the portal user id can throw a user notification instead of returning. Load
 * requires a dictionary without configuration-backed keys. The Resources class supplies a bitmap
 * by resource name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisSysUtils;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Drawing.Design;
using System.Configuration;
using System.Collections;
using System.Reflection;
using AisDatabaseCore;
using AisModuleCore;
using AisConfig;

namespace Ais7UserConfig
{
    namespace Properties
    {
        using System;

        /// <summary>
        /// Gives typed access to the assembly's embedded resources, creating the ResourceManager on
        /// first use.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        internal class Resources
        {

            /// <summary>
            /// Null until ResourceManager is first read, then reused for every lookup.
            /// </summary>
            private static global::System.Resources.ResourceManager resourceMan;

            /// <summary>
            /// Null unless Culture is set; a null culture makes lookups use the current UI culture.
            /// </summary>
            private static global::System.Globalization.CultureInfo resourceCulture;

            [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            internal Resources()
            {
            }

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Resources.ResourceManager ResourceManager
            {
                get
                {
                    if (object.ReferenceEquals(resourceMan, null))
                    {
                        global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ais7UserConfig.Properties.Resources", typeof(Resources).Assembly);
                        resourceMan = temp;
                    }
                    return resourceMan;
                }
            }

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Globalization.CultureInfo Culture
            {
                get
                {
                    return resourceCulture;
                }
                set
                {
                    resourceCulture = value;
                }
            }

            internal static System.Drawing.Bitmap st32
            {
                get
                {
                    // GetObject returns null when no resource has this name, and the cast then
                    // yields a null Bitmap.
                    object obj = ResourceManager.GetObject("st32", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
        }
    }
    /// <summary>
    /// The dictionary stores values as object, so the KnownType list names the enum, short, int and
    /// short[] types those values may have at run time for the data contract serializer.
    /// </summary>
    [DataContract]
    [KnownType(typeof(IssoDescrType))]
    [KnownType(typeof(IssoListType))]
    [KnownType(typeof(ColumnFilterType))]
    [KnownType(typeof(IssoViewType))]
    [KnownType(typeof(short))]
    [KnownType(typeof(int))]
    [KnownType(typeof(short[]))]
    public class ais7UserSettings
    {
        #region Глобально видимые свойства
        /// <summary>
        /// Stored in configuration as an int through the IssoView wrapper; ViewType reads Standard
        /// when unset.
        /// </summary>
        public enum IssoViewType
        {
            [Description("Стандартный")]
            Standard,
            [Description("Единый набор")]
            Short
        }

        /// <summary>
        /// MenuExcel and MULTYSELECT have the same value as Checkboxes, so only two values are
        /// distinct: Default (0) and Checkboxes (1). EnumListProvider's Distinct collapses the
        /// three aliases into one list entry.
        /// </summary>
        public enum ColumnFilterType
        {
            [Description("По умолчанию")]
            Default,
            [Description("Выбор нескольких элементов флажками")]
            Checkboxes,
            [Description("Выбор нескольких элементов флажками")] MenuExcel = Checkboxes,
            [Description("Выбор нескольких элементов флажками")] MULTYSELECT = Checkboxes
        }

        /// <summary>
        /// Keys of the settings dictionary. Members with ConfigurationParameter are written by Save
        /// and read by Load, under ConfigurationName or, when that is empty, the member's own name.
        /// EditableParameter gives the editor provider and rootNode group, and displayController
        /// names a DisplayController type. Members without ConfigurationParameter, such as UserID,
        /// KeyID, ContractId, DatabaseId and ExecuteTimeout, are never saved to configuration.
        /// </summary>
        public enum Param
        {
            [Description("Отключение работы триггеров")]
            [DataBaseParameter]
            SkipTriggers = 0,

            [Description("SID пользователя")]
            [DataBaseParameter]
            UserID = 10,

            [Description("Идентификатор ключа сервера")]
            [DataBaseParameter]
            KeyID = 20,

            [Description("Идентификатор контракта в рамках которого выполняется редактирование данных")]
            [DataBaseParameter]
            ContractId = 21,

            /// <summary>
            /// ToDbSettings passes this value on as IssoByMaterial; after Load it holds the
            /// IssoDescrType read from the IssoDescr configuration property.
            /// </summary>
            [Description("Тип представления информации об ИССО в системе")]
            [DataBaseParameter]
            [EditableParameter(editorProvider = typeof(EnumListProvider<AisConfig.IssoDescrType>), rootNode = "Параметры интерфейса пользователя")]
            [ConfigurationParameter(ConfigurationName = "IssoDescr")]
            IssoDescrType = 30,

            [Description("Использовать цветовое выделение при отображении ИССО в списках")]
            [EditableParameter(editorProvider = typeof(BooleanProvider), rootNode = "Параметры списков ИССО")]
            [ConfigurationParameter]
            UseColorInList = 40,

            [Description("Тип списков ИССО")]
            [EditableParameter(editorProvider = typeof(EnumListProvider<AisConfig.IssoListType>), rootNode = "Параметры списков ИССО")]
            [ConfigurationParameter(ConfigurationName = "IssoList")]
            IssoListType = 50,

            /// <summary>
            /// Has no ConfigurationName, so Save and Load match it to the configuration property
            /// named IssoListQuery.
            /// </summary>
            [Description("Формат отображения списков типа \"Произвольный\"")]
            [EditableParameter(editorProvider = typeof(FileSelectProviderWCIsso), rootNode = "Параметры списков ИССО")]
            [ConfigurationParameter]
            IssoListQuery = 51,

            [Description("Перечень работ модуля \"Планирование программ\", отображаемых в списках")]
            [EditableParameter(editorProvider = typeof(EnumListProvider<AisConfig.PlanKamWorksInList>), rootNode = "Параметры списков ИССО")]
            [ConfigurationParameter(ConfigurationName = "PlanKamWorksInLists")]
            PlanKamWorksInList = 52,

            [Description("Тип отображения сведений об ИССО")]
            [EditableParameter(editorProvider = typeof(EnumListProvider<ais7UserSettings.IssoViewType>), rootNode = "Параметры интерфейса пользователя")]
            [ConfigurationParameter(ConfigurationName = "IssoView")]
            IssoViewType = 55,

            /// <summary>
            /// Edited with FileSelectProvider, so the value is the path chosen in the .asq file
            /// dialog.
            /// </summary>
            [Description("Формат отображения сведений об ИССО типа \"Единый набор\"")]
            [EditableParameter(editorProvider = typeof(FileSelectProvider), rootNode = "Параметры интерфейса пользователя")]
            [ConfigurationParameter(ConfigurationName = "IssoViewFile")]
            IssoViewFileName = 56,

            /// <summary>
            /// FilterType reads Checkboxes when unset, and the section's ColumnFilterI default of 1
            /// is that same value.
            /// </summary>
            [Description("Тип фильтров на заголовках таблиц")]
            [EditableParameter(editorProvider = typeof(EnumListProvider<ais7UserSettings.ColumnFilterType>), rootNode = "Параметры интерфейса пользователя")]
            [ConfigurationParameter(ConfigurationName = "ColumnFilter")]
            ColumnFilterType = 57,

            /// <summary>
            /// Carries no EditableParameter attribute; the value is a short[] kept in configuration
            /// as a comma-separated string.
            /// </summary>
            [Description("Тип отображения ОТС")]
            [ConfigurationParameter]
            OtcInfo = 65,

            /// <summary>
            /// Maps to the UseOudhOtc configuration property; the editor attribute names
            /// OUDXController as its display controller.
            /// </summary>
            [Description("Учитывать ОТС по версии ОУДХ")]
            [EditableParameter(editorProvider = typeof(BooleanProvider), displayController = typeof(OUDXController), rootNode = "Параметры интерфейса пользователя")]
            [ConfigurationParameter(ConfigurationName = "UseOudhOtc")]
            UseOYDXotc = 70,

            [Description("Отображать форму фотографий/схем ИССО за пределами основного приложения")]
            [EditableParameter(editorProvider = typeof(BooleanProvider), rootNode = "Параметры интерфейса пользователя")]
            [ConfigurationParameter]
            FotoSxemaFormOutsideApp = 80,

            /// <summary>
            /// Has no attributes; the DatabaseID property writes it straight into the dictionary.
            /// </summary>
            DatabaseId = 90,

            /// <summary>
            /// Copied only between this object and the database settings, never saved to
            /// configuration.
            /// </summary>
            [Description("Таймаут на выполнение запроса (сек.)")]
            ExecuteTimeout = 100,

            /// <summary>
            /// Defaults to true in three places: the getter's fallback, the configuration default,
            /// and InitFromServerSettings when the server key is missing or unparsable.
            /// </summary>
            [Description("Использовать полное наименование дороги (включая ее шифр)")]
            [EditableParameter(editorProvider = typeof(BooleanProvider), rootNode = "Параметры интерфейса пользователя")]
            [ConfigurationParameter]
            UseFullDorName = 10000,

            [Description("Связанный пользователь портала")]
            [EditableParameter(editorProvider = typeof(PortalUserProvider), rootNode = "Параметры входа на портал")]
            [ConfigurationParameter]
            PortalUserId = 20000,

            /// <summary>
            /// Saved to the PortalUserPass configuration property and read back through
            /// PortalUserPassword.
            /// </summary>
            [Description("Пароль пользователя портала")]
            [EditableParameter(editorProvider = typeof(PortalPassProvider), rootNode = "Параметры входа на портал")]
            [ConfigurationParameter]
            PortalUserPass = 20001,
            /// <summary>
            /// Has no attributes, so it is reachable only through the indexer.
            /// </summary>
            [Description("Сброс актуальных показателей")]
            IsResetActualIndicators = 20002
        }

        /// <summary>
        /// Backing store for all parameters. A missing key and a stored null both read as null, and
        /// the typed properties then return their fallbacks. It is the only DataMember, so
        /// serialization carries exactly this map.
        /// </summary>
        [DataMember]
        Dictionary<Param, object> settings = new Dictionary<Param, object>();

        /// <summary>
        /// When true, the indexer returns the portal user id without its checks, so an unset or
        /// invalid id can be inspected without an exception. It is static, so it affects every
        /// instance.
        /// </summary>
        internal static bool localRead = false;
        /// <summary>
        /// Fills UseFullDorName only when nothing is stored: from the server key when it parses as
        /// a bool, otherwise by writing back the getter's fallback of true. For example, a key of
        /// "False" stores false, while an empty key or "yes" stores true. Afterwards the dictionary
        /// holds an explicit entry.
        /// </summary>
        private void InitFromServerSettings()
        {
            if (this[Param.UseFullDorName] == null)
            {
                var k = AisConfig.aisConfig.keyValue("UseFullDorName");
                if (!string.IsNullOrEmpty(k) && bool.TryParse(k, out bool val)) this.UseFullDorName = val;
                else this.UseFullDorName = this.UseFullDorName;
            }
        }

        /// <summary>
        /// Конструктор из настроек БД
        /// </summary>
        /// <param name="dbSettings">Настройки в формате СУБД</param>
        public ais7UserSettings(aisDbSettings dbSettings)
        {
            // A null dbSettings leaves the dictionary empty, so every typed property returns its
            // fallback.
            if (dbSettings != null)
            {
                this.UserID = dbSettings.UserID;
                this.KeyID = dbSettings.KeyID;
                // Any nonzero database value counts as true; the setter stores it back as 1 or 0.
                this.SkipTriggers = dbSettings.SkipTriggers == 0 ? false : true;
                this[Param.ExecuteTimeout] = dbSettings.ExecuteTimeout;
            }
        }

        /// <summary>
        /// Конвертирует текущие настройки в параметры БД
        /// </summary>
        /// <returns>Параметры в формате СУБД</returns>
        public aisDbSettings ToDbSettings()
        {
            // Runs first so that UseFullDorName below can come from the server key instead of the
            // plain fallback when nothing is stored. After Load, the entry is already present and
            // this step changes nothing.
            InitFromServerSettings();
            // Unset ExecuteTimeout and ContractId become 0, and SkipTriggers goes back to 1 or 0.
            // IssoDescrType is unboxed directly, so it must already be set, which Load does.
            var res = new AisDatabaseCore.aisDbSettings()
            {
                UserID = UserID,
                KeyID = KeyID,
                SkipTriggers = SkipTriggers ? 1 : 0,
                ExecuteTimeout = this[Param.ExecuteTimeout] != null ? (int)this[Param.ExecuteTimeout] : 0,
                UseFullDorName =  UseFullDorName,
                IssoByMaterial = (int)this[Param.IssoDescrType],
                ContractId = this[Param.ContractId] != null ? (int)this[Param.ContractId] : 0
            };

            return res;
        }
        #endregion

        #region Конструкторы
        /// <summary>
        /// Конструктор, используемый при отсутствии настроек пользователя
        /// </summary>
        public ais7UserSettings() {
            // Takes the database id and user SID from the application coordinator; KeyID stays
            // unset and reads -1 until assigned.
            this.DatabaseID = AisModuleCore.aisAppCoordinator.Instance.DatabaseId;
            this.UserID = AisModuleCore.aisAppCoordinator.Instance.UserSid;
        }

        /// <summary>
        /// Конструктор. Считывает все существующие настройки из хранилища.
        /// </summary>
        /// <param name="sid">Идентификатор пользователя</param>
        public ais7UserSettings(string sid)
        {
            // A null sid leaves UserID unset, because the UserID setter ignores null.
            this.DatabaseID = AisModuleCore.aisAppCoordinator.Instance.DatabaseId;
            this.UserID = sid;
        }

        /// <summary>
        /// Sets the database id, server key and user SID; KeyID is stored as a long, which the
        /// KeyID getter unboxes.
        /// </summary>
        public ais7UserSettings(long keyID, string sid)
        {
            this.DatabaseID = AisModuleCore.aisAppCoordinator.Instance.DatabaseId;
            this.KeyID = keyID;
            this.UserID = sid;
        }

        /// <summary>
        /// Sets only the database id and server key; UserID stays null.
        /// </summary>
        public ais7UserSettings(long keyID)
        {
            this.DatabaseID = AisModuleCore.aisAppCoordinator.Instance.DatabaseId;
            this.KeyID = keyID;
        }
        #endregion

        #region Доступ к вторичным настройкам
        /// <summary>
        /// Идентификатор пользовательской учетной записи на портале АБДМ
        /// </summary>
        public int PortalUserId => Convert.ToInt32(this[Param.PortalUserId]);

        /// <summary>
        /// Пароль на портале АБДМ для пользователя, указанного в PortalUserId
        /// </summary>
        public string PortalUserPassword => this.ContainsKey(Param.PortalUserPass)?this[Param.PortalUserPass].ToString():string.Empty;
        #endregion

        #region Служебные методы конфигурирования
        /// <summary>
        /// Lists every Param member that carries attribute T, in ascending numeric order as
        /// Enum.GetValues returns them. For example, T = ConfigurationParameterAttribute yields
        /// IssoDescrType (30), UseColorInList (40), IssoListType (50) and so on, up to
        /// PortalUserPass (20001).
        /// </summary>
        internal IEnumerable<Param> GetByAttribute<T>() where T : Attribute
        {
            List<Param> l = new List<Param>();
            foreach(Enum val in Enum.GetValues(typeof(Param)))
            {
                T t = aisEnum.GetEnumAttibute<T>(val);
                if (t != null)
                {
                    l.Add((Param)val);
                }
            }
            return l;
        }
        #endregion

        #region Предоставление доступа к параметрам
        /// <summary>
        /// Возвращает значение параметра по его имени
        /// </summary>
        public object this[Param param]
        {
            get
            {
                // An absent key yields null rather than throwing.
                object res = settings.ContainsKey(param) ? settings[param] : null;

                // The portal user id is checked only in Integration and Standard applications;
                // every other parameter and application type returns the stored value unchanged.
                if(param==Param.PortalUserId && new aisApplicationType[]{ aisApplicationType.Integration, aisApplicationType.Standard }.Contains(AisModuleCore.aisAppCoordinator.Instance.AppType))
                {
                    // localRead skips both checks below.
                    if (localRead) return res;
                    // Null or 0 means no portal user is mapped, so the read aborts with a warning
                    // notification that explains how to set the mapping.
                    if (res == null || (int)res == 0)
                    {
                        var s = $"Не задано сопоставление с пользователем портала {AisModuleCore.aisAppCoordinator.Instance.AppName}. Настройте сопоставление в настройках приложения:{Environment.NewLine}" +
                            @"   1. Перейдите в главное меню (кнопка ""А"" в левом верхнем углу программы);" + Environment.NewLine +
                            @"   2. Выберите пункт ""Настройки"";" + Environment.NewLine +
                            @"   3. В группе ""Параметры входа на портал"", пункте ""Связанный пользователь портала"" выберите своего пользователя;" + Environment.NewLine +
                            @"   4. В пункте ""Пароль пользователя портала"" введите пароль;" + Environment.NewLine +
                            $"   5. Нажмите кнопку \"Применить\".{Environment.NewLine}Если Вашего пользователя в списке нет - пройдите регистрацию на портале {AisModuleCore.aisAppCoordinator.Instance.AppName}.";
                        throw new AisLog.aisUserNotifyException(
                            "Не задано сопоставление с пользователем портала", s, AisLog.NotifyIcon.Warning);
                    }else if((int)res <0 && aisAppCoordinator.Instance.DatabaseId == 10)
                    {
                        // A negative id is rejected only when the coordinator's database id is 10;
                        // a positive id always passes.
                        throw new AisLog.aisUserNotifyException(
                            "Связанный пользователь не соответствует набору данных", "Для работы с объектами федеральной БД следует выбрать связанного пользователя с портала АБДМ. Такие пользователи в конце имени имеют буквосочетание (АБДМ)." + Environment.NewLine + $"Если такого пользователя нет - пройдите регистрацию на портале АБДМ по адресу https://portal.example",
                            AisLog.NotifyIcon.Warning);
                    }
                }
                return res;
            }
            set
            {
                // Remove followed by Add replaces any existing value. Null is accepted and stored,
                // and later reads treat it like an absent key.
                if (settings.ContainsKey(param)) settings.Remove(param);
                settings.Add(param, value);
            }
        }

        /// <summary>
        /// Возвращает количество установленных параметров
        /// </summary>
        public int Count
        {
            get
            {
                // Counts every stored entry, including those whose value is null.
                return settings.Count;
            }
        }

        /// <summary>
        /// Проверяет, был ли задан параметр
        /// </summary>
        /// <param name="key">Проверяемый параметр</param>
        /// <returns>true - параметр задан, false - параметр не задан</returns>
        public bool ContainsKey(Param key)
        {
            // True even when the stored value is null.
            return settings.ContainsKey(key);
        }

        /// <summary>
        /// Возвращает или задает идентификатор пользователя
        /// </summary>
        public string UserID
        {
            get
            {
                // Null when the key is absent or holds null; otherwise the stored value's string
                // form.
                return ContainsKey(Param.UserID) && this[Param.UserID] != null ? this[Param.UserID].ToString() : null;
            }
            set
            {
                // Null is ignored, so an earlier user id is kept rather than cleared.
                if (value != null) this[Param.UserID] = value;
            }
        }

        /// <summary>
        /// Возвращает или задает ключ сервера
        /// </summary>
        public long KeyID
        {
            get
            {
                // -1 marks an unset server key; the unboxing expects a stored long.
                return this[Param.KeyID] != null ? (long)this[Param.KeyID] : -1;
            }
            set
            {
                this[Param.KeyID] = value;
            }
        }

        /// <summary>
        /// Определяет пропуск срабатывания триггеров
        /// </summary>
        public bool SkipTriggers
        {
            get
            {
                // Convert.ToBoolean treats any nonzero stored number as true; unset reads false.
                return this[Param.SkipTriggers] != null ? Convert.ToBoolean(this[Param.SkipTriggers]) : false;
            }

            set
            {
                // Stored as int 1 or 0, the same form ToDbSettings sends to the database.
                this[Param.SkipTriggers] = Convert.ToInt32(value);
            }
        }

        /// <summary>
        /// Тип списков
        /// </summary>
        public IssoListType ListType
        {
            get
            {
                // Unset falls back to Ais7Utils.DefaultConfigValue.ListType, whereas the module's
                // IssoListType property falls back to Standard.
                return this[Param.IssoListType] != null ? (IssoListType)this[Param.IssoListType] : Ais7Utils.DefaultConfigValue.ListType;
            }
        }

        /// <summary>
        /// Способ представления информации об ИССО в реестрах
        /// </summary>
        public IssoViewType ViewType
        {
            get
            {
                // Unset reads Standard.
                return this[Param.IssoViewType] != null ? (IssoViewType)this[Param.IssoViewType] : IssoViewType.Standard;
            }
        }

        /// <summary>
        /// Возвращает стиль заголовков таблиц (только флажки / расширенный набор)
        /// </summary>
        public ColumnFilterType FilterType
        {
            get
            {
                // Unset reads Checkboxes, the same value the configuration section defaults to.
                return this[Param.ColumnFilterType] != null ? (ColumnFilterType)this[Param.ColumnFilterType] : ColumnFilterType.Checkboxes;
            }
        }

        /// <summary>
        /// Возвращает перечень типов ОТС, которые должны быть показаны в основных списках ИССО
        /// </summary>
        public short[] OtcInfo
        {
            get
            {
                // Unset reads a one-element array holding 0, which matches what the configuration
                // default string "0" parses to.
                return this[Param.OtcInfo] != null ? (short[])this[Param.OtcInfo] : new short[1];
            }
        }

        /// <summary>
        /// Возвращает информацию о том, учитывать ли ОТС по версии ОУДХ 2020г
        /// </summary>
        public bool UseOudhOtc
        {
            // The stored value is unboxed straight to bool; unset reads false.
            get { return this[Param.UseOYDXotc] != null ? (bool)this[Param.UseOYDXotc] : false; }
        }

        /// <summary>
        /// Возвращает информацию о том, отображать ли форму работы со схемами ИССО за пределами основного окна приложения
        /// </summary>
        public bool FotoSxemaFormOutsideApp
        {
            get
            {
                return this[Param.FotoSxemaFormOutsideApp] != null ? (bool)this[Param.FotoSxemaFormOutsideApp] : false;
            }
        }

        /// <summary>
        /// Возвращает информацию о том, нужно ли использовать при выводе дорог их полное наименование
        /// </summary>
        public bool UseFullDorName
        {
            get
            {
                // Unset reads true.
                return this[Param.UseFullDorName] != null ? Convert.ToBoolean(this[Param.UseFullDorName]) : true;
            }
            set
            {
                this[Param.UseFullDorName] = Convert.ToBoolean(value);
            }
        }

        /// <summary>
        /// Сохраняет пользовательские настройки в пользовательскую секцию конфигурации
        /// </summary>
        public void Save()
        {
            // Starts from a fresh section, so properties for parameters absent from the dictionary
            // keep their declared defaults in what is written.
            ais7UserSettingsConfig aisConfig = new ais7UserSettingsConfig();
            // GetProperties without flags returns only public instance properties, so parameters
            // match the public wrappers such as IssoDescr, not the private IssoDescrI
            // declarations.
            var cfgProps = aisConfig.GetType().GetProperties();
            foreach (KeyValuePair<Param, object> kvp in this.settings)
            {
                // Entries without ConfigurationParameter, such as UserID, KeyID and DatabaseId,
                // are skipped.
                var attrVal = aisEnum.GetEnumAttibute<ConfigurationParameterAttribute>(kvp.Key);
                if (attrVal != null)
                {
                    // For example, IssoDescrType has ConfigurationName IssoDescr and maps to the
                    // IssoDescr property, while UseColorInList has none and maps by its own name.
                    var cfgName = string.IsNullOrEmpty(attrVal.ConfigurationName) ? kvp.Key.ToString() : attrVal.ConfigurationName;
                    // Name matching ignores case.
                    var prop = cfgProps.Where(p => p.Name.Equals(cfgName, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                    // A missing property throws NotImplementedException before anything is
                    // written.
                    if (prop != null)
                        prop.SetValue(aisConfig, kvp.Value, null);
                    else
                        throw new NotImplementedException(string.Format("Не удалось найти параметр конфигурации, соответствующий параметру {0} ({1})", cfgName, kvp.Key));
                }
            }
            // Writes everything as one section named mainApp, the name Load reads.
            AisConfig.aisConfig.SetUserSection("mainApp", aisConfig);
        }

        /// <summary>
        /// Десериализует настройки из cfg-файла
        /// </summary>
        public void Load()
        {
            ais7UserSettingsConfig aiscnf = null;
            aiscnf = (ais7UserSettingsConfig)AisConfig.aisConfig.GetUserSection("mainApp");
            // A missing section falls back to a fresh instance, so every parameter loads its
            // configuration default.
            if (aiscnf == null)
                aiscnf = new ais7UserSettingsConfig();

            PropertyInfo[] cfgPropsEnumed = aiscnf.GetType().GetProperties();
            Console.WriteLine($"User config loading - portal user id: {aiscnf.PortalUserId}");

            // Walks all Param members rather than stored entries, so every ConfigurationParameter
            // member gets an entry even if it was never saved.
            foreach (Param enumVal in Enum.GetValues(typeof(Param)))
            {
                var attrVal = aisEnum.GetEnumAttibute<ConfigurationParameterAttribute>(enumVal);
                if (attrVal != null)
                {
                    var cfgName = string.IsNullOrEmpty(attrVal.ConfigurationName) ? enumVal.ToString() : attrVal.ConfigurationName;
                    var prop = cfgPropsEnumed.Where(p => p.Name.Equals(cfgName, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                    // Dictionary.Add throws on an existing key, so Load needs an instance with no
                    // configuration-backed entries. The constructors set only keys without that
                    // attribute, but a second Load on the same instance throws at IssoDescrType.
                    // Values arrive typed by the wrappers: enums, bools, strings and, for OtcInfo,
                    // a short[].
                    if (prop != null)
                        settings.Add((Param)enumVal, prop.GetValue(aiscnf, null));
                    else
                        throw new NotImplementedException(string.Format("Не удалось найти параметр конфигурации, соответствующий параметру {0} ({1})", cfgName, enumVal));
                }
            }
        }

        public int DatabaseID
        {
            get
            {
                // Unset reads 0; the unboxing expects the int that the setter stores.
                return this[Param.DatabaseId] != null ? (int)this[Param.DatabaseId] : 0;
            }
            set
            {
                // Writes the dictionary directly instead of through the indexer, with the same
                // replace-or-add effect.
                if (settings.ContainsKey(Param.DatabaseId))
                    settings[Param.DatabaseId] = value;
                else
                    settings.Add(Param.DatabaseId, value);
            }
        }
        #endregion
    }

    internal class ais7UserSettingsConfig : ConfigurationSection
    {
        public ais7UserSettingsConfig()
        {
            // MachineToLocalUser lets the section be defined at any level down to the local user's
            // configuration file.
            this.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
        }

        /// <summary>
        /// This private property only declares the key IssoDescrI with default 0; the public
        /// IssoDescr wrapper reads and writes the value through the section indexer.
        /// </summary>
        [ConfigurationPropertyAttribute("IssoDescrI", DefaultValue = 0, IsRequired = true)]
        int IssoDescrI { get; set; }

        [ConfigurationPropertyAttribute("IssoListI", DefaultValue = 0, IsRequired = true)]
        int IssoListI { get; set; }

        [ConfigurationPropertyAttribute("IssoViewI", DefaultValue = 0, IsRequired = true)]
        int IssoViewI { get; set; }

        [ConfigurationPropertyAttribute("IssoViewFileI", DefaultValue = "", IsRequired = false)]
        public string IssoViewFile { get { return (string)this["IssoViewFileI"]; } set { this["IssoViewFileI"] = value; } }

        bool UseColorInListI { get; set; }

        [ConfigurationPropertyAttribute("OtcInfoI", DefaultValue = "0", IsRequired = false)]
        string OtcInfoI { get; set; }

        /// <summary>
        /// Default 1 equals ColumnFilterType.Checkboxes.
        /// </summary>
        [ConfigurationPropertyAttribute("ColumnFilterI", DefaultValue = 1, IsRequired = true)]
        int ColumnFilterI { get; set; }

        [ConfigurationPropertyAttribute("PlanKamWorksInListsI", DefaultValue = 1, IsRequired = true)]
        int PlanKamWorksInListsI { get; set; }
        /// <summary>
        /// Casts the stored int to the enum on read and back to int on write, so writes keep an int
        /// under the key.
        /// </summary>
        public AisConfig.PlanKamWorksInList PlanKamWorksInLists { get { return (AisConfig.PlanKamWorksInList)this["PlanKamWorksInListsI"]; } set { this["PlanKamWorksInListsI"] = (int)value; } }

        public IssoDescrType IssoDescr { get { return (IssoDescrType)this["IssoDescrI"]; } set { this["IssoDescrI"] = (int)value; } }

        public IssoListType IssoList { get { return (IssoListType)this["IssoListI"]; } set { this["IssoListI"] = (int)value; } }

        [ConfigurationPropertyAttribute("IssoListQueryI", DefaultValue = "", IsRequired = false)]
        public string IssoListQuery { get { return (string)this["IssoListQueryI"]; } set { this["IssoListQueryI"] = value; } }

        public ais7UserSettings.IssoViewType IssoView { get { return (ais7UserSettings.IssoViewType)this["IssoViewI"]; } set { this["IssoViewI"] = (int)value; } }

        public ais7UserSettings.ColumnFilterType ColumnFilter { get { return (ais7UserSettings.ColumnFilterType)this["ColumnFilterI"]; } set { this["ColumnFilterI"] = (int)value; } }

        public short[] OtcInfo
        {
            get
            {
                // Splits on commas and parses each piece as short: "2,5" gives {2, 5} and the
                // default "0" gives {0}. An empty string or a non-numeric piece makes short.Parse
                // throw.
                return this["OtcInfoI"].ToString().Split(',').ToList().ConvertAll(item => short.Parse(item)).ToArray();
            }
            set
            {
                // The inverse of the getter: {1, 3} is stored as "1,3".
                this["OtcInfoI"] = string.Join(",", value.ToList().ConvertAll(item => item.ToString()).ToArray());
            }
        }

        /// <summary>
        /// The default 0 is what the settings indexer treats as no mapped portal user.
        /// </summary>
        [ConfigurationPropertyAttribute("PortalUserIdI", DefaultValue = 0, IsRequired = false)]
        public int PortalUserId { get { return (int)this["PortalUserIdI"]; } set { this["PortalUserIdI"] = value; } }

        [ConfigurationPropertyAttribute("PortalUserPassI", DefaultValue = "", IsRequired = false)]
        public string PortalUserPass { get { return (string)this["PortalUserPassI"]; } set { this["PortalUserPassI"] = value; } }

        [ConfigurationPropertyAttribute("UseColorInListI", DefaultValue = true, IsRequired = false)]
        public bool UseColorInList
        {
            get
            {
                // Any failure reading or casting the stored value reads as true, the declared
                // default.
                try
                {
                    return (bool)this["UseColorInListI"];
                }
                catch
                {
                    return true;
                }
            }
            set
            {
                this["UseColorInListI"] = value;
            }
        }

        [ConfigurationPropertyAttribute("UseFullDorNameI", DefaultValue = true, IsRequired = false)]
        public bool UseFullDorName
        {
            get
            {
                try
                {
                    return (bool)this["UseFullDorNameI"];
                }
                catch
                {
                    return true;
                }
            }
            set
            {
                this["UseFullDorNameI"] = value;
            }
        }

        [ConfigurationPropertyAttribute("FotoSxemaFormOutsideAppI", DefaultValue = false, IsRequired = false)]
        public bool FotoSxemaFormOutsideApp { get { return (bool)this["FotoSxemaFormOutsideAppI"]; } set { this["FotoSxemaFormOutsideAppI"] = value; } }

        [ConfigurationPropertyAttribute("UseOudhOtcI", DefaultValue = false, IsRequired = false)]
        public bool UseOudhOtc { get { return (bool)this["UseOudhOtcI"]; } set { this["UseOudhOtcI"] = value; } }
    }
}
