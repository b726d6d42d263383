/*
 * Numbers the schemes 0 to 14 in declaration order. Merge and LocateInterval come before the
 * Roman-numbered schemes and their _1 variants.
 */
using AisDatabaseCore;

namespace TorvoTra
{
    /// <summary>
    /// Схема установки опоры контактной сети
    /// </summary>
    public enum aisSxemaID
    {
        Merge = 0,
        LocateInterval = 1,
        I = 2,
        I_1 = 3,
        II = 4,
        II_1 = 5,
        III = 6,
        IV = 7,
        V = 8,
        VI = 9,
        VI_1 = 10,
        VII = 11,
        VIII = 12,
        IX = 13,
        X = 14
    }
}
