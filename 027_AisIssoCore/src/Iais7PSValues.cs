/*
 * Declares the value kinds and assessment kinds that together address a stored value. It also
 * declares an interface for a value set indexed by that pair, which can be read and written as
 * objects, compared, formatted, and moved to and from data rows or SQL text.
 */
using System;
using System.ComponentModel;
using System.Data;

namespace AisIssoCore
{
    public enum ais7ICValueType
    {
        [Description("Р")]
        Calculate = 0,
        [Description("Э")]
        Expert = 1,
        [Description("Н")]
        Assigned = 2,
        /// <summary>
        /// Value and calculated are aliases equal to Calculate (0), so they cannot be told apart
        /// once stored.
        /// </summary>
        [Description("Р")] Value = Calculate,
        [Description("Р")] calculated = Calculate,
    }

    public enum ais7ICDefValueType
    {
        [Description("Общая оценка")]
        All = 0,
        [Description("Оценка состояния конструкций")]
        Construct = 1,
        [Description("Оценка содержания сооружения")]
        NormWors = 2,
        [Description("Оценка состояния сооружения")]
        WoNormWorks = 3,
        /// <summary>
        /// DefAll equals All (0), and DefConstruct and layer both equal Construct (1).
        /// </summary>
        [Description("Общая оценка")] DefAll = All,
        [Description("Оценка состояния конструкций")] DefConstruct = Construct,
        [Description("Оценка состояния конструкций")] layer = Construct,
    }

    public interface Iais7ICValues
    {
        object AsObject(ais7ICValueType valueType, ais7ICDefValueType defType);
        void SetAsObject(ais7ICValueType valueType, ais7ICDefValueType defType, object value);
        bool IsValueExist(ais7ICValueType valueType, ais7ICDefValueType defType);
        bool IsValueExist(ais7ICValueType valueType);

        bool Equals(object obj, byte[] visibility, ais7ICDefValueType[] defType);
        bool Equals(object obj, byte[] visibility);

        string ToString(ais7ICDefValueType[] defTypes);
        string ToString(ais7ICValueType valueType, ais7ICDefValueType[] defTypes);

        bool IsBold();
        void Clear();

        void WriteValues(DataRow row, ais7ICDefValueType defType);
        /// <summary>
        /// Yields a pair of strings for one assessment kind.
        /// </summary>
        Tuple<string, string> WriteSql(ais7ICDefValueType defType);
        void ReadValues(DataRow cRow, ais7ICDefValueType defType);
    }
}
