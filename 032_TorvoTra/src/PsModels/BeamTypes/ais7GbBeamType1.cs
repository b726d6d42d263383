/*
 * Builds a T-shaped section: a top flange of width bf from Y = 0 down to −hf, and a rib of width b
 * down to −h. The flange can be extended by k on one side, and haunches produced by VutCalculate
 * can be added where flange and rib meet. The polygon is rebuilt on each Profile access, so every
 * inherited geometric property follows the current parameters. Ikr, Get_bf_ and Get_hf_clc turn
 * the same parameters into a torsion constant, an effective flange width and an equivalent flange
 * thickness. Handlers attached in both constructors overwrite b1, hf1 and ПараметрY whenever
 * PropertyChanged reports b, hf or ПараметрX, so those secondary values must be set after the
 * primary ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using TallaRel;

namespace TorvoTra.PsModels.BeamTypes
{
    public class ais7GbBeamType1 : ais7GbBeam
    {
        /// <summary>
        /// Возвращает текст, детализирующий балку
        /// </summary>
        [Category("Главные параметры")]
        public override string Описание { get { return "Т-образная (тип 1)"; } }
        /// <summary>
        /// Определяет расположение полотна плиты перекрытия относительно центра поперечного сечения.
        /// По умолчанию предполагается, что полотно плиты симетрично расположено относительно центра плиты.
        /// </summary>
        [Category("Консоль плиты")]
        [DisplayName("Приращение консоли")]
        [DefaultValue(ais7BeamConsole.Отсутствует)]
        public ais7BeamConsole Положение { get; set; }
        /// <summary>
        /// Часть возвышения полотна относительно ребра балки которая приходится на одну сторону
        /// </summary>
        [Category("Консоль плиты")]
        [DefaultValue(0)]
        public double k { get; set; }
        /// <summary>
        /// Вспомогательный параметр для задания выемки. Это высота.
        /// </summary>
        [Category("Дополнительные параметры")]
        [DisplayName("hf₁")]
        [DefaultValue(0)]
        public double hf1 { get; set; }
        /// <summary>
        /// Вспомогательный параметр для задания выемки
        /// </summary>
        [Category("Дополнительные параметры")]
        [DisplayName("b'")]
        [DefaultValue(0)]
        public double b1 { get; set; }
        /// <summary>
        /// Тип выемки сжатой зоны
        /// </summary>
        [Category("Вут верхний")]
        [DisplayName("Тип вута")]
        [DefaultValue(ais7BeamVut.Отсутствует)]
        public ais7BeamVut Тип { get; set; }
        /// <summary>
        /// X, точка начала построения выемки.
        /// </summary>
        [Category("Вут верхний")]
        [DisplayName("X")]
        [DefaultValue(0)]
        public double ПараметрX
        {
            get { return ppX; }
            // The setter raises PropertyChanged so the handler copies the value into ПараметрY.
            // ПараметрY is a plain auto-property and raises nothing.
            set { ppX = value; OnPropertyChanged("ПараметрX"); }
        }
        /// <summary>
        /// Y, точка начала построения выемки
        /// </summary>
        [Category("Вут верхний")]
        [DisplayName("Z")]
        [DefaultValue(0)]
        public double ПараметрY { get; set; }
        /// <summary>
        /// Момент инерции кручения сечения плиты + момент инерции кручения прилегающих полок. м⁴.
        /// </summary>
        public override double Ikr
        {
            get
            {
                // Overhang width on each side is half of bf − b, plus k on the console side only.
                // E.g. bf 1.2, b 0.2 and k 0.1 on the left give kL 0.6 and kR 0.5.
                var kL = (bf - b) / 2 + (Положение == ais7BeamConsole.Слева ? k : 0);
                var kR = (bf - b) / 2 + (Положение == ais7BeamConsole.Справа ? k : 0);
                // Overhang thickness is the mean of hf and hf1, increased by the overplate
                // thickness when the scheme has one enabled.
                var _hf_ = (hf + hf1) / 2 + ((mySxema.HasOverplate && mySxema.OverplateEnabled) ? mySxema.OverplateWidth : 0);
                // Rib width is the mean of b and b1.
                var _b = (b + b1) / 2;

                // The rib and the two overhangs are treated as separate rectangles, and their
                // torsion terms are added. An overhang of 0 makes its term NaN.
                return GetGbPlateIkr(h, _b) +
                    GetGbPlateIkr(kL, _hf_) +
                    GetGbPlateIkr(kR, _hf_);
            }
        }

        #region ctors
        double ppX = 0;   //координата начала построения выемки
        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        public ais7GbBeamType1()
        {
            // A change of b resets b1, a change of hf resets hf1, and a change of ПараметрX resets
            // ПараметрY. Setting b after b1 therefore discards a custom b1.
            PropertyChanged += delegate(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "b")
                    b1 = b;
                if (e.PropertyName == "hf")
                    hf1 = hf;
                if (e.PropertyName == "ПараметрX")
                    ПараметрY = ПараметрX;
            };
        }
        /// <summary>
        /// Конструктор по схеме сечения.
        /// </summary>
        /// <param name="sxema">Схема поперечного сечения балки перекрытия.</param>
        public ais7GbBeamType1(ais7GbBeamSxema sxema)
            : base(sxema)
        {
            // Same handler as in the parameterless constructor, attached again because this
            // overload does not chain to it.
            PropertyChanged += delegate(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "b")
                    b1 = b;
                if (e.PropertyName == "hf")
                    hf1 = hf;
                if (e.PropertyName == "ПараметрX")
                    ПараметрY = ПараметрX;
            };
        }
        #endregion
        /// <summary>
        /// Сравнивает две балки на равенство.
        /// </summary>
        public override bool Equals(object obj, Boolean noFlip)
        {
            return base.Equals(obj, noFlip);
        }
        /// <summary>
        /// Получения профиля балки
        /// </summary>
        public override aisPoint[] Profile
        {
            get
            {
                // Traversal: the top edge from the centre to the right, the right flange end, the
                // right haunch, the rib bottom, the left haunch, the left flange end, then the top
                // edge back toward the centre; the polygon closes on (0,0).
                List<aisPoint> result = new List<aisPoint>();
                // With a negative k on the right, (0,0) replaces the bf/2 point. distinctProf then
                // drops it as a duplicate of the first point, so the top edge runs straight to the
                // shortened tip.
                result.AddRange(new aisPoint[] { newPoint(0, 0),
                    (Положение == ais7BeamConsole.Справа) && (k < 0) ? new aisPoint(0, 0) : newPoint(bf / 2, 0),
                    newPoint(bf / 2 + (Положение == ais7BeamConsole.Справа ? k : 0), 0),
                    newPoint(bf / 2 + (Положение == ais7BeamConsole.Справа ? k : 0), -hf),
                    });
                // The right haunch corner is (b1/2, −hf1) when b1 and hf1 are non-zero, otherwise
                // (b/2, −hf). ПараметрX is measured along the flange and ПараметрY down the rib.
                result.AddRange(VutCalculate(Тип, ПараметрX, ПараметрY,
                    new aisPoint[] { 
                        ((Положение == ais7BeamConsole.Справа) && (k < 0)) ? newPoint(0, -hf) : newPoint(bf / 2, -hf),
                        newPoint(b/2+(b1!=0?(b1-b)/2:0), -hf - (hf1!=0?hf1-hf:0)),
                        newPoint(b/2, -h)}));
                // The left corner is walked from the rib to the flange, so the linear lengths are
                // passed in swapped order to keep X along the flange and Y along the rib. A radius
                // haunch uses ПараметрX for both.
                result.AddRange(VutCalculate(Тип, Тип == ais7BeamVut.Линейный ? ПараметрY : ПараметрX, ПараметрX,
                    new aisPoint[] {    newPoint(-b/2, -h),
                        newPoint(-b/2-(b1!=0?(b1-b)/2:0), -hf - (hf1!=0?hf1-hf:0)),
                        ((Положение == ais7BeamConsole.Слева) && (k < 0)) ? newPoint(0, -hf) : newPoint(-bf / 2, -hf)
                    }));
                result.AddRange(new aisPoint[] {
                    newPoint(-bf / 2 - (Положение == ais7BeamConsole.Слева ? k : 0), -hf),
                    newPoint(-bf / 2 - (Положение == ais7BeamConsole.Слева ? k : 0), 0),
                    (Положение == ais7BeamConsole.Слева) && (k < 0)? new aisPoint(0, 0) : newPoint(-bf / 2, 0)
                    });
                // Removes repeated points, such as the second (bf/2, 0) that appears when k is 0.
                return distinctProf(result.ToArray());
            }
        }
        /// <summary>
        /// Профиль, отображаемый в графическом представлении
        /// </summary>
        [XmlIgnore]
        public override List<aisPoint[]> drawProfile
        {
            get
            {
                List<aisPoint[]> source = new List<aisPoint[]>();
                source.Add(Profile);
                return source;
            }
        }
        public override string[] PropList()
        {
            return (base.PropList().Concat(new string[] { 
                    "b1", "hf1", "Положение", "k", "Тип", "ПараметрX", "ПараметрY"
            }).ToArray());
        }
        /// <summary>
        /// Возвращает список категорий параметров
        /// для ред отображения
        /// </summary>
        /// <returns>ссылка на массив категорий</returns>
        public override string[] CategoryList()
        {
            return (base.CategoryList().Concat(new string[] { 
                    "Дополнительные параметры", "Консоль плиты", "Вут верхний", "Геометрические характеристики"
            }).ToArray());
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// The top rib width is b1, the width at the haunch corner.
        /// </summary>
        public override double Get_b_top() { return b1; }
        public override double GetBf_GbPlateSection()
        {
            return Get_b_top();
        }
        public override double Get_bf_()
        {
            // Flange width plus k on whichever side holds the console; with Отсутствует, k is
            // ignored.
            return bf + (Положение == ais7BeamConsole.Слева ? k : 0)
                + (Положение == ais7BeamConsole.Справа ? k : 0);
        }
        public override double Get_hf_clc()
        {
            // Spreads the haunch area over the overhang width Get_bf_() − b to give an equivalent
            // thicker flange. Linear: two triangles of X·Y/2 each. Radius: R² − πR²/4 per side,
            // written as ((2R)² − πR²)/4. E.g. linear X = Y = 0.05 over 1 m adds 0.0025 to the
            // flange height.
            switch (Тип)
            {
                case ais7BeamVut.Линейный:
                    return Get_hf_() + ПараметрX * ПараметрY / (Get_bf_() - b);
                case ais7BeamVut.Радиус:
                    return Get_hf_() + 2 * ((Math.Pow(2 * ПараметрX, 2) - Math.PI * Math.Pow(ПараметрX, 2)) / 4) / (Get_bf_() - b);
            }
            return Get_hf_();
        }
        public override double Get_b1(double c, double d)
        {
            // c and d are ignored; the rib width is the mean of b and b1 over any span.
            return (b + b1) / 2;
        }
        public override double Get_b2(double c, double d)
        {
            return Get_b1(c, d);
        }

        #region параметры
        #region внутренние
        public override string GetCrossSectionParams()
        {
            string right = "";
            switch (Тип)
            {
                case ais7BeamVut.Линейный:
                    // An X and Y that agree within 1e-4 are printed as one value.
                    right = Math.Abs(ПараметрX - ПараметрY) < 0.0001 ? string.Format("линейный (x = y = {0} м)", ПараметрX) : string.Format("линейный (x = {0} м; y = {1} м)", ПараметрX, ПараметрY);
                    break;
                case ais7BeamVut.Радиус:
                    right = string.Format("по радиусу (R = {0} м)", ПараметрX);
                    break;
                default:
                    right = "отсутствует";
                    break;
            }
            return (base.GetCrossSectionParams() + string.Format(
                "b' = {0} м; hf₁ = {1} м;\nверхний вут {2}; ", b1, hf1, right)
                );
        }
        public override string GetPlateParams()
        {
            // Fields are joined by ';' in the fixed order hf, hf1, b, b1, Тип, ПараметрX,
            // ПараметрY, with numbers in the current culture's format.
            return hf + ";" + hf1 + ";" + b + ";" + b1 + ";" + Тип + ";" + ПараметрX + ";" + ПараметрY;
        }
        #endregion
        #endregion
    }
}
