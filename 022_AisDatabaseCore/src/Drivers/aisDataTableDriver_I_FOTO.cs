/*
 * Exchanges photo rows for each ISSO, with ORD fixed and FOTO as an image. After an import it
 * clears the previews of the imported ISSO codes, then runs the base post-import step.
 */
using System.Linq;

using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_FOTO : aisDataTableDriver
    {

        public override bool ExportImport4EachIsso => true;


        public override string[] FixedExportImportColumns => new[] { "ORD" };

        public override ais7BinaryDataInfo[] BinaryData => new ais7BinaryDataInfo[]
            {
                    new ais7BinaryDataInfo() { DataType = ais7BinaryDataType.Image, Column = "FOTO" }
            };

        public override void PostImportOperation(aisDbSettings settings, int[] iList)
        {

            // Only KeyID is copied from the caller's settings; triggers are skipped and a long
            // timeout is set for this update.
            var myset = new aisDbSettings() { KeyID = settings.KeyID };
            myset.SkipTriggers = 1;
            myset.ExecuteTimeout = 18000; 

            // Example: iList {5, 7} gives "... where c_isso in (5,7)".
            aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL(myset,
                "update i_foto set preview = null where c_isso in (" + string.Join(",", iList.Select(i => i.ToString())) + ")");

            base.PostImportOperation(settings, iList);
        }
    }
}
