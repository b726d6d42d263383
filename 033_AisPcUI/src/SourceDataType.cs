/*
 * Marks a class with one or more data types it shows. IsTypeHasAttribute checks whether a class
 * carries a marker whose SourceType exactly equals the given type.
 */
using System;
using System.Linq;

namespace AisPcUI
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    class SourceDataType : Attribute
    {
        public Type SourceType { get; set; }
        public SourceDataType(Type st)
        {
            SourceType = st;
        }

        public static bool IsTypeHasAttribute(Type objectType, Type lookingType)
        {
            return objectType.GetCustomAttributes(typeof(SourceDataType), true).Any(i => (i as SourceDataType).SourceType == lookingType);
        }
    }
}
