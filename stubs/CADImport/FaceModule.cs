// Stand-in for the CADImport library's viewer base (CADPictureBox) and its scroll event: a double-buffered panel
// that keeps the virtual size and scroll position its owner sets and passes on the panel's own scroll events.
using System.Drawing;
using System.Windows.Forms;

namespace CADImport.FaceModule
{
  public enum ScrollOrientation { HorizontalScroll, VerticalScroll }

  public class ScrollEventArgsExt
  {
    public ScrollEventType Type { get; }
    public int OldValue { get; }
    public int NewValue { get; set; }
    public ScrollOrientation ScrollOrientation { get; }

    public ScrollEventArgsExt(ScrollEventType type, int oldValue, int newValue, ScrollOrientation orientation)
    {
      Type = type; OldValue = oldValue; NewValue = newValue; ScrollOrientation = orientation;
    }
  }

  public delegate void ScrollEventHandlerExt(object sender, ScrollEventArgsExt e);

  public class CADPictureBox : Panel
  {
    public event ScrollEventHandlerExt ScrollEvent;
    public Size VirtualSize { get; private set; }
    public Point Position { get; private set; }

    public CADPictureBox() { DoubleBuffered = true; }

    public void SetVirtualSizeNoInvalidate(Size size) => VirtualSize = size;
    public void SetPositionNoInvalidate(Point position) => Position = position;

    protected override void OnScroll(ScrollEventArgs se)
    {
      base.OnScroll(se);
      ScrollEvent?.Invoke(this, new ScrollEventArgsExt(se.Type, se.OldValue, se.NewValue,
        se.ScrollOrientation == System.Windows.Forms.ScrollOrientation.VerticalScroll ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll));
    }
  }
}
