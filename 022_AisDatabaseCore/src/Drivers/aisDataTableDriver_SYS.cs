using AisDatabaseCore.dbObjects;
using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    /// <summary>
    /// Драйвер системной таблицы
    /// </summary>
    public class aisDataTableDriver_SYS : aisDataTableDriver
    {

        /// <summary>
        /// Определяет, является ли таблица информационной (выводится ли она в дереве данных)
        /// </summary>
        public override bool InformationTable
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Драйвер системной таблицы. в которой не отображаются данные на экране данных
    /// </summary>
    public class aisDataTableDriver_SYS_SkipExportData : aisDataTableDriver_SYS
    {
        /// <inheritdoc />
        public override bool SkipExportData => true;

    }

    /// <summary>
    /// Таблица: sys_otc_timestamp. Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_OTC_TIMESTAMP : aisDataTableDriver_SYS_SkipExportData
    {
    }

    /// <summary>
    /// Таблица: sys_otc_timestamp_detail. Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_OTC_TIMESTAMP_DETAIL : aisDataTableDriver_SYS_SkipExportData
    {
    }


    /// <summary>
    /// Таблица: sys_otc_timestamp_param. Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_OTC_TIMESTAMP_PARAM : aisDataTableDriver_SYS_SkipExportData
    {
    }


    /// <summary>
    /// Таблица: sys_plan_request. Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_PLAN_REQUEST : aisDataTableDriver_SYS_SkipExportData
    {
    }

    /// <summary>
    /// Таблица: sys_changeset. Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_CHANGESET : aisDataTableDriver_SYS_SkipExportData
    {
    }

    /// <summary>
    /// Таблица: sys_history. Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_HISTORY : aisDataTableDriver_SYS_SkipExportData
    {
    }

    /// <summary>
    /// Таблица: sys_importexport. Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_IMPORTEXPORT : aisDataTableDriver_SYS_SkipExportData
    {
    }

    /// <summary>
    /// Таблица: sys_item. Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_ITEM : aisDataTableDriver_SYS_SkipExportData
    {
    }
    /// <summary>
    /// Таблица: sys_itemrights. Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_ITEMRIGHTS : aisDataTableDriver_SYS_SkipExportData
    {
    }

    /// <summary>
    /// Таблица: sys_roleaccess. Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_ROLEACCESS : aisDataTableDriver_SYS_SkipExportData
    {
    }

    /// <summary>
    /// Таблица: sys_rolemodule. Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_ROLEMODULE : aisDataTableDriver_SYS_SkipExportData
    {
    }

    /// <summary>
    /// Таблица: sys_stats. Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_STATS : aisDataTableDriver_SYS_SkipExportData
    {
    }

    /// <summary>
    /// Таблица: sys_user_stats. Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_USER_STATS : aisDataTableDriver_SYS_SkipExportData
    {
    }

    /// <summary>
    /// Таблица: sys_isso_clc_data. Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_ISSO_CLC_DATA : aisDataTableDriver_SYS_SkipExportData
    {
    }

    /// <summary>
    /// Таблица: sys_issounlock. Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_ISSOUNLOCK : aisDataTableDriver_SYS_SkipExportData
    {
    }

    /// <summary>
    /// Таблица: sys_issounlock_isso Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_ISSOUNLOCK_ISSO : aisDataTableDriver_SYS_SkipExportData
    {
    }

    /// <summary>
    /// Таблица: sys_issounlock_user Драйвер 
    /// </summary>
    public class aisDataTableDriver_SYS_ISSOUNLOCK_USER : aisDataTableDriver_SYS_SkipExportData
    {
    }
}
