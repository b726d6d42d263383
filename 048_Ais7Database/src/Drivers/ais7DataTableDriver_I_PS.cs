/*
 * Lookup driver over i_ps that selects n_ps twice, with both column indexes set to 1 and N_PS as
 * the secondary key, and holds PS_DATA as binary data of type Other.
 */
using AisDatabaseCore;
using System.Collections.Generic;
using System.Linq;

namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_PS : ais7DataTableDriver
    {
        public ais7DataTableDriver_I_PS() : base()
        {
            idColumn = 1;
            valueColumn = 1;
        }

        public override string SecondaryKeyName
        {
            get { return "N_PS"; }
        }


        /// <summary>
        /// Removes the first i_checkpoint entry from the caller's own list, not a copy, before the
        /// base driver processes it; the match is case-sensitive.
        /// </summary>
        public override List<string> FilterDependsOn(List<string> source)
        {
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

        /// <summary>
        /// For i_mp, spelled exactly so, the incoming filter is ignored. Only n_ps values of this
        /// ISSO that i_mp does not already use for the same ISSO are allowed.
        /// </summary>
        public override string GetDataFilter(string dataTableName, int grConstr, string columnName, int cIsso, string filter)
        {
            if (dataTableName == "i_mp")
                return string.Format("n_ps in (select n_ps from i_ps where c_isso={0} and n_ps not in (select n_ps from i_mp where c_isso={0}))", cIsso);

            return base.GetDataFilter(dataTableName, grConstr, columnName, cIsso, filter);
        }

        public override ais7BinaryDataInfo[] BinaryData
        {
            get
            {
                return new ais7BinaryDataInfo[] 
                { 
                    new ais7BinaryDataInfo() {Column = "PS_DATA", DataType=ais7BinaryDataType.Other}
                };
            }
        }



    }
}
