// Stand-in for Tao.DevIl (the DevIL image library, not on this machine): nothing in the program loads images through it, so ilInit has nothing to set up.
namespace Tao.DevIl
{
  public static class Il
  {
    public static void ilInit() { }
  }
}
