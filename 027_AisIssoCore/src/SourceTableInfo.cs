using System;

namespace AisIssoCore
{
    /// <summary>
    /// Суффикс таблиц группы расчета (I_OTC{0}, I_ISSO_CLC{0}), читается как "Description"
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SourceTableInfo : Attribute
    {
        public string Description { get; }
        public SourceTableInfo(string suffix) { Description = suffix; }
    }
}
