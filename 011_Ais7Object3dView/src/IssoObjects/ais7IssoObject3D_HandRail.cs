/*
 * Renders a straight handrail in 3D: a row of thin octagonal posts spaced 0.15 apart along Y,
 * topped by a horizontal octagonal tube at Height running the full Length. AllocateResources turns
 * Length into a post count and a leftover. InitMesh puts the post faces into a flat float array
 * and tries to upload it to an OpenGL vertex buffer. Draw3D draws the posts from that buffer, or
 * from the array in immediate mode when the buffer is 0, and then adds the rail. AllocateResources
 * must run before Draw3D, and Length must not change between them, because Draw3D recomputes the
 * post count to size its draw call.
 */
using System;
using System.Drawing;
using System.Linq;
using Tao.OpenGl;
using TallaRel;
using System.Windows.Forms;
using AisIssoEnum;


namespace Ais7Object3dView.IssoObjects
{
    public class ais7IssoObject3D_HandRail : Iais7OpenGlObject
    {
        /// <summary>
        /// The box is built from the rail radius, Length and Height, so the post spacing plays no
        /// part in the reported size.
        /// </summary>
        public TallaRel.aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            return new aisBox(0, railD, 0, Length, 0, Height);
        }

        public double Height = 0;
        public double Length = 0;
        
        public double Location = 0;

        /// <summary>
        /// Post spacing along Y, in the same units as Length. AllocateResources and Draw3D both
        /// divide Length by it, so both get the same post count.
        /// </summary>
        private double step = 0.15;
        /// <summary>
        /// Post radius; every post is an octagon of this radius.
        /// </summary>
        private double supportD = 0.015;
        /// <summary>
        /// Rail tube radius, used for the rail sides, its end caps and the bounding box.
        /// </summary>
        private double railD = 0.035;

        private aisQuad[] quads = new aisQuad[0];

        public void Draw2D(TallaRel.aisVector2D location, ais7PlaneViewSettings settings)
        {
        }

        public bool IsVisible()
        {
            return true;
        }

        public string ObjectName()
        {
            return "Перила";
        }

        public Iais7OpenGlObject[] SubObjects(ais7SubObjectType type)
        {
            return null;
        }

        /// <summary>
        /// Post vertices: 3 floats per vertex, 4 vertices per face, 8 faces per post. It stays null
        /// until AllocateResources runs, and the immediate-mode fallback reads it directly.
        /// </summary>
        private float[] points;
        /// <summary>
        /// OpenGL buffer name holding points; 0 means no buffer exists and Draw3D falls back to
        /// immediate mode.
        /// </summary>
        private int buffer;

        /// <summary>
        /// Post i is centred at X 0 and Y = step*i + (step + extra)/2. Face j joins octagon corners j and
        /// j+1, written bottom j, top j, top j+1, bottom j+1, so GL_QUADS draws one side wall.
        /// Example: Length 1.0 gives siteCnt 6 and extra 0.1, so the posts stand at Y 0.125, 0.275 …
        /// 0.875, and the array holds 6*8*4 = 192 vertices, or 576 floats.
        /// </summary>
        private void InitMesh(int siteCnt, double extra)
        {
            quads = new aisQuad[8 * siteCnt]; 
            points = new float[siteCnt*8 * 4 * 3];

            for (int i = 0; i < siteCnt; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    points[i * 8 * 12 + j * 12] = (float)(supportD * Math.Sin(2 * Math.PI * j / 8.0));
                    points[i * 8 * 12 + j * 12 + 1] = (float)(supportD * Math.Cos(2 * Math.PI * j / 8.0) + (step + extra) / 2 + step * i);
                    points[i * 8 * 12 + j * 12 + 2] = 0;

                    points[i * 8 * 12 + j * 12 + 3] = (float)(supportD * Math.Sin(2 * Math.PI * j / 8.0));
                    points[i * 8 * 12 + j * 12 + 4] = (float)(supportD * Math.Cos(2 * Math.PI * j / 8.0) + (step + extra) / 2 + step * i);
                    points[i * 8 * 12 + j * 12 + 5] = (float)Height;

                    points[i * 8 * 12 + j * 12 + 6] = (float)(supportD * Math.Sin(2 * Math.PI * (j + 1) / 8.0));
                    points[i * 8 * 12 + j * 12 + 7] = (float)(supportD * Math.Cos(2 * Math.PI * (j + 1) / 8.0) + (step + extra) / 2 + step * i);
                    points[i * 8 * 12 + j * 12 + 8] = (float)Height;

                    points[i * 8 * 12 + j * 12 + 9] = (float)(supportD * Math.Sin(2 * Math.PI * (j + 1) / 8.0));
                    points[i * 8 * 12 + j * 12 + 10] = (float)(supportD * Math.Cos(2 * Math.PI * (j + 1) / 8.0) + (step + extra) / 2 + step * i);
                    points[i * 8 * 12 + j * 12 + 11] = 0;
                }
            }

