/*
 * Turns an aisIssoColors value into a Color by reading the hex code from its ColorCode attribute
 * and parsing it as an HTML color.
 */
using System.Drawing;
using AisIssoCore;
using AisSysUtils ;

namespace AisIssoManagementUI
{
    public static class extensions
    {
        public static Color GetColor(this aisIssoColors iColor)
        {
            string code = aisEnum.GetEnumAttibute<ColorCode>(iColor).Code;
            return ColorTranslator.FromHtml("#" + code);
        }

    }
}
