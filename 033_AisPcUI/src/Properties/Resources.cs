using System.Drawing;
using System.Globalization;
using System.Resources;

namespace AisPcUI.Properties
{
    /// <summary>
    /// Значки кнопок редактора сечения и текстуры (покрытие, бетон): файла ресурсов с изображениями в поставке нет,
    /// вместо них - пустые рисунки
    /// </summary>
    internal static class Resources
    {
        static Bitmap blank(int size) { return new Bitmap(size, size); }
        internal static Bitmap addNew => blank(16);
        internal static Bitmap deleteSmall => blank(16);
        internal static Bitmap clear_small => blank(16);
        internal static Bitmap arrow_up => blank(16);
        internal static Bitmap arrow_down => blank(16);
        internal static Bitmap Warning_small => blank(16);
        internal static Bitmap tx_asfalt4 => blank(8);
        internal static ResourceManager ResourceManager { get; } = new BlankImages();

        class BlankImages : ResourceManager
        {
            public override object GetObject(string name) => blank(8);
            public override object GetObject(string name, CultureInfo culture) => blank(8);
        }
    }
}
