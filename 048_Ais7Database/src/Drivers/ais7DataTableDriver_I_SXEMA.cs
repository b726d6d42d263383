/*
 * Driver with per-ISSO export and import, a fixed ORD column during export and import, and an
 * SXEMA column stored as an image.
 */
using AisDatabaseCore;
using System;
using System.Linq;

namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_SXEMA : ais7DataTableDriver
    {
        public override bool ExportImport4EachIsso { get { return true; } }

        public override string[] FixedExportImportColumns
        {
            get
            {
                return new string[] { "ORD" };
            }
        }

        public override ais7BinaryDataInfo[] BinaryData
        {
            get
            {
                return new ais7BinaryDataInfo[] 
                { 
                    new ais7BinaryDataInfo() {Column = "SXEMA", DataType=ais7BinaryDataType.Image}
                };
            }
        }


        /// <summary>
        /// After import, clears preview for every ISSO id in iList, then runs the base post-import
        /// step; for example, {5, 7} gives c_isso in (5,7).
        /// </summary>
        public override void PostImportOperation(aisDbSettings settings, int[] iList)
        {
            // A fresh settings object copies only KeyID, so the update runs with SkipTriggers 1
            // and an 18000 timeout without altering the caller's settings.
            aisDbSettings settings2 = new aisDbSettings() { KeyID = settings.KeyID };
            settings2.SkipTriggers = 1;
            settings2.ExecuteTimeout = 18000;
            AisModuleCore.aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQL(settings2, "update i_sxema set preview = null where c_isso in (" + String.Join(",", iList.Select(i => i.ToString())) + ")");
            base.PostImportOperation(settings, iList);
        }
    }
}
