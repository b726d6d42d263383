/*
 * Maps a value or a reflected member to a display string taken from an attribute, and falls back
 * to the member's own name. The generic overloads turn a value into a member by looking up the
 * name its ToString produces, then pass the first match to the MemberInfo overload, which reads
 * DescriptionAttribute or AbbreviationAttribute. A missing member, a missing attribute and empty
 * attribute text all give the plain name rather than an error.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace LoreSoft.MathExpressions.Metadata
{
    /// <summary>
    /// Description attribute helper.
    /// </summary>
    public static class AttributeReader
    {
        /// <summary>
        /// Gets the description for an enum value.
        /// </summary>
        public static string GetDescription<T>(T instance)
        {
            // Null is rejected because the name comes from ToString. For an enum value that name
            // is the field name, which GetMember then looks up.
            if (instance == null)
                throw new ArgumentNullException("instance");

            string name = instance.ToString();
            Type type = instance.GetType();
            // A combined flags value such as "Read, Write" names no single member, so nothing is
            // found and the combined text is returned as it is.
            MemberInfo[] members = type.GetMember(name);

            if (members == null || members.Length == 0)
                return name;

            // Only the first member found is used.
            return GetDescription(members[0]);
        }

        /// <summary>
        /// Gets the description for a member info.
        /// </summary>
        public static string GetDescription(MemberInfo info)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            string name = info.Name;
            // Inherited attributes are ignored because inherit is false, so the attribute must be
            // declared on the member itself.
            object[] attributes = info.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes == null || attributes.Length == 0)
                return name;

            DescriptionAttribute desc = attributes[0] as DescriptionAttribute;

            // An empty description counts as absent, so the member name is used instead.
            if (desc == null || string.IsNullOrEmpty(desc.Description))
                return name;

            return desc.Description;
        }

        /// <summary>
        /// Gets the abbreviation for an enum value.
        /// </summary>
        public static string GetAbbreviation<T>(T instance)
        {
            // Does the same lookup as GetDescription<T> but passes the member to the abbreviation
            // reader.
            if (instance == null)
                throw new ArgumentNullException("instance");

            string name = instance.ToString();
            Type type = instance.GetType();
            MemberInfo[] members = type.GetMember(name);

            if (members == null || members.Length == 0)
                return name;

            return GetAbbreviation(members[0]);
        }

        /// <summary>
        /// Gets the abbreviation for a member info.
        /// </summary>
        public static string GetAbbreviation(MemberInfo info)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            string name = info.Name;
            // Works like the description reader: the first AbbreviationAttribute declared on the
            // member supplies Text. A missing attribute or empty Text falls back to the member
            // name.
            object[] attributes = info.GetCustomAttributes(typeof(AbbreviationAttribute), false);

            if (attributes == null || attributes.Length == 0)
                return name;

            AbbreviationAttribute desc = attributes[0] as AbbreviationAttribute;

            if (desc == null || string.IsNullOrEmpty(desc.Text))
                return name;

            return desc.Text;
        }
    }
}
