/*
 * Builds the drawable model of one bridge span from its stored layout and its database row, then
 * paints it in a plan view with GDI+ and in 3D with OpenGL. The constructor reads the span length
 * and width and the beam layout blob, then turns the layout's traffic fences, standard barriers
 * and handrails into child objects kept in three lists. Draw2D and Draw3D place each child by
 * adding its across-deck location to the span origin and shifting it along the span by the tangent
 * of the obliquity angle, so that children on a skewed span stay on the deck edge.
 * AllocateResources and DeAllocateResources pass the same call to the beam group, fences and
 * handrails before the base class.
 */
namespace AisPcUI.PSModels
{
    using Ais7Object3dView.IssoObjects;
    using Ais7Object3dView;
    using AisIssoCore.IssoShema;
    using AisIssoEnum;
    using TallaRel;
    using TorvoTra.PsModels;
    using AisPcUI.PSModels;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Runtime.Serialization;
    using Tao.OpenGl;

    [DataContract]
    public class ais7IssoObject3D_I_PS : ais7IssoObject3D
    {
        /// <summary>
        /// Span values read from the columns l_ps, b_ps and l_rps of i_ps. Each one is 0 when its
        /// column is null.
        /// </summary>
        protected double Lps, Lrps, Bps;
        /// <summary>
        /// Created only when the decoded beam layout is an ais7GbBeamSxema, and null otherwise.
        /// beamSchema is set in the same statement, so both are set or neither is.
        /// </summary>
        internal ais7IssoObject3D_Beams Beams;
        protected ais7GbBeamSxema beamSchema;

        /// <summary>
        /// Width across the layout, MaxX - MinX, set once in the constructor.
        /// </summary>
        protected double Bmp;

        [DataMember]
        public ais7PsShema Shema { get; protected set; }

        public double Length { get { return Lps; } }

        public double CLength { get { return Lrps; } }

        public double Height { get; protected set; }

        List<ais7IssoObject3D_OB> ObList = new List<ais7IssoObject3D_OB>();
        List<ais7IssoObject3D_HandRail> HRails = new List<ais7IssoObject3D_HandRail>();
        List<ais7IssoObject3D_SafetyLine> SfLines = new List<ais7IssoObject3D_SafetyLine>();
        public bool IsIsGbps { get; protected set; }
        
        /// <summary>
        /// Fences and safety lines are returned for every view type. Handrails and the beam group
        /// are added only for Object3D.
        /// </summary>
        public override Iais7OpenGlObject[] SubObjects(ais7SubObjectType type)
        {
            var a = new List<Iais7OpenGlObject>();
            foreach (var ob in ObList)
                a.Add(ob);
            foreach (var sf in SfLines)
                a.Add(sf);
            if (type == ais7SubObjectType.Object3D)
                foreach (var hr in HRails)
                    a.Add(hr);
            if (type == ais7SubObjectType.Object3D && Beams != null)
                a.Add(Beams);
            return a.ToArray();
        }

        public override string ObjectName()
        {
            return "Пролетное строение";
        }

