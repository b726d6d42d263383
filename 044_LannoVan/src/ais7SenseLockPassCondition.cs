/*
 * Packs a scalar and a list of value pairs into 32-bit floats, runs the key program under device
 * file d002, and reads the reply back as floats. CheckKey treats any non-empty reply as a working
 * key.
 */
using System;
using System.Collections.Generic;

namespace LannoVan
{
        public class ais7SenseLockPassCondition : ais7SenseLock
    {
        public override string DeviceFileName
        {
            get
            {
                return "d002";
            }
        }

        public override string FileName
        {
            get
            {
                return "ais7PassC.bin";
            }
        }

        public override bool DefaultNeedLoad
        {
            get
            {
                return true;

            }
        }

        public double[] Calculate(double nw, double[][] source)
        {
            return Calculate(null, nw, source);
        }

        /// <summary>
        /// The request is nw followed by each pair's first two elements, so every inner array needs
        /// at least two entries and any extra entries are ignored. Values are narrowed to float,
        /// losing precision beyond about seven digits. Unlike the other key wrappers, this method
        /// lets exceptions from opening or executing propagate.
        /// </summary>
        internal double[] Calculate(Sense4Context context, double nw, double[][] source)
        {
            List<byte> data = new List<byte>();
            byte[] outData;
            uint outDataLen = 0u;
            data.AddRange(BitConverter.GetBytes((float)nw));
            foreach (double[] a in source)
            {
                data.AddRange(BitConverter.GetBytes((float)a[0]));
                data.AddRange(BitConverter.GetBytes((float)a[1]));
            }
            bool exec = false;
            if (context == null)
            {
                exec = Execute(data.ToArray(), out outData, out outDataLen);
            }
            else
            {
                LannoVan.ServerModule.SENSE4_CONTEXT openKey = OpenKey(context);
                exec = ExecuteEx(openKey, DeviceFileName, data.ToArray(), out outData, out outDataLen);
                CloseKey(context);
            }
            // Each 4 bytes of output become one value; for example, 12 bytes give three doubles. A
            // failed run or an empty reply yields an empty array.
            if (exec && outDataLen != 0u)
            {
                List<double> l = new List<double>();
                for (int i = 0; i < outDataLen; i += 4)
                {
                    l.Add(BitConverter.ToSingle(outData, i));
                }
                return l.ToArray();
            }
            return new double[0];
        }

        public override bool CheckKey(Sense4Context context)
        {
            // Sends 3.2 and the pairs (1, 22) and (28, 34), which is five floats or 20 bytes. Only
            // whether any values come back is checked.
            double[] result = Calculate(context, 3.2, new double[][]
            {
                new double[] { 1.0, 22.0 },
                new double[] { 28.0, 34.0 }
            });
            return result.Length != 0;
        }
    }

}
