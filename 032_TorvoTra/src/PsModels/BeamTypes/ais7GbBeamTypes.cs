using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using TallaRel;

namespace TorvoTra.PsModels.BeamTypes
{
    /// <summary>
    /// Т-образное сечение без консоли и вутов: плита bf x hf (верх в y = 0), ребро b до низа -h
    /// </summary>
    public abstract class ais7GbBeamT : ais7GbBeam
    {
        protected ais7GbBeamT() { }
        protected ais7GbBeamT(ais7GbBeamSxema sxema) : base(sxema) { }

        public override aisPoint[] Profile
        {
            get
            {
                return distinctProf(new[] { newPoint(0, 0), newPoint(bf / 2, 0), newPoint(bf / 2, -hf), newPoint(b / 2, -hf), newPoint(b / 2, -h),
                    newPoint(-b / 2, -h), newPoint(-b / 2, -hf), newPoint(-bf / 2, -hf), newPoint(-bf / 2, 0) });
            }
        }

        [XmlIgnore]
        public override List<aisPoint[]> drawProfile { get { return new List<aisPoint[]> { Profile }; } }

        /// <summary>
        /// Момент инерции кручения: ребро и два свеса плиты
        /// </summary>
        public override double Ikr { get { return GetGbPlateIkr(h, b) + 2 * GetGbPlateIkr((bf - b) / 2, hf); } }
    }

    public class ais7GbBeamType2 : ais7GbBeamT
    {
        public ais7GbBeamType2() { }
        public ais7GbBeamType2(ais7GbBeamSxema sxema) : base(sxema) { }
        [Category("Главные параметры")]
        public override string Описание { get { return "Т-образная (тип 2)"; } }
    }

    public class ais7GbBeamType3 : ais7GbBeamT
    {
        public ais7GbBeamType3() { }
        public ais7GbBeamType3(ais7GbBeamSxema sxema) : base(sxema) { }
        [Category("Главные параметры")]
        public override string Описание { get { return "Т-образная, переменный шаг балок (тип 3)"; } }
    }

    public class ais7GbBeamType4 : ais7GbBeamT
    {
        public ais7GbBeamType4() { }
        public ais7GbBeamType4(ais7GbBeamSxema sxema) : base(sxema) { }
        [Category("Главные параметры")]
        public override string Описание { get { return "Переменная высота сечения по длине (тип 4)"; } }
    }

    public class ais7GbBeamType5 : ais7GbBeamT
    {
        public ais7GbBeamType5() { }
        public ais7GbBeamType5(ais7GbBeamSxema sxema) : base(sxema) { }
        [Category("Главные параметры")]
        public override string Описание { get { return "Т-образная (тип 5)"; } }
    }
}
