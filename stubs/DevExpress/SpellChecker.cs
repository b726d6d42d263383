// Stand-in for DevExpress XtraSpellChecker: the checker walks the words of a control's text, asks the ignore list
// (GetIgnoreListCore) about each and offers the suggestions (GetSuggestions) for the others in a small dialog.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Menu;
using DevExpress.XtraSpellChecker.Native;
using DevExpress.XtraSpellChecker.Strategies;

namespace DevExpress.XtraSpellChecker
{
  public interface ISpellChecker { void Check(Control editControl); }

  public interface IIgnoreList
  {
    void Add(string word);
    bool Contains(string word);
  }

  public class IgnoreList : IIgnoreList
  {
    readonly HashSet<string> words = new HashSet<string>();
    public void Add(string word) { words.Add(word); }
    public bool Contains(string word) => words.Contains(word);
  }

  public class SuggestionBase
  {
    public SuggestionBase(string suggestion, int distance) { Suggestion = suggestion; Distance = distance; }
    public string Suggestion { get; }
    public int Distance { get; }
  }

  public class SuggestionCollection : Collection<SuggestionBase> { }

  public class SpellCheckErrorBase
  {
    public SpellCheckErrorBase(string wrongWord) { WrongWord = wrongWord; }
    public string WrongWord { get; }
  }

  public class BeforeCheckWordEventArgs : CancelEventArgs
  {
    public BeforeCheckWordEventArgs(string word) { Word = word; }
    public string Word { get; }
  }

  public enum SpellCheckMode { OnDemand, AsYouType }

  public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
  public class PopupMenuShowingEventArgs : EventArgs
  {
    public PopupMenuShowingEventArgs(DXPopupMenu menu) { Menu = menu; }
    public DXPopupMenu Menu { get; }
  }


  public class FormShowingEventArgs : EventArgs { public bool Handled { get; set; } }
  public delegate void FormShowingEventHandler(object sender, FormShowingEventArgs e);
  public class SpellingFormShowingEventArgs : FormShowingEventArgs
  {
    public SpellingFormShowingEventArgs(string word) { Word = word; }
    public string Word { get; }
  }
  public delegate void SpellingFormShowingEventHandler(object sender, SpellingFormShowingEventArgs e);
  public class FinishCheckingMainPartEventArgs : EventArgs { public bool NeedCheckRemainingPart { get; set; } = true; }
  public delegate void FinishCheckingMainPartEventHandler(object sender, FinishCheckingMainPartEventArgs e);

  public class CheckAsYouTypeOptions { }
  public class OptionsSpelling { }

  public class SpellChecker : Component, ISpellChecker
  {
    IIgnoreList ignoreList;

    public virtual UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    public SpellCheckMode SpellCheckMode { get; set; }
    public virtual OptionsSpelling OptionsSpelling { get; } = new OptionsSpelling();
    public CheckAsYouTypeOptions CheckAsYouTypeOptions { get; } = new CheckAsYouTypeOptions();
    public Control CheckedControl { get; protected set; }
    public Control EditControl { get; set; }
    public Control ParentContainer { get; set; }

    protected virtual bool IsCheckAsYouTypeAndDialogMode => false;
    protected virtual bool IsCheckAsYouTypeMode => false;
    protected virtual CheckAsYouTypeManager Manager => null;
    protected virtual SpellCheckerMenuManager MenuManager => null;
    protected virtual ContainerSearchStrategyBase ParentStrategy { get; set; }
    protected virtual int SuggestionCount => 5;

    public event PopupMenuShowingEventHandler PopupMenuShowing;
    /// <summary>Whether the control's context menu offers the check (the menu is the control's own here).</summary>
    public void SetShowSpellCheckMenu(Control control, bool value) { }
    /// <summary>Raised before the dialog for a wrong word; a handler that sets Handled skips the dialog.</summary>
    public event SpellingFormShowingEventHandler SpellingFormShowing;
    /// <summary>Raised before the "check complete" message; there is no such message here.</summary>
    public event FormShowingEventHandler CheckCompleteFormShowing;
    public event FinishCheckingMainPartEventHandler FinishCheckingMainPart;
    protected virtual void RaisePopupMenuShowing(PopupMenuShowingEventArgs e) => PopupMenuShowing?.Invoke(this, e);

