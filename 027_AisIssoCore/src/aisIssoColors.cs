/*
 * Named colours with values 0 to 10, each carrying a hexadecimal RGB code through the ColorCode
 * attribute.
 */
using AisSysUtils;

namespace AisIssoCore
{
    public enum aisIssoColors
    {
        [ColorCode("FFFFFF")]
        White = 0,
        [ColorCode("00FF00")]
        Lime = 1,
        [ColorCode("FF4500")]
        OrangeRed = 2,
        [ColorCode("FFFF00")]
        Yellow = 3,
        [ColorCode("800000")]
        Emergency = 4,
        [ColorCode("FF0000")]
        BeforeEmergency = 5,
        [ColorCode("FF8040")]
        Unsatisfactory = 6,
        [ColorCode("7A7A7A")]
        NotRated = 7,

        /// <summary>
        /// Black, Default and WindowText share code 000000 but remain separate members with values
        /// 8, 9 and 10.
        /// </summary>
        [ColorCode("000000")]
        Black = 8,
        [ColorCode("000000")]
        Default = 9,
        [ColorCode("000000")]
        WindowText = 10
    }
}
