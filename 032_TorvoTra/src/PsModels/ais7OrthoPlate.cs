using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using TorvoTra.IaisPropGridItem;

namespace TorvoTra.PsModels
{
    /// <summary>
    /// Форма продольного ребра ортотропной плиты
    /// </summary>
    public enum ais7OrthoLongRibShape
    {
        [Description("Полосовое")] IShape,
        [Description("Уголковое")] LShape,
        [Description("Тавровое")] TShape,
        [Description("Коробчатое")] UShape,
        obsNone = IShape, obsLeft = TShape, obsRight = LShape, obsBoth = UShape,
        Стандартный = IShape, Дополнительный1 = UShape
    }

    /// <summary>
    /// Коэффициент условий работы m
    /// </summary>
    public enum ais7Ortho_mValue
    {
        [Description("1,00")] m100,
        [Description("0,85")] m085
    }

    /// <summary>
    /// Ортотропная плита: материал, настил, продольные и поперечные ребра
    /// </summary>
    [Serializable]
    [DataContract]
    public class ais7OrthoPlate : Iais7PropGridObject
    {
        /// <summary> Рисунок ортотропной плиты (нет в поставке - null) </summary>
        public byte[] OrthoImage { get { return Properties.Resources.OrthoPlate; } }

        [Category("Материал"), DisplayName("Модуль упругости E"), DataMember] public double E { get; set; }
        [Category("Материал"), DisplayName("Расчетное сопротивление Ry, МПа"), DataMember] public double Ry { get; set; }
        [Category("Материал"), DisplayName("Нормативное сопротивление Ryn, МПа"), DataMember] public double Ryn { get; set; }
        [Category("Материал"), DisplayName("Расчетное сопротивление сдвигу Rs, МПа"), DataMember] public double Rs { get; set; }
        [Category("Материал"), DisplayName("Коэффициент условий работы m"), DataMember] public ais7Ortho_mValue mVal { get; set; }

        [Category("Настил"), DisplayName("Толщина настила, м"), DataMember] public double t_deck { get; set; }
        [Category("Настил"), DisplayName("Расстояние от края до первого ребра, м"), DataMember] public double a1 { get; set; }
        [Category("Настил"), DisplayName("Расстояние между главными балками, м"), DataMember] public double L_MB { get; set; }

        [Category("Продольные ребра"), DisplayName("Форма ребра"), DataMember] public ais7OrthoLongRibShape ribShape { get; set; }
        [Category("Продольные ребра"), DisplayName("Шаг ребер, м"), DataMember] public double a_r { get; set; }
        [Category("Продольные ребра"), DisplayName("Высота стенки, м"), DataMember] public double hw_r { get; set; }
        [Category("Продольные ребра"), DisplayName("Толщина стенки, м"), DataMember] public double tw_r { get; set; }
        [Category("Продольные ребра"), DisplayName("Ширина полки, м"), DataMember] public double bf_r { get; set; }
        [Category("Продольные ребра"), DisplayName("Толщина полки, м"), DataMember] public double tf_r { get; set; }

        [Category("Поперечные ребра"), DisplayName("Шаг ребер, м"), DataMember] public double l_p { get; set; }
        [Category("Поперечные ребра"), DisplayName("Высота стенки, м"), DataMember] public double hw_p { get; set; }
        [Category("Поперечные ребра"), DisplayName("Толщина стенки, м"), DataMember] public double tw_p { get; set; }
        [Category("Поперечные ребра"), DisplayName("Ширина полки, м"), DataMember] public double bf_p { get; set; }
        [Category("Поперечные ребра"), DisplayName("Толщина полки, м"), DataMember] public double tf_p { get; set; }

        public string[] PropList()
        {
            return new[] { "E", "Ry", "Ryn", "Rs", "mVal", "t_deck", "a1", "L_MB", "ribShape", "a_r", "hw_r", "tw_r", "bf_r", "tf_r", "l_p", "hw_p", "tw_p", "bf_p", "tf_p" };
        }

        public string[] CategoryList()
        {
            return new[] { "Материал", "Настил", "Продольные ребра", "Поперечные ребра" };
        }
    }
}
