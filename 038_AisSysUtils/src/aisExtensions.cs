using System;
using System.Collections.Generic;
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