        /// <summary>
        /// Everything is built once here from the layout and the i_ps row. The drawing methods only
        /// read the lists and fields this constructor fills.
        /// </summary>
        public ais7IssoObject3D_I_PS(int cIsso, short n) : base(cIsso, n)
        {
            Shema = new IssoShema(cIsso).GetPsShema(n);

            // Reads the i_ps row for this span. Rows[0] is taken without a count check, so the row
            // must exist.
            DataTable d = dbClient.ExecSQLReader(String.Format("select C_ISSO, N_PS, ps_data, l_ps, b_ps, l_rps, C_SISTPS, C_MPSBM, C_TYPEZD, C_TYPPS, C_TYPPRCH from i_ps where c_isso={0} and n_ps={1}", cIsso, n));
            object psData = d.Rows[0]["ps_data"];
            IsIsGbps = ais7IssoPsDetector.Create(d.Rows[0]).IsItGBPS;
            // When ps_data is not a byte array, for example DBNull, the decoder is given a null
            // stream instead of a MemoryStream.
            ais7BeamSxema s = ais7BeamSxema.FromMemoryStream(psData is byte[] ? new MemoryStream((byte[])psData) : null, cIsso, n);
            object obl_ps = d.Rows[0]["l_ps"];
            // This DBNull/null check is repeated for b_ps and l_rps, so a missing value becomes 0
            // rather than failing the cast.
            if (obl_ps != DBNull.Value && obl_ps != null)
                Lps = (double)obl_ps;
            else
                Lps = 0;

            object obb_ps = d.Rows[0]["b_ps"];
            if (obb_ps != DBNull.Value && obb_ps != null)
                Bps = (double)obb_ps;
            else
                Bps = 0;

            object obcl_ps = d.Rows[0]["l_rps"];
            if (obcl_ps != DBNull.Value && obcl_ps != null)
                Lrps = (double)obcl_ps;
            else
                Lrps = 0;

            if (s is ais7GbBeamSxema)
                Beams = new ais7IssoObject3D_Beams(beamSchema = s as ais7GbBeamSxema, Lps);
            Bmp = Shema.MaxX - Shema.MinX;
            // Height comes from the first start-support item. With no such item it stays 0, and
            // the deck slab in Draw3D then has no thickness.
            ais7PsShemaItem[] heights = Shema.GetItems(ais7PsShemaItemType.psStartSupport);
            if (heights.Length != 0)
                Height = Convert.ToSingle(heights[0][ais7PsShemaItemValue.Height]);
            // A jointed left fence becomes two half-width OBlv fences at the same location, one
            // for each value of the side flag. A plain left fence is one full-width fence of the
            // type stored in OB_Id, with the flag set to true.
            foreach (ais7PsShemaItem traffic in Shema.GetItems(ais7PsShemaItemType.LeftTraffic))
                if (Convert.ToBoolean(traffic[ais7PsShemaItemValue.IsJointed]))
                {
                    ObList.Add(ais7IssoObject3D_OB.create(ais7EnumS_TYPOG.OBlv, true, traffic.ItemWidth / 2, (double)traffic[ais7PsShemaItemValue.Angle], Lps, traffic.AbsLocation));
                    ObList.Add(ais7IssoObject3D_OB.create(ais7EnumS_TYPOG.OBlv, false, traffic.ItemWidth / 2, (double)traffic[ais7PsShemaItemValue.Angle], Lps, traffic.AbsLocation));
                }
                else
                    ObList.Add(ais7IssoObject3D_OB.create((ais7EnumS_TYPOG)traffic[ais7PsShemaItemValue.OB_Id], true, traffic.ItemWidth, (double)traffic[ais7PsShemaItemValue.Angle], Lps, traffic.AbsLocation));
            // Right fences are anchored further right than left ones. Example: with AbsLocation 3
            // and width 2, a jointed fence gives two halves of width 1.07 at location 4 (the
            // middle of the item), and a plain fence gives one fence of width 2 at location 5 (its
            // right edge), with the flag false.
            foreach (ais7PsShemaItem traffic in Shema.GetItems(ais7PsShemaItemType.RightTraffic))
                if (Convert.ToBoolean(traffic[ais7PsShemaItemValue.IsJointed]))
                {
                    ObList.Add(ais7IssoObject3D_OB.create(ais7EnumS_TYPOG.OBlv, false, traffic.ItemWidth / 2 + 0.07, (double)traffic[ais7PsShemaItemValue.Angle], Lps, traffic.AbsLocation + traffic.ItemWidth / 2));
                    ObList.Add(ais7IssoObject3D_OB.create(ais7EnumS_TYPOG.OBlv, true, traffic.ItemWidth / 2 + 0.07, (double)traffic[ais7PsShemaItemValue.Angle], Lps, traffic.AbsLocation + traffic.ItemWidth / 2));
                }
                else
                    ObList.Add(ais7IssoObject3D_OB.create((ais7EnumS_TYPOG)traffic[ais7PsShemaItemValue.OB_Id], false, traffic.ItemWidth, (double)
                        traffic[ais7PsShemaItemValue.Angle],
                        Lps, traffic.AbsLocation + traffic.ItemWidth));
            // Each left barrier gets a safety line placed at the barrier's right edge. Its fence
            // type comes from the fence that ObNearSafetyLine returns, or OG6 when none is found.
            // Its last flag is true only when that fence is a left traffic fence.
            foreach (ais7PsShemaItem e in Shema.GetItems(ais7PsShemaItemType.LeftStandardBarrier))
            {
                ais7PsShemaItem si = Shema.ObNearSafetyLine(e);
                SfLines.Add(new ais7IssoObject3D_SafetyLine(Lps, e.ItemWidth, si != null ? (ais7EnumS_TYPOG)si[ais7PsShemaItemValue.OB_Id] : ais7EnumS_TYPOG.OG6, si != null ? si.ItemType == ais7PsShemaItemType.LeftTraffic : false)
                {
                    Location = e.AbsLocation + e.ItemWidth
                });
            }
            // Right barriers follow the same rule, but the line sits at the barrier's left edge,
            // AbsLocation.
            foreach (ais7PsShemaItem e in Shema.GetItems(ais7PsShemaItemType.RightStandardBarrier))
            {
                ais7PsShemaItem si = Shema.ObNearSafetyLine(e);
                SfLines.Add(new ais7IssoObject3D_SafetyLine(Lps, e.ItemWidth, si != null ? (ais7EnumS_TYPOG)si[ais7PsShemaItemValue.OB_Id] : ais7EnumS_TYPOG.OG6, si != null ? si.ItemType == ais7PsShemaItemType.LeftTraffic : false)
                {
                    Location = e.AbsLocation
                });
            }
            // A handrail is made only when TypeHR is not 80 and its height is positive. Left
            // handrails sit at the item's left edge, and right ones (below) sit at its right edge.
            // All handrails run the full span length Lps.
            foreach (ais7PsShemaItem e in Shema.GetItems(ais7PsShemaItemType.LeftHandRail))
            {
                if (Convert.ToInt32(e[ais7PsShemaItemValue.TypeHR]) != 80 && Convert.ToDouble(e[ais7PsShemaItemValue.HRHeight]) > 0)
                {
                    ais7IssoObject3D_HandRail hr = new ais7IssoObject3D_HandRail();
                    hr.Height = Convert.ToDouble(e[ais7PsShemaItemValue.HRHeight]);
                    hr.Length = Lps;
                    hr.Location = e.AbsLocation;
                    HRails.Add(hr);
                }
            }
            foreach (ais7PsShemaItem e in Shema.GetItems(ais7PsShemaItemType.RightHandRail))
            {
                if (Convert.ToInt32(e[ais7PsShemaItemValue.TypeHR]) != 80 && Convert.ToDouble(e[ais7PsShemaItemValue.HRHeight]) > 0)
                {
                    ais7IssoObject3D_HandRail hr = new ais7IssoObject3D_HandRail();
                    hr.Height = Convert.ToDouble(e[ais7PsShemaItemValue.HRHeight]);
                    hr.Length = Lps;
                    hr.Location = e.AbsLocation + e.ItemWidth;
                    HRails.Add(hr);
                }
            }
        }

