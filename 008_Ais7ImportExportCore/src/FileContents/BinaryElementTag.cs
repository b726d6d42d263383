namespace Ais7ImportExportCore.FileContents
{
    /// <summary>
    /// Метки элементов бинарного файла (версия 1): схема таблицы и блок строк
    /// </summary>
    public enum BinaryElementTag : short
    {
        Scheme = unchecked((short)0xBFBF),
        Data = unchecked((short)0xBFBB)
    }
}
