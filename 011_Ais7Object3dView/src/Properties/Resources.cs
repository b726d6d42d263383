using System.Globalization;
using System.Resources;

namespace Ais7Object3dView.Properties
{
    /// <summary>
    /// Значок слоёв и текстуры: файла ресурсов с изображениями в поставке нет, объекты рисуются без текстур, значок пустой
    /// </summary>
    internal static class Resources
    {
        internal static System.Drawing.Bitmap layers2 => null;
        internal static ResourceManager ResourceManager { get; } = new NoImages();

        class NoImages : ResourceManager
        {
            public override object GetObject(string name) => null;
            public override object GetObject(string name, CultureInfo culture) => null;
        }
    }
}
