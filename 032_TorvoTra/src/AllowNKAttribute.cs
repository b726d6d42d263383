/*
 * Attribute placed one or more times on enum fields, holding the ais7EnumS_TYPNK values allowed
 * for that field.
 */
using AisIssoEnum;
using System;

namespace TorvoTra
{
    /// <summary>
    /// AllowMultiple lets one field carry several lists; the array constructor stores the given
    /// array itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    class AllowNKAttribute : Attribute
    {
        public ais7EnumS_TYPNK[] NK { get; set; }

        public AllowNKAttribute(ais7EnumS_TYPNK nk)
        {
            NK = new ais7EnumS_TYPNK[] { nk };
        }

        public AllowNKAttribute(ais7EnumS_TYPNK nk1, ais7EnumS_TYPNK nk2)
        {
            NK = new ais7EnumS_TYPNK[] { nk1, nk2 };
        }

        public AllowNKAttribute(ais7EnumS_TYPNK[] nk)
        {
            NK = nk;
        }
    }
}