            try
            {
                // The byte size is the float count times 4, the size of a float. If any buffer
                // call throws, buffer is reset to 0 so Draw3D uses the float array instead.
                Gl.glGenBuffersARB(1, out buffer);
                Gl.glBindBufferARB(Gl.GL_ARRAY_BUFFER_ARB, buffer);
                Gl.glBufferDataARB(Gl.GL_ARRAY_BUFFER_ARB, (IntPtr)(siteCnt * 8 * 12 * 4), points, Gl.GL_STATIC_DRAW_ARB);
            }
            catch
            {
                buffer = 0;
            }
        }

        public void Draw3D(TallaRel.aisVector3D location, ais7OpenGlViewSettings s)
        {
            if (!s.IsVisible(this)) return;
            Gl.glPushMatrix();
            Gl.glTranslated(location.X, location.Y, location.Z);
            // Computed the same way as in AllocateResources; glDrawArrays is given 4 vertices per
            // face and 8 faces per post.
            int siteCnt = (int)(Length / step);


            // Lighting is turned off and blending on so the grey with s.Blend alpha shows as
            // drawn; both are switched back at the end.
            Gl.glDisable(Gl.GL_LIGHTING);
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glColor4f(0.3f, 0.3f, 0.3f, s.Blend);
            if (buffer != 0)
            {
              
                Gl.glEnableClientState(Gl.GL_VERTEX_ARRAY);
                Gl.glDisableClientState(Gl.GL_NORMAL_ARRAY);

                Gl.glBindBufferARB(Gl.GL_ARRAY_BUFFER_ARB, buffer);
                Gl.glVertexPointer(3, Gl.GL_FLOAT, 0, IntPtr.Zero);
                Gl.glDrawArrays(Gl.GL_QUADS, 0, siteCnt * 4 * 8);

                Gl.glDisableClientState(Gl.GL_VERTEX_ARRAY);
            }
            else
            {
                Gl.glBegin(Gl.GL_QUADS);
                // Walks the array three floats at a time, so every four vertices form one post
                // face.
                for (int i = 0; i < points.Count(); i += 3)
                    Gl.glVertex3d(points[i], points[i + 1], points[i + 2]);
                Gl.glEnd();
            }

            // Rail end cap at Y 0: an octagon of radius railD in the XZ plane, centred at height
            // Height.
            Gl.glBegin(Gl.GL_POLYGON);
            Gl.glColor4f(0.3f, 0.3f, 0.3f, s.Blend);
            for (int i = 0; i < 8; i++)
                Gl.glVertex3d(railD * Math.Sin(2 * Math.PI * i / 8.0), 0, Height + railD * Math.Cos(2 * Math.PI * i / 8.0));
            Gl.glEnd();
            
            // Rail sides: eight quads, each joining octagon corners i and i+1 at Y 0 and at Y
            // Length.
            for (int i = 0; i < 8; i++)
            {
                Gl.glBegin(Gl.GL_QUADS);
                Gl.glVertex3d(railD * Math.Sin(2 * Math.PI * i / 8.0), 0, Height + railD * Math.Cos(2 * Math.PI * i / 8.0));
                Gl.glVertex3d(railD * Math.Sin(2 * Math.PI * i / 8.0), Length, Height + railD * Math.Cos(2 * Math.PI * i / 8.0));
                Gl.glVertex3d(railD * Math.Sin(2 * Math.PI * (i + 1) / 8.0), Length, Height + railD * Math.Cos(2 * Math.PI * (i + 1) / 8.0));
                Gl.glVertex3d(railD * Math.Sin(2 * Math.PI * (i + 1) / 8.0), 0, Height + railD * Math.Cos(2 * Math.PI * (i + 1) / 8.0));
                Gl.glEnd();
            }

            // Matching end cap at Y Length.
            Gl.glBegin(Gl.GL_POLYGON);
            Gl.glColor4f(0.3f, 0.3f, 0.3f, s.Blend);
            for (int i = 0; i < 8; i++)
                Gl.glVertex3d(railD * Math.Sin(2 * Math.PI * i / 8.0), Length, Height + railD * Math.Cos(2 * Math.PI * i / 8.0));
            Gl.glEnd();

            Gl.glEnable(Gl.GL_LIGHTING);
            Gl.glDisable(Gl.GL_BLEND);
            Gl.glPopMatrix();
        }

        public Padding Margins2D(Graphics gr)
        {
            return default(Padding);
        }

        public void AllocateResources()
        {
            // Example: Length 1.0 with step 0.15 gives siteCnt 6 and extra 0.1, the part of Length
            // left after whole steps.
            int siteCnt = (int)(Length / step);
            double extra = Length - step * siteCnt;
            InitMesh(siteCnt, extra);
        }

        public void DeAllocateResources()
        {
            // Only a created buffer is deleted; with 0 the fallback array needs no GL cleanup.
            if(buffer != 0)
                Gl.glDeleteBuffersARB(1, ref buffer);
        }
    }
}
