/*
 * Сечение сталежелезобетонной балки (редактор сечения точки проверки ais7CheckPoint_StGb): стальные листы
 * по порядку списка снизу вверх (нижние горизонтальные, вертикальный, верхние горизонтальные), уголки у верха
 * вертикального листа и железобетонная плита с арматурой над стальной частью. Размеры - в мм, ось X - по оси
 * вертикального листа, Y = 0 - низ стальной части. Геометрические характеристики - приведенного к стали сечения.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoTra.CheckPoint.StGbCrossSection
{
    public enum ais7stGbCSItemMaterial { Steel, Rebar }

    /// <summary>
    /// Прямоугольный элемент сечения: стальной лист или железобетонная плита (Material = Rebar) с арматурой
    /// </summary>
    public class ais7stGbCSItemRect
    {
        protected readonly ais7StGbCrossSection cs;
        public ais7stGbCSItemMaterial Material { get; private set; }
        public bool Vertical { get; private set; }
        public double Width { get; set; }
        public double Height { get; set; }
        /// <summary> Толщина плиты, мм </summary>
        public double Height2 { get; set; }
        /// <summary> Расстояние от низа плиты до верха стальной балки, мм </summary>
        public double DHeight2 { get; set; }
        /// <summary> Площадь арматуры, см2 </summary>
        public double ar { get; set; }
        /// <summary> Положение ц.т. арматуры от низа плиты, мм </summary>
        public double dYr { get; set; }

        public ais7stGbCSItemRect(ais7StGbCrossSection cs, ais7stGbCSItemMaterial material, bool vertical)
        {
            this.cs = cs;
            Material = material;
            Vertical = vertical;
        }

        /// <summary> Горизонтальный лист, не крайний в списке </summary>
        public virtual bool CanMove
        {
            get { int i = cs.Items.IndexOf(this); return Material == ais7stGbCSItemMaterial.Steel && !Vertical && i > 0 && i < cs.Items.Count - 1; }
        }
        public virtual bool CanDelete { get { return true; } }

        public override string ToString()
        {
            if (Material == ais7stGbCSItemMaterial.Rebar) return string.Format("Плита {0}x{1}", Width, Height2);
            if (Vertical) return string.Format("Вертикальный лист {0}x{1}", Height, Width);
            var vl = cs.VerticalItem;
            bool upper = vl != null && cs.Items.IndexOf(this) > cs.Items.IndexOf(vl);
            return string.Format("{0} {1}x{2}", upper ? "ВГЛ" : "НГЛ", Width, Height);
        }

        /// <summary>
        /// Прямоугольники элемента (x, y - левый нижний угол, мм) с коэффициентом приведения к стали
        /// </summary>
        internal virtual IEnumerable<double[]> Rects(double y, double steelTop, double n)
        {
            if (Material == ais7stGbCSItemMaterial.Rebar)
            {
                double yb = steelTop + DHeight2;
                yield return new[] { -Width / 2, yb, Width, Height2, 1 / n, 0 };
                // арматура - сосредоточенная площадь (см2 -> мм2) в ц.т.
                if (ar > 0) yield return new[] { 0, yb + dYr, 0, 0, 1, ar * 100 };
            }
            else
                yield return new[] { -Width / 2, y, Width, Height, 1, 0 };
        }
    }

    /// <summary>
    /// Уголок у верха вертикального листа: полки Width (горизонтальная) и Height (вертикальная) толщиной H2
    /// </summary>
    public class ais7stGbCSItemCorner : ais7stGbCSItemRect
    {
        public enum Location { topLeft, topRight }
        public double H2 { get; set; }
        public ais7stGbCSItemCorner(ais7StGbCrossSection cs) : base(cs, ais7stGbCSItemMaterial.Steel, false) { }
        public override bool CanMove { get { return false; } }
        public override string ToString() { return string.Format("Уголок {0}x{1}x{2}", Width, Height, H2); }

        internal IEnumerable<double[]> Rects(Location location, double vlTop, double vlWidth)
        {
            double sgn = location == Location.topLeft ? -1 : 1;
            double x0 = sgn * vlWidth / 2;
            double xh = sgn < 0 ? x0 - Width : x0;
            yield return new[] { xh, vlTop - H2, Width, H2, 1, 0 };
            yield return new[] { sgn < 0 ? x0 - H2 : x0, vlTop - Height, H2, Height - H2, 1, 0 };
        }
    }

    public class ais7StGbCrossSection
    {
        public List<ais7stGbCSItemRect> Items { get; private set; } = new List<ais7stGbCSItemRect>();
        public Dictionary<ais7stGbCSItemCorner.Location, ais7stGbCSItemCorner> Corners { get; private set; } = new Dictionary<ais7stGbCSItemCorner.Location, ais7stGbCSItemCorner>();
        /// <summary> Выбранный в редакторе элемент </summary>
        public ais7stGbCSItemRect FocusedObject { get; set; }
        /// <summary> Отношение модулей упругости стали и бетона плиты </summary>
        public double n { get; set; } = 6.9;

        public ais7stGbCSItemRect VerticalItem { get { return Items.FirstOrDefault(i => i.Vertical); } }
        public ais7stGbCSItemRect PlateItem { get { return Items.FirstOrDefault(i => i.Material == ais7stGbCSItemMaterial.Rebar); } }

        public void Add(ais7stGbCSItemRect item) { Items.Add(item); }
        public void Add(ais7stGbCSItemRect item, int index) { Items.Insert(index, item); }

        /// <summary> Верхний горизонтальный лист - сразу над вертикальным </summary>
        public void AddUpperItem()
        {
            Items.Insert(Items.IndexOf(VerticalItem) + 1, new ais7stGbCSItemRect(this, ais7stGbCSItemMaterial.Steel, false) { Width = 400, Height = 20 });
        }
        /// <summary> Нижний горизонтальный лист - сразу под вертикальным </summary>
        public void AddLowerItem()
        {
            Items.Insert(Items.IndexOf(VerticalItem), new ais7stGbCSItemRect(this, ais7stGbCSItemMaterial.Steel, false) { Width = 500, Height = 25 });
        }

        public static ais7stGbCSItemRect DefaultVL(ais7StGbCrossSection cs)
        {
            return new ais7stGbCSItemRect(cs, ais7stGbCSItemMaterial.Steel, true) { Height = 1500, Width = 14 };
        }
        public static ais7stGbCSItemRect DefaultPlate(ais7StGbCrossSection cs)
        {
            return new ais7stGbCSItemRect(cs, ais7stGbCSItemMaterial.Rebar, false) { Width = 2000, Height2 = 180, DHeight2 = 0, ar = 30, dYr = 50 };
        }
        /// <summary> Сечение "по умолчанию": НГЛ, вертикальный лист, ВГЛ и плита </summary>
        public static void Default(ais7StGbCrossSection cs)
        {
            cs.Items.Clear();
            cs.Corners.Clear();
            cs.FocusedObject = null;
            cs.Add(DefaultVL(cs));
            cs.AddLowerItem();
            cs.AddUpperItem();
            cs.Add(DefaultPlate(cs));
        }

        /// <summary> Все прямоугольники сечения: x, y, ширина, высота (мм), коэффициент приведения к стали, сосредоточенная площадь (мм2, арматура) </summary>
        public List<double[]> Rects() { return parts().Select(p => p.Value).ToList(); }
        /// <summary> Прямоугольники одного элемента </summary>
        public List<double[]> RectsOf(ais7stGbCSItemRect item) { return parts().Where(p => p.Key == item).Select(p => p.Value).ToList(); }

        private IEnumerable<KeyValuePair<ais7stGbCSItemRect, double[]>> parts()
        {
            double y = 0;
            foreach (var item in Items.Where(i => i.Material == ais7stGbCSItemMaterial.Steel))
            {
                foreach (var r in item.Rects(y, 0, n)) yield return new KeyValuePair<ais7stGbCSItemRect, double[]>(item, r);
                y += item.Height;
            }
            var vl = VerticalItem;
            if (vl != null)
            {
                double vlTop = Items.TakeWhile(i => i != vl).Where(i => i.Material == ais7stGbCSItemMaterial.Steel).Sum(i => i.Height) + vl.Height;
                foreach (var c in Corners)
                    foreach (var r in c.Value.Rects(c.Key, vlTop, vl.Width)) yield return new KeyValuePair<ais7stGbCSItemRect, double[]>(c.Value, r);
            }
            if (PlateItem != null)
                foreach (var r in PlateItem.Rects(0, y, n)) yield return new KeyValuePair<ais7stGbCSItemRect, double[]>(PlateItem, r);
        }

        /// <summary> Верх стальной части, мм </summary>
        public double SteelTop { get { return Items.Where(i => i.Material == ais7stGbCSItemMaterial.Steel).Sum(i => i.Height); } }

        public double MinX { get { var r = Rects(); return r.Count == 0 ? 0 : r.Min(i => i[0]); } }
        public double MaxX { get { var r = Rects(); return r.Count == 0 ? 0 : r.Max(i => i[0] + i[2]); } }
        public double MinY { get { var r = Rects(); return r.Count == 0 ? 0 : r.Min(i => i[1]); } }
        public double MaxY { get { var r = Rects(); return r.Count == 0 ? 0 : r.Max(i => i[1] + i[3]); } }

        /// <summary> Площадь приведенного сечения, мм2 </summary>
        public double A { get { return Rects().Sum(r => area(r)); } }
        /// <summary> Положение ц.т. приведенного сечения от низа стальной части, мм </summary>
        public double Yc { get { double a = A; return a == 0 ? 0 : Rects().Sum(r => area(r) * (r[1] + r[3] / 2)) / a; } }
        /// <summary> Момент инерции приведенного сечения относительно его ц.т., мм4 </summary>
        public double I
        {
            get
            {
                double yc = Yc;
                return Rects().Sum(r => r[4] * r[2] * Math.Pow(r[3], 3) / 12 + area(r) * Math.Pow(r[1] + r[3] / 2 - yc, 2));
            }
        }
        static double area(double[] r) { return r[4] * r[2] * r[3] + r[5]; }

        /// <summary> Наименьший момент сопротивления стальной части (по нижней и верхней фибре), мм3 </summary>
        public double Ws
        {
            get
            {
                double yc = Yc, i = I, top = SteelTop;
                if (i <= 0 || top <= 0) return 0;
                return Math.Min(i / Math.Max(yc, 1e-9), i / Math.Max(Math.Abs(top - yc), 1e-9));
            }
        }

        /// <summary> Предупреждения по составу сечения </summary>
        public List<string> Messages
        {
            get
            {
                var res = new List<string>();
                var vl = VerticalItem;
                if (vl == null) res.Add("Нет вертикального листа");
                else
                {
                    if (Items.IndexOf(vl) == 0) res.Add("Нет нижнего горизонтального листа");
                    if (!Items.Skip(Items.IndexOf(vl) + 1).Any(i => i.Material == ais7stGbCSItemMaterial.Steel)) res.Add("Нет верхнего горизонтального листа");
                }
                if (PlateItem == null) res.Add("Нет железобетонной плиты");
                foreach (var i in Items.Where(i => i.Width <= 0 || (i.Material == ais7stGbCSItemMaterial.Steel ? i.Height : i.Height2) <= 0))
                    res.Add(string.Format("Нулевой размер элемента \"{0}\"", i));
                return res;
            }
        }
    }
}
