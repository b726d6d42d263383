// Stand-in for Tao.FreeGlut: the functions the views call, bound to Debian's freeglut (libglut.so.3.12).
using System.Runtime.InteropServices;

namespace Tao.FreeGlut
{
  public static class Glut
  {
    const string L = "libglut.so.3.12";
    public const int GLUT_RGB = 0, GLUT_DOUBLE = 2, GLUT_DEPTH = 16;
    const int GLUT_INIT_STATE = 0x7C;

    [DllImport(L)] static extern void glutInit(ref int argc, string[] argv);
    [DllImport(L)] static extern int glutGet(int state);
    /// <summary>freeglut ends the process on a second glutInit: a module loaded twice in one process initialises it once</summary>
    public static void glutInit()
    {
      if (glutGet(GLUT_INIT_STATE) != 0) return;
      int argc = 1;
      glutInit(ref argc, new[] { "Ais" });
    }
    [DllImport(L)] public static extern void glutInitDisplayMode(int mode);
    [DllImport(L)] public static extern void glutSolidSphere(double radius, int slices, int stacks);
    [DllImport(L)] public static extern void glutSolidCylinder(double radius, double height, int slices, int stacks);
    [DllImport(L)] public static extern void glutSolidCone(double baseRadius, double height, int slices, int stacks);
  }
}
