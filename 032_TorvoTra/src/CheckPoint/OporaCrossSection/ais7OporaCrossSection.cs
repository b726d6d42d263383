/*
 * Defines the common base for pole cross-sections. It holds the reinforcement carcass and the
 * sizes h and b, saves and restores itself as DataContract XML inside a binary stream, and runs
 * the eccentric-compression check. Subclasses supply the outline through Profile, the symmetry
 * flags and the strength case. Width and Height are measured from that outline and feed both
 * Calculate and the band positions in the carcass. Calculate reads esl, l0, Rb, Eb and ns from the
 * owning check point, so an instance built with a null owner, as AvailableTypes builds them,
 * serves only for its metadata.
 */
using MimeBex;
using AisDatabaseCore;
using TallaRel;
using TorvoTra.SfData;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace TorvoTra.CheckPoint.OporaCrossSection
{
    [DataContract]
    [KnownType(typeof(ais7OporaCS_typeSolidRect_A))]    //Сплошное
    [KnownType(typeof(ais7OporaCS_typeSolidRect_B))]
    abstract partial class ais7OporaCrossSection : ais7SourceData
    {
        /// <summary>
        /// Check point whose design values Calculate reads. The constructor sets it through a cast,
        /// so the owner passed in must be an ais7CheckPoint_EcCompression or null.
        /// </summary>
        protected ais7CheckPoint_EcCompression Owner;
        /// <summary>
        /// Ratio of Sbaa to Ab, added to |ec| when Calculate forms e.
        /// </summary>
        public double Zb { get { return Sbaa / Ab; } }
        /// <summary>
        /// Taken from the carcass unless a subclass overrides it.
        /// </summary>
        public virtual double Ssaa { get { return Carcass.Ssaa; } }
        /// <summary>
        /// Returns the first enum member whose GetTypeConverter maps to this runtime type, or None
        /// when no member matches.
        /// </summary>
        internal ais7CSSubType CrossSectionSubType
        {
            get
            {
                foreach (ais7CSSubType item in Enum.GetValues(typeof(ais7CSSubType)))
                    if (GetType() == item.GetTypeConverter()) return item;
                return ais7CSSubType.None;
            }
        }
        /// <summary>
        /// Serialized with the section and replaced wholesale by Load and LoadFromStream. After
        /// deserialization the band owners must point back at this carcass again.
        /// </summary>
        [DataMember]
        public ais7OporaCSCarcass Carcass { get; set; }

        /// <summary>
        /// Narrows both coordinates to float before building the point.
        /// </summary>
        protected aisPoint newPoint(double x, double y)
        {
            return new aisPoint((float)x, (float)y);
        }

        public virtual string Description { get { return ""; } }
        public virtual bool Visible { get { return true; } }
        public virtual bool SymmetricV { get { return true; } }
        public virtual bool SymmetricH { get { return true; } }
        public virtual ais7CSType CSType { get { return ais7CSType.Both; } }
        /// <summary>
        /// The base returns an empty polygon, so Width and Height are meaningful only when a
        /// subclass overrides it.
        /// </summary>
        protected virtual aisPolygon<aisPoint> Profile { get { return new aisPolygon<aisPoint>(); } }
        /// <summary>
        /// Projects the outline into a new sequence of points that is rebuilt each time it is
        /// enumerated. Width and Height rotate this sequence.
        /// </summary>
        protected IEnumerable<aisPoint> Profile2
        {
            get { return Profile.Select(i => new aisPoint(i.X, i.Y)); }
        }

        /// <summary>
        /// Creates an empty carcass owned by this section before casting the owner. A subclass
        /// constructor may replace that carcass afterwards.
        /// </summary>
        public ais7OporaCrossSection(ais7CheckPoint owner)
        {
            Carcass = new ais7OporaCSCarcass(this);
            Owner = (ais7CheckPoint_EcCompression)owner;
        }

        /// <summary>
        /// Always zero. Width and Height pass it to Rotate.
        /// </summary>
        public double Angle { get { return 0; } }

        [DataMember]
        [Description("Высота сечения, м"), Category("Параметры сечения")]
        public double h { get; set; }
        [DataMember]
        [Description("Толщина сечения, м"), Category("Параметры сечения")]
        public double b { get; set; }

        /// <summary>
        /// Reads one byte block written by SaveToStream and deserializes it into a temporary
        /// section. It then relinks the carcass and band owners and copies every writable public
        /// property onto this instance by reflection. Any exception makes it return false.
        /// </summary>
        public override bool LoadFromStream(aisBinaryIStream reader)
        {
            try
            {
                var stream = new MemoryStream(reader.ReadBytes());
                stream.Seek(0, SeekOrigin.Begin);
                ais7OporaCrossSection obj;
                using (XmlReader streamReader = XmlReader.Create(stream, new XmlReaderSettings()))
                {
                    // The serializer is declared for the abstract base, so a concrete subclass is
                    // resolved through the KnownType list and must appear there to be read or
                    // written.
                    DataContractSerializer deserializer = new DataContractSerializer(typeof(ais7OporaCrossSection));
                    obj = (ais7OporaCrossSection)deserializer.ReadObject(streamReader);
                }

                // Owner links are not DataMembers and come back unset after deserialization. Band
                // geometry reads Owner.Owner, so the links are restored before any property is
                // read. The carcass points at this section because the copy loop below moves it
                // here.
                obj.Carcass.Owner = this;
                foreach (var item in obj.Carcass.Items)
                    item.Owner = obj.Carcass;
                // Copies Carcass too, along with any subclass properties. Properties that are not
                // DataMembers receive whatever the deserialized object holds.
                foreach (var dest in GetType().GetProperties())
                    if (dest.CanWrite)
                        dest.SetValue(this, dest.GetValue(obj, null), null);
                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// Writes the whole section as DataContract XML into memory and then as one byte block, the
        /// layout LoadFromStream expects. It always returns true, and exceptions propagate to the
        /// caller.
        /// </summary>
        public override bool SaveToStream(aisBinaryOStream writer)
        {
            var stream = new MemoryStream();
            using (XmlWriter streamWriter = XmlWriter.Create(stream, new XmlWriterSettings()))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(ais7OporaCrossSection));
                serializer.WriteObject(streamWriter, this);
            }
            writer.Write(stream.ToArray());
            return true;
        }

        /// <summary>
        /// Copies only writable double properties that the source type also declares under the same
        /// name, so sections of different subclasses share h, b and any common dimensions.
        /// </summary>
        internal void Load(ais7OporaCrossSection source)
        {
            foreach (var dest in GetType().GetProperties())
                if (dest.CanWrite && dest.PropertyType == typeof(double))
                {
                    var src = source.GetType().GetProperty(dest.Name);
                    if (src != null) dest.SetValue(this, src.GetValue(source, null), null);
                }

            // Takes a copy of the source's carcass made through a DataContract round trip, and
            // points the copy and its bands back at this section.
            var copy = new MemoryStream();
            var carcassSerializer = new DataContractSerializer(typeof(ais7OporaCSCarcass));
            carcassSerializer.WriteObject(copy, source.Carcass);
            copy.Seek(0, SeekOrigin.Begin);
            Carcass = (ais7OporaCSCarcass)carcassSerializer.ReadObject(copy);
            Carcass.Owner = this;
            foreach (var item in Carcass.Items)
                item.Owner = Carcass;
        }

        /// <summary>
        /// Horizontal extent of the rotated outline, rounded to three decimals. For example, a
        /// circle of r = 0.2 gives 0.4.
        /// </summary>
        internal double Width
        {
            get
            {
                var p = Profile2.Rotate(Angle, aisPoint.Zero);
                return Math.Round(p.MaxX() - p.MinX(), 3);
            }
        }
        /// <summary>
        /// Vertical extent. Calculate uses it for the eccentricity limits, and carcass bands use it
        /// to mirror their positions.
        /// </summary>
        internal double Height
        {
            get
            {
                var p = Profile2.Rotate(Angle, aisPoint.Zero);
                return Math.Round(p.MaxY() - p.MinY(), 3);
            }
        }

        public virtual bool IsVisible()
        {
            return true;
        }

        public string ObjectName()
        {
            return GetType().ToString();
        }

        /// <summary>
        /// Instantiates each mapped subtype with a null owner, so every subtype needs a
        /// one-argument constructor. A type is kept when it is visible and of kind Both, or when
        /// its kind equals csType. A hidden Both type is therefore listed only when csType is Both.
        /// </summary>
        public static ais7CSSubType[] AvailableTypes(ais7CSType csType)
        {
            var ret = new List<ais7CSSubType>();
            foreach (ais7CSSubType item in Enum.GetValues(typeof(ais7CSSubType)))
            {
                Type type = item.GetTypeConverter();
                if (type != null)
                {
                    var obj = (ais7OporaCrossSection)Activator.CreateInstance(type, new object[] { null });
                    if ((obj.Visible && obj.CSType == ais7CSType.Both) || obj.CSType == csType)
                        ret.Add(item);
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Returns the smallest capacity ratio found and stops at the first stage below 1: critical
        /// force first, then the strength case, then stability. The signs of N and Nl are flipped
        /// before use.
        /// </summary>
        public double Calculate(double N, double Nl, double M, double Ml)
        {
            //Расчетное усилие сжатия
            N = -N;
            Nl = -Nl;
            // Moment over force; for example M = 20 and N = 100 give em = 0.2. The owner's esl is
            // then added to both eccentricities.
            var em = M / N;
            var eml = Ml / Nl;
            var ec = em + Owner.esl;
            var ecl = eml + Owner.esl;
            var e = Math.Abs(ec) + Zb - Carcass.as_;
            // φe stays 1 unless a case below applies. It becomes 1.05 when ec and ecl differ in
            // sign and |ec| is under a tenth of Height. When they share a sign or one is zero, it
            // is 1 plus a moment ratio. For example, Nl = 50, ecl = 0.1, N = 100, ec = 0.2, Height
            // = 0.4 and as_ = 0.05 give 1 + 12.5/35 ≈ 1.357.
            var φe = 1.0;
            if ((ec * ecl < 0) && (Math.Abs(ec) < Height / 10))
                φe = 1.05;
            if (ec * ecl >= 0)
                φe = Math.Max(1, 1 + Math.Abs(Nl * (Math.Abs(ecl) + Height / 2 - Carcass.as_)) / Math.Abs(N * (Math.Abs(ec) + Height / 2 - Carcass.as_)));
            // Takes the larger of |ec|/Height and a floor. For example, l0 = 4, Height =
            // 0.4 and Rb = 10 give a floor of 0.5 − 0.1 − 0.1 = 0.3, and with ec = 0.2 the result
            // is φ = 0.5.
            var φ = Math.Max(Math.Abs(ec) / Height, 0.5 - 0.01 * Owner.l0 / Height - 0.01 * Owner.Rb);
            // Concrete stiffness Ib, reduced through φe and φ, plus reinforcement stiffness ns·Is
            // from the carcass, all scaled by 6.4·Eb/l0².
            var NE = 6.4 * Owner.Eb / Math.Pow(Owner.l0, 2) * ((Ib / φe) * (0.11 / (0.1 + φ) + 0.1) + Owner.ns * Carcass.Is);
            // The factor 1/(1 − N/NE), passed to the strength case. It grows without bound as N
            // nears NE.
            var η = 1 / (1 - (N / NE));

            //  Предельное усилие
            double k = 0.7 * NE / N;

            // The first ratio is 0.7·NE/N, for example NE = 120 and N = 100 give 0.84, which ends
            // the check.
            if (k < 1)
                return k;
            else
            {
                // The strength case can only lower k. The base returns double.MaxValue, so without
                // an override this stage never decides the result.
                k = Math.Min(k, clcStrengthCaseI(N, e, ec, η));
                if (k < 1)
                    return k;
                else
                {
                    // Runs only when both earlier ratios are at least 1, so the result is the
                    // minimum of all three.
                    k = Math.Min(k, clcStability(N, Nl, ec));
                    return k;
                }
            }
        }
        /// <summary>
        /// Hook for subclasses. The base value leaves k unchanged through Calculate's Math.Min.
        /// </summary>
        protected virtual double clcStrengthCaseI(double N, double e, double ec, double η)
        {
            return double.MaxValue;
        }


        /// <summary>
        /// Two-way lookup table. Each row holds four φm nodes and one φl, and is keyed by an l0b
        /// value given to the constructor. Calculate interpolates linearly by x within a row, then
        /// by l0b between the two rows that bracket it.
        /// </summary>
        protected class φtable
        {
            private double MinL0b { get { return Items.Min(item => item.l0b); } }
            private double MaxL0b { get { return Items.Max(item => item.l0b); } }
            class record
            {
                private double[] φm_ { get; set; }
                public double φl { get; set; }
                public double l0b { get; set; }
                public record(double[] φm_, double φl)
                {
                    this.φm_ = φm_;
                    this.φl = φl;
                }
                /// <summary>
                /// Piecewise-linear over nodes at x = 0, 0.25, 0.5 and 1, and clamped outside 0..1.
                /// For example, x = 0.375 in the first row gives 0.5·(0.81 − 0.90) + 0.90 = 0.855.
                /// </summary>
                public double φm(double x)
                {
                    if (x <= 0)
                        return φm_[0];
                    else if (x >= 1)
                        return φm_[φm_.Length - 1];
                    else
                    {
                        double x1, x2;
                        int i;
                        if (x <= 0.25) { i = 0; x1 = 0; x2 = 0.25; }
                        else if (x <= 0.5) { i = 1; x1 = 0.25; x2 = 0.5; }
                        else { i = 2; x1 = 0.5; x2 = 1; }
                        var f1 = φm_[i];
                        var f2 = φm_[i + 1];
                        return (x - x1) / (x2 - x1) * (f2 - f1) + f1;
                    }
                }
            }
            List<record> Items = new List<record>();
            /// <summary>
            /// Assigns the keys to rows in order and may hold at most as many values as there are
            /// rows. Rows beyond the array keep l0b = 0. Keys should ascend for the bracketing
            /// search.
            /// </summary>
            public φtable(double[] l0b)
            {
                Items.AddRange(new record[]{
                    new record(new double[] { 1.00,  0.90,  0.81,  0.69}, 1.00),
                    new record(new double[] { 1.00,  0.86,  0.77,  0.65}, 0.84),
                    new record(new double[] { 0.95,  0.83,  0.74,  0.62}, 0.79),
                    new record(new double[] { 0.90,  0.79,  0.70,  0.58}, 0.70),
                    new record(new double[] { 0.86,  0.75,  0.66,  0.55}, 0.65),
                    new record(new double[] { 0.82,  0.71,  0.62,  0.51}, 0.56),
                    new record(new double[] { 0.78,  0.67,  0.57,  0.48}, 0.47),
                    new record(new double[] { 0.72,  0.60,  0.52,  0.43}, 0.41),
                    new record(new double[] { 0.67,  0.55,  0.47,  0.38}, 0.32),
                    new record(new double[] { 0.62,  0.51,  0.44,  0.35}, 0.25),
                    new record(new double[] { 0.58,  0.49,  0.43,  0.34}, 0.20),
                    new record(new double[] { 0.53,  0.45,  0.39,  0.32}, 0.16),
                    new record(new double[] { 0.48,  0.41,  0.36,  0.31}, 0.14),
                    new record(new double[] { 0.43,  0.36,  0.31,  0.25}, 0.10),
                    new record(new double[] { 0.38,  0.32,  0.28,  0.24}, 0.08),
                    new record(new double[] { 0.35,  0.29,  0.25,  0.21}, 0.07),
                    new record(new double[] { 0.33,  0.28,  0.24,  0.21}, 0.06)
                });
                for (int i = 0; i < l0b.Length; i++)
                    Items[i].l0b = l0b[i];
            }

            /// <summary>
            /// Clamps l0b to the first or last row at the smallest or largest key. Otherwise it
            /// scans for neighbouring rows that bracket l0b, and the last matching pair wins. When
            /// both ends are the same row, the f1 == f2 test avoids dividing by zero.
            /// </summary>
            public void Calculate(double l0b, double x, out double φm, out double φl)
            {
                record first = Items.First(), last = Items.Last();
                if (l0b <= MinL0b)
                    first = last = Items.First();
                else if (l0b >= MaxL0b)
                    first = last = Items.Last();
                else
                {
                    for (int i = 1; i < Items.Count; i++)
                        if (Items[i].l0b >= l0b && Items[i - 1].l0b <= l0b)
                        {
                            first = Items[i - 1];
                            last = Items[i];
                        }
                }
                var l1 = first.l0b;
                var l2 = last.l0b;

                var f1 = first.φl;
                var f2 = last.φl;
                // For example, keys 10 and 12 with φl 0.84 and 0.79 give 0.815 at l0b = 11.
                φl = (f1 == f2) ? f1 : ((l0b - l1) / (l2 - l1)) * (f2 - f1) + f1;

                f1 = first.φm(x);
                f2 = last.φm(x);
                φm = (f1 == f2) ? f1 : ((l0b - l1) / (l2 - l1)) * (f2 - f1) + f1;
            }
        }
        #region Editor

        /// <summary>
        /// Appends a band at x = 0.1 with one bar offset of 0.1. The symmetry flags later expand it
        /// to mirrored positions through xl and yl.
        /// </summary>
        internal void AddCarcassItem()
        {
            var lst = Carcass.Items;
            lst.Add(new ais7OporaCSCarcass.CsItem(Carcass)
            {
                x = 0.1,
                yList = new double[] { 0.1 }
            });
        }
        /// <summary>
        /// A null band clears all bands. Otherwise the band is removed by reference, since CsItem
        /// does not override Equals.
        /// </summary>
        internal void Delete(ais7OporaCSCarcass.CsItem p)
        {
            if (p == null) 
                Carcass.Items.Clear();
            else 
                Carcass.Items.Remove(p);
        }
        /// <summary>
        /// Clears every band.
        /// </summary>
        internal void Delete() { Delete(null); }
        #endregion
    }
}
