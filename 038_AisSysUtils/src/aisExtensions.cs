using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace AisSysUtils
{
    /// <summary>
    /// Чтение атрибутов свойств для сеток параметров и отчетов
    /// </summary>
    public static class aisExtensions
    {
        /// <summary>
        /// Список значений через запятую (для условия "in (...)")
        /// </summary>
        public static string ToListStr<T>(this IEnumerable<T> list) => string.Join(",", list);

        /// <summary>
        /// String.Format по строке формата
        /// </summary>
        public static string f(this string format, params object[] args) => string.Format(format, args);

        /// <summary>Цвет, смешанный с другим: k - доля другого цвета (0..1)</summary>
        public static System.Drawing.Color Blend(this System.Drawing.Color c, System.Drawing.Color other, double k)
        {
            Func<int, int, int> mix = (a, b) => (int)Math.Round(a + (b - a) * k);
            return System.Drawing.Color.FromArgb(mix(c.A, other.A), mix(c.R, other.R), mix(c.G, other.G), mix(c.B, other.B));
        }

        /// <summary>Номера через запятую, подряд идущие - диапазоном: "1-3, 5"</summary>
        public static string ToStringSequence(this IEnumerable<short> list)
        {
            var items = list.Distinct().OrderBy(i => i).ToList();
            var parts = new List<string>();
            for (int i = 0; i < items.Count; )
            {
                int j = i;
                while (j + 1 < items.Count && items[j + 1] == items[j] + 1) j++;
                parts.Add(j > i ? items[i] + "-" + items[j] : items[i].ToString());
                i = j + 1;
            }
            return string.Join(", ", parts);
        }

        /// <summary>
        /// Делит массив на части не длиннее size
        /// </summary>
        public static IEnumerable<T[]> Split<T>(this T[] source, int size)
        {
            for (int i = 0; i < source.Length; i += size)
                yield return source.Skip(i).Take(size).ToArray();
        }

        // Значения в текст SQL и обратно (инвариантная культура)
        public static string DateTimeToDbString(this DateTime value, bool withMs = false) =>
          "'" + value.ToString(withMs ? "yyyy-MM-dd HH:mm:ss.fff" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

        public static string DateToDbString(this DateTime value) => "'" + value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'";

        public static string ToDbString(this double value, string format = null) => value.ToString(format, CultureInfo.InvariantCulture);

        public static string ToStringN(this int value, int digits) => value.ToString("D" + digits, CultureInfo.InvariantCulture);

        public static double ParseDouble(this string value) => double.Parse(value.Trim().Replace(',', '.'), CultureInfo.InvariantCulture);
        public static double ParseDouble(this object value) => Convert.ToString(value, CultureInfo.InvariantCulture).ParseDouble();

        /// <summary>
        /// Градусы в вид DD˚MMʹSS.Sʺ
        /// </summary>
        public static string AsGeoString(this double value)
        {
          long tenths = (long)Math.Round(Math.Abs(value) * 36000);
          return string.Format(CultureInfo.InvariantCulture, "{0}{1}˚{2:00}ʹ{3:00.0}ʺ", value < 0 ? "-" : "", tenths / 36000, tenths / 600 % 60, tenths % 600 / 10.0);
        }

        static T attr<T>(PropertyInfo pi) where T : Attribute => (T)Attribute.GetCustomAttribute(pi, typeof(T));

        public static string Description(this PropertyInfo pi) => attr<DescriptionAttribute>(pi)?.Description ?? pi.Name;

        public static string DisplayName(this PropertyInfo pi) => attr<DisplayNameAttribute>(pi)?.DisplayName ?? pi.Description();

        public static string Category(this PropertyInfo pi) => attr<CategoryAttribute>(pi)?.Category;

        public static bool IsVisible(this PropertyInfo pi) => attr<Visible>(pi)?.IsVisible ?? true;

        public static byte[] PropVisibility(this PropertyInfo pi) => attr<PropVisibility>(pi)?.Visibility ?? new byte[] { 1, 1, 1 };

        public static double MinValue(this PropertyInfo pi) => attr<ValueEdges>(pi)?.Min ?? double.NaN;

        public static double MaxValue(this PropertyInfo pi) => attr<ValueEdges>(pi)?.Max ?? double.NaN;

        public static PropertyInfo[] SortByOrderID(this IEnumerable<PropertyInfo> props) => props.OrderBy(OrderID.GetOrderId).ToArray();

        public static object[] EditorParams(this PropertyInfo pi) => attr<EditorTypeAttribute>(pi)?.EditorParams;

        // редакторы сетки параметров (Ais7UIClientInterface) по виду редактора; вид без редактора - значение только показывается
        static readonly Dictionary<EditorTypeAttribute.EType, string> editors = new Dictionary<EditorTypeAttribute.EType, string>
        {
            { EditorTypeAttribute.EType.Integer, "intEditor" },
            { EditorTypeAttribute.EType.ROint, "intEditor" },
            { EditorTypeAttribute.EType.textbox, "doubleEditor" },
            { EditorTypeAttribute.EType.Double, "doubleEditor" },
            { EditorTypeAttribute.EType.DoubleBox, "doubleEditor" },
            { EditorTypeAttribute.EType.TextFormatted, "doubleEditor" },
            { EditorTypeAttribute.EType.Floats, "doubleEditor" },
            { EditorTypeAttribute.EType.Infinity, "doubleEditor" },
            { EditorTypeAttribute.EType.InfinityElong, "doubleEditor" },
            { EditorTypeAttribute.EType.Edge, "doubleEditor" },
            { EditorTypeAttribute.EType.TextValueEdges, "doubleEditorBCatalog" },
            { EditorTypeAttribute.EType.FloatLines, "doubleList" },
            { EditorTypeAttribute.EType.CheckBox, "boolEditor" },
            { EditorTypeAttribute.EType.listbox, "enumEditor" },
            { EditorTypeAttribute.EType.Enum, "enumEditor" },
            { EditorTypeAttribute.EType.EnumObjectType, "enumEditor" },
            { EditorTypeAttribute.EType.ComboDropDownList, "enumEditor" },
            { EditorTypeAttribute.EType.SimpleList, "enumEditor" },
        };

        /// <summary>
        /// Тип редактора (RepositoryItem) свойства или null
        /// </summary>
        public static Type EditorType(this PropertyInfo pi)
        {
            var et = attr<EditorTypeAttribute>(pi);
            return et != null && editors.TryGetValue(et.Type, out string name) ? Type.GetType("Ais7UI.ClientInterface." + name + ", Ais7UIClientInterface") : null;
        }
    }
}
