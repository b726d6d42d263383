/*
 * Holds a width and a height as floats, with constructors for float or double input and a factory
 * for a zero size.
 */
namespace TallaRel
{
    /// <summary>
    /// Предоставляет упорядоченную пару чисел, которые обычно представляют собой ширину и высоту прямоугольника.
    /// </summary>
    public class aisSize
    {
        /// <summary>
        /// Получает или задает ширину.
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// Получает или задает высоту.
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="w">Ширина</param>
        /// <param name="h">Высота</param>
        public aisSize(float w, float h)
        {
            this.Width = w;
            this.Height = h;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="w">Ширина</param>
        /// <param name="h">Высота</param>
        public aisSize(double w, double h)
        {
            // The double values are narrowed to float, so precision beyond about seven significant
            // digits is lost.
            this.Width = (float)w;
            this.Height = (float)h;
        }

        /// <summary>
        /// Получает новый размер с нулевыми шириной и высотой.
        /// </summary>
        public static aisSize Empty {
            // Each call returns a new instance, so changing the returned object has no effect on
            // later Empty values.
            get { return new aisSize(0, 0);  }
        }
    }
}
