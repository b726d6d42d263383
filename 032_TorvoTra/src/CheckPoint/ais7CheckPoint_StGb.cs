/*
 * Точка проверки сталежелезобетонной балки: поверхность влияния момента (линия усилий) и сечение балки
 * (StGbCrossSection). Несущая способность по моменту - расчетное сопротивление стали на наименьший момент
 * сопротивления стальной части приведенного сечения за вычетом момента от постоянной нагрузки. Сечение пишется
 * в поток после поверхностей и расширенных параметров.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using AisLog;
using AisSysUtils;
using MimeBex;
using TorvoTra.CheckPoint.StGbCrossSection;
using TorvoTra.SfData;

namespace TorvoTra.CheckPoint
{
    public class ais7CheckPoint_StGb : ais7CheckPoint
    {
        public override string Description { get { return "Сталежелезобетонная балка"; } }

        public ais7StGbCrossSection CS { get; private set; } = new ais7StGbCrossSection();

        public new ais7SfUse CurrentSurface { get { return currentSurface; } set { currentSurface = value; } }
        public override ais7SfUse[] AvailableSfTypes { get { return new[] { ais7SfUse.forceLine, ais7SfUse.crossSection }; } }

        [OrderID(10), Description("Расчетное сопротивление стали, МПа")]
        [Category("Расширенные параметры")]
        [EditorType(EditorTypeAttribute.EType.DoubleText, "F1")]
        public double Ry { get; set; } = 295;

        [OrderID(20), Description("Момент от постоянной нагрузки, тс·м")]
        [Category("Расширенные параметры")]
        [EditorType(EditorTypeAttribute.EType.DoubleText, "F3")]
        public double Mp { get; set; }

        [OrderID(30), Description("Отношение модулей упругости стали и бетона")]
        [Category("Расширенные параметры")]
        [EditorType(EditorTypeAttribute.EType.DoubleText, "F2")]
        public double nE { get { return CS.n; } set { CS.n = value; } }

        public override PropertyInfo[] ExtendedPropList
        {
            get { return new[] { GetType().GetProperty("Ry"), GetType().GetProperty("Mp"), GetType().GetProperty("nE") }; }
        }

        /// <summary> Ry (Н/мм2) на момент сопротивления (мм3) в тс·м, за вычетом постоянной нагрузки </summary>
        public override double Strength { get { return Ry * CS.Ws / 9.80665e6 - Mp; } }

        public ais7CheckPoint_StGb() : base()
        {
            currentSurface = ais7SfUse.forceLine;
            SfData[ais7SfUse.forceLine] = new ais7Surface();
        }

        public override ais7CpCheckData CheckData()
        {
            var res = base.CheckData();
            if (!(this[ais7SfUse.forceLine] is ais7Surface sf) || !sf.Valid) res.Add(this, "Отсутствуют данные поверхности влияния", aisLogItemType.Error);
            foreach (var m in CS.Messages) res.Add(this, m, aisLogItemType.Error);
            return res;
        }

        public override bool ToStream(MemoryStream stream)
        {
            base.ToStream(stream);
            var w = new aisBinaryOStream(stream);
            w.Write((short)CS.Items.Count);
            foreach (var i in CS.Items)
            {
                w.Write((short)i.Material);
                w.Write((short)(i.Vertical ? 1 : 0));
                foreach (var v in new[] { i.Width, i.Height, i.Height2, i.DHeight2, i.ar, i.dYr }) w.Write(v);
            }
            w.Write((short)CS.Corners.Count);
            foreach (var c in CS.Corners)
            {
                w.Write((short)c.Key);
                foreach (var v in new[] { c.Value.Width, c.Value.Height, c.Value.H2 }) w.Write(v);
            }
            return true;
        }

        public override bool FromStream(MemoryStream stream)
        {
            StreamVersion vers;
            if (!fromStream(stream, out vers)) return false;
            CS.Items.Clear();
            CS.Corners.Clear();
            if (stream.Position >= stream.Length) return true;
            var r = new aisBinaryIStream(stream);
            for (int n = r.ReadInt16(); n > 0; n--)
            {
                var item = new ais7stGbCSItemRect(CS, (ais7stGbCSItemMaterial)r.ReadInt16(), r.ReadInt16() != 0);
                item.Width = r.ReadDouble(); item.Height = r.ReadDouble(); item.Height2 = r.ReadDouble();
                item.DHeight2 = r.ReadDouble(); item.ar = r.ReadDouble(); item.dYr = r.ReadDouble();
                CS.Items.Add(item);
            }
            for (int n = r.ReadInt16(); n > 0; n--)
                CS.Corners[(ais7stGbCSItemCorner.Location)r.ReadInt16()] = new ais7stGbCSItemCorner(CS) { Width = r.ReadDouble(), Height = r.ReadDouble(), H2 = r.ReadDouble() };
            return true;
        }
    }
}
