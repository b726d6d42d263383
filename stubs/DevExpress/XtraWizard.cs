// Stand-in for DevExpress XtraWizard: a wizard is a panel showing one page at a time with Back / Next / Finish / Cancel
// buttons; SelectedPageChanging runs before a page is left and may cancel it.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
  public enum WizardStyle { Wizard97, WizardAero }
  public enum Direction { Forward, Backward }

  public class BaseWizardPage : Panel
  {
    public BaseWizardPage() { Dock = DockStyle.Fill; }
  }
  public class WizardPage : BaseWizardPage { }
  public class WelcomeWizardPage : BaseWizardPage { }
  public class CompletionWizardPage : BaseWizardPage { }

  public delegate void WizardPageChangingEventHandler(object sender, WizardPageChangingEventArgs e);
  public class WizardPageChangingEventArgs : CancelEventArgs
  {
    public WizardPageChangingEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction) { PrevPage = prevPage; Page = page; Direction = direction; }
    public BaseWizardPage PrevPage { get; }
    public BaseWizardPage Page { get; set; }
    public Direction Direction { get; }
  }

  public class WizardButton
  {
    internal readonly Button button;
    internal WizardButton(Button button) { this.button = button; }
    public bool Visible { get => button.Visible; set => button.Visible = value; }
    public string Text { get => button.Text; set => button.Text = value; }
  }

  public delegate void WizardCustomizeCommandButtonsEventHandler(object sender, CustomizeCommandButtonsEventArgs e);
  public class CustomizeCommandButtonsEventArgs : EventArgs
  {
    internal CustomizeCommandButtonsEventArgs(WizardControl w) { Page = w.SelectedPage; FinishButton = new WizardButton(w.finish); CancelButton = new WizardButton(w.cancel); }
    public BaseWizardPage Page { get; }
    public WizardButton FinishButton { get; }
    public WizardButton CancelButton { get; }
  }

  public class WizardPageCollection : Collection<BaseWizardPage>
  {
    public void AddRange(BaseWizardPage[] pages) { foreach (var p in pages) Add(p); }
  }

  public class WizardControl : Panel, ISupportInitialize
  {
    public void BeginInit() { }
    public void EndInit() { }
    readonly Panel host = new Panel { Dock = DockStyle.Fill };
    readonly FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
    internal readonly Button back = new Button { Text = "< Назад" }, next = new Button { Text = "Далее >" }, finish = new Button { Text = "Готово" }, cancel = new Button { Text = "Отмена" };
    BaseWizardPage selected;

    public WizardControl()
    {
      bar.Controls.AddRange(new Control[] { cancel, finish, next, back });
      Controls.Add(host);
      Controls.Add(bar);
      back.Click += (s, e) => Go(-1);
      next.Click += (s, e) => Go(1);
      finish.Click += (s, e) => FindForm()?.Close();
      cancel.Click += (s, e) => FindForm()?.Close();
    }

    public WizardPageCollection Pages { get; } = new WizardPageCollection();
    public WizardStyle WizardStyle { get; set; }
    public event WizardPageChangingEventHandler SelectedPageChanging;
    public event WizardCustomizeCommandButtonsEventHandler CustomizeCommandButtons;

    public BaseWizardPage SelectedPage
    {
      get => selected ?? Pages.FirstOrDefault();
      set => show(value);
    }

    /// <summary>Pages are added to Controls by the designer: the wizard hosts them and shows the first.</summary>
    protected override void OnControlAdded(ControlEventArgs e)
    {
      base.OnControlAdded(e);
      if (e.Control is BaseWizardPage p) { Controls.Remove(p); host.Controls.Add(p); p.Visible = p == SelectedPage; }
    }

    protected override void OnCreateControl() { base.OnCreateControl(); show(SelectedPage); }

    /// <summary>Next (+1) or Back (-1): the handler of SelectedPageChanging may cancel or redirect.</summary>
    public void Go(int step)
    {
      int i = Pages.IndexOf(SelectedPage) + step;
      if (i < 0 || i >= Pages.Count) return;
      var args = new WizardPageChangingEventArgs(SelectedPage, Pages[i], step > 0 ? Direction.Forward : Direction.Backward);
      SelectedPageChanging?.Invoke(this, args);
      if (!args.Cancel) show(args.Page);
    }

    void show(BaseWizardPage page)
    {
      selected = page;
      foreach (var p in Pages) { if (p.Parent != host) host.Controls.Add(p); p.Visible = p == page; }
      int i = Pages.IndexOf(page);
      back.Enabled = i > 0;
      next.Enabled = i < Pages.Count - 1;
      finish.Visible = true;
      cancel.Text = "Отмена";
      CustomizeCommandButtons?.Invoke(this, new CustomizeCommandButtonsEventArgs(this));
    }
  }
}