    protected virtual IIgnoreList CreateDefaultIgnoreList() => new IgnoreList();
    protected virtual IIgnoreList CreateIgnoreList() => CreateDefaultIgnoreList();
    protected virtual IIgnoreList GetIgnoreListCore() => ignoreList ?? (ignoreList = CreateIgnoreList());
    protected virtual IIgnoreList GetIgnoreListCore(object control) => GetIgnoreListCore();
    public virtual SuggestionCollection GetSuggestions(string word) => new SuggestionCollection();
    protected virtual void OnBeforeCheckWord(BeforeCheckWordEventArgs e) { }
    protected virtual void DoBeforeCheck() { }

    bool IsWrong(string word)
    {
      var e = new BeforeCheckWordEventArgs(word);
      OnBeforeCheckWord(e);
      return !e.Cancel && !GetIgnoreListCore(CheckedControl).Contains(word);
    }

    /// <summary>The misspelt word at a point of the checked text box, or null.</summary>
    public virtual SpellCheckErrorBase CalcError(Point p)
    {
      if (!(CheckedControl is TextBoxBase box)) return null;
      int at = box.GetCharIndexFromPosition(p);
      var word = Regex.Matches(box.Text, @"\p{L}+").Cast<Match>().FirstOrDefault(m => m.Index <= at && at < m.Index + m.Length);
      return word != null && IsWrong(word.Value) ? new SpellCheckErrorBase(word.Value) : null;
    }

    /// <summary>Checks each word of the control's text; a wrong word may be replaced by a suggestion, skipped or end the check.</summary>
    public virtual void Check(Control editControl)
    {
      CheckedControl = editControl;
      if (editControl == null) return;
      DoBeforeCheck();
      var wrong = Regex.Matches(editControl.Text, @"\p{L}+").Cast<Match>().Select(m => m.Value).Distinct().Where(IsWrong).ToList();
      foreach (var word in wrong)
      {
        var showing = new SpellingFormShowingEventArgs(word);
        SpellingFormShowing?.Invoke(this, showing);
        if (showing.Handled) continue;
        var list = new ListBox { Dock = DockStyle.Fill };
        list.Items.AddRange(GetSuggestions(word).Select(s => (object)s.Suggestion).ToArray());
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
        buttons.Controls.Add(new Button { Text = "Отмена", DialogResult = DialogResult.Cancel });
        buttons.Controls.Add(new Button { Text = "Пропустить", DialogResult = DialogResult.Ignore });
        buttons.Controls.Add(new Button { Text = "Заменить", DialogResult = DialogResult.OK });
        using (var dialog = new Form { Text = "Орфография: " + word, Size = new Size(320, 240), StartPosition = FormStartPosition.CenterParent })
        {
          dialog.Controls.Add(list);
          dialog.Controls.Add(buttons);
          dialog.Controls.Add(new Label { Text = "Нет в словаре: " + word, Dock = DockStyle.Top });
          var answer = dialog.ShowDialog(editControl.FindForm());
          if (answer == DialogResult.Cancel) break;
          if (answer == DialogResult.OK && list.SelectedItem != null)
            editControl.Text = Regex.Replace(editControl.Text, @"(?<!\p{L})" + Regex.Escape(word) + @"(?!\p{L})", list.SelectedItem.ToString());
        }
      }
    }
  }
}

namespace DevExpress.XtraSpellChecker.Native
{
  public class CheckAsYouTypeManager { }
  public class SpellCheckerMenuManager { }
  public class WeakKeyDictionary<TKey, TValue> where TKey : class { }
}

namespace DevExpress.XtraSpellChecker.Strategies
{
  public class ContainerSearchStrategyBase { }
}

namespace DevExpress.XtraSpellChecker.Forms
{
  public class SpellingFormsManager
  {
    public SpellingFormsManager(SpellChecker spellChecker) { SpellChecker = spellChecker; }
    public SpellChecker SpellChecker { get; }
  }
}
