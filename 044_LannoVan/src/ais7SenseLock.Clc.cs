/*
 * Sends six numeric inputs to a program file on the SenseLock key and rebuilds a symmetric 12×12
 * matrix from the key's reply. Calculate packs the inputs and runs the program through the
 * inherited Execute. It fills an identity matrix with the returned index/value pairs and wraps the
 * matrix and inputs in a serializable ClcData. ClcData's static Equals tests whether stored inputs
 * match new ones within a fixed tolerance. MakeList splits a point array into closed, overlapping
 * runs of at most six points.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using AisSysUtils;

namespace LannoVan
{
    public class ais7SenseLockFem : ais7SenseLock
    {
        public override string DeviceFileName
        {
            get
            {
                return "d004";
            }
        }

        public override string FileName
        {
            get
            {
                return "femCore.bin";
            }
        }
        /// <summary>
        /// Holds a Calculate result together with the six inputs that produced it; the inputs are
        /// kept as the original doubles, although the key received them rounded to float.
        /// </summary>
        [DataContract]
        public class ClcData
        {
            [DataMember]
            public double[] Data { get; internal set; }
            [DataMember]
            public double L { get; internal set; }
            [DataMember]
            public double E { get; internal set; }
            [DataMember]
            public double F { get; internal set; }
            [DataMember]
            public double Ik { get; internal set; }
            [DataMember]
            public double Iyy { get; internal set; }
            [DataMember]
            public double Izz { get; internal set; }
            /// <summary>
            /// True only for a non-null obj whose six stored inputs each differ from the given ones
            /// by less than 1e-7 in absolute terms; e.g. a stored E of 2.0 still matches e =
            /// 2.00000005.
            /// </summary>
            public static bool Equals(ClcData obj, double e, double l, double f, double ik, double iyy, double izz)
            {
                const double e2 = 1e-7;

                return obj != null &&
                       Math.Abs(obj.E - e) < e2 &&
                       Math.Abs(obj.L - l) < e2 &&
                       Math.Abs(obj.F - f) < e2 &&
                       Math.Abs(obj.Ik - ik) < e2 &&
                       Math.Abs(obj.Iyy - iyy) < e2 &&
                       Math.Abs(obj.Izz - izz) < e2;
            }
        }

        /// <summary>
        /// Closes the ring by repeating the first point at the end, then cuts it into ceil(n/5)
        /// chunks of up to five points. Each chunk after the first is prefixed with the previous
        /// chunk's last point, so neighbouring chunks share an endpoint. Seven points become eight
        /// with the copy, giving chunks [0..4] and [4, 5, 6, 0]. An empty source throws at buf1[0].
        /// </summary>
        private List<List<TallaRel.aisPoint>> MakeList(TallaRel.aisPoint[] source)
        {
            List<TallaRel.aisPoint> buf1 = new List<TallaRel.aisPoint>(source);
            buf1.Add(buf1[0]);
            
            Int16 count = (Int16)(buf1.Count / 5 + Convert.ToInt16(buf1.Count % 5 > 0));
            List<List<TallaRel.aisPoint>> result = new List<List<TallaRel.aisPoint>>();
            for (int i = 0; i < count; i++)
            {
                List<TallaRel.aisPoint> buf0 = new List<TallaRel.aisPoint>();
                for (int j = 0; j < Math.Min(5, buf1.Count - i * 5); j++)
                    buf0.Add(buf1[i * 5 + j]);
                if (i > 0) buf0.Insert(0, buf1[i * 5 - 1]);
                result.Add(buf0);
            }

            return result;
        }

        public ClcData Calculate(double e, double l, double f, double ik, double iyy, double izz)
        {
            // Starts from the identity, so cells the key does not report keep 1 on the diagonal
            // and 0 elsewhere.
            double[,] buf = new double[12, 12];
            for (int i = 0; i < 12; i++)
                for (int j = 0; j < 12; j++)
                    buf[i, j] = i == j ? 1 : 0; // заполняем нулями и 1 на диагоналях

            List<byte> inData = new List<byte>();
            uint bytesReturned = 0;

            // The request is six 4-byte floats, 24 bytes in all, in this order and in the
            // machine's byte order.
            inData.AddRange(BitConverter.GetBytes((float)e));
            inData.AddRange(BitConverter.GetBytes((float)l));
            inData.AddRange(BitConverter.GetBytes((float)f));
            inData.AddRange(BitConverter.GetBytes((float)ik));
            inData.AddRange(BitConverter.GetBytes((float)iyy));
            inData.AddRange(BitConverter.GetBytes((float)izz));

            byte[] outData;
            // A failed call or an empty reply yields null instead of a ClcData.
            if (Execute(inData.ToArray(), out outData, out bytesReturned) && bytesReturned != 0)
            {
                // The reply is a run of 5-byte records, each an index byte followed by a float; a
                // trailing partial record is dropped by the integer division.
                for (int i = 0; i < bytesReturned/5; i++)
                {
                    byte idx = outData[i * 5];
                    float val = BitConverter.ToSingle(outData, i * 5 + 1);
                    // The index packs the row in its high nibble and the column in its low one,
                    // e.g. 0x23 gives row 2, column 3. Writing both cells keeps the matrix
                    // symmetric. A nibble above 11 throws IndexOutOfRangeException.
                    int idxX = idx / 16;
                    int idxY = idx % 16;
                    buf[idxX, idxY] = val;
                    buf[idxY, idxX] = val;
                }
            }else return null;

            return new ClcData {Data = buf.ToSingle(), E = e, L = l, F = f, Ik = ik, Iyy = iyy, Izz = izz};
        }

        /// <summary>
        /// Accepts every key for this module without asking the device.
        /// </summary>
        public override bool CheckKey(Sense4Context context)
        {
            return true;
        }
    }
}
