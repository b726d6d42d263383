/*
 * Defines the contract that every drawable structure part offers the 2D plan and the 3D OpenGL
 * view. An abstract base implements it with do-nothing defaults, so subclasses override only what
 * they draw. The base records a structure code and part number given at construction, and exposes
 * the database module looked up from the application coordinator. DrawCube, with its helpers V and
 * Quad, lets subclasses emit a textured box as six quads with per-face normals and texture tiling
 * scaled to the box's side lengths.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

using TallaRel;
using AisModuleCore;

using AisLog;
using AisDatabaseCore;
using Tao.OpenGl;
using Ais7UI;


namespace Ais7Object3dView
{
    /// <summary>
    /// Object3d View object
    /// </summary>
    public interface Iais7OpenGlObject
    {
        aisBox GetObjectSize(ais7PlaneViewSettings settings);

        void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings);
        void Draw2D(aisVector2D location, ais7PlaneViewSettings settings);

        bool IsVisible();
        string ObjectName();

        Iais7OpenGlObject[] SubObjects(ais7SubObjectType type);

        Padding Margins2D(Graphics gr);

        void AllocateResources();
        void DeAllocateResources();
    }

    /// <summary>
    /// Объект ИССО (часть сооружения) для 3D и 2D вида
    /// </summary>
    public abstract class ais7IssoObject3D : Iais7OpenGlObject
    {
        protected readonly int cIsso;
        protected readonly short n;
        /// <summary>
        /// Looked up from the coordinator on every access rather than stored.
        /// </summary>
        protected IaisDatabase dbClient { get { return aisAppCoordinator.Instance.GetModule<IaisDatabase>(); } }

        /// <param name="cIsso">код сооружения (-1 - не связан с сооружением)</param>
        /// <param name="n">номер части сооружения</param>
        protected ais7IssoObject3D(int cIsso, short n)
        {
            this.cIsso = cIsso;
            this.n = n;
        }

        public abstract string ObjectName();
        /// <summary>
        /// The defaults are an empty box, nothing drawn, always visible, no margins and no
        /// resources to manage.
        /// </summary>
        public virtual aisBox GetObjectSize(ais7PlaneViewSettings settings) { return new aisBox(); }
        public virtual void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings) { }
        public virtual void Draw2D(aisVector2D location, ais7PlaneViewSettings settings) { }
        public virtual bool IsVisible() { return true; }
        /// <summary>
        /// Returns null rather than an empty array, so callers must check for null when a subclass
        /// has no parts.
        /// </summary>
        public virtual Iais7OpenGlObject[] SubObjects(ais7SubObjectType type) { return null; }
        public virtual Padding Margins2D(Graphics gr) { return new Padding(); }
        public virtual void AllocateResources() { }
        public virtual void DeAllocateResources() { }

        /// <summary>
        /// Рисует параллелепипед с углами p1, p2: текстура texSide на боковых гранях, texTop сверху и снизу,
        /// текстура повторяется через единицу длины
        /// </summary>
        protected void DrawCube(aisVector3D p1, aisVector3D p2, int texSide, int texTop)
        {
            double x1 = p1.X, y1 = p1.Y, z1 = p1.Z, x2 = p2.X, y2 = p2.Y, z2 = p2.Z;
            // Side lengths are absolute, so the corners may be given in any order. With p1 (0,0,0)
            // and p2 (2,1,3), the X faces tile 1 by 3 and the Z faces 2 by 1.
            double lx = Math.Abs(x2 - x1), ly = Math.Abs(y2 - y1), lz = Math.Abs(z2 - z1);
            // Each texture is bound outside glBegin/glEnd, since OpenGL does not accept binding
            // between them. The four X and Y faces share texSide, and the two Z faces use texTop.
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, texSide);
            Gl.glBegin(Gl.GL_QUADS);
            Quad(V(x1, y1, z1), V(x1, y2, z1), V(x1, y2, z2), V(x1, y1, z2), ly, lz);
            Quad(V(x2, y1, z1), V(x2, y2, z1), V(x2, y2, z2), V(x2, y1, z2), ly, lz);
            Quad(V(x1, y1, z1), V(x2, y1, z1), V(x2, y1, z2), V(x1, y1, z2), lx, lz);
            Quad(V(x1, y2, z1), V(x2, y2, z1), V(x2, y2, z2), V(x1, y2, z2), lx, lz);
            Gl.glEnd();
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, texTop);
            Gl.glBegin(Gl.GL_QUADS);
            Quad(V(x1, y1, z1), V(x2, y1, z1), V(x2, y2, z1), V(x1, y2, z1), lx, ly);
            Quad(V(x1, y1, z2), V(x2, y1, z2), V(x2, y2, z2), V(x1, y2, z2), lx, ly);
            Gl.glEnd();
        }

        static aisVector3D V(double x, double y, double z) { return new aisVector3D(x, y, z); }

        /// <summary>
        /// Emits one face's normal and four textured vertices, so it must run between
        /// glBegin(GL_QUADS) and glEnd. The normal is (b - a) × (d - a), so its direction follows
        /// the corner order. s and t are the texture coordinates at the far corner, so the texture
        /// repeats once per unit of length.
        /// </summary>
        static void Quad(aisVector3D a, aisVector3D b, aisVector3D c, aisVector3D d, double s, double t)
        {
            var normal = (b - a).crossProduct(d - a).GetNormalized();
            Gl.glNormal3f(normal.Xf, normal.Yf, normal.Zf);
            Gl.glTexCoord2f(0, 0); Gl.glVertex3f(a.Xf, a.Yf, a.Zf);
            Gl.glTexCoord2f((float)s, 0); Gl.glVertex3f(b.Xf, b.Yf, b.Zf);
            Gl.glTexCoord2f((float)s, (float)t); Gl.glVertex3f(c.Xf, c.Yf, c.Zf);
            Gl.glTexCoord2f(0, (float)t); Gl.glVertex3f(d.Xf, d.Yf, d.Zf);
        }
    }

    /// <summary>
    /// Object3D is an alias with the same value as SubObject3D.
    /// </summary>
    public enum ais7SubObjectType { SubObject2D, SubObject3D, Object3D = SubObject3D }
}
