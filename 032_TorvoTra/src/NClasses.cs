using TorvoTra.CheckPoint;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoTra
{
    /// <summary>
    /// Результаты для одного из типов нагрузок
    /// </summary>
    public class aisNClassItem
    {
        /// <summary>
        /// Точка проверки
        /// </summary>
        public ais7CheckPoint cp { get; protected set; }
        /// <summary>
        /// K1
        /// </summary>
        public double k1 { get; set; }
        /// <summary>
        /// K2
        /// </summary>
        public double k2 { get; set; }
        /// <summary>
        /// K3
        /// </summary>
        public double k3 { get; set; }
        /// <summary>
        /// Kн
        /// </summary>
        public double kn { get; set; }
        /// <summary>
        /// Mн
        /// </summary>
        public bool mn { get; set; }
        /// <summary>
        /// Ac
        /// </summary>
        public short ac { get; set; }
        /// <summary>
        /// Kг
        /// </summary>
        public double kg { get; set; }
        /// <summary>
        /// Доступные сведения для данного типа нагрузки
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public double this[ais7PcNItemId itemId]
        {
            get
            {
                switch (itemId)
                {
                    case ais7PcNItemId.A11:
                        return k1;
                    case ais7PcNItemId.N11:
                        return k2;
                    case ais7PcNItemId.EN3:
                        return k3;
                    default:
                        throw new KeyNotFoundException(string.Format("Сведения для нагрузки типа {0} недоступны для чтения", itemId));
                }
            }
            set
            {
                switch (itemId)
                {
                    case ais7PcNItemId.A11:
                        k1 = value;
                        break;
                    case ais7PcNItemId.N11:
                        k2 = value;
                        break;
                    case ais7PcNItemId.EN3:
                        k3 = value;
                        break;
                    default:
                        throw new KeyNotFoundException(string.Format("Сведения для нагрузки типа {0} недоступны для изменения", itemId));
                }
            }
        }
        /// <summary>
        /// Конструктор объекта
        /// </summary>
        /// <param name="cp">Точка проверки</param>
        public aisNClassItem(ais7CheckPoint cp)
        {
            this.cp = cp;
        }
        /// <summary>
        /// Строковое представление сведений
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("{0}: {1:F3};{2:f3};{3:f3}", cp.N, k1, k2, k3);
        }
    }

    /// <summary>
    /// Класс автоматизирует работу по построению и проверке запроса по классам условий
    /// </summary>
    public class aisNClasses : List<aisNClassItem>
    {
        /// <summary>
        /// Перечисление коэффициентов
        /// </summary>
        public enum Ki
        {
            /// <summary>
            /// Избыточная прочность
            /// </summary>
            K1 = 0,
            /// <summary>
            /// Устойчивость на опрокидывание
            /// </summary>
            K2 = 1,
            /// <summary>
            /// Центральное сжатие
            /// </summary>
            K3 = 2
        }
        /// <summary>
        /// Доступ к объекту с сведениями о нагрузке и данными для построения запроса через его точку проверки (объект с такой точкой проверки создается, если раньше его не было)
        /// </summary>
        public aisNClassItem this[ais7CheckPoint cp]
        {
            get
            {
                foreach (aisNClassItem item in this)
                    if (item.cp.N == cp.N)
                        return item;

                aisNClassItem ni = new aisNClassItem(cp);
                Add(ni);
                return ni;
            }
        }
        /// <summary>
        /// Получение параметра устойчивости на опрокидывание (учитывает подтупы устойчивости на опрокидывание)
        /// </summary>
        public double K1
        {
            get
            {
                return Count <= 0 || !this.Any(item => !double.IsNaN(item.k1)) ? 0.0
                    : this.Min(item => double.IsNaN(item.k1) ? double.MaxValue : item.k1);
            }
        }
        /// <summary>
        /// Получение параметра центрального сжатия (учитывает подтупы сжатия)
        /// </summary>
        public double K2
        {
            get
            {
                return Count <= 0 || !this.Any(item => !double.IsNaN(item.k2)) ? 0.0
                    : this.Min(item => double.IsNaN(item.k2) ? double.MaxValue : item.k2);
            }
        }
        /// <summary>
        /// Поисе минимума по исключительно n-ой группе условия
        /// </summary>
        /// <param name="st"></param>
        /// <param name="exSt"></param>
        /// <param name="ki"></param>
        /// <returns></returns>
        public double MinClass(CpSubType st, int[] exSt, Ki ki)
        {
            aisNClassItem[] sarr = this.Where(i => i.cp.CpTypeId == st && i.cp.ExTypeId.SequenceEqual(exSt)).ToArray();
            if (sarr.Length == 0)
                return double.MaxValue;
            // если запрошен класс по прочности, то идем по проверкам   
            switch(ki)
            {
                case Ki.K1:
                    return sarr.Min(i => double.IsNaN(i.k1) ? double.MaxValue : i.k1);
                case Ki.K2:
                    return sarr.Min(i => double.IsNaN(i.k2) ? double.MaxValue : i.k2);
                case Ki.K3:
                    return sarr.Min(i => double.IsNaN(i.k3) ? double.MaxValue : i.k3);
            }
            return double.MaxValue;
        }
        /// <summary>
        /// Получение параметра устойчивости формы при центральном сжатии и внецентренном сжатии с изгибом (Kf.con + Kf.ecc) (учитывает продтипы)
        /// </summary>
        public double K3
        {
            get
            {
                return Count <= 0 || !this.Any(item => !double.IsNaN(item.k3)) ? 0.0
                            : this.Min(item => double.IsNaN(item.k3) ? double.MaxValue : item.k3);
            }
        }

        /// <summary>
        /// mn
        /// </summary>
        public bool mn { get { return !double.IsNaN(K3) && this.Where(i => Math.Abs(i.k3 - K3) < 0.001).Select(i => i.mn).DefaultIfEmpty(false).Min(); } }
        /// <summary>
        /// ac
        /// </summary>
        public short ac { get { return double.IsNaN(K3) ? (short)0 : this.Where(i => Math.Abs(i.k3 - K3) < 0.001).Select(i => i.ac).DefaultIfEmpty((short)0).Min(); } }
        /// <summary>
        /// kg
        /// </summary>
        public double kg { get { return double.IsNaN(K3) ? 1 : this.Where(i => Math.Abs(i.k3 - K3) < 0.001).Select(i => i.kg).DefaultIfEmpty(1).Min(); } }

        /// <summary>
        /// Получение параметра учета запаса по контрольной нагрузке (учитывает подтипы)
        /// </summary>
        public double Kn
        {
            get
            {
                return Count <= 0 || K1 == double.MaxValue || this.Count(item => item.k1 == K1) <= 0 ? 0.0
                            : this.Where(item => item.k1 == K1).Min(item => item.kn);
            }
        }
        /// <summary>
        /// Получение массива подтипов
        /// </summary>
        public CpSubType[] subTypes
        {
            get
            {
                return this.ConvertAll<CpSubType>(i => i.cp.CpTypeId).Distinct().ToArray();
            }
        }
    }
}
