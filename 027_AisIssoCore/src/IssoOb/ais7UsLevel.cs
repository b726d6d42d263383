/*
 * Ten levels, У1 to У10, each tied to an explicit integer from 130 to 600.
 */
namespace AisIssoCore.IssoOb
{
    public enum ais7UsLevel
    {
        У1 = 130,
        У2 = 190,
        У3 = 250,
        У4 = 300,
        У5 = 350,
        У6 = 400,
        У7 = 450,
        У8 = 500,
        У9 = 550,
        У10 = 600,
    }
}
