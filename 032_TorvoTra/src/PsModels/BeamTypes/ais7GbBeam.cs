/*
 * Models a concrete floor beam cross-section as a closed polygon of points. Subclasses build
 * Profile, and area, inertia, centroid height, arms, widths, the section shape and the bounding
 * box are all computed from that polygon on each access rather than stored. VutCalculate turns a
 * three-point corner into a straight chamfer or a rounded fillet, which subclasses splice into
 * their profiles. b_analize and Get_b_ give a length-weighted mean width over an x span for
 * sections whose width changes along x. Comparison, cloning, subtype discovery and XML export work
 * on the runtime type through reflection and XmlSerializer, and the plate and the rib share the
 * single modulus Eb.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using TallaRel;
using AisSysUtils;

namespace TorvoTra.PsModels.BeamTypes
{
    /// <summary>
    /// Абстрактный класс для всех балок Госбала
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class ais7GbBeam : ais7Beam, Iais7BearingCapacityBeam
    {
        /// <summary>
        /// Получение моментов инерции плиты. Ширина и высота не могут быть равны 0
        /// </summary>
        public static double GetGbPlateIkr(double Width, double Height)
        {
            // The longer side becomes h1 and the shorter b1, so argument order does not matter.
            // E.g. 0.4 and 0.1 give (4 − 0.63) · 0.1⁴ / 3 ≈ 1.123e-4. A zero shorter side makes h1
            // / b1 infinite or undefined, and the result NaN.
            double h1 = Math.Max(Width, Height);
            double b1 = Math.Min(Width, Height);

            return (h1 / b1 - 0.63) * Math.Pow(b1, 4) / 3;
        }
        public Byte[] BeamPicture
        {
            get
            {
                // Takes the last character of the runtime class name. E.g. ais7GbBeamType1 gives
                // '1' and the resource key BType1.
                var beamType = GetType().ToString().Split('.').Last().Last();
                object objPic = Properties.Resources.ResourceManager.GetObject("BType" + beamType);
                // Null when the resource is missing or is not a byte array.
                return objPic is byte[] ? (byte[])objPic : null;
            }
        }
        public static Byte[] SxemaPicture
        {
            get { return Properties.Resources.BSxema; }
        }
        protected aisPoint newPoint(double X, double Y)
        {
            // The double inputs are narrowed to float before the point is built, so profile
            // coordinates carry single-precision rounding.
            return new aisPoint(Convert.ToSingle(X), Convert.ToSingle(Y));
        }
        /// <summary>
        /// Padding added on every side of the profile bounding box in GetObjectSize; at 0 the box
        /// is the bare profile extent.
        /// </summary>
        double border = 0;
        /// <summary>
        /// Создается объект балки Госбала.
        /// </summary>
        public ais7GbBeam()
        {
            // Same value as the DefaultValue attribute on Eb, so a new beam and the property
            // grid's default agree.
            Eb = 315000;
        }
        /// <summary>
        /// Создается объект балки Госбала.
        /// </summary>
        /// <param name="sxema">Схема поперечного сечения балки перекрытия.</param>
        public ais7GbBeam(ais7GbBeamSxema sxema)
            : base(sxema)
        {
            // Set here as well because this overload chains to the base constructor, not to the
            // parameterless one.
            Eb = 315000;
        }

        public override BeamType BeamType
        {
            get
            {
                // The tests run in this order and the first match wins; any other subclass reports
                // Неопределенно.
                return
                    this is ais7GbBeamType2 ? BeamType.Тип2 :
                    this is ais7GbBeamType1 ? BeamType.Тип1 :
                    this is ais7GbBeamType3 ? BeamType.Тип3 :
                    BeamType.Неопределенно;
            }
        }
        /// <summary>
        /// получить полигон для отображения балки
        /// </summary>
        /// <returns></returns>
        public aisPolygon<aisVector2D> GetPolygon()
        {
            // In ais7GbBeamType1 Profile is a computed getter, so each Profile access here builds
            // the point list again. The polygon gets the points in the same order.
            aisVector2D[] p = new aisVector2D[Profile.Length];
            for (int i = 0; i < Profile.Length; i++)
                p[i] = new aisVector2D(Profile[i].X, Profile[i].Y);
            return new aisPolygon<aisVector2D>(p);
        }
        /// <summary>
        /// Площадь сечения. м²
        /// </summary>
        [Category("Геометрические характеристики")]
        [DisplayName("F, м²")]
        [EditorType(EditorTypeAttribute.EType.Infinity)]
        public override double F { get { return Profile.Surface(); } }
        /// <summary>
        /// Момент инерции сечения относительно оси ординат. м⁴
        /// </summary>
        [Category("Геометрические характеристики")]
        [DisplayName("Ixx, м⁴")]
        [EditorType(EditorTypeAttribute.EType.InfinityElong)]
        public override double Iyy { get { return Profile.Ix(); } }
        /// <summary>
        /// Момент инерции сечения относительно оси абсцисс. м⁴
        /// </summary>
        [Category("Геометрические характеристики")]
        [DisplayName("Izz, м⁴")]
        [EditorType(EditorTypeAttribute.EType.InfinityElong)]
        public override double Izz { get { return Profile.Iy(); } }
        /// <summary>
        /// Расстояние до центра тяжести от нижнего края балки. м
        /// </summary>
        [Category("Геометрические характеристики")]
        [DisplayName("Zc, м")]
        public double Z
        {
            get
            {
                // In ais7GbBeamType1 the profile spans Y from 0 at the top down to −h, so the
                // centroid Y is negative and adding the height measures it from the bottom. E.g.
                // height 0.5 and centroid Y −0.3 give Z = 0.2.
                return Height() + Profile.Center_y();
            }
        }
        /// <summary>
        /// Base beams report no torsional stiffness; ais7GbBeamType1 replaces this with a sum of
        /// GetGbPlateIkr terms.
        /// </summary>
        public override double Ikr { get { return 0; } }
        /// <summary>
        /// Возвращает расстояние до наиболее левой точки.
        /// </summary>
        public override double LeftArm
        {
            get
            {
                // Absolute value of the smallest X. This equals the left extent only while the X
                // origin lies within the section width.
                return Math.Abs(Profile.Min(item => item.X));
            }
        }
        /// <summary>
        /// Возвращает расстояние до наиболее правой точки.
        /// </summary>
        public override double RightArm
        {
            get
            {
                // Mirror of LeftArm for the rightmost point.
                return Math.Abs(Profile.Max(item => item.X));
            }
        }
        protected override aisSection GetSection()
        {
            // The profile polygon is the first shape. When the scheme has an overplate and it is
            // enabled, a rectangle is added from the top-left corner (Xmin, Ymax), with the full
            // width Xmax − Xmin and the OverplateWidth.
            aisSection res = new aisSection();
            aisRegion r = new aisRegion(Profile);
            res.Add(new aisShape(r));
            if (mySxema != null)
            {
                if (mySxema.HasOverplate && mySxema.OverplateEnabled)
                {
                    res.Add(new ais7Rectangle(new aisVector2D(r.Xmin, r.Ymax), 0, r.Xmax - r.Xmin, mySxema.OverplateWidth));
                }
            }
            return res;
        }
        /// <summary>
        /// Модуль упругости бетона балки в сжатой зоне
        /// </summary>
        [Category("Главные параметры")]
        [ValueEdges(20000.0, 40000.0)]
        [DisplayName("Модуль упругости бетона, кгс/см²")]
        [EditorType(EditorTypeAttribute.EType.Edge)]
        [DefaultValue(315000)]
        [DataMember()]
        public double Eb { get; set; }
        /// <summary>
        /// Модуль упругости сборной плиты
        /// </summary>
        public override double E_plate
        {
            get
            {
                // Plate and rib use the same Eb, so E_plate and E_beam agree here.
                return Eb;
            }
        }
        /// <summary>
        /// Модуль упругости балочки
        /// </summary>
        public override double E_beam
        {
            get
            {
                return Eb;
            }
        }
        /// <summary>
        /// Возвращает текст, детализирующий балку
        /// </summary>
        [Category("Главные параметры")]
        [Description("Описание типа балки")]
        public virtual string Описание { get { return ""; } }
        /// <summary>
        /// Сравнивает две балки на равенство. Совпадение сечений зеркальных балок
        /// если noFlip = false.
        /// </summary>
        public override bool Equals(object obj, bool noFlip)
        {
            // Anything that is not an ais7GbBeam, including null, is unequal.
            if (!(obj is ais7GbBeam))
                return false;

            ais7GbBeam bm = obj as ais7GbBeam;
            // Profiles with different point counts cannot match, and this check also keeps the
            // index loop in equalByPoints inside both arrays.
            if (bm.Profile.Count() != Profile.Count())
                return false;
            // Points are compared index by index. The same outline started at another point, or
            // traversed the other way, is therefore not equal.
            var sameOrFlip = equalByPoints(bm.Profile);
            // The mirrored test negates X but keeps the point order. It matches only when the
            // other profile lists the mirror image in the same sequence.
            if (!noFlip)
                sameOrFlip = sameOrFlip || equalByPoints(flipProfile(bm.Profile));
            return sameOrFlip;
        }

        /// <summary>
        /// Reflection about the vertical axis X = 0; Y is unchanged.
        /// </summary>
        private aisPoint[] flipProfile(aisPoint[] source)
            => source.Select(i => new aisPoint(-i.X, i.Y)).ToArray();

        private bool equalByPoints(aisPoint[] bmProf)
        {
            bool res = true;
            // Both coordinates must agree within 1e-4 at every index. The loop keeps running after
            // a mismatch, but res stays false.
            for (int i = 0; i < Profile.Count(); i++)
            {
                res = res &&
                    Math.Abs(Profile[i].X - bmProf[i].X) < 1E-4 &&
                    Math.Abs(Profile[i].Y - bmProf[i].Y) < 1E-4;
            }
            return res;
        }
        /// <summary>
        /// Оставляет на профиле уникальные точки
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        protected aisPoint[] distinctProf(aisPoint[] source) => source.Distinct().ToArray();
        /// <summary>
        /// Получения профиля балки
        /// </summary>
        public virtual aisPoint[] Profile { get => new aisPoint[0]; }
        /// <summary>
        /// Получения профиля ребер жесткости.
        /// </summary>
        public virtual aisPoint[] IProfile
        {
            get
            {
                // Keeps the first point and appends the rest in reverse, so the outline is
                // traversed the other way from the same start. E.g. A, B, C, D becomes A, D, C, B.
                // An empty profile throws at prf[0].
                var prf = Profile;
                List<aisPoint> res = new List<aisPoint>();
                res.Add(prf[0]);
                for (int i = prf.Count() - 1; i > 0; i--)
                {
                    res.Add(prf[i]);
                }
                return res.ToArray();
            }
        }
        /// <summary>
        /// Профиль, отображаемый в графическом представлении
        /// </summary>
        [XmlIgnore]
        public virtual List<aisPoint[]> drawProfile { get => new List<aisPoint[]>(); }
        /// <summary>
        /// ВУТ по типу в остальных балках
        /// </summary>
        /// <param name="vutType"></param>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <param name="vutPoints"></param>
        /// <returns></returns>
        protected aisPoint[] VutCalculate(ais7BeamVut vutType, double value1, double value2, aisPoint[] vutPoints)
        {
            // vutPoints holds three points: the point before the corner, the corner itself and the
            // point after it. In each handled case the result starts with the first and ends with
            // the last of them, so it can be spliced between the straight parts of a profile.
            List<aisPoint> res = new List<aisPoint>();
            switch (vutType)
            {
                case ais7BeamVut.Отсутствует:
                    // No haunch: the three points pass through unchanged, keeping the sharp
                    // corner.
                    res.AddRange(vutPoints);
                    break;
                case ais7BeamVut.Линейный:
                    // value1 is measured from the corner toward vutPoints[0], and value2 from the
                    // corner toward vutPoints[2], each along the unit vector of its arm; this cuts
                    // the corner with a straight chamfer. E.g. corner (0,0), first point (1,0),
                    // last point (0,−1), value1 0.1 and value2 0.2 give (0.1,0) and (0,−0.2).
                    aisPoint beforeVutP1 = vutPoints[0];   //координата точки до начала ВУТа1
                    aisPoint beforeVutP2 = vutPoints[1];    //координата точки до начала ВУТа2
                    res.Add(beforeVutP1);
                    res.Add(new aisPoint(
                        Convert.ToSingle(beforeVutP2.X + value1 * (beforeVutP1.X - beforeVutP2.X) / Math.Sqrt(Math.Pow(beforeVutP1.X - beforeVutP2.X, 2) + Math.Pow(beforeVutP1.Y - beforeVutP2.Y, 2))),
                        Convert.ToSingle(beforeVutP2.Y + value1 * (beforeVutP1.Y - beforeVutP2.Y) / Math.Sqrt(Math.Pow(beforeVutP1.X - beforeVutP2.X, 2) + Math.Pow(beforeVutP1.Y - beforeVutP2.Y, 2)))));

                    // beforeVutP1 is reused for the far point, while beforeVutP2 stays the corner.
                    beforeVutP1 = vutPoints[2];
                    res.Add(new aisPoint(
                        Convert.ToSingle(beforeVutP2.X + value2 * (beforeVutP1.X - beforeVutP2.X) / Math.Sqrt(Math.Pow(beforeVutP1.X - beforeVutP2.X, 2) + Math.Pow(beforeVutP1.Y - beforeVutP2.Y, 2))),
                        Convert.ToSingle(beforeVutP2.Y + value2 * (beforeVutP1.Y - beforeVutP2.Y) / Math.Sqrt(Math.Pow(beforeVutP1.X - beforeVutP2.X, 2) + Math.Pow(beforeVutP1.Y - beforeVutP2.Y, 2)))));
                    res.Add(beforeVutP1);
                    break;
                case ais7BeamVut.Радиус:
                    // Fillet of radius value1, tangent to both arms that meet at the corner
                    // vutPoints[1].
                    beforeVutP1 = vutPoints[0];   //координата точки до начала ВУТа
                    beforeVutP2 = vutPoints[1];    //координата точки до начала ВУТа
                    aisPoint vutP1 = vutPoints[2];   //координата рассчитываемой точки ВУТа
                    res.Add(beforeVutP1);
                    // A zero or negative radius falls through to the plain corner.
                    if (value1 > 0)
                    {
                        aisPoint ab = new aisPoint(beforeVutP1.X - beforeVutP2.X, beforeVutP1.Y - beforeVutP2.Y);
                        aisPoint cb = new aisPoint(vutP1.X - beforeVutP2.X, vutP1.Y - beforeVutP2.Y);
                        // r is the cosine of the angle θ between the two arms.
                        double r = (ab.X * cb.X + ab.Y * cb.Y) /
                            (Math.Sqrt(Math.Pow(ab.X, 2) + Math.Pow(ab.Y, 2)) * Math.Sqrt(Math.Pow(cb.X, 2) + Math.Pow(cb.Y, 2)));
                        // Tangent length from the corner: d = R · tan(π/2 − θ/2) = R / tan(θ/2).
                        // For a right angle θ = π/2, so d = R.
                        double d = value1 * Math.Tan(Math.PI / 2 -
                            (Math.Acos(r) / 2));
                        // p1 and p2 are the tangent points, each at distance d from the corner
                        // along its arm.
                        aisPoint p1 = new aisPoint(
                            Convert.ToSingle(beforeVutP2.X + d * (beforeVutP1.X - beforeVutP2.X) /
                            Math.Sqrt(Math.Pow(beforeVutP1.X - beforeVutP2.X, 2) + Math.Pow(beforeVutP1.Y - beforeVutP2.Y, 2))),
                            Convert.ToSingle(beforeVutP2.Y + d * (beforeVutP1.Y - beforeVutP2.Y) /
                            Math.Sqrt(Math.Pow(beforeVutP1.X - beforeVutP2.X, 2) + Math.Pow(beforeVutP1.Y - beforeVutP2.Y, 2))));

                        aisPoint p2 = new aisPoint(
                            Convert.ToSingle(beforeVutP2.X + d * (vutP1.X - beforeVutP2.X) /
                            Math.Sqrt(Math.Pow(vutP1.X - beforeVutP2.X, 2) + Math.Pow(vutP1.Y - beforeVutP2.Y, 2))),
                            Convert.ToSingle(beforeVutP2.Y + d * (vutP1.Y - beforeVutP2.Y) /
                            Math.Sqrt(Math.Pow(vutP1.X - beforeVutP2.X, 2) + Math.Pow(vutP1.Y - beforeVutP2.Y, 2))));
                        // Each arm is written as a line y = tg·x + b. d_delta is the vertical
                        // shift that moves that line a perpendicular distance R, and the sign of
                        // p1.X − p2.X sets the direction of the shift for both lines.
                        double tg_a = (beforeVutP2.Y - beforeVutP1.Y) / (beforeVutP2.X - beforeVutP1.X);
                        double b_a = beforeVutP1.Y - beforeVutP1.X / (beforeVutP2.X - beforeVutP1.X) * (beforeVutP2.Y - beforeVutP1.Y);
                        double d_delta_a = value1 / Math.Cos(Math.Atan(tg_a)) * Math.Sign(p1.X - p2.X);

                        double tg_b = (beforeVutP2.Y - vutP1.Y) / (beforeVutP2.X - vutP1.X);
                        double b_b = vutP1.Y - vutP1.X / (beforeVutP2.X - vutP1.X) * (beforeVutP2.Y - vutP1.Y);
                        double d_delta_b = value1 / Math.Cos(Math.Atan(tg_b)) * Math.Sign(p1.X - p2.X);


                        // The arc centre is the intersection of the two shifted lines.
                        double x_center = (b_b - d_delta_b - b_a + d_delta_a) / (tg_a - tg_b);
                        double y_center = tg_a * x_center + b_a - d_delta_a;
                        // A vertical arm has an infinite slope. The centre X is then placed R from
                        // the corner horizontally, and Y is taken from the other line.
                        if (double.IsInfinity(tg_b))
                        {
                            x_center = beforeVutP2.X + value1 * Math.Sign(p1.X - p2.X);
                            y_center = tg_a * x_center + b_a - d_delta_a;
                        }
                        if (double.IsInfinity(tg_a))
                        {
                            x_center = beforeVutP2.X - value1 * Math.Sign(p1.X - p2.X);
                            y_center = tg_b * x_center + b_b - d_delta_b;
                        }
                        res.Add(p1);

                        double rad_a = Math.Atan2(p1.Y - y_center, p1.X - x_center);
                        double rad_b = Math.Atan2(p2.Y - y_center, p2.X - x_center);
                        // Wraps the end angle past the start so the arc runs with increasing angle
                        // from p1 to p2.
                        if (rad_b < rad_a)
                        {
                            rad_b = rad_b + 2 * Math.PI;
                        }
                        // Five equal steps give up to six arc points. Accumulated rounding in rad
                        // can drop the last one, but p2 is added after the loop anyway.
                        double rad_delta = (rad_b - rad_a) / 5;

                        for (double rad = rad_a; rad <= rad_b; rad += rad_delta)
                        {
                            res.Add(new aisPoint(
                                Convert.ToSingle(value1 * Math.Cos(rad) + x_center),
                                Convert.ToSingle(value1 * Math.Sin(rad) + y_center)));
                        }
                        res.Add(p2);
                    }
                    else
                        res.Add(beforeVutP2);
                    res.Add(vutP1);
                    break;
            }
            // An enum value outside the three cases yields an empty array.
            return res.ToArray();
        }
        /// <summary>
        /// Высота сборной плиты (плита без шва замоноличевания)
        /// </summary>
        public override double PlateHeight { get { return hf; } }
        /// <summary>
        /// определяет высоту ребер балки при заданном профиле.
        /// </summary>
        /// <returns></returns>
        public override double Height()
        {
            return Height(Profile);
        }
        /// <summary>
        /// определяет высоту ребер балки при заданном профиле.
        /// </summary>
        /// <param name="profile">профиль</param>
        /// <returns>высота</returns>
        public double Height(aisPoint[] profile)
        {
            // Vertical extent, max Y − min Y. An empty array throws InvalidOperationException from
            // Max.
            return profile.Max(item => item.Y) - profile.Min(item => item.Y);
        }
        /// <summary>
        /// Возвращает ширину балки по максимальной точке профиля
        /// </summary>
        public override double FullWidth { get { return Profile.Max(item => item.X) - Profile.Min(item => item.X); } }
        /// <summary>
        /// Возвращает список параметров <seealso cref="PsModels.BeamTypes.ais7GbBeam"/>
        /// в порядке их отображения в окне дебаг
        /// </summary>
        /// <returns>ссылка на массив параметров</returns>
        public override string[] PropList()
        {
            // Property names in display order; subclasses append their own after these.
            return (new string[]{
                    "Описание", "Eb", "bf", "b", "h", "hf", "F", "Iyy", "Izz", "Z"
            });
        }
        /// <summary>
        /// Возвращает список категорий <seealso cref="PsModels.BeamTypes.ais7GbBeam"/>
        /// для окна дебаг
        /// </summary>
        /// <returns>ссылка на массив параметров</returns>
        public override string[] CategoryList()
        {
            // Subclasses concatenate their categories after this one.
            return
                new string[] { 
                    "Главные параметры"
                };
        }
        /// <summary>
        /// Размер балки с учетом контрпроекции
        /// </summary>
        /// <returns></returns>
        public override ais7Rectangle GetObjectSize()
        {
            // Bounding box of the profile, grown by border on each side. The size is the far
            // corner minus the near one; e.g. X from −0.5 to 0.5 with border 0 gives width 1.
            var prof = Profile;
            aisPoint lt =
                new aisPoint(
                Convert.ToSingle(prof.Min(item => item.X) - border),
                Convert.ToSingle(prof.Min(item => item.Y) - border));
            return new ais7Rectangle(lt,
                new aisSize(Convert.ToSingle(prof.Max(item => item.X) + border) - lt.X,
                    Convert.ToSingle(prof.Max(item => item.Y) + border) - lt.Y));
        }
        /// <summary>
        /// Creates the copy with the parameterless constructor of newType, or of the runtime type
        /// when newType is null. It then copies every public writable property by reflection while
        /// lockPropertyChanged is set on the copy, and clears the flag at the end. The properties
        /// come from the source's runtime type, so SetValue accepts the copy only when newType is
        /// that type or derives from it.
        /// </summary>
        public ais7GbBeam Clone(Type newType)
        {
            ais7GbBeam thisCopy = (ais7GbBeam)Activator.CreateInstance(newType == null ? GetType() : newType);
            thisCopy.lockPropertyChanged = true;
            foreach (var prop in GetType().GetProperties())
                if (prop.CanWrite)
                    prop.SetValue(thisCopy, prop.GetValue(this, null), null);
            thisCopy.lockPropertyChanged = false;
            return thisCopy;
        }
        public ais7GbBeam Clone()
        {
            // Copy of the same runtime type.
            return Clone(null);
        }
        public ais7BeamTypeInfo[] GetSubTypes()
        {
            List<ais7BeamTypeInfo> res = new List<ais7BeamTypeInfo>();
            // Every type in the defining assembly that derives, directly or indirectly, from the
            // runtime type is created with its parameterless constructor only to read its
            // Описание.
            foreach (Type t in Assembly.GetAssembly(GetType()).GetTypes())
                if (t.IsSubclassOf(GetType()))
                {
                    ais7GbBeam bm = (ais7GbBeam)Activator.CreateInstance(t);
                    res.Add(new ais7BeamTypeInfo() { BeamType = t, BeamInfo = bm.Описание });
                }
            return res.ToArray();
        }
        public override string ToString()
        {
            // Empty in this class; subclasses supply the text through Описание.
            return Описание;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public string ToXML()
        {
            // XmlSerializer writes only public read-write members, so computed getters such as F
            // and Profile are left out, along with the [XmlIgnore] drawProfile. The stream is
            // rewound to position 0 before it is read back as text.
            XmlSerializer xm = new XmlSerializer(GetType());
            MemoryStream ms = new MemoryStream();
            xm.Serialize(ms, this);
            ms.Position = 0;
            StreamReader sr = new StreamReader(ms);
            string xmlText = sr.ReadToEnd();
            ms.Close();
            return xmlText;
        }
        /// <summary>
        /// Defaults for the section values: top and local widths are b, flange width and calculated
        /// flange height are 0, and flange height is PlateHeight. Subclasses override those that
        /// depend on their shape.
        /// </summary>
        public virtual double Get_b_top() { return b; }
        public virtual double Get_h() { return h; }
        public virtual double Get_hf_() { return PlateHeight; }
        public virtual double Get_bf_() { return 0; }
        public virtual double Get_hf_clc() { return 0; }
        public virtual double Get_b() { return b; }
        /// <summary>
        /// c and d are ignored here, so the width is the same over any span.
        /// </summary>
        public virtual double Get_b1(double c, double d) { return Get_b(); }
        public virtual double Get_b2(double c, double d) { return Get_b(); }
        /// <summary>
        /// Area from Profile.A(), recomputed from the polygon on each call.
        /// </summary>
        public virtual double Get_F() { return Profile.A(); }
        public virtual double Get_Z() { return Z; }
        public virtual double Get_Iyy() { return Iyy; }
        public virtual string GetCrossSectionParams()
        {
            // Numbers use the current culture's default format.
            return string.Format("bf = {0} м; b = {1} м; h = {2} м; hf = {3} м; ", bf, b, h, hf);
        }
        public virtual string GetPlateParams()
        {
            return "";
        }
        /// <summary>
        /// Treats [_x1, _x2] as a stretch whose full width changes linearly from _b1 to _b2 and
        /// clips it to the window [_c1, _c2]. It returns the mean full width over the clipped part
        /// and that part's length. With no overlap, or a stretch shorter than 1e-6, both outputs
        /// are 0.
        /// </summary>
        protected static void b_analize(double _b1, double _b2, double _x1, double _x2,
                    double _c1, double _c2, out double b_midle, out double length)
        {
            // A window that only touches an end of the stretch passes this test and returns a
            // width with length 0.
            if (_c2 < _x1 || _x2 < _c1 || Math.Abs(_x1 - _x2) < 0.000001)
            {
                b_midle = 0;
                length = 0;
                return;
            }

            // f, i and j describe the line of half-widths through (a, b_) and (c, d_). Evaluating
            // it at x_start and x_end gives the half-widths at the clipped ends.
            var a = _x1;
            var c = _x2;
            var b_= _b1 / 2;
            var d_ = _b2 / 2;

            var f = d_ - b_;
            var i = a - c;
            var j = c * b_ - d_ * a;
            var x_start = Math.Max(_c1, a);
            var x_end = Math.Min(_c2, c);
            var x1 = (-f * x_start + -j) / i;
            var x2 = (-f * x_end + -j) / i;

            // The mean of the two half-widths is doubled back to a full width. E.g. widths 0.2 to
            // 0.4 over x 0..1 with window 0.5..1.5 give half-widths 0.15 and 0.2, so b_midle is
            // 0.35 and length is 0.5.
            b_midle = (x1 + x2) / 2 * 2;
            length = (x_end - x_start);
        }
        /// <summary>
        /// Средняя ширина на участке
        /// </summary>
        /// <param name="c">координата x, начиная с которой</param>
        /// <param name="d">расстояние по х</param>
        /// <param name="_b1_">ширина после участка изменения</param>
        /// <param name="_b2_">ширина на начальном участке</param>
        /// <param name="_a1_">длина начального участка</param>
        /// <param name="_a2_">длина участка изменения ширины</param>
        /// <returns></returns>
        protected static double Get_b_(double c, double d, double _b1_, double _b2_, double _a1_, double _a2_)
        {
            // Splits x into three zones: width _b2_ from 0 to _a1_, a linear change to _b1_ over
            // the next _a2_, then _b1_ for a further 2000. Each zone is clipped to [c, c + d], and
            // the result is the length-weighted mean.
            double b_0, b_1;
            b_analize(_b2_, _b2_, 0, _a1_, c, c + d, out b_0, out b_1);

            double b_2, b_3;
            b_analize(_b2_, _b1_, _a1_, _a1_ + _a2_, c, c + d, out b_2, out b_3);
            double b_4, b_5;
            b_analize(_b1_, _b1_, _a1_ + _a2_, _a1_ + 2000, c, c + d, out b_4, out b_5);

            // E.g. _b2_ 0.2, _b1_ 0.4, _a1_ 1, _a2_ 1, c 0.5, d 2 give lengths 0.5, 1 and 0.5 with
            // widths 0.2, 0.3 and 0.4, so the result is (0.1 + 0.3 + 0.2) / 2 = 0.3.
            var all_length = b_1 + b_3 + b_5;
            // With d = 0 every length is 0, but zones containing c still report their width, so
            // the largest of them is taken as the width at c.
            if (all_length < 0.00000000000000000001) //деление бы на ноль
                return Math.Max(b_0, Math.Max(b_2, b_4));
            return b_0 * b_1 / all_length + b_2 * b_3 / all_length + b_4 * b_5 / all_length;
        }
    }
}
