/*
 * Holds a section's reinforcement as a list of bands and derives the area, first moment and second
 * moment sums that the section check uses. Each band stores a diameter, one position x from the
 * edge and the bar offsets in yList. Its xl and yl expand these using the owning section's
 * symmetry flags and Height, so every derived sum reads through Owner.Owner and needs both links
 * set. A compact binary form exists alongside the DataContract members used by the section's XML
 * save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace TorvoTra.CheckPoint.OporaCrossSection
{
    [DataContract]
    class ais7OporaCSCarcass
    {
        internal ais7OporaCrossSection Owner;
        [DataMember]
        public List<CsItem> Items { get; set; }
        public ais7OporaCSCarcass(ais7OporaCrossSection owner)
        {
            Owner = owner;
            Items = new List<CsItem>();
        }
        /// <summary>
        /// Writes the band count as Int16, then each band. FromStream reads the same layout, so the
        /// field order must match on both sides.
        /// </summary>
        internal void ToStream(BinaryWriter writer)
        {
            writer.Write((short)Items.Count);
            foreach (var item in Items)
                item.ToStream(writer);
        }
        /// <summary>
        /// Replaces all bands, and CsItem.FromStream attaches each one to this carcass. It always
        /// returns true; read failures throw.
        /// </summary>
        internal bool FromStream(BinaryReader reader)
        {
            Items.Clear();
            var cnt = reader.ReadInt16();
            for (int i = 0; i < cnt; i++)
                Items.Add(CsItem.FromStream(this, reader));
            return true;
        }

        #region Характеристики
        /// <summary>
        /// Площадь сечения всей арматуры
        /// </summary>
        public double As { get { return Items.Count == 0 ? 0 : Items.Sum(item => item.AS); } }
        /// <summary>
        /// Статистический момент сечения арматуры относительно грани сечения
        /// </summary>
        public double Ssaa { get { return Items.Count == 0 ? 0 : Items.Sum(item => item.Ss); } }
        /// <summary>
        /// Момент инерции сечения арматуры относительно оси, проходящей через центр тяжести сечения
        /// </summary>
        public double Is { get { return Isaa - Zs * Ssaa; } }
        /// <summary>
        /// Ssaa over As. Is uses it to shift Isaa to the reinforcement centroid as Isaa − Zs·Ssaa.
        /// </summary>
        public double Zs { get { return Items.Count == 0 ? 0 : Ssaa / As; } }
        /// <summary>
        /// Момент инерции сечения арматуры относительно границ сечения
        /// </summary>
        public double Isaa { get { return Items.Count == 0 ? 0 : Items.Sum(item => item.Isaa); } }
        /// <summary>
        /// Расстояние до растянутой арматуры от граней сечения
        /// </summary>
        public double as_ { get { return Items.Count == 0 ? 0 : Items.Min(item => item.x); } }
        #endregion

        /// <summary>
        /// Пояс арматуры
        /// </summary>
        [DataContract]
        internal class CsItem
        {
            /// <summary>
            /// Not a DataMember. The section's loader restores it after deserialization.
            /// </summary>
            internal ais7OporaCSCarcass Owner;
            /// <summary>
            /// Диаметр арматуры в поясе, см
            /// </summary>
            [DataMember, Description("Диаметр арматуры в поясе, см")]
            public double d { get; set; }
            /// <summary>
            /// Координата пояса (от края), м
            /// </summary>
            [DataMember, AisSysUtils.EditorType(AisSysUtils.EditorTypeAttribute.EType.Floats, "F3"), Description("Положение пояса, м")]
            public double x { get; set; }
            /// <summary>
            /// Координаты пояса арматуры (от оси), м
            /// </summary>
            [DataMember, AisSysUtils.EditorType(AisSysUtils.EditorTypeAttribute.EType.FloatLines, "F3"), Description("Положение стержней в поясе, м")]
            public double[] yList { get; set; }
            /// <summary>
            /// Количество стержней в поясе
            /// </summary>
            public double Count { get { return yl.Length; } }
            /// <summary>
            /// Площадь сечения арматуры в поясе
            /// </summary>
            public double As { get { return Math.PI * Math.Pow(d / 100, 2) / 4 * Count; } }
            /// <summary>
            /// Площадь сечения всей арматуры в поясе
            /// </summary>
            public double AS { get { return As * xl.Length; } }

            /// <summary>
            /// Reached through the carcass and then the section. It is used to mirror x.
            /// </summary>
            double CsHeight { get { return Owner.Owner.Height; } }

            /// <summary>
            /// With vertical symmetry this yields x and Height − x, each rounded to three places
            /// and merged when equal; otherwise only Height − x. For example, Height 0.4 with x =
            /// 0.05 gives 0.05 and 0.35, while x = 0.2 gives just 0.2.
            /// </summary>
            internal double[] xl
            {
                get
                {
                    return Owner.Owner.SymmetricV
                        ? new[] { Math.Round(x, 3), Math.Round(CsHeight - x, 3) }.Distinct().ToArray()
                        : new[] { Math.Round(CsHeight - x, 3) };
                }
            }
            /// <summary>
            /// Offsets rounded to three places, plus their negatives under horizontal symmetry,
            /// without duplicates, so {0, 0.1} becomes {0, 0.1, −0.1}. Its length is the bar count
            /// behind As; for example, three bars with d = 2 give 3·π·0.02²/4 ≈ 9.42e-4.
            /// </summary>
            internal double[] yl
            {
                get
                {
                    var ret = yList.ToList().ConvertAll(item => Math.Round(item, 3)).ToList();
                    if (Owner.Owner.SymmetricH)
                        ret.AddRange(yList.ToList().ConvertAll<double>(item => -Math.Round(item, 3)));
                    return ret.Distinct().ToArray();
                }
            }

            /// <summary>
            /// Статистический момент сечения арматуры пояса относительно грани сечения
            /// </summary>
            public double Ss { get { return xl.Sum() * As; } }
            /// <summary>
            /// Момент инерции сечения арматуры пояса относительно грани сечения
            /// </summary>
            public double Isaa { get { return xl.ToList().ConvertAll(item => As * Math.Pow(item, 2)).Sum(); } }

            /// <summary>
            /// The diameter defaults to 1. yList must be set before the geometry members or
            /// ToStream are used.
            /// </summary>
            public CsItem(ais7OporaCSCarcass owner)
            {
                Owner = owner;
                d = 1;
            }
            public override string ToString()
            {
                return $"Пояс арматуры при x={x:f3}м";
            }
            /// <summary>
            /// The layout is d, x, an Int16 bar count, then each offset as a double.
            /// </summary>
            internal void ToStream(BinaryWriter writer)
            {
                writer.Write(d);
                writer.Write(x);
                writer.Write((short)yList.Count());
                foreach (var item in yList)
                    writer.Write(item);
            }
            /// <summary>
            /// Reads the layout written by ToStream and attaches the new band to the given carcass.
            /// </summary>
            internal static CsItem FromStream(ais7OporaCSCarcass owner, BinaryReader reader)
            {
                var d = reader.ReadDouble();
                var x = reader.ReadDouble();
                var ys = new List<double>();
                var cnt = reader.ReadInt16();
                for (int i = 0; i < cnt; i++)
                    ys.Add(reader.ReadDouble());
                return new CsItem(owner) { d = d, x = x, yList = ys.ToArray() };
            }
        }
    }
}
