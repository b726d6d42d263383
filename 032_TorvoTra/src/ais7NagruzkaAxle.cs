/*
 * Describes one axle of a vehicle load: its position along the load, its weight, the size of each
 * wheel's contact patch and the wheel offsets from the axle centre. An axle can be written to a
 * binary stream and read back in a fixed field order, deep-copied, and compared with tolerances.
 * GetAY adds up the Y steps along the owning load's axle list to give this axle's cumulative
 * position.
 */
using MimeBex;
using AisLog;
using TallaRel;
using TorvoTra.Calculate;
using TorvoTra.SfData;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace TorvoTra
{
    [DataContract]
    public class ais7NagruzkaAxle
    {
        /// <summary>
        /// Default contact patch sizes in metres, used by the constructor. These are public static
        /// fields, so changing them affects every axle created afterwards.
        /// </summary>
        public static double DefWx = 0.3;
        public static double DefWy = 0.2;

        [DataMember]
        public double Y { get; set; }
        [DataMember]
        public double AbsoluteY { get; internal set; }
        /// <summary>
        /// Вес по оси. т
        /// </summary>
        [DataMember]
        public double Weight { get; set; }
        /// <summary>
        /// Weight is divided by the patch area times the wheel count. The count is two wheels per
        /// offset, minus one when any offset is near zero, so a centre wheel is counted only once.
        /// Example: Weight 10, Wx 0.3, Wy 0.2 and offsets {1.9} give 10 / (0.06 · 2) ≈ 83.3;
        /// offsets {0, 1.9} give 3 wheels and 10 / 0.18 ≈ 55.6.
        /// </summary>
        public double SWeight { get { return Weight / (Wx * Wy * (WheelsDistance.Count * 2 - (WheelsDistance.Count(i => Math.Abs(i) < 0.001) > 0 ? 1 : 0))); } }
        /// <summary>
        /// Ширина поверхности нагрузки при наезде. м
        /// </summary>
        [DataMember]
        public double Wx { get; set; }
        /// <summary>
        /// Длина поверхности по перпендикуляру. м
        /// </summary>
        [DataMember]
        public double Wy { get; set; }
        public aisSize WheelSize { get { return new aisSize((float)Wx, (float)Wy); } }
        /// <summary>
        /// Смещение колес относительно центра оси. м
        /// </summary>
        [DataMember]
        public List<double> WheelsDistance { get; set; }

        /// <summary>
        /// A new axle starts with one offset of 1.9, Y = 1 and the default patch sizes. FromStream
        /// and CreateCopy overwrite these values.
        /// </summary>
        public ais7NagruzkaAxle()
        {
            WheelsDistance = new List<double>();
            WheelsDistance.Add(1.9);
            Y = 1;
            Wx = DefWx;
            Wy = DefWy;
        }

        /// <summary>
        /// Only the contents are replaced and the list reference is kept, so the axle never shares
        /// the caller's list.
        /// </summary>
        public void CopyWheels(List<double> list)
        {
            WheelsDistance.Clear();
            WheelsDistance.AddRange(list);
        }

        /// <summary>
        /// Adds the Y of each axle in order up to and including this one, matched by reference.
        /// Example: Y values 1, 3, 2 with this axle second gives 4. If this axle is not in the
        /// list, the result is the sum of all Y values.
        /// </summary>
        public double GetAY(ais7Nagruzka nagruzka)
        {
            double ret = 0;
            foreach (var axle in nagruzka.Axles)
            {
                ret += axle.Y;
                if (axle == this)
                    break;
            }
            return ret;
        }

        /// <summary>
        /// The write order is Y, Wx, Wy, Weight, then a short count followed by the offsets.
        /// FromStream reads in the same order, so the two methods must change together. AbsoluteY
        /// is not stored.
        /// </summary>
        public void ToStream(aisBinaryOStream writer)
        {
            writer.Write(Y);
            writer.Write(Wx);
            writer.Write(Wy);
            writer.Write(Weight);
            writer.Write((short)WheelsDistance.Count);
            foreach (var item in WheelsDistance)
                writer.Write(item);
        }

        public static ais7NagruzkaAxle FromStream(aisBinaryIStream reader)
        {
            ais7NagruzkaAxle ret = new ais7NagruzkaAxle();
            ret.Y = reader.ReadDouble();
            ret.Wx = reader.ReadDouble();
            ret.Wy = reader.ReadDouble();
            ret.Weight = reader.ReadDouble();
            // Clears the constructor's default 1.9 offset before the stored offsets are read.
            ret.WheelsDistance.Clear();
            var n = reader.ReadInt16();
            for (int i = 0; i < n; i++)
                ret.WheelsDistance.Add(reader.ReadDouble());
            return ret;
        }

        public ais7NagruzkaAxle CreateCopy()
        {
            ais7NagruzkaAxle ret = new ais7NagruzkaAxle();
            ret.Weight = Weight;
            ret.CopyWheels(WheelsDistance);
            ret.Wx = Wx;
            ret.Wy = Wy;
            ret.Y = Y;
            return ret;
        }

        /// <summary>
        /// Y and AbsoluteY are ignored. Weight and patch sizes match within 0.01, and offsets match
        /// by exact membership regardless of order. Because only membership is checked, {1, 1}
        /// counts as equal to {1, 2}.
        /// </summary>
        public override bool Equals(object obj)
        {
            var y = obj as ais7NagruzkaAxle;
            if (y == null)
                return false;
            bool ret = Math.Abs(Weight - y.Weight) < 0.01 &&
                       WheelsDistance.Count == y.WheelsDistance.Count &&
                       Math.Abs(Wx - y.Wx) < 0.01 &&
                       Math.Abs(Wy - y.Wy) < 0.01;
            if (ret)
                foreach (var item in WheelsDistance)
                    ret &= y.WheelsDistance.IndexOf(item) != -1;
            return ret;
        }

        public override int GetHashCode()
        {
            // Equals compares values within tolerances, so only the exactly compared offset count is hashed.
            return WheelsDistance.Count;
        }

        public override string ToString()
        {
            // Shows the absolute Y, then the relative Y in parentheses, then the weight, each to
            // three decimals.
            return string.Format("Y:{0:f3}({1:f3}), w:{2:f3}", AbsoluteY, Y, Weight);
        }
    }
}
