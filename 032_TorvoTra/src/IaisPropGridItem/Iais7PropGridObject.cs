namespace TorvoTra.IaisPropGridItem
{
    /// <summary>
    /// Объект, показываемый в сетке свойств: порядок свойств и категорий
    /// </summary>
    public interface Iais7PropGridObject
    {
        string[] PropList();
        string[] CategoryList();
    }
}
