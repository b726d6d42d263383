/*
 * Common contract for custom editors: change events raised before and after an edit, and GetText
 * for display text.
 */
namespace AisClientModuleIssoView.ais7GridControl.Editors
{
    //Общий интерфейс кастомных объектов ввода
    public interface Iais7RepositoryEdit
    {
        event ais7EditValueChangeEventHandler BeforeChange;
        event ais7EditValueChangeEventHandler AfterChange;

        string GetText(object value);
    }
}
