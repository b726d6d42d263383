using System;
using System.Reflection;

namespace AisSysUtils
{
    /// <summary>
    /// Редактор свойства в сетке параметров; editorParams передаются конструктору редактора
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class EditorTypeAttribute : Attribute
    {
        public enum EType
        {
            textbox, listbox, grid, Double, DoubleBox, Integer, ROint, Enum, EnumObjectType, ComboDropDownList, SimpleList,
            CheckBox, BooleanList, Array, Floats, FloatLines, TextFormatted, TextValueEdges, Edge, Infinity, InfinityElong,
            DoubleText = Double
        }

        public EType Type { get; }
        public object[] EditorParams { get; }

        public EditorTypeAttribute(EType type, params object[] editorParams)
        {
            Type = type;
            EditorParams = editorParams;
        }
    }

    /// <summary>
    /// Порядок свойства при выводе
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OrderID : Attribute
    {
        public int Order { get; }
        public OrderID(int order) { Order = order; }

        /// <summary>
        /// Порядок свойства; свойства без атрибута - в конце
        /// </summary>
        public static int GetOrderId(PropertyInfo pi)
        {
            var attr = pi == null ? null : (OrderID)GetCustomAttribute(pi, typeof(OrderID));
            return attr != null ? attr.Order : int.MaxValue;
        }
    }

    /// <summary>
    /// Допустимые границы значения, NaN - без границы
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValueEdges : Attribute
    {
        public double Min { get; }
        public double Max { get; }
        public ValueEdges(double min, double max = double.NaN) { Min = min; Max = max; }
    }

    /// <summary>
    /// Видимость значений показателя по видам (расчетное, экспертное, ...): 1 - показывается
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropVisibility : Attribute
    {
        public byte[] Visibility { get; }
        public PropVisibility(int v1, int v2, int v3) { Visibility = new[] { (byte)v1, (byte)v2, (byte)v3 }; }
        public PropVisibility(bool v1, bool v2, bool v3) : this(v1 ? 1 : 0, v2 ? 1 : 0, v3 ? 1 : 0) { }
    }

    /// <summary>
    /// Цвет члена перечисления, шестнадцатеричный RRGGBB
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ColorCode : Attribute
    {
        public string Code { get; }
        public ColorCode(string code) { Code = code; }
    }

    /// <summary>
    /// Показывать ли свойство в сетке параметров
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class Visible : Attribute
    {
        public bool IsVisible { get; }
        public Visible(bool isVisible) { IsVisible = isVisible; }
    }
}