        /// <summary>
        /// The plan box runs from MinX to MaxX across the span and from 0 to Lps along it. It is
        /// merged with the beams' box when beams exist.
        /// </summary>
        public override aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            aisBox o = new aisBox(Shema.MinX, Shema.MaxX, 0, Lps != -1 ? Lps : 0, 0, 0);
            if (Beams != null)
                o = o.Merge(Beams.GetObjectSize(settings));
            return o;
        }

        /// <summary>
        /// The deck is painted as a parallelogram. Each corner moves along the span by
        /// tan(obliquity)·x before scaling by s.k. At 30°, a corner at x = 2 moves by about 1.15.
        /// Screen y grows downward, so along-span distances are subtracted from location.Yi.
        /// </summary>
        public override void Draw2D(aisVector2D location, ais7PlaneViewSettings s)
        {
            if (!s.IsVisible(this))
                return;
            double l = Lps != -1 ? Lps : 0;
            double cl = Bmp != -1 ? Bmp : 0;
            double b = Math.Tan(Shema.Obliquity * Math.PI / 180);
            // The asphalt texture brush fills four corners in this order: left start, right start,
            // right end, left end.
            using (System.Drawing.Bitmap asfalt = Properties.Resources.tx_asfalt4)
            using (System.Drawing.TextureBrush asfaltBrush = new System.Drawing.TextureBrush(asfalt))
            s.PaintGraphics.FillPolygon(
                asfaltBrush,
                new System.Drawing.Point[]{
                    new System.Drawing.Point(Convert.ToInt32(Shema.MinX*s.k)+location.Xi, location.Yi-Convert.ToInt32(b*Shema.MinX*s.k)),
                    new System.Drawing.Point(Convert.ToInt32((Shema.MinX+Shema.FullWidth)*s.k)+location.Xi, location.Yi-Convert.ToInt32(b*(Shema.MinX+Shema.FullWidth)*s.k)),
                    new System.Drawing.Point(Convert.ToInt32((Shema.MinX+Shema.FullWidth)*s.k)+location.Xi, location.Yi-Convert.ToInt32((l + b*(Shema.MinX+Shema.FullWidth))*s.k)),
                    new System.Drawing.Point(Convert.ToInt32(Shema.MinX*s.k)+location.Xi, location.Yi-Convert.ToInt32((l + b*Shema.MinX)*s.k)),
                });
            // Fences and safety lines get the same skew shift as the deck corners, so they stay on
            // its edges.
            foreach (ais7IssoObject3D_OB ob in ObList)
                ob.Draw2D(new aisVector2D(location.X + ob.Location*s.k, location.Y - b*ob.Location*s.k), s);
            foreach (ais7IssoObject3D_SafetyLine sf in SfLines)
                sf.Draw2D(new aisVector2D(location.X + sf.Location*s.k, location.Y - b*sf.Location*s.k), s);
        }

