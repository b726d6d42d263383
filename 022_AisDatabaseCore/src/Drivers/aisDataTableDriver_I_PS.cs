/*
 * Keys I_PS rows on n_ps, drops i_checkpoint from the filter dependencies and stores PS_DATA as
 * generic binary. For i_mp it offers only the n_ps values of an ISSO that i_mp doesn't use yet.
 */
using System.Collections.Generic;
using System.Linq;

using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_PS : aisDataTableDriver
    {
        public aisDataTableDriver_I_PS()
        {
            idColumn = 1;
            valueColumn = 1;
        }

        public override string SecondaryKeyName
        {
            get { return "N_PS"; }
        }

        public override List<string> FilterDependsOn(List<string> source)
        {
            // Removes the first exact, case-sensitive "i_checkpoint" entry from the caller's own
            // list before the base step runs.
            source.Remove("i_checkpoint");
            return base.FilterDependsOn(source);
        }

        public override aisSQL GetSql()
        {

            return new aisSQL()
            {
                select = "n_ps, n_ps",
                from = "i_ps",
                order = "1"
            };
        }

        public override string GetDataFilter(string dataTableName, int grConstr, string columnName, int cIsso, string filter)
        {

            // Only the exact name "i_mp" matches, and the filter and column arguments are ignored;
            // e.g. cIsso 4 gives "... c_isso=4 and n_ps not in (select n_ps from i_mp where
            // c_isso=4))".
            if (dataTableName == "i_mp")
                return string.Format("n_ps in (select n_ps from i_ps where c_isso={0} and n_ps not in (select n_ps from i_mp where c_isso={0}))", cIsso);

            return base.GetDataFilter(dataTableName, grConstr, columnName, cIsso, filter);
        }

        public override ais7BinaryDataInfo[] BinaryData  => new ais7BinaryDataInfo[]
            {
                    new ais7BinaryDataInfo() { DataType = ais7BinaryDataType.Other, Column = "PS_DATA" }
            };
    }
}
