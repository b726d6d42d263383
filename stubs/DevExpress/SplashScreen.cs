// Stand-in for DevExpress XtraSplashScreen and XtraWaitForm: the manager shows the wait form as a small
// borderless window over its parent form (on the UI thread) and passes captions and commands to it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraWaitForm;

namespace DevExpress.XtraSplashScreen
{
  public enum SplashFormStartPosition { Default, Manual }

  public class SplashScreenManager : Component
  {
    readonly Form parentForm;
    readonly Type waitFormType;
    WaitForm form;

    public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut)
    {
      this.parentForm = parentForm;
      waitFormType = splashFormType;
    }

    public SplashFormStartPosition SplashFormStartPosition { get; set; }
    public Point SplashFormLocation { get; set; }
    public bool IsSplashFormVisible => form != null && !form.IsDisposed && form.Visible;

    public void ShowWaitForm()
    {
      if (IsSplashFormVisible) return;
      form = (WaitForm)Activator.CreateInstance(waitFormType ?? typeof(WaitForm));
      form.StartPosition = FormStartPosition.Manual;
      var owner = parentForm != null ? parentForm.Bounds : Screen.PrimaryScreen.WorkingArea;
      form.Location = SplashFormStartPosition == SplashFormStartPosition.Manual ? SplashFormLocation
        : new Point(owner.X + (owner.Width - form.Width) / 2, owner.Y + (owner.Height - form.Height) / 2);
      if (parentForm != null) form.Show(parentForm); else form.Show();
      form.Refresh();
    }

    public void CloseWaitForm()
    {
      var f = form;
      form = null;
      if (f != null) OnForm(f, w => { w.Close(); w.Dispose(); });
    }

    public void SetWaitFormCaption(string caption) => OnForm(form, w => w.SetCaption(caption));
    public void SetWaitFormDescription(string description) => OnForm(form, w => w.SetDescription(description));
    public void SendCommand(Enum cmd, object arg) => OnForm(form, w => w.ProcessCommand(cmd, arg));

    /// <summary>Runs the action on the wait form's thread and repaints it.</summary>
    static void OnForm(WaitForm f, Action<WaitForm> action)
    {
      if (f == null || f.IsDisposed) return;
      Action run = () => { action(f); if (!f.IsDisposed) f.Refresh(); };
      if (f.InvokeRequired) f.BeginInvoke(run); else run();
    }
  }
}

namespace DevExpress.XtraWaitForm
{
  /// <summary>Base of wait forms: a borderless window; subclasses show the caption, description and commands.</summary>
  public class WaitForm : XtraForm
  {
    public WaitForm()
    {
      FormBorderStyle = FormBorderStyle.None;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.Manual;
      Size = new Size(246, 73);
    }

    public virtual void SetCaption(string caption) { }
    public virtual void SetDescription(string description) { }
    public virtual void ProcessCommand(Enum cmd, object arg) { }
  }

  /// <summary>Shows a caption and, below it, a description.</summary>
  public class ProgressPanel : Control
  {
    string caption = "", description = "";

    public ProgressPanel() { SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true); }

    public string Caption { get => caption; set { caption = value; Invalidate(); } }
    public string Description { get => description; set { description = value; Invalidate(); } }
    public AppearanceObject Appearance { get; } = new AppearanceObject();
    public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
    public AppearanceObject AppearanceDescription { get; } = new AppearanceObject();
    public int CaptionToDescriptionDistance { get; set; }
    public int ImageHorzOffset { get; set; }
    public bool AutoHeight { get; set; }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      var captionFont = AppearanceCaption.Options.UseFont ? AppearanceCaption.Font : Font;
      var descriptionFont = AppearanceDescription.Options.UseFont ? AppearanceDescription.Font : Font;
      int x = Padding.Left + ImageHorzOffset, y = Padding.Top;
      TextRenderer.DrawText(e.Graphics, caption, captionFont, new Point(x, y), ForeColor);
      y += TextRenderer.MeasureText(caption, captionFont).Height + CaptionToDescriptionDistance;
      TextRenderer.DrawText(e.Graphics, description, descriptionFont, new Point(x, y), ForeColor);
    }
  }
}
