// Stand-in for Tao.OpenGl (Gl, Glu): the functions and constants the views call, bound to Debian's Mesa libGL.so.1 and libGLU.so.1.
using System;
using System.Runtime.InteropServices;

namespace Tao.OpenGl
{
  public static class Gl
  {
    const string L = "libGL.so.1";
    public const int GL_LINES = 1, GL_LINE_LOOP = 2, GL_TRIANGLES = 4, GL_QUADS = 7, GL_POLYGON = 9, GL_LINE = 0x1B01, GL_FILL = 0x1B02;
    public const int GL_DEPTH_BUFFER_BIT = 0x100, GL_COLOR_BUFFER_BIT = 0x4000;
    public const int GL_SRC_ALPHA = 0x302, GL_ONE_MINUS_SRC_ALPHA = 0x303, GL_FRONT = 0x404, GL_FRONT_AND_BACK = 0x408;
    public const int GL_LIGHTING = 0xB50, GL_LIGHT_MODEL_AMBIENT = 0xB53, GL_DEPTH_TEST = 0xB71, GL_BLEND = 0xBE2, GL_TEXTURE_2D = 0xDE1;
    public const int GL_AMBIENT = 0x1200, GL_DIFFUSE = 0x1201, GL_SPECULAR = 0x1202, GL_UNSIGNED_BYTE = 0x1401, GL_FLOAT = 0x1406;
    public const int GL_MODELVIEW = 0x1700, GL_PROJECTION = 0x1701, GL_LINEAR = 0x2601, GL_REPEAT = 0x2901;
    public const int GL_TEXTURE_MAG_FILTER = 0x2800, GL_TEXTURE_MIN_FILTER = 0x2801, GL_TEXTURE_WRAP_S = 0x2802, GL_TEXTURE_WRAP_T = 0x2803;
    public const int GL_LIGHT0 = 0x4000, GL_VERTEX_ARRAY = 0x8074, GL_NORMAL_ARRAY = 0x8075, GL_BGR_EXT = 0x80E0;
    public const int GL_ARRAY_BUFFER_ARB = 0x8892, GL_STATIC_DRAW_ARB = 0x88E4;

    [DllImport(L)] public static extern void glBegin(int mode);
    [DllImport(L)] public static extern void glEnd();
    [DllImport(L)] public static extern void glEnable(int cap);
    [DllImport(L)] public static extern void glDisable(int cap);
    [DllImport(L)] public static extern void glEnableClientState(int array);
    [DllImport(L)] public static extern void glDisableClientState(int array);
    [DllImport(L)] public static extern void glClear(int mask);
    [DllImport(L)] public static extern void glClearColor(float r, float g, float b, float a);
    [DllImport(L)] public static extern void glViewport(int x, int y, int width, int height);
    [DllImport(L)] public static extern void glBlendFunc(int sfactor, int dfactor);
    [DllImport(L)] public static extern void glLineWidth(float width);
    [DllImport(L)] public static extern void glMatrixMode(int mode);
    [DllImport(L)] public static extern void glLoadIdentity();
    [DllImport(L)] public static extern void glLoadMatrixf(float[] m);
    [DllImport(L)] public static extern void glPushMatrix();
    [DllImport(L)] public static extern void glPopMatrix();
    [DllImport(L)] public static extern void glTranslated(double x, double y, double z);
    [DllImport(L)] public static extern void glRotated(double angle, double x, double y, double z);
    [DllImport(L)] public static extern void glColor3ub(byte r, byte g, byte b);
    [DllImport(L)] public static extern void glColor4f(float r, float g, float b, float a);
    [DllImport(L)] public static extern void glColor4d(double r, double g, double b, double a);
    [DllImport(L)] public static extern void glNormal3f(float x, float y, float z);
    [DllImport(L)] public static extern void glTexCoord2f(float s, float t);
    [DllImport(L)] public static extern void glTexCoord2d(double s, double t);
    [DllImport(L)] public static extern void glPolygonMode(int face, int mode);
    [DllImport(L)] public static extern void glVertex3f(float x, float y, float z);
    [DllImport(L)] public static extern void glVertex3d(double x, double y, double z);
    [DllImport(L)] public static extern void glLightModelfv(int pname, float[] param);
    [DllImport(L)] public static extern void glMaterialfv(int face, int pname, float[] param);
    [DllImport(L)] public static extern void glGenTextures(int n, out int textures);
    [DllImport(L)] public static extern void glBindTexture(int target, int texture);
    [DllImport(L)] public static extern void glTexParameteri(int target, int pname, int param);
    [DllImport(L)] public static extern void glVertexPointer(int size, int type, int stride, IntPtr pointer);
    [DllImport(L)] public static extern void glDrawArrays(int mode, int first, int count);
    [DllImport(L)] public static extern void glGenBuffersARB(int n, out int buffers);
    [DllImport(L)] public static extern void glBindBufferARB(int target, int buffer);
    [DllImport(L)] public static extern void glBufferDataARB(int target, IntPtr size, float[] data, int usage);
    [DllImport(L)] public static extern void glDeleteBuffersARB(int n, ref int buffers);
  }

  public static class Glu
  {
    const string L = "libGLU.so.1";
    [DllImport(L)] public static extern void gluLookAt(double eyeX, double eyeY, double eyeZ, double centerX, double centerY, double centerZ, double upX, double upY, double upZ);
    [DllImport(L)] public static extern int gluBuild2DMipmaps(int target, int internalFormat, int width, int height, int format, int type, IntPtr data);
  }
}
