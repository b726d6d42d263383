using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using TallaRel;
using TorvoTra.IaisPropGridItem;

namespace TorvoTra.PsModels.BeamTypes
{
    public enum BeamType
    {
        Неопределенно,
        Тип1,
        Тип2,
        Тип3,
        GbBeam,
        SoshBeam,
        StGbBeam,
        StGbBoxBeam,
        StGbPlate,
        Bok
    }

    /// <summary>
    /// Вут (выемка) в сопряжении ребра с плитой
    /// </summary>
    public enum ais7BeamVut
    {
        Отсутствует,
        Линейный,
        Радиус
    }

    /// <summary>
    /// Сторона, на которую приходится приращение консоли плиты
    /// </summary>
    public enum ais7BeamConsole
    {
        Отсутствует = 0,
        Слева = 1,
        Справа = 2
    }

    /// <summary>
    /// Балка, для которой считается несущая способность сечения (ширины и высоты сжатой зоны)
    /// </summary>
    public interface Iais7BearingCapacityBeam
    {
    }

    public class ais7BeamTypeInfo
    {
        public Type BeamType { get; set; }
        public string BeamInfo { get; set; }
        public override string ToString() { return BeamInfo; }
    }

    /// <summary>
    /// Балка пролетного строения: размеры b, bf, h, hf, строительный подъем, геометрические характеристики сечения
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class ais7Beam : Iais7PropGridObject, INotifyPropertyChanged
    {
        [NonSerialized]
        protected ais7BeamSxema mySxema;
        protected bool lockPropertyChanged;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propName)
        {
            if (!lockPropertyChanged)
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        protected ais7Beam() { }

        protected ais7Beam(ais7BeamSxema sxema)
        {
            mySxema = sxema;
        }

        public void SetmySxema(ais7BeamSxema sxema)
        {
            mySxema = sxema;
        }

        double _b, _bf, _h, _hf;

        /// <summary>Ширина ребра, м</summary>
        [Category("Главные параметры")]
        [DataMember]
        public double b { get { return _b; } set { _b = value; OnPropertyChanged("b"); } }

        /// <summary>Ширина плиты, м</summary>
        [Category("Главные параметры")]
        [DataMember]
        public double bf { get { return _bf; } set { _bf = value; OnPropertyChanged("bf"); } }

        /// <summary>Высота балки, м</summary>
        [Category("Главные параметры")]
        [DataMember]
        public double h { get { return _h; } set { _h = value; OnPropertyChanged("h"); } }

        /// <summary>Толщина плиты, м</summary>
        [Category("Главные параметры")]
        [DataMember]
        public double hf { get { return _hf; } set { _hf = value; OnPropertyChanged("hf"); } }

        /// <summary>Строительный подъем, м</summary>
        [DataMember]
        public double _f { get; set; }

        [XmlIgnore]
        public abstract BeamType BeamType { get; }
        public abstract double F { get; }
        public abstract double Iyy { get; }
        public abstract double Izz { get; }
        public abstract double Ikr { get; }
        public abstract double LeftArm { get; }
        public abstract double RightArm { get; }
        public abstract double E_plate { get; }
        public abstract double E_beam { get; }
        public abstract double PlateHeight { get; }
        public abstract double FullWidth { get; }
        public abstract double Height();
        protected abstract aisSection GetSection();
        public abstract string[] PropList();
        public abstract string[] CategoryList();
        public abstract ais7Rectangle GetObjectSize();

        /// <summary>Ширина плиты в сечении для расчета плиты</summary>
        public virtual double GetBf_GbPlateSection() { return bf; }

        /// <summary>
        /// Равенство сечений; при noFlip = false зеркальные сечения тоже равны
        /// </summary>
        public abstract bool Equals(object obj, bool noFlip);

        public override bool Equals(object obj) { return Equals(obj, false); }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Точка чертежа (масштаб k, ось балки в точке location) попадает в габарит балки
        /// </summary>
        public bool IsPointInside(aisPoint mPoint, aisPoint location, double k)
        {
            return GetObjectSize().IsInRect(new aisPoint((float)((mPoint.X - location.X) / k), (float)((mPoint.Y - location.Y) / k)));
        }

        public static double GetRectangleIkr(double a, double b) { return aisMathUtils.GetRectangleIkr(a, b); }
    }
}
