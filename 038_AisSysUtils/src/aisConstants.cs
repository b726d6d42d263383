using System;

namespace AisSysUtils
{
    public static class aisConstants
    {
        /// <summary>
        /// Наименьшая дата, принимаемая в полях дат
        /// </summary>
        public static readonly DateTime MinDate = new DateTime(1900, 1, 1);
    }
}
