namespace AisClientModules.Properties
{
    /// <summary>
    /// Значки кнопок модулей: файла ресурсов с изображениями в поставке нет, кнопки показываются без значков
    /// </summary>
    internal static class Resources
    {
        internal static System.Drawing.Bitmap settings => null;
        internal static System.Drawing.Bitmap Globe => null;
    }
}
