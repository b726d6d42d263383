// Stand-in for Tao.Platform.Windows.SimpleOpenGlControl: a control that draws with OpenGL; here a GLX context
// (Debian's Mesa libGL.so.1) made on the control's X11 window, on the display connection Mono's WinForms uses.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Tao.Platform.Windows
{
  public class SimpleOpenGlControl : UserControl
  {
    public byte AccumBits { get; set; }
    public byte ColorBits { get; set; } = 32;
    public byte DepthBits { get; set; } = 16;
    public byte StencilBits { get; set; }
    public bool AutoCheckErrors { get; set; }
    public bool AutoFinish { get; set; }
    public bool AutoMakeCurrent { get; set; } = true;
    public bool AutoSwapBuffers { get; set; } = true;

    IntPtr display, context;
    System.Drawing.Size boundSize;

    public SimpleOpenGlControl()
    {
      // WinForms must not paint over what OpenGL draws
      SetStyle(ControlStyles.Opaque | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
    }

    [StructLayout(LayoutKind.Sequential)]
    struct XVisualInfo
    {
      public IntPtr visual, visualid;
      public int screen, depth, c_class;
      public IntPtr red_mask, green_mask, blue_mask;
      public int colormap_size, bits_per_rgb;
    }
    const string X = "libX11.so.6", GL = "libGL.so.1";
    [DllImport(X)] static extern int XDefaultScreen(IntPtr display);
    [DllImport(X)] static extern IntPtr XDefaultVisual(IntPtr display, int screen);
    [DllImport(X)] static extern IntPtr XVisualIDFromVisual(IntPtr visual);
    [DllImport(X)] static extern IntPtr XGetVisualInfo(IntPtr display, int mask, ref XVisualInfo template, out int count);
    [DllImport(X)] static extern int XFree(IntPtr data);
    [DllImport(GL)] static extern IntPtr glXCreateContext(IntPtr display, IntPtr visualInfo, IntPtr shareList, bool direct);
    [DllImport(GL)] static extern bool glXMakeCurrent(IntPtr display, IntPtr drawable, IntPtr context);
    [DllImport(GL)] static extern void glXSwapBuffers(IntPtr display, IntPtr drawable);
    [DllImport(GL)] static extern void glXDestroyContext(IntPtr display, IntPtr context);

    /// <summary>Makes the context on the window's visual (Mono's windows take the screen's default visual)</summary>
    public void InitializeContexts()
    {
      var xplatui = Type.GetType("System.Windows.Forms.XplatUIX11, System.Windows.Forms");
      display = (IntPtr)xplatui.GetField("DisplayHandle", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
      var template = new XVisualInfo { visualid = XVisualIDFromVisual(XDefaultVisual(display, XDefaultScreen(display))) };
      var info = XGetVisualInfo(display, 1 /* VisualIDMask */, ref template, out _);
      context = glXCreateContext(display, info, IntPtr.Zero, true);
      XFree(info);
      if (context == IntPtr.Zero) throw new InvalidOperationException("glXCreateContext failed");
      MakeCurrent();
    }

    public void MakeCurrent()
    {
      if (!glXMakeCurrent(display, Handle, context)) throw new InvalidOperationException("glXMakeCurrent failed");
      // Mesa's software GLX takes the window's new size at a buffer swap
      if (boundSize != Size && !boundSize.IsEmpty) glXSwapBuffers(display, Handle);
      boundSize = Size;
    }

    public void SwapBuffers() => glXSwapBuffers(display, Handle);

    public void DestroyContexts()
    {
      if (context == IntPtr.Zero) return;
      glXMakeCurrent(display, IntPtr.Zero, IntPtr.Zero);
      glXDestroyContext(display, context);
      context = IntPtr.Zero;
    }
  }
}