        /// <summary>
        /// Draws the beams first, then the deck as a translucent textured box from location.Z -
        /// Height up to location.Z, then the safety lines, fences and handrails on top of the deck.
        /// </summary>
        public override void Draw3D(aisVector3D location, ais7OpenGlViewSettings s)
        {
            if (!s.IsVisible(this))
                return;
            double dx_p = 0;
            if (Beams != null && Beams.IsVisible())
            {
                // The beam group is shifted across by LeftArm - dX and lowered by Height, so it
                // hangs under the slab.
                dx_p = beamSchema.LeftArm - beamSchema.dX;
                Beams.Draw3D(new aisVector3D(location.X + dx_p, location.Y, location.Z - Height), s);
            }
            // Lighting is turned off and blending on, so the alpha of 0.6·Blend makes the slab
            // see-through. Both states are restored after the quads.
            Gl.glDisable(Gl.GL_LIGHTING);
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glEnable(Gl.GL_TEXTURE_2D);
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, s.GetTexture(ais7EnumTexture.Asfalt));
            Gl.glBegin(Gl.GL_QUADS);
            Gl.glColor4f((float)0xc8 / (float)0xff, (float)0xc8 / (float)0xff, (float)0xc8 / (float)0xff, 0.6f * s.Blend);
            double l = Lps != -1 ? Lps : 0;
            // Without a beam schema, dx is 0, and the slab edges fall back to MinX and MaxX.
            double dx = beamSchema?.dX ?? 0;
            double b = Math.Tan(Shema.Obliquity * Math.PI / 180);
            double right = b * Shema.MaxX;
            double left = b * Shema.MinX;
            location.Z -= Height;
            // The slab is widened to cover the beams: xMin is the smaller of MinX and -dX, and
            // xMax is the larger of MaxX and FullBeamWidth - dX.
            double xMin = Math.Min(Shema.MinX, -dx) + location.X;
            double xMax = Math.Max(Shema.MaxX, (beamSchema != null ? beamSchema.FullBeamWidth - beamSchema.dX : 0)) + location.X;
            // Texture coordinates are distance / 0.5, so the asphalt tile repeats every 0.5 units.
            // For example, a 12-unit span gives 24 repeats along it.
            double texX = (xMax - xMin);
            //1st Grani
            Gl.glTexCoord2d(0, 0);
            Gl.glVertex3d(xMin, location.Y + 0 + left, location.Z);
            Gl.glTexCoord2d(texX / 0.5, 0);
            Gl.glVertex3d(xMax, location.Y + 0 + right, location.Z);
            Gl.glTexCoord2d(texX / 0.5, l / 0.5);
            Gl.glVertex3d(xMax, location.Y + l + right, location.Z);
            Gl.glTexCoord2d(0, l / 0.5);
            Gl.glVertex3d(xMin, location.Y + l + left, location.Z);

            // The same quad, raised by Height, forms the top face.
            Gl.glTexCoord2d(0, 0);
            Gl.glVertex3d(xMin, location.Y + 0 + left, location.Z + Height);
            Gl.glTexCoord2d(texX / 0.5, 0);
            Gl.glVertex3d(xMax, location.Y + 0 + right, location.Z + Height);
            Gl.glTexCoord2d(texX / 0.5, l / 0.5);
            Gl.glVertex3d(xMax, location.Y + l + right, location.Z + Height);
            Gl.glTexCoord2d(0, l / 0.5);
            Gl.glVertex3d(xMin, location.Y + l + left, location.Z + Height);

            Gl.glEnd();

