/*
 * Provides an extension that turns an enum value into its Description attribute text; the
 * coordinator uses it to map module enums to type names.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Reflection.Emit;
using System.Xml.Serialization;

namespace AisModuleCore
{
    internal static class enumDescription
    {
        /// <summary>
        /// Returns the first DescriptionAttribute text, or the member name when there is none; a
        /// combined flags value matches no single field and also yields ToString.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            FieldInfo fi = value.GetType().GetField(value.ToString());
            if (fi != null)
            {
                DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes != null && attributes.Length != 0)
                    return attributes[0].Description;
                else
                    return value.ToString();
            }
            else
                return value.ToString();
        }
    }
} 
