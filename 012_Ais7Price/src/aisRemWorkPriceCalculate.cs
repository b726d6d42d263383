/*
 * Computes a repair-work price for one structure, work and volume. It uses the index-based
 * calculation when the current database id or the structure's own c_database is 30, and otherwise
 * returns a zero result carrying the same inputs.
 */
using System.Linq;
using AisIssoCore;
using AisModuleCore;
using AisDatabaseCore;
using AisSysUtils;
using AisLog;
using Ais7Price.IndexPrice;

namespace Ais7Price
{
    public class aisRemWorkPriceCalculate
    {
        public static aisRemWorkPrice CalculateRabPrice(int cIsso, int cRemRab, double volume)
        {
            if (aisAppCoordinator.Instance.DatabaseId == 30 || aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<int>(
                $"select c_database from i_isso where c_isso = {cIsso}") == 30)
            {
                aisRemWorkPrice rwp = new aisRemWorkPriceIndex(cIsso, cRemRab, volume);
                rwp.Calculate();
                return rwp;
            }
            else
            {
                return aisRemWorkPrice.Zero(cIsso, cRemRab, volume);
            }
        }
    }
}
