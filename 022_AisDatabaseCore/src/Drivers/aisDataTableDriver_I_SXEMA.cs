/*
 * Driver for I_SXEMA that exports and imports rows separately for each ISSO with ORD as a fixed
 * column, and carries SXEMA as image binary data. After an import, it clears the stored preview of
 * every imported ISSO before running the base post-import step.
 */
using AisDatabaseCore.dbObjects;
using AisModuleCore;
using System;
using System.Data;
using System.Linq;

namespace AisDatabaseCore.Drivers
{
    /// <summary>
    /// Таблица: I_SXEMA. Драйвер передачи данных типа Byte[] 
    /// </summary>
    public class aisDataTableDriver_I_SXEMA : aisDataTableDriver
    {
        /// <inheritdoc />
        public override bool ExportImport4EachIsso { get { return true; } }

        /// <inheritdoc />
        public override string[] FixedExportImportColumns
        {
            get { return new string[] { "ORD" }; }
        }

        /// <inheritdoc />
        public override ais7BinaryDataInfo[] BinaryData => new ais7BinaryDataInfo[] { new ais7BinaryDataInfo() { Column = "SXEMA", DataType = ais7BinaryDataType.Image } };

        /// <inheritdoc />
        public override void PostImportOperation(aisDbSettings settings, int[] iList)
        {
            /* не выполнять триггеры */
            aisDbSettings aSettings = new aisDbSettings() { KeyID = settings.KeyID };
            // A fresh settings object copies only KeyID from the caller's settings, so the trigger
            // skip and timeout apply to this update alone.
            aSettings.SkipTriggers = 1;
            aSettings.ExecuteTimeout = 18000;
            /* сброс превью на сервере */
            aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL(aSettings, $"update i_sxema set preview = null where c_isso in ({String.Join(",", iList.Select(i => i.ToString()))})");
            base.PostImportOperation(settings, iList);
        }

    }
}
