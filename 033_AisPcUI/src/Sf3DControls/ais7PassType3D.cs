/*
 * Represents traffic lanes as scene objects. ais7PassType3D is an object that draws nothing and
 * reports an empty size, with virtual Draw3D, Draw2D and IsVisible for subclasses to override.
 * ais7PassTypeInt3D keeps a list of intervals along X and draws each one as a half-transparent
 * textured strip. Each strip runs in Y from 0 to the Length of the first bridge object found in
 * the scene, and nothing is drawn when the list is empty.
 */
using System;
using System.Linq;
using Ais7Object3dView;
using Tao.OpenGl;
using System.Windows.Forms;
using System.Drawing;
using AisPcUI.PSModels;
using TallaRel;

namespace AisPcUI.Sf3DControls
{
    /// <summary>
    /// Полоса движения
    /// </summary>
    public class ais7PassType3D : Iais7OpenGlObject
    {
        #region Iais7OpenGlObject Members

        /// <summary>
        /// The box is empty, so lanes add nothing to the scene extent.
        /// </summary>
        public TallaRel.aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            return new aisBox();
        }

        public virtual void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings) { }

        public virtual void Draw2D(aisVector2D location, ais7PlaneViewSettings settings) { }

        public virtual bool IsVisible()
        {
            return true;
        }

        public string ObjectName()
        {
            return "Полоса движения";
        }

        public Iais7OpenGlObject[] SubObjects(ais7SubObjectType type)
        {
            return null;
        }


        public Padding Margins2D(Graphics gr)
        {
            return new Padding();
        }


        public void AllocateResources()
        {
        }

        public void DeAllocateResources()
        {
        }
        #endregion
    }

    /// <summary>
    /// Интервалы перемещения
    /// </summary>
    class ais7PassTypeInt3D : ais7PassType3D
    {
        /// <summary>
        /// Intervals along X; each one becomes a single strip.
        /// </summary>
        aisIntervals IntervalList;

        public ais7PassTypeInt3D(aisIntervals intervals)
        {
            IntervalList = intervals;
        }

        /// <summary>
        /// Hides the object when there are no intervals.
        /// </summary>
        public override bool IsVisible()
        {
            return IntervalList.Count > 0;
        }

        public override void Draw3D(aisVector3D location, ais7OpenGlViewSettings s)
        {
            double w = 0;
            // The strip width stays 0 when no bridge object is in the scene, which gives strips
            // with no area.
            var list = s.DrawingObjects.Where(item => item is ais7IssoObject3D_I_PS).ToArray();
            if (list.Length > 0) w = (list[0] as ais7IssoObject3D_I_PS).Length;

            Gl.glEnable(Gl.GL_TEXTURE_2D);
            try
            {
                //уберем освещенность т.к. сия фишка не прозрачная
                Gl.glDisable(Gl.GL_LIGHTING);
                Gl.glEnable(Gl.GL_BLEND);
                // Uses the active-direction texture; blending with the 0.5 alpha set below lets
                // the surface show through.
                Gl.glBindTexture(Gl.GL_TEXTURE_2D, s.GetTexture(ais7EnumTexture.SurfaceActiveDir));

                Gl.glBegin(Gl.GL_QUADS);
                Gl.glColor4f(1, 1, 1, 0.5f);
                aisBox box = GetObjectSize(s);
                foreach (aisInterval i in IntervalList)
                {
                    float scale = 1.5f;
                    // gl_l repeats the texture 1.5 times per unit of interval length along X.
                    // Along Y the count gl_l * gl_w is 2.25 * w, because the interval length
                    // cancels out. Example: interval 10 to 14 and w 8 give gl_l 6 and gl_w 3, so 6
                    // by 18 repeats.
                    float gl_w = (float)(w / (i.X2 - i.X1)) * scale;
                    float gl_l = (float)(i.X2 - i.X1) * scale;
                    aisVector3D v1 = new aisVector3D(i.X1, 0, 0.05);
                    aisVector3D v2 = new aisVector3D(i.X2, 0, 0.05);
                    aisVector3D v3 = new aisVector3D(i.X2, 0 + w, 0.05);
                    aisVector3D v4 = new aisVector3D(i.X1, 0 + w, 0.05);

                    Gl.glNormal3f(0, -1, 0);
                    Gl.glTexCoord2f(0, 0);
                    Gl.glVertex3f(v1.Xf, v1.Yf, v1.Zf);
                    Gl.glTexCoord2f(gl_l, 0);
                    Gl.glVertex3f(v2.Xf, v2.Yf, v2.Zf);
                    Gl.glTexCoord2f(gl_l, gl_l * gl_w);
                    Gl.glVertex3f(v3.Xf, v3.Yf, v3.Zf);
                    Gl.glTexCoord2f(0, gl_l * gl_w);
                    Gl.glVertex3f(v4.Xf, v4.Yf, v4.Zf);
                }

                Gl.glEnd();
                Gl.glDisable(Gl.GL_TEXTURE_2D);
                Gl.glDisable(Gl.GL_BLEND);
                Gl.glEnable(Gl.GL_LIGHTING);
            }
            catch (Exception ex)
            {
                // Any exception inside is reported in a message box instead of being passed to the
                // caller.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
