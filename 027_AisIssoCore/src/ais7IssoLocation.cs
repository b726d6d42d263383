using System;
using System.Globalization;

namespace AisIssoCore
{
    /// <summary>
    /// Местоположение на дороге "км+м": значение хранит км в старших 16 битах, м - в младших (как I_ISSO.W_ISSO)
    /// </summary>
    public class ais7IssoLocation
    {
        public int Km { get; set; }
        public int M { get; set; }

        public int Value { get { return (Km << 16) | M; } }

        public ais7IssoLocation(int value)
        {
            Km = value >> 16;
            M = value & 65535;
        }

        /// <summary>
        /// Из километров с дробной частью: 12.345 - 12 км + 345 м
        /// </summary>
        public ais7IssoLocation(double km)
        {
            int meters = (int)Math.Round(km * 1000);
            Km = meters / 1000;
            M = meters % 1000;
        }

        /// <summary>
        /// Местоположение, смещенное на meters метров (с переходом через километр)
        /// </summary>
        public ais7IssoLocation AddMeters(int meters)
        {
            int m = M + meters, km = Km;
            while (m < 0 && km > 0) { km--; m += 1000; }
            return new ais7IssoLocation(0) { Km = km, M = Math.Max(m, 0) };
        }

        /// <summary>
        /// Разбор строки "123+456" или "123.456"
        /// </summary>
        public static ais7IssoLocation Parse(string text)
        {
            string[] parts = text.Split('+');
            if (parts.Length == 1)
                return new ais7IssoLocation(double.Parse(text.Replace(',', '.'), CultureInfo.InvariantCulture));
            return new ais7IssoLocation(0) { Km = int.Parse(parts[0].Trim()), M = parts[1].Trim() == "" ? 0 : int.Parse(parts[1].Trim()) };
        }

        public override string ToString() { return string.Format("{0}+{1:000}", Km, M); }
    }
}
