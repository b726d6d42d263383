/*
 * Join kind per query table; GenerateSQL emits "left join" for outer and "inner join" for inner.
 */
using System.ComponentModel;
namespace AisQueryCore
{
    public enum aisQueryTableOptions
    {
        [Description("Внешнее объединение")]
        TableOptionOuterJoin,
        [Description("Внутреннее объединение")]
        TableOptionInnerJoin
    }
}
