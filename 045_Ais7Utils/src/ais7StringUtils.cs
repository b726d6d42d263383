using System;
using System.Globalization;

namespace Ais7Utils
{
    /// <summary>
    /// Проверка вводимых символов по системному типу значения
    /// </summary>
    public static class ais7StringUtils
    {
        /// <summary>
        /// Символ допустим при вводе значения типа type (управляющие символы допустимы всегда)
        /// </summary>
        public static bool IsCharValid(Type type, char key)
        {
            if (char.IsControl(key) || type == null || type == typeof(string)) return true;
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                    return char.IsDigit(key) || key == '-';
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return char.IsDigit(key) || key == '-' || key == '.' || key == ',' || NumberFormatInfo.CurrentInfo.NumberDecimalSeparator.IndexOf(key) >= 0;
                case TypeCode.DateTime:
                    return char.IsDigit(key) || key == '.' || key == ':' || key == ' ' || key == '-' || key == '/';
                case TypeCode.Boolean:
                    return char.IsLetterOrDigit(key);
            }
            return true;
        }
    }
}