            Gl.glBegin(Gl.GL_QUADS);
            // The four side faces use a darker grey. They are drawn in this order: span start,
            // span end, the long side at xMin, and the long side at xMax. Their vertical texture
            // coordinate is Height itself.
            Gl.glColor4f((float)0x78 / (float)0xff, (float)0x78 / (float)0xff, (float)0x78 / (float)0xff, 0.6f * s.Blend);

            Gl.glTexCoord2d(0, 0);
            Gl.glVertex3d(xMin, location.Y + 0 + left, location.Z);
            Gl.glTexCoord2d(texX / 0.5, 0);
            Gl.glVertex3d(xMax, location.Y + 0 + right, location.Z);
            Gl.glTexCoord2d(texX / 0.5, Height);
            Gl.glVertex3d(xMax, location.Y + 0 + right, location.Z + Height);
            Gl.glTexCoord2d(0, Height);
            Gl.glVertex3d(xMin, location.Y + 0 + left, location.Z + Height);

            Gl.glTexCoord2d(0, 0);
            Gl.glVertex3d(xMin, location.Y + l + left, location.Z);
            Gl.glTexCoord2d(texX / 0.5, 0);
            Gl.glVertex3d(xMax, location.Y + l + right, location.Z);
            Gl.glTexCoord2d(texX / 0.5, Height);
            Gl.glVertex3d(xMax, location.Y + l + right, location.Z + Height);
            Gl.glTexCoord2d(0, Height);
            Gl.glVertex3d(xMin, location.Y + l + left, location.Z + Height);

            Gl.glTexCoord2d(0, 0);
            Gl.glVertex3d(xMin, location.Y + l + left, location.Z);
            Gl.glTexCoord2d(l / 0.5, 0);
            Gl.glVertex3d(xMin, location.Y + 0 + left, location.Z);
            Gl.glTexCoord2d(l / 0.5, Height);
            Gl.glVertex3d(xMin, location.Y + 0 + left, location.Z + Height);
            Gl.glTexCoord2d(0, Height);
            Gl.glVertex3d(xMin, location.Y + l + left, location.Z + Height);

            Gl.glTexCoord2d(0, 0);
            Gl.glVertex3d(xMax, location.Y + 0 + right, location.Z);
            Gl.glTexCoord2d(l / 0.5, 0);
            Gl.glVertex3d(xMax, location.Y + l + right, location.Z);
            Gl.glTexCoord2d(l / 0.5, Height);
            Gl.glVertex3d(xMax, location.Y + l + right, location.Z + Height);
            Gl.glTexCoord2d(0, Height);
            Gl.glVertex3d(xMax, location.Y + 0 + right, location.Z + Height);
            Gl.glEnd();
            Gl.glDisable(Gl.GL_TEXTURE_2D);
            Gl.glDisable(Gl.GL_BLEND);
            Gl.glEnable(Gl.GL_LIGHTING);
            // Lighting is back on for the children. Their along-span shift is b times the absolute
            // X, location.X plus the offset. Safety lines sit 0.01 above the deck top so they are
            // not drawn in the same plane as it.
            foreach (ais7IssoObject3D_SafetyLine sf in SfLines)
                sf.Draw3D(new aisVector3D(location.X + sf.Location, location.Y + b * (location.X + sf.Location), location.Z + 0.01 + Height), s);
            foreach (ais7IssoObject3D_OB ob in ObList)
                if (ob.IsVisible())
                    ob.Draw3D(new aisVector3D(location.X + ob.Location, location.Y + b * (location.X + ob.Location), location.Z + Height), s);
            foreach (ais7IssoObject3D_HandRail hr in HRails)
                hr.Draw3D(new aisVector3D(location.X + hr.Location, location.Y + b * (location.X + hr.Location), location.Z + Height), s);
        }

        /// <summary>
        /// Calls go to the beam group first, when present, then to the fences and handrails, then
        /// to the base class.
        /// </summary>
        public override void AllocateResources()
        {
            Beams?.AllocateResources();
            foreach (ais7IssoObject3D_OB o in ObList)
                o.AllocateResources();
            foreach (ais7IssoObject3D_HandRail h in HRails)
                h.AllocateResources();
            base.AllocateResources();
        }

        public override void DeAllocateResources()
        {
            Beams?.DeAllocateResources();

            foreach (ais7IssoObject3D_OB o in ObList)
                o.DeAllocateResources();
            foreach (ais7IssoObject3D_HandRail h in HRails)
                h.DeAllocateResources();
            base.DeAllocateResources();
        }
    }
}
