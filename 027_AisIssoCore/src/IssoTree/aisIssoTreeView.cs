/*
 * Four display modes for tree items, captioned through Description and numbered implicitly 0 to 3.
 */
using System.ComponentModel;

namespace AisIssoCore.IssoTree
{
    /// <summary>
    /// Способ отображения элементов дерева
    /// </summary>
    public enum aisIssoTreeView
    {
        [Description("Описание")]
        Caption,
        [Description("Системное имя")]
        System, 
        [Description("Описание + сист. имя")]
        Both,
        [Description("Для представления в форме ИССО")]
        ForIsso
    }
}
