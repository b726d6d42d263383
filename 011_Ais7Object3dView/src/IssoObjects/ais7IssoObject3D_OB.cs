/*
 * Draws road safety barriers beside a carriageway. The static create sends types _20ОП, _30ОП,
 * _60ОП, _35ОП and _50ОП to their own subclasses and builds the base class for every other type,
 * storing that type in typOg for Draw3D's switch. Draw2D paints the plan view as alternating white
 * and black stripes, each 1.5 × Height long, the same length Draw3D uses for one texture repeat on
 * the W-beam. Draw3D builds posts, brackets, concrete bases and beams with DrawCube and DrawWave.
 * While doing so it temporarily overwrites the Height field and restores it before returning.
 * IsLeft mirrors all geometry to negative X.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TallaRel;
using Tao.OpenGl;
using AisIssoEnum;

namespace Ais7Object3dView.IssoObjects
{
    public class ais7IssoObject3D_OB: ais7IssoObject3D
    {

        protected double Width { get; set; }
        public double Location { get; set; }

        /// <summary>
        /// Chooses the side: left barriers extend from the origin toward positive X, right ones
        /// toward negative X.
        /// </summary>
        protected bool IsLeft;
        protected double Height;
        protected double Length;

        /// <summary>
        /// Barrier type. Only the fallback path in create sets it, and the subclasses leave it at
        /// its default.
        /// </summary>
        AisIssoEnum.ais7EnumS_TYPOG typOg;
        public override string ObjectName()
        {
            return "Ограждения безопасности";
        }

        /// <summary>
        /// Types that have a subclass get that subclass, with Location copied. Any other type,
        /// including _40ОП, _15ОП, Б10, П10, _120ВР and _130ВР, becomes a base object whose typOg
        /// selects the drawing in Draw3D.
        /// </summary>
        public static ais7IssoObject3D_OB create(AisIssoEnum.ais7EnumS_TYPOG _typOg, bool isLeft, double width, double height, double length, double location)
        {
            switch (_typOg)
            {
                case AisIssoEnum.ais7EnumS_TYPOG._20ОП:
                case AisIssoEnum.ais7EnumS_TYPOG._30ОП:
                case AisIssoEnum.ais7EnumS_TYPOG._60ОП:
                    {
                        ais7IssoObject3D_OB_20_30_60 result = new ais7IssoObject3D_OB_20_30_60(length, width, height, isLeft);
                        result.Location = location;
                        return result;
                    }
                case AisIssoEnum.ais7EnumS_TYPOG._35ОП:
                    {
                        ais7IssoObject3D_OB_35 result = new ais7IssoObject3D_OB_35(length, width, height, isLeft);
                        result.Location = location;
                        return result;
                    }
                case AisIssoEnum.ais7EnumS_TYPOG._50ОП:
                    {
                        ais7IssoObject3D_OB_50 result = new ais7IssoObject3D_OB_50(length, width, height, isLeft);
                        result.Location = location;
      
                        return result;
                    }
            }


            return new ais7IssoObject3D_OB(isLeft, width, height, length) { typOg = _typOg, Location = location };
        }

        /// <summary>
        /// Protected, so objects come from create, which also sets Location and typOg, or from a
        /// subclass constructor.
        /// </summary>
        protected ais7IssoObject3D_OB(bool isLeft, double width, double height, double length) : base(-1, -1)
        {
            IsLeft = isLeft;
            Width = width;
            Height = height;
            Length = length;
        }

        /// <summary>
        /// Stripes run from the far end at l.Yi - Length*s.k down to l.Yi. Each is Height*1.5 long,
        /// and the last is cut to Length. Example: Length 3 and Height 0.8 give a 1.2 white stripe,
        /// a 1.2 black stripe and a 0.6 white stripe. The loop relies on Height being positive, so
        /// that startPoint grows on every pass.
        /// </summary>
        public override void Draw2D(TallaRel.aisVector2D l, ais7PlaneViewSettings s)
        {
            if (!s.IsVisible(this)) return;
            double startPoint = 0;
            double lastPoint = 0;
            System.Drawing.Color color = Color.White;

            while (startPoint < Length)
            {
                startPoint += Height * 1.5;
                if (startPoint > Length)
                    startPoint = Length;
                // A left barrier starts at l.Xi and extends right by Width*s.k pixels; a right
                // barrier ends at l.Xi.
                using (SolidBrush brush = new SolidBrush(color))
                    s.PaintGraphics.FillRectangle(brush, new Rectangle(new System.Drawing.Point(l.Xi - (IsLeft ? 0 : Convert.ToInt32(Width * s.k)), l.Yi - Convert.ToInt32(Length * s.k) + Convert.ToInt32(lastPoint * s.k)),
                        new System.Drawing.Size(Convert.ToInt32(Width * s.k), Convert.ToInt32((startPoint - lastPoint) * s.k))));

                lastPoint = startPoint;

                if (color == Color.White) color = Color.Black;
                else color = Color.White;
            }
        }

        /// <summary>
        /// Draws the W-beam as ten textured strips, each running the full Length. Across the
        /// strips, X follows 0.08*sin over 0..3π, one and a half waves, while Z climbs evenly from
        /// Height-0.3 to Height. The beam is centred at X = Width+0.14-0.22 = Width-0.08 and
        /// mirrored for right barriers. It reads the current Height field, which Draw3D changes
        /// around its calls, and expects the caller to have enabled texturing.
        /// </summary>
        void DrawWave(aisVector3D l, ais7OpenGlViewSettings s, float kText)
        {
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, s.GetTexture(ais7EnumTexture.txOb));
            Gl.glColor4f(1, 1, 1, s.Blend);
            Gl.glBegin(Gl.GL_QUADS);
            aisVector3D p1, p2, p3, p4;
            double d;
            for (int i = 0; i < 10; i += 1)
            {
                d = Width + 0.14 - 0.22;
                if (IsLeft)
                {
                    p1 = new aisVector3D(l.X - 0.08*-Math.Sin(i*3*Math.PI/10) + d, l.Y, l.Z + Height - 0.3 + i * 0.3 / 10);
                    p2 = new aisVector3D(l.X - 0.08 * -Math.Sin((i+1) * 3 * Math.PI / 10) + d, l.Y, l.Z + Height - 0.3 + (i+1) * 0.3 / 10);
                    p3 = new aisVector3D(l.X - 0.08 * -Math.Sin((i+1) * 3 * Math.PI / 10) + d, l.Y + Length, l.Z + Height - 0.3 + (i+1) * 0.3 / 10);
                    p4 = new aisVector3D(l.X - 0.08 * -Math.Sin(i * 3 * Math.PI / 10) + d, l.Y + Length, l.Z + Height - 0.3 + i * 0.3 / 10);

                }
                else
                {
                    p1 = new aisVector3D(l.X + 0.08 * -Math.Sin(i * 3 * Math.PI / 10) - d, l.Y, l.Z + Height - 0.3 + i * 0.3 / 10);
                    p2 = new aisVector3D(l.X + 0.08 * -Math.Sin((i + 1) * 3 * Math.PI / 10) - d, l.Y, l.Z + Height - 0.3 + (i + 1) * 0.3 / 10);
                    p3 = new aisVector3D(l.X + 0.08 * -Math.Sin((i + 1) * 3 * Math.PI / 10) - d, l.Y + Length, l.Z + Height - 0.3 + (i + 1) * 0.3 / 10);
                    p4 = new aisVector3D(l.X + 0.08 * -Math.Sin(i * 3 * Math.PI / 10) - d, l.Y + Length, l.Z + Height - 0.3 + i * 0.3 / 10);
                }

                // Texture coordinates span 0..kText in both directions on every strip.
                Gl.glTexCoord2f(0, 0);
                Gl.glVertex3f(p1.Xf, p1.Yf, p1.Zf);
                Gl.glTexCoord2f(0, kText);
                Gl.glVertex3f(p2.Xf, p2.Yf, p2.Zf);
                Gl.glTexCoord2f(kText, kText);
                Gl.glVertex3f(p3.Xf, p3.Yf, p3.Zf);
                Gl.glTexCoord2f(kText, 0);
                Gl.glVertex3f(p4.Xf, p4.Yf, p4.Zf);
            }
            Gl.glEnd();
        }

        public override void Draw3D(aisVector3D l, ais7OpenGlViewSettings s)
        {
            if (!s.IsVisible(this)) return;
            // Types _120ВР and _130ВР draw nothing in 3D.
            if (typOg == ais7EnumS_TYPOG._120ВР || typOg == AisIssoEnum.ais7EnumS_TYPOG._130ВР) return;
            Gl.glPushMatrix();
            Gl.glTranslated(l.X, l.Y, l.Z);
            double d = 0;
            Gl.glEnable(Gl.GL_TEXTURE_2D);
            try
            {
                Gl.glDisable(Gl.GL_LIGHTING);
                Gl.glEnable(Gl.GL_BLEND);            
                Gl.glColor4f(1, 1, 1, s.Blend);

                // One texture repeat covers 1.5 × Height, the same length as a 2D stripe; Length 6
                // and Height 0.8 give 5 repeats.
                float kText = Convert.ToSingle(Length / (Height * 1.5));
                // _40ОП and _15ОП draw their concrete base, set d, and then jump into the Б10
                // branch, which draws posts shifted by d.
                switch (typOg)
                {
                    case ais7EnumS_TYPOG.Б10:
                    case ais7EnumS_TYPOG.П10:
                        {
                            Gl.glColor4d(0.45, 0.45, 0.45, s.Blend);

                            // Posts stand every 1.5 along Y. Adding 0.75 before dividing rounds to
                            // the nearest whole count: Length 6 gives 6.75/1.5 = 4.5, so 4 posts
                            // at Y 0.05, 1.55, 3.05 and 4.55.
                            int pilarCount = (int)((Length + 0.75) / 1.5);

                            // h1 keeps the real height. Height is lowered below to place the beam
                            // and must be set back to h1 at the end of the branch, or the next
                            // draw would start from the reduced value.
                            var h1 = Height;
                            // Only Б10 and П10 taller than 0.8 take this path, so _40ОП and _15ОП
                            // entering through goto always keep their own Height.
                            if ((typOg == ais7EnumS_TYPOG.Б10 || typOg == ais7EnumS_TYPOG.П10) && Height > 0.8)
                                {
                                    Height = 0.8;
                                    if (typOg == ais7EnumS_TYPOG.Б10)
                                    {
                                        Gl.glDisable(Gl.GL_TEXTURE_2D);

                                        // Б10 above 0.8 gets a round top rail of radius 0.065
                                        // whose top touches h1. It is centred at X =
                                        // ±(0.065+0.28)/2 = ±0.1725 and has octagonal end caps at
                                        // Y 0 and Y Length, all drawn untextured.
                                        double d1 = 0.065;
                                        var x = (IsLeft ? (d1 + 0.28) : (-d1 - 0.28)) / 2;
                                        
                                        Gl.glBegin(Gl.GL_POLYGON);
                                        Gl.glTexCoord2f(0, 0);
                                        for (int i = 0; i < 8; i++)
                                        {
                                            Gl.glVertex3d(x + d1 * Math.Sin(2 * Math.PI * i / 8), 0,
                                                       h1 - d1 + d1 * Math.Cos(2 * Math.PI * i / 8));
                                        }
                                        Gl.glEnd();
                                       
                                        for (int i = 0; i < 8; i++)
                                        {
                                            Gl.glBegin(Gl.GL_QUADS);
                                            Gl.glTexCoord2f(0, 0);
                                            Gl.glVertex3d(x + d1 * Math.Sin(2 * Math.PI * i / 8), 0,
                                                      h1 - d1 + d1 * Math.Cos(2 * Math.PI * i / 8));
                                            Gl.glTexCoord2f(kText, 0);
                                            Gl.glVertex3d(x + d1 * Math.Sin(2 * Math.PI * i / 8), Length,
                                                h1- d1 + d1 * Math.Cos(2 * Math.PI * i / 8));
                                            Gl.glTexCoord2f(kText, kText);
                                            Gl.glVertex3d(x + d1 * Math.Sin(2 * Math.PI * (i + 1) / 8), Length,
                                                h1- d1 + d1 * Math.Cos(2 * Math.PI * (i + 1) / 8));
                                            Gl.glTexCoord2f(0, kText);
                                            Gl.glVertex3d(x + d1 * Math.Sin(2 * Math.PI * (i + 1) / 8), 0,
                                                h1 - d1 + d1 * Math.Cos(2 * Math.PI * (i + 1) / 8));
                                            Gl.glEnd();
                                        }

                                        Gl.glBegin(Gl.GL_POLYGON);
                                        for (int i = 0; i < 8; i++)
                                        {
                                            Gl.glVertex3d(x + d1 * Math.Sin(2 * Math.PI * i / 8), Length,
                                                      h1 - d1 + d1 * Math.Cos(2 * Math.PI * i / 8));
                                        }
                                        Gl.glEnd();

                                        Gl.glEnable(Gl.GL_TEXTURE_2D);
                                    }

                                    // П10 above 0.8 gets two beams. Brackets and a wave are drawn
                                    // first at full height h1. Then Height drops to the smaller of
                                    // 0.8 and h1-0.3 for the lower beam that the common code
                                    // draws. Example: h1 1.0 gives an upper beam topping at 1.0
                                    // and a lower one at 0.7.
                                    if (typOg == ais7EnumS_TYPOG.П10)
                                    {
                                        Height = h1;
                                        Gl.glColor4d(0.45, 0.45, 0.45, s.Blend);
                                        Gl.glDisable(Gl.GL_TEXTURE_2D);
                                        for (int i = 0; i < pilarCount; i++)
                                        {
                                            if (IsLeft) DrawCube(new aisVector3D(0.14, i * 1.5 + 0.05, Height - 0.28), new aisVector3D(Width + 0.14 - 0.22, i * 1.5 + 0.06, Height - 0.02), 0, 0);
                                            else DrawCube(new aisVector3D(-0.14, i * 1.5 + 0.05, Height - 0.28), new aisVector3D(-Width - 0.14 + 0.22, i * 1.5 + 0.06, Height - 0.02), 0, 0);
                                        }
                                        Gl.glEnable(Gl.GL_TEXTURE_2D);

                                        DrawWave(new aisVector3D(), s, kText);
                                        if (h1 - 0.3 > 0.8) Height = 0.8;
                                        else Height = h1 - 0.3;
                                    }
                                }

                                // Common part for Б10, П10, _40ОП and _15ОП. Each post is a 0.14
                                // by 0.1 block from X d to d+0.14, rising to h1 rather than to the
                                // possibly lowered Height.
                                for (int i = 0; i < pilarCount; i++)
                                {
                                    Gl.glColor4d(0.45, 0.45, 0.45, s.Blend);
                                    Gl.glDisable(Gl.GL_TEXTURE_2D);
                                    {
                                        if (IsLeft) DrawCube(new aisVector3D(d, i * 1.5 + 0.05, 0), new aisVector3D(0.14 + d, i * 1.5 + 0.1 + 0.05, h1), 0, 0);
                                        else DrawCube(new aisVector3D(-d, i * 1.5 + 0.05, 0), new aisVector3D(-0.14 - d, i * 1.5 + 0.1 + 0.05, h1), 0, 0);
                                    }

                                    // _40ОП posts get no bracket. For the other types, a
                                    // 0.01-thick plate runs from X 0.14 to Width-0.08 between
                                    // Height-0.28 and Height-0.02 and meets the beam.
                                    if (typOg != ais7EnumS_TYPOG._40ОП)
                                    {
                                        if (IsLeft) DrawCube(new aisVector3D(0.14, i * 1.5 + 0.05, Height - 0.28), new aisVector3D(Width + 0.14 - 0.22, i * 1.5 + 0.06, Height - 0.02), 0, 0);
                                        else DrawCube(new aisVector3D(-0.14, i * 1.5 + 0.05, Height - 0.28), new aisVector3D(-Width - 0.14 + 0.22, i * 1.5 + 0.06, Height - 0.02), 0, 0);
                                    }
                                    Gl.glEnable(Gl.GL_TEXTURE_2D);
                                }
                                
                                // The beam sits at the current Height: the original value, the 0.8
                                // clamp, or the lower П10 beam height.
                                DrawWave(new aisVector3D(), s, kText);
                                Height = h1;
                        }
                        break;
                    // _40ОП: a concrete block Width wide and Height-0.36 tall runs under the
                    // barrier. With d = Width-0.30, the posts span X d..d+0.14 and end 0.16 short
                    // of the outer edge. Example: Width 0.6 puts the posts at 0.30..0.44 and the
                    // beam centre at 0.52.
                    case ais7EnumS_TYPOG._40ОП:
                        Gl.glColor4f(1, 1, 1, s.Blend);
                        if (IsLeft) DrawCube(new aisVector3D(), new aisVector3D(Width, Length, Height - 0.36), s.GetTexture(ais7EnumTexture.txBeton), s.GetTexture(ais7EnumTexture.txBeton));
                        else DrawCube(new aisVector3D(), new aisVector3D(-Width, Length, Height - 0.36), s.GetTexture(ais7EnumTexture.txBeton), s.GetTexture(ais7EnumTexture.txBeton));
                        d = Width - 0.22 - 0.08;
                        goto case ais7EnumS_TYPOG.Б10;
                    // _15ОП: the base width (Width-0.41)*2+0.14 equals 2d+0.14, so each post is
                    // centred on the base, which is Height-0.6 tall. Example: Width 0.75 gives d
                    // 0.34 and a base 0.82 wide, with posts from 0.34 to 0.48 around the base
                    // centre at 0.41.
                    case ais7EnumS_TYPOG._15ОП:
                        Gl.glColor4f(1, 1, 1, s.Blend);
                        Gl.glBindTexture(Gl.GL_TEXTURE_2D, s.GetTexture(ais7EnumTexture.txBeton));
                        double lenght = (Width - 0.41) * 2 + 0.14;
                        if (IsLeft) DrawCube(new aisVector3D(), new aisVector3D(lenght, Length, Height - 0.6), s.GetTexture(ais7EnumTexture.txBeton), s.GetTexture(ais7EnumTexture.txBeton));
                        else DrawCube(new aisVector3D(), new aisVector3D(-lenght, Length, Height - 0.6), s.GetTexture(ais7EnumTexture.txBeton), s.GetTexture(ais7EnumTexture.txBeton));
                        d = Width - 0.41;
                        goto case ais7EnumS_TYPOG.Б10;
                    // create sends these types and _50ОП to subclasses, so in this switch they add
                    // no geometry.
                    case ais7EnumS_TYPOG._20ОП:
                    case ais7EnumS_TYPOG._30ОП:
                    case ais7EnumS_TYPOG._60ОП:
                        break;
                    case ais7EnumS_TYPOG._50ОП:
                        break;
                }

                Gl.glDisable(Gl.GL_TEXTURE_2D);
                Gl.glDisable(Gl.GL_BLEND);

                Gl.glEnable(Gl.GL_LIGHTING);
            }
            catch (Exception e)
            {
                // Any exception during drawing is shown in a message box. glPopMatrix still runs
                // afterwards, so the push at the start stays balanced.
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
            Gl.glPopMatrix();
        }
    }
}
