/*
 * Расчетная (временная) нагрузка: оси с весами и колесами, габарит, тип, класс, равномерно
 * распределенная часть (для нагрузок класса А), продольная схема (штамп) для поиска невыгодного
 * положения и воздействие нагрузки на линию или поверхность влияния. Таблица нормативных нагрузок
 * (оси, базы, колея) - ниже, в Table; код нагрузки - ais7PcNItemId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using AisIssoEnum;
using AisSysUtils;
using TallaRel;
using TorvoTra.SfData;

namespace TorvoTra
{
    [DataContract]
    public class ais7Nagruzka
    {
        /// <summary>
        /// Продольная схема нагрузки: колеса (оси) от начала штампа.
        /// </summary>
        public class Sxema
        {
            public class Wheel
            {
                /// <summary> Положение оси от начала штампа, м </summary>
                public double X { get; set; }
                /// <summary> Вес оси, т </summary>
                public double S { get; set; }
                /// <summary> Длина следа колеса вдоль движения, м </summary>
                public double Wy { get; set; }
                public ais7NagruzkaAxle Axle { get; set; }
            }

            public ais7Nagruzka Nagruzka { get; protected set; }
            public Wheel[] Wheels { get; protected set; }
            private Sxema child;
            /// <summary> Схема следующих в колонне нагрузок </summary>
            public Sxema Child { get { return child ?? this; } set { child = value; } }
            /// <summary> Длина штампа, м </summary>
            public double Length { get { return Nagruzka.Length; } }
            /// <summary> Смещение крайних колес от оси нагрузки поперек движения, м </summary>
            public double WheelsDelta { get { return Nagruzka.MaxWheelsDistance / 2; } }

            public Sxema(ais7Nagruzka nagruzka)
            {
                Nagruzka = nagruzka;
                Wheels = nagruzka.Axles.ConvertAll(a => new Wheel() { X = a.AbsoluteY, S = a.Weight, Wy = a.Wy, Axle = a }).ToArray();
            }

            /// <summary> Основная (true) или следующая в колонне (false) схема </summary>
            public Sxema GetSxema(bool index)
            {
                return index ? this : Child;
            }

            /// <summary>
            /// Ординаты линии влияния под осями штампа, начало которого в точке location; strain - сумма ординат на веса осей.
            /// </summary>
            public double[] GetCStrain(aisPoints2D profile, double location, out double strain)
            {
                double[] rv = Wheels.Select(w => profile.GetOrdinat(location + w.X)).ToArray();
                strain = 0;
                for (int i = 0; i < rv.Length; i++) strain += rv[i] * Wheels[i].S;
                return rv;
            }

            /// <summary>
            /// Воздействия осей на поверхность влияния при оси нагрузки x и начале штампа location.
            /// </summary>
            public double[] GetCStrain(ais7Surface surface, double x, double location, out double strain)
            {
                double[] rv = Wheels.Select(w => Nagruzka.AxleStrain(surface, w.Axle, x, location + w.X)).ToArray();
                strain = rv.Sum();
                return rv;
            }
        }

        [DataMember]
        public int Id { get; set; }
        public ais7PcNItemId IdEnum { get { return (ais7PcNItemId)Id; } }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public ais7PcNType ItemType { get; set; }
        /// <summary> Класс нагрузки </summary>
        [DataMember]
        public double Class { get; set; }
        [DataMember]
        public List<ais7NagruzkaAxle> Axles { get; set; } = new List<ais7NagruzkaAxle>();
        /// <summary> Габарит нагрузки поперек движения, м </summary>
        [DataMember]
        public double Width { get; set; }
        /// <summary> Свес кузова за последней осью, м </summary>
        [DataMember]
        public double BodyOv { get; set; }
        /// <summary> Наименьшее расстояние между нагрузками в колонне, м </summary>
        [DataMember]
        public double Distance { get; set; }
        /// <summary> Равномерно распределенная нагрузка полосы, т/м (класс А) </summary>
        [DataMember]
        public double DLoad { get; set; }
        [DataMember]
        public ais7DriveDirection Direction { get; set; } = ais7DriveDirection.Forward;

        /// <summary> Половина ширины следа колеса, м </summary>
        public double Wh { get { return Axles.Count == 0 ? 0 : Axles.Max(a => a.Wx) / 2; } }
        public double FullWeight { get { return Axles.Sum(a => a.Weight); } }
        /// <summary> Длина штампа, м </summary>
        public double Length { get { return Axles.Count == 0 ? 0 : Axles.Last().AbsoluteY + Axles.Last().Wy / 2 + BodyOv; } }
        public double MaxWheelsDistance { get { return Axles.Count == 0 ? 0 : Axles.Max(a => a.WheelsDistance.Count == 0 ? 0 : a.WheelsDistance.Max()); } }
        public double[] WheelsDistanceList { get { return Axles.SelectMany(a => a.WheelsDistance).Distinct().ToArray(); } }

        /// <summary>
        /// Доли полного веса по осям (по положению оси от начала штампа).
        /// </summary>
        public aisPoints2D Density
        {
            get
            {
                double fw = FullWeight;
                return new aisPoints2D(Axles.ConvertAll(a => new aisVector2D(a.AbsoluteY, fw > 0 ? a.Weight / fw : 0)));
            }
        }

        /// <summary>
        /// Сходство распределения веса с заданным: 1 - одинаковые, 0 - без общего.
        /// </summary>
        public double Equals(aisPoints2D density)
        {
            var d = Density;
            var ys = d.Select(i => i.X).Concat(density.Select(i => i.X)).Distinct().OrderBy(i => i).ToList();
            double diff = ys.Sum(y => Math.Abs(weightAt(d, y) - weightAt(density, y)));
            return Math.Max(0, 1 - diff / 2);
        }

        static double weightAt(aisPoints2D d, double y)
        {
            return d.Where(i => Math.Abs(i.X - y) < 0.01).Sum(i => i.Y);
        }

        /// <summary>
        /// Пересчитывает положения осей от начала штампа.
        /// </summary>
        public void UpdateAxles()
        {
            foreach (var a in Axles) a.AbsoluteY = a.GetAY(this);
        }

        /// <summary>
        /// Продольная схема нагрузки.
        /// </summary>
        public Sxema LSxema()
        {
            UpdateAxles();
            return new Sxema(this);
        }

        /// <summary>
        /// Продольная схема для длины загружения L (штамп не зависит от длины).
        /// </summary>
        public Sxema LSxema(double L)
        {
            return LSxema();
        }

        /// <summary>
        /// Нагрузки для направления движения: вперед - сама нагрузка, в обе стороны - и развернутая.
        /// </summary>
        public List<ais7Nagruzka> NagruzkaList(ais7DriveDirection direction)
        {
            var rv = new List<ais7Nagruzka> { this };
            if (direction == ais7DriveDirection.All && Axles.Count > 1)
                rv.Add(Reverse());
            return rv;
        }

        public ais7Nagruzka Reverse()
        {
            UpdateAxles();
            var r = (ais7Nagruzka)MemberwiseClone();
            double len = Axles.Last().AbsoluteY + Axles.First().Y;
            r.Axles = Axles.AsEnumerable().Reverse().Select(a => a.CreateCopy()).ToList();
            for (int i = 0; i < r.Axles.Count; i++)
                r.Axles[i].Y = i == 0 ? Axles.First().Y : Axles[Axles.Count - i].Y;
            r.Direction = ais7DriveDirection.ANY;
            r.UpdateAxles();
            return r;
        }

        /// <summary>
        /// Воздействие оси на поверхность: колеса по обе стороны от оси нагрузки x, на положении y вдоль движения.
        /// </summary>
        internal double AxleStrain(ais7Surface surface, ais7NagruzkaAxle axle, double x, double y)
        {
            var wheels = new List<double>();
            foreach (var d in axle.WheelsDistance)
                if (Math.Abs(d) < 0.001) wheels.Add(x);
                else { wheels.Add(x - d / 2); wheels.Add(x + d / 2); }
            double w = axle.Weight / Math.Max(1, wheels.Count);
            return wheels.Sum(wx => surface.GetOrdinat(new aisVector2D(wx, y), axle.WheelSize) * w);
        }

        /// <summary>
        /// Воздействие нагрузки, стоящей осью x, начало штампа - y.
        /// </summary>
        public double[] GetCStrain(ais7Surface surface, double x, double y, out double strain)
        {
            UpdateAxles();
            double[] rv = Axles.Select(a => AxleStrain(surface, a, x, y + a.AbsoluteY)).ToArray();
            strain = rv.Sum();
            return rv;
        }

        /// <summary>
        /// Воздействие равномерно распределенной части нагрузки на линию влияния (положительные участки).
        /// </summary>
        public double GetDStrain(aisPoints2D profile)
        {
            return DLoad * profile.PositiveSurface;
        }

        public override string ToString()
        {
            return Name;
        }

        #region таблица нормативных нагрузок
        static ais7NagruzkaAxle axle(double y, double weight, double wx, double wy, params double[] wheels)
        {
            var a = new ais7NagruzkaAxle() { Y = y, Weight = weight, Wx = wx, Wy = wy };
            a.CopyWheels(wheels.ToList());
            return a;
        }

        /// <summary>
        /// Нормативные нагрузки: тип, класс, габарит, оси (расстояние от предыдущей оси, вес т, след колеса, колея).
        /// </summary>
        static readonly Dictionary<ais7PcNItemId, Func<ais7Nagruzka>> Table = new Dictionary<ais7PcNItemId, Func<ais7Nagruzka>>
        {
            { ais7PcNItemId.A11, () => new ais7Nagruzka { ItemType = ais7PcNType.AClass, Class = 11, Width = 2.5, Distance = 0, DLoad = 1.1,
                Axles = { axle(0.5, 11, 0.6, 0.2, 1.9), axle(1.5, 11, 0.6, 0.2, 1.9) } } },
            { ais7PcNItemId.A14, () => new ais7Nagruzka { ItemType = ais7PcNType.AClass, Class = 14, Width = 2.5, Distance = 0, DLoad = 1.4,
                Axles = { axle(0.5, 14, 0.6, 0.2, 1.9), axle(1.5, 14, 0.6, 0.2, 1.9) } } },
            { ais7PcNItemId.N11, () => new ais7Nagruzka { ItemType = ais7PcNType.NClass, Class = 11, Width = 3.3, Distance = 0,
                Axles = { axle(0.5, 19.8, 0.8, 0.2, 2.7), axle(1.2, 19.8, 0.8, 0.2, 2.7), axle(1.2, 19.8, 0.8, 0.2, 2.7), axle(1.2, 19.8, 0.8, 0.2, 2.7) } } },
            { ais7PcNItemId.N14, () => new ais7Nagruzka { ItemType = ais7PcNType.NClass, Class = 14, Width = 3.3, Distance = 0,
                Axles = { axle(0.5, 25.2, 0.8, 0.2, 2.7), axle(1.2, 25.2, 0.8, 0.2, 2.7), axle(1.2, 25.2, 0.8, 0.2, 2.7), axle(1.2, 25.2, 0.8, 0.2, 2.7) } } },
            { ais7PcNItemId.EN3, () => new ais7Nagruzka { ItemType = ais7PcNType.Single, Class = 11, Width = 3.3, Distance = 0,
                Axles = { axle(0.5, 20, 0.8, 0.2, 2.7), axle(1.2, 20, 0.8, 0.2, 2.7), axle(1.2, 20, 0.8, 0.2, 2.7), axle(1.2, 20, 0.8, 0.2, 2.7) } } },
            { ais7PcNItemId.N_13, () => new ais7Nagruzka { ItemType = ais7PcNType.Common, Class = 13, Width = 2.5, Distance = 10, BodyOv = 1.5,
                Axles = { axle(1.0, 4.3, 0.3, 0.2, 1.9), axle(4.0, 8.7, 0.3, 0.2, 1.9) } } },
            { ais7PcNItemId.N_30, () => new ais7Nagruzka { ItemType = ais7PcNType.Common, Class = 30, Width = 2.7, Distance = 10, BodyOv = 1.5,
                Axles = { axle(1.0, 6, 0.3, 0.2, 1.9), axle(6.0, 12, 0.3, 0.2, 1.9), axle(1.6, 12, 0.3, 0.2, 1.9) } } },
            { ais7PcNItemId.AB51, () => new ais7Nagruzka { ItemType = ais7PcNType.AB, Class = 51, Width = 2.5, Distance = 10, BodyOv = 1.5,
                Axles = { axle(1.3, 7, 0.3, 0.2, 1.9), axle(3.0, 11, 0.3, 0.2, 1.9), axle(1.35, 11, 0.3, 0.2, 1.9), axle(5.0, 11, 0.3, 0.2, 1.9), axle(1.35, 11, 0.3, 0.2, 1.9) } } },
            { ais7PcNItemId.AB74, () => new ais7Nagruzka { ItemType = ais7PcNType.AB, Class = 74, Width = 2.5, Distance = 10, BodyOv = 1.5,
                Axles = { axle(1.3, 10, 0.3, 0.2, 1.9), axle(3.0, 16, 0.3, 0.2, 1.9), axle(1.35, 16, 0.3, 0.2, 1.9), axle(5.0, 16, 0.3, 0.2, 1.9), axle(1.35, 16, 0.3, 0.2, 1.9) } } },
            { ais7PcNItemId.AB151, () => new ais7Nagruzka { ItemType = ais7PcNType.AB, Class = 151, Width = 3.0, Distance = 10, BodyOv = 1.5,
                Axles = { axle(1.3, 15, 0.3, 0.2, 2.7), axle(3.0, 17, 0.3, 0.2, 2.7), axle(1.5, 17, 0.3, 0.2, 2.7), axle(1.5, 17, 0.3, 0.2, 2.7),
                          axle(5.0, 17, 0.3, 0.2, 2.7), axle(1.5, 17, 0.3, 0.2, 2.7), axle(1.5, 17, 0.3, 0.2, 2.7), axle(1.5, 17, 0.3, 0.2, 2.7), axle(1.5, 17, 0.3, 0.2, 2.7) } } },
        };

        /// <summary>
        /// Нормативная нагрузка по коду; неизвестный код - null.
        /// </summary>
        public static ais7Nagruzka Create(int id)
        {
            Func<ais7Nagruzka> f;
            if (!Table.TryGetValue((ais7PcNItemId)id, out f)) return null;
            var n = f();
            n.Id = id;
            n.Name = ((ais7PcNItemId)id).GetEnumDescription();
            n.UpdateAxles();
            return n;
        }

        public static ais7Nagruzka Create(ais7PcNItemId id)
        {
            return Create((int)id);
        }
        #endregion
    }
}
