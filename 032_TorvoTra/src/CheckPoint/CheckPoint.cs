/*
 * Declares two class attributes: one lists the field names to leave out when serializing, and the
 * other names an allowed check-point subtype.
 */
using System;
using System.Linq;

namespace TorvoTra.CheckPoint
{
    /// <summary>
    /// Provides an attribute class for specifying which fields of a class should not
    /// be included when serializing an instance of the class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class HiddenFields : Attribute
    {
        public string Fields { get; protected set; }
        public string[] FieldsList { get { return Fields.Split(','); } }
        public bool IsFieldHidden(string field)
        {
            return Fields == null ? false : FieldsList.Contains(field);
        }
        public HiddenFields(string fields)
        {
            // Names are lowercased and split on commas without trimming, so callers must pass
            // lowercase names and leave no spaces after commas. A null argument throws.
            this.Fields = fields.ToLower();
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public class AvailableCPTypeAttribute : Attribute
    {
        public CpSubType CPType { get; set; }
        public AvailableCPTypeAttribute() { }
    }
}
