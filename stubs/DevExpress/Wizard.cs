// Stand-in for DevExpress XtraWizard: a panel that shows one page at a time with Back/Next/Finish/Cancel buttons
// below; pages whose Visible is false are skipped; Finish and Cancel close the form that holds the wizard.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraWizard
{
  public enum WizardStyle { Wizard97, WizardAero }
  public enum Direction { Forward, Backward }

  public class BaseWizardPage : Panel
  {
    bool allowNext = true, allowBack = true, allowCancel = true, visible = true;
    internal WizardControl Owner;
    public bool AllowNext { get => allowNext; set { allowNext = value; Owner?.UpdateButtons(); } }
    public bool AllowBack { get => allowBack; set { allowBack = value; Owner?.UpdateButtons(); } }
    public bool AllowCancel { get => allowCancel; set { allowCancel = value; Owner?.UpdateButtons(); } }
    /// <summary>
    /// Страница в порядке мастера (скрытая пропускается); показывает ее сам мастер
    /// </summary>
    public new bool Visible { get => visible; set => visible = value; }
    public string DescriptionText { get; set; }
  }

  public class WizardPage : BaseWizardPage { }
  public class WelcomeWizardPage : BaseWizardPage { }
  public class CompletionWizardPage : BaseWizardPage { }

  public class WizardPageCollection : Collection<BaseWizardPage>
  {
    readonly WizardControl owner;
    internal WizardPageCollection(WizardControl owner) { this.owner = owner; }
    public void AddRange(BaseWizardPage[] pages) { foreach (var p in pages) Add(p); }
    protected override void InsertItem(int index, BaseWizardPage item)
    {
      base.InsertItem(index, item);
      item.Owner = owner;
      owner.ShowPage(owner.SelectedPage ?? item);
    }
  }

  public delegate void WizardPageChangedEventHandler(object sender, WizardPageChangedEventArgs e);
  public class WizardPageChangedEventArgs : EventArgs
  {
    public WizardPageChangedEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction) { PrevPage = prevPage; Page = page; Direction = direction; }
    public BaseWizardPage PrevPage { get; }
    public BaseWizardPage Page { get; }
    public Direction Direction { get; }
  }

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
    readonly Button button;
    internal WizardButton(Button button) { this.button = button; }
    public bool Visible { get => button.Visible; set => button.Visible = value; }
    public string Text { get => button.Text; set => button.Text = value; }
  }

  public delegate void WizardCustomizeCommandButtonsEventHandler(object sender, CustomizeCommandButtonsEventArgs e);
  public class CustomizeCommandButtonsEventArgs : EventArgs
  {
    internal CustomizeCommandButtonsEventArgs(BaseWizardPage page, Button finish, Button cancel) { Page = page; FinishButton = new WizardButton(finish); CancelButton = new WizardButton(cancel); }
    public BaseWizardPage Page { get; }
    /// <summary>On the last page the Next button is the Finish button</summary>
    public WizardButton FinishButton { get; }
    public WizardButton CancelButton { get; }
  }

  public delegate void WizardCommandButtonClickEventHandler(object sender, WizardCommandButtonClickEventArgs e);
  public class WizardCommandButtonClickEventArgs : EventArgs
  {
    public WizardCommandButtonClickEventArgs(BaseWizardPage page) { Page = page; }
    public BaseWizardPage Page { get; }
    public bool Handled { get; set; }
  }

  public class WizardControl : Control, ISupportInitialize
  {
    readonly Panel pageArea = new Panel { Dock = DockStyle.Fill };
    readonly Button back = new Button { Text = "< Назад", Dock = DockStyle.Right };
    readonly Button next = new Button { Text = "Далее >", Dock = DockStyle.Right };
    readonly Button cancel = new Button { Text = "Отмена", Dock = DockStyle.Right };
    string finishText = "Готово";
    bool useCancelButton = true;

    public WizardControl()
    {
      Pages = new WizardPageCollection(this);
      var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
      buttons.Controls.AddRange(new Control[] { back, next, cancel });
      base.Controls.Add(pageArea);
      base.Controls.Add(buttons);
      back.Click += (s, e) => Move(-1);
      next.Click += (s, e) => { if (IsLast) Finish(); else OnNext(); };
      cancel.Click += (s, e) => Close(CancelClick);
    }

    public WizardPageCollection Pages { get; }
    public BaseWizardPage SelectedPage { get; private set; }
    public string FinishText { get => finishText; set { finishText = value; UpdateButtons(); } }
    public bool UseCancelButton { get => useCancelButton; set { useCancelButton = value; UpdateButtons(); } }
    public WizardStyle WizardStyle { get; set; }
    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

    public event WizardPageChangedEventHandler SelectedPageChanged;
    public event WizardPageChangingEventHandler SelectedPageChanging;
    public event WizardCustomizeCommandButtonsEventHandler CustomizeCommandButtons;
    public event WizardCommandButtonClickEventHandler NextClick;
    public event WizardCommandButtonClickEventHandler PrevClick;
    public event CancelEventHandler FinishClick;
    public event CancelEventHandler CancelClick;

    /// <summary>
    /// Страницы, добавленные дизайнером в Controls, живут в области страниц
    /// </summary>
    public new ControlCollection Controls => pageArea.Controls;

    bool IsLast => Step(SelectedPage, 1) == null;

    BaseWizardPage Step(BaseWizardPage from, int dir)
    {
      for (int i = Pages.IndexOf(from) + dir; i >= 0 && i < Pages.Count; i += dir)
        if (Pages[i].Visible) return Pages[i];
      return null;
    }

    void OnNext()
    {
      var e = new WizardCommandButtonClickEventArgs(SelectedPage);
      NextClick?.Invoke(this, e);
      if (!e.Handled) Move(1);
    }

    void Move(int dir)
    {
      if (dir < 0)
      {
        var e = new WizardCommandButtonClickEventArgs(SelectedPage);
        PrevClick?.Invoke(this, e);
        if (e.Handled) return;
      }
      var page = Step(SelectedPage, dir);
      if (page == null) return;
      var changing = new WizardPageChangingEventArgs(SelectedPage, page, dir > 0 ? Direction.Forward : Direction.Backward);
      SelectedPageChanging?.Invoke(this, changing);
      if (changing.Cancel) return;
      page = changing.Page;
      var prev = SelectedPage;
      ShowPage(page);
      SelectedPageChanged?.Invoke(this, new WizardPageChangedEventArgs(prev, page, dir > 0 ? Direction.Forward : Direction.Backward));
    }

    void Finish() => Close(FinishClick);

    void Close(CancelEventHandler handler)
    {
      var e = new CancelEventArgs();
      handler?.Invoke(this, e);
      if (!e.Cancel) FindForm()?.Close();
    }

    /// <summary>
    /// Переход на следующую страницу, как по кнопке "Далее" без события NextClick
    /// </summary>
    public void SetNextPage() => Move(1);
    public void SetPreviousPage() => Move(-1);

    internal void ShowPage(BaseWizardPage page)
    {
      SelectedPage = page;
      foreach (Control c in pageArea.Controls)
        ((Control)c).Visible = c == page;
      if (!pageArea.Controls.Contains(page)) pageArea.Controls.Add(page);
      page.Dock = DockStyle.Fill;
      UpdateButtons();
    }

    internal void UpdateButtons()
    {
      if (SelectedPage == null) return;
      back.Enabled = SelectedPage.AllowBack && Step(SelectedPage, -1) != null;
      next.Enabled = SelectedPage.AllowNext;
      next.Text = IsLast ? finishText : "Далее >";
      cancel.Visible = useCancelButton;
      cancel.Enabled = SelectedPage.AllowCancel;
      next.Visible = true;
      cancel.Text = "Отмена";
      CustomizeCommandButtons?.Invoke(this, new CustomizeCommandButtonsEventArgs(SelectedPage, next, cancel));
    }

    public void BeginInit() { }
    public void EndInit() { }
  }
}
