/*
 * Driver for I_WARRANTY_DEF whose FreeKeys override returns an empty array for every ISSO and
 * filter.
 */
using AisDatabaseCore.dbObjects;

namespace AisDatabaseCore.Drivers
{
    /// <summary>
    /// Таблица: I_WARRANTY_DEF. 
    /// </summary>
    public class aisDataTableDriver_I_WARRANTY_DEF : aisDataTableDriver
    {
        /// <inheritdoc />
        public override int[] FreeKeys(int cIsso, string filter)
        {
            return new int[0];
        }

    }
}
