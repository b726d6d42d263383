using System;

namespace LoreSoft.MathExpressions.Metadata
{
    /// <summary>
    /// Short text (abbreviation) of an enum member, read by AttributeReader.GetAbbreviation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AbbreviationAttribute : Attribute
    {
        public AbbreviationAttribute(string text) { Text = text; }

        public string Text { get; }
    }
}
