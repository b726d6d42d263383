using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using TallaRel;

namespace TorvoTra.PsModels.BeamTypes
{
    /// <summary>
    /// Сталежелезобетонная балка: стальной двутавр (стенка hw x tw, пояса bf1 x tf1, bf2 x tf2) под плитой hf;
    /// размеры b, bf, h, hf и Eb задает схема ais7StGbBeamSxemaPlate
    /// </summary>
    [Serializable]
    [DataContract]
    public class ais7StGbBeam : ais7Beam
    {
        /// <summary>Модуль упругости стали, кгс/см²</summary>
        const double Es = 2.06e6;

        BeamType beamType = BeamType.StGbPlate;

        public ais7StGbBeam() { }

        public ais7StGbBeam(BeamType beamType, ais7StGbBeamSxemaPlate sxema) : base(sxema)
        {
            this.beamType = beamType;
        }

        /// <summary>Модуль упругости бетона плиты</summary>
        [Category("Главные параметры")]
        [DataMember]
        public double Eb { get; set; }

        public override BeamType BeamType { get { return beamType; } }

        /// <summary>
        /// Сечение стальной балки; верх плиты в y = 0
        /// </summary>
        public aisSection GetSection(ais7StGbBeamSxemaPlate sx)
        {
            var shape = aisSectionExtentions.GetIShape(sx.hw + sx.tf1 + sx.tf2, sx.tw, sx.bf1, sx.tf1, sx.bf2, sx.tf2);
            shape.Region.Translate(0, -h);
            return new aisSection { shape };
        }

        protected override aisSection GetSection() { return GetSection((ais7StGbBeamSxemaPlate)mySxema); }

        public override double F { get { return GetSection().A; } }
        public override double Iyy { get { return GetSection().Ix; } }
        public override double Izz { get { return GetSection().Iy; } }
        public override double Ikr { get { return GetSection().It; } }
        public override double LeftArm { get { return bf / 2; } }
        public override double RightArm { get { return bf / 2; } }
        public override double FullWidth { get { return bf; } }
        public override double E_plate { get { return Eb; } }
        public override double E_beam { get { return Es; } }
        public override double PlateHeight { get { return hf; } }
        public override double Height() { return h; }

        public override string[] PropList() { return new[] { "Eb", "b", "bf", "h", "hf" }; }
        public override string[] CategoryList() { return new[] { "Главные параметры" }; }

        public override ais7Rectangle GetObjectSize()
        {
            return new ais7Rectangle(new aisPoint((float)(-bf / 2), (float)-h), new aisSize((float)bf, (float)h));
        }

        public override bool Equals(object obj, bool noFlip)
        {
            var bm = obj as ais7StGbBeam;
            return bm != null && bm.BeamType == BeamType && Math.Abs(bm.b - b) < 1e-4 && Math.Abs(bm.bf - bf) < 1e-4
                && Math.Abs(bm.h - h) < 1e-4 && Math.Abs(bm.hf - hf) < 1e-4;
        }

        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
