/*
 * Lists a query column's sort order: none, ascending or descending.
 */
using System.ComponentModel;

namespace AisQueryCore
{
    public enum aisQueryColumnSorting
    {
        [Description("[без сортировки]")]
        SortNone,
        [Description("По возрастанию")]
        SortAsc,
        [Description("По убыванию")]
        SortDesc
    }
}
