using System;
using System.Collections.Generic;
using System.Linq;
using TallaRel;
using TorvoTra.SfData;

namespace TorvoTra.Calculate
{
    /// <summary> Инфомация о lambda - соотношении размеров пластинчатого элемента в плане </summary>
    public class ais7Lambda
    {
        public double L { get; protected set; }
        public double L2 { get; protected set; }

        /// <summary> Создать по известному значению. НЕ изменять "y" </summary>
        public ais7Lambda(double l)
        {
            L = l;
            L2 = l;
        }

        /// <summary> Размер lambda в м </summary>
        public double La
        {
            get { return L > 0 ? L : L2; }
        }

        /// <summary> НЕ ИЗМЕНЯТЬ группу "y" у nagruzka </summary>
        public ais7Lambda(double L, ais7SourceData sfData, ais7PcColumns columns, ais7Nagruzka n, short sign)
        {
            this.L = L;

            columns.SortByStrainDesc();
            ais7PcColumn cl = columns.FirstOrDefault();
            if (cl != null)
            {
                List<double> yList = new List<double>();
                foreach (ais7PcColumn.AtsInfo ai in cl.AtsList)
                    yList.AddRange(n.Axles.ConvertAll(x => x.AbsoluteY + ai.Y));

                aisPoints2D profile = sfData is ais7Surface ? (sfData as ais7Surface).GetProfileY(cl.X) : (sfData as ais7PlotData).PointsList;
                if (sign < 0 && profile != null)
                    profile = new aisPoints2D(profile.Invert());

                //Если плита и в точке нет данных, делаем еще 2 попытки - немного смещаем влево-вправо
                if (profile.Length == 0 && sfData is ais7Surface)
                {
                    profile = (sfData as ais7Surface).GetProfileY(cl.X - n.MaxWheelsDistance / 2);
                    if (profile.Length == 0)
                        profile = (sfData as ais7Surface).GetProfileY(cl.X + n.MaxWheelsDistance / 2);
                    if (sign < 0 && profile != null)
                        profile = new aisPoints2D(profile.Invert());
                }

                aisIntervals pInt = profile.PositiveIntervals;

                pInt.RemoveAll(i => !yList.Any(y => i.Contains(y)));

                L2 = pInt.Sum(i => i.Length);
            }
            else
                L2 = L;
        }

        public static ais7Lambda Zero
        {
            get { return new ais7Lambda(); }
        }

        private ais7Lambda()
        {
            L = 0;
            L2 = 0;
        }
    }
}
