/*
 * Client module that loads the user settings at startup and exposes the list-related ones to other
 * modules. Start resolves the server key, builds a settings object with it and loads the saved
 * configuration into it. It then hands the converted database settings to the database client
 * module; Load must come first because ToDbSettings unboxes IssoDescrType, which Load fills. The
 * list properties return fixed fallbacks when a setting is unset.
 */
using AisConfig;
using AisModuleCore;

namespace Ais7UserConfig
{
    public partial class ais7UserSettingsModule : aisClientModule, IaisIssoListUserConfig
    {
        #region Секция, в которой собраны свойства этого класса
        /// <summary>
        /// Null until Start runs, so every property below can be read only after it.
        /// </summary>
        public ais7UserSettings Settings { get; set; }

        // списки сооружений читают IssoListType уже в своем Init
        public override aisStartOrder StartOrder() => aisStartOrder.Critical_III;

        /// <summary>
        /// Reads OtcInfo, so an unset value yields a single 0.
        /// </summary>
        public short[] DefTypesToShow => this.Settings.OtcInfo;

        public IssoListType IssoListType => this.Settings[ais7UserSettings.Param.IssoListType] == null ? IssoListType.Standard : (IssoListType)this.Settings[ais7UserSettings.Param.IssoListType];

        public PlanKamWorksInList PlanKamWorksInList => this.Settings[ais7UserSettings.Param.PlanKamWorksInList] == null ? PlanKamWorksInList.All : (PlanKamWorksInList)this.Settings[ais7UserSettings.Param.PlanKamWorksInList];

        /// <summary>
        /// Null when the query is unset or stored as null.
        /// </summary>
        public string IssoListQuery => this.Settings[ais7UserSettings.Param.IssoListQuery]?.ToString();
        #endregion

        #region Секция, в которой собраны методы этого класса
        /// <summary>
        /// Calls a public GetKeyID method on the AisBDPlan module through reflection, but only when
        /// the EmpOtOs module is also loaded. A missing module or method, or any exception, gives
        /// -1.
        /// </summary>
        private long getKeyId()
        {
            try
            {
                aisClientModule m = (aisAppCoordinator.Instance.GetModule(aisModuleEnum.AisBDPlan) as aisClientModule);
                aisClientModule m2 = (aisAppCoordinator.Instance.GetModule(aisModuleEnum.EmpOtOs) as aisClientModule);
                if (m != null && m2 != null)
                {
                    var typ = m.GetType();
                    var met = typ.GetMethod("GetKeyID");
                    if (met != null)
                    {
                        long res = (long)met.Invoke(m, null);
                        return res;
                    }
                }
            }
            catch { }
            return -1;
        }
        #endregion

        #region Реализация IaisClientModule
        public override bool Start(aisModuleParams mParams)
        {
            aisAppCoordinator.Instance.KeyID = getKeyId();
            this.Settings = new ais7UserSettings() { KeyID = aisAppCoordinator.Instance.KeyID };
            this.Settings.Load();
            // Passes the database settings only after Load, so they carry the saved IssoDescrType
            // and UseFullDorName.
            aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDbClientWDbSettings>().UseDbSettings(Settings.ToDbSettings());
            return true;
        }

        private void settingsItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DoSettings();
        }
        #endregion
    }
}
