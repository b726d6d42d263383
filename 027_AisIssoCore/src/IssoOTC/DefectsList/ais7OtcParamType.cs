/*
 * Six parameter kinds with explicit int values 0 through 5.
 */
using AisIssoCore.IssoOTC.DefectsList;

namespace AisIssoCore.IssoOTC.DefectsList
{
    public enum ais7OtcParamType : int
    {
        B = 0,
        B1 = 1,
        D = 2,
        D1 = 3,
        R = 4, 
        R1 = 5
    }
}
