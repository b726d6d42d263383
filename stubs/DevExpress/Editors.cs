// Stand-in for DevExpress XtraEditors: each editor hosts the WinForms control that does its job
// (TextBox, ComboBox, CheckBox, DateTimePicker, LinkLabel, ProgressBar) and keeps EditValue/Properties like the original.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
  public class XtraForm : Form
  {
    protected virtual bool SupportAdvancedTitlePainting => true;
  }

  public enum ImageLocation { Default, MiddleCenter, MiddleLeft, MiddleRight, TopCenter, TopLeft, TopRight, BottomCenter, BottomLeft, BottomRight }

  /// <summary>The picture of a button and where it stands.</summary>
  public class SimpleButtonImageOptions
  {
    readonly Button owner;
    internal SimpleButtonImageOptions(Button owner) { this.owner = owner; }
    public Image Image { get => owner.Image; set => owner.Image = value; }
    public ImageLocation Location { get; set; }
  }

  public class SimpleButton : Button
  {
    public SimpleButton() { ImageOptions = new SimpleButtonImageOptions(this); }
    public SimpleButtonImageOptions ImageOptions { get; }
  }

  public class BaseControl : Control
  {
    protected virtual BaseControlPainter Painter => null;
  }

  /// <summary>
  /// An editor: the inner WinForms control shows the value; EditValue holds it; Properties (a repository item,
  /// shared with in-place editors) carries the settings and events, raised with the editor as sender.
  /// </summary>
  public class BaseEdit : BaseControl
  {
    RepositoryItem properties;
    object editValue;
    internal readonly Control inner;
    internal bool updating;
    bool parsing, textModified, loading;

    public BaseEdit()
    {
      inner = CreateInnerControl();
      inner.Dock = DockStyle.Fill;
      Controls.Add(inner);
      Size = new Size(100, 20);
      inner.TextChanged += (s, e) => { if (updating) return; textModified = true; TryParse(); };
      inner.KeyDown += (s, e) => { OnKeyDown(e); if (e.KeyCode == Keys.Enter && Properties.ValidateOnEnterKey) DoValidate(); };
      inner.KeyUp += (s, e) => OnKeyUp(e);
      inner.KeyPress += (s, e) =>
      {
        OnKeyPress(e);
        Properties.RaiseKeyPress(this, e);
        if (e.KeyChar == '\0') e.Handled = true;
      };
      inner.Leave += (s, e) => DoValidate();
      inner.DoubleClick += (s, e) => Properties.RaiseDoubleClick(this);
    }

    internal virtual Control CreateInnerControl() => new Control();

    public virtual string EditorTypeName => "BaseEdit";

    public RepositoryItem Properties
    {
      get
      {
        if (properties == null) Bind(EditorRegistrationInfo.Default.CreateRepositoryItem(EditorTypeName));
        return properties;
      }
    }

    internal void Bind(RepositoryItem item)
    {
      if (properties == item) return;
      if (properties != null) properties.PropertiesChanged -= OnPropertiesChanged;
      properties = item;
      item.PropertiesChanged += OnPropertiesChanged;
      OnPropertiesChanged(item, EventArgs.Empty);
    }

    void OnPropertiesChanged(object sender, EventArgs e)
    {
      updating = true;
      try { ApplyProperties(); } finally { updating = false; }
      UpdateDisplay();
    }

    internal virtual void ApplyProperties()
    {
      if (inner is TextBoxBase box) box.ReadOnly = properties.ReadOnly;
      else inner.Enabled = !properties.ReadOnly;
    }

    public event EventHandler EditValueChanged;
    /// <summary>The value was changed since it was loaded</summary>
    public bool IsModified { get; set; }
    public BorderStyles BorderStyle { get; set; }

    public virtual object EditValue
    {
      get => editValue;
      set
      {
        if (loading) { editValue = value; UpdateDisplay(); return; }
        if (Equals(editValue, value)) return;
        var e = new ChangingEventArgs(editValue, value);
        OnEditValueChanging(e);
        if (e.Cancel) { UpdateDisplay(); return; }
        editValue = e.NewValue;
        IsModified = true;
        if (!parsing) UpdateDisplay();
        EditValueChanged?.Invoke(this, EventArgs.Empty);
        properties?.RaiseEditValueChanged(this, EventArgs.Empty);
      }
    }

    protected virtual void OnEditValueChanging(ChangingEventArgs e) { EditValueChanging?.Invoke(this, e); properties?.RaiseEditValueChanging(this, e); }

    /// <summary>Loads a value into an in-place editor: shown, no change events.</summary>
    internal void LoadValue(object value)
    {
      loading = true;
      try { EditValue = value; } finally { loading = false; }
    }

    /// <summary>Sets EditValue from the inner control without rewriting what it shows.</summary>
    internal void SetFromInner(object value)
    {
      parsing = true;
      try { EditValue = value; } finally { parsing = false; }
    }

    /// <summary>Turns the typed text into EditValue (the text itself for a text editor).</summary>
    protected virtual void ParseEditorValue() { }

    void TryParse()
    {
      parsing = true;
      try { ParseEditorValue(); } catch (Exception) { /* text not (yet) a valid value: EditValue stays */ }
      finally { parsing = false; }
    }

    public virtual bool DoValidate()
    {
      var validating = new CancelEventArgs();
      Properties.RaiseValidating(this, validating);
      if (validating.Cancel) return false;
      if (textModified) { textModified = false; TryParse(); }
      UpdateDisplay();
      return true;
    }

    internal void UpdateDisplay()
    {
      updating = true;
      try { ShowValue(); } finally { updating = false; }
    }

    internal virtual void ShowValue() { inner.Text = Properties.GetDisplayText(null, EditValue); }

    public override string Text
    {
      get => inner != null ? inner.Text : base.Text;
      set { if (inner != null) inner.Text = value; else base.Text = value; }
    }

    public override bool Focused => base.Focused || (inner != null && inner.Focused);

    protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); inner.Focus(); }

    protected override void Dispose(bool disposing)
    {
      if (disposing && properties != null) properties.PropertiesChanged -= OnPropertiesChanged;
      base.Dispose(disposing);
    }

    public event ChangingEventHandler EditValueChanging;
  }

  /// <summary>The text box inside a text editor (Controls[0]); the wheel spins a SpinEdit unless a handler marks it handled.</summary>
  public class TextBoxMaskBox : TextBox
  {
    readonly BaseEdit owner;
    internal TextBoxMaskBox(BaseEdit owner) { this.owner = owner; }
    public TextEdit OwnerEdit => owner as TextEdit;

    protected override void OnMouseWheel(MouseEventArgs e)
    {
      var args = DXMouseEventArgs.GetMouseArgs(e);
      base.OnMouseWheel(args);
      if (!args.Handled && owner is SpinEdit spin && !ReadOnly) spin.Spin(e.Delta > 0);
    }
  }

  public class TextEdit : BaseEdit
  {
    internal override Control CreateInnerControl() => new TextBoxMaskBox(this);
    public override string EditorTypeName => "TextEdit";
    public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;
    public int SelectionStart { get => ((TextBox)inner).SelectionStart; set => ((TextBox)inner).SelectionStart = value; }
    public int SelectionLength { get => ((TextBox)inner).SelectionLength; set => ((TextBox)inner).SelectionLength = value; }

    protected override void ParseEditorValue() { EditValue = inner.Text; }

    /// <summary>A password box masks the plain value itself.</summary>
    internal override void ShowValue()
    {
      if (inner is TextBox box && box.PasswordChar != '\0') box.Text = Convert.ToString(EditValue);
      else base.ShowValue();
    }

    internal override void ApplyProperties()
    {
      base.ApplyProperties();
      if (inner is TextBox box && Properties is RepositoryItemTextEdit p) box.PasswordChar = p.PasswordChar;
    }
  }

  /// <summary>A multi-line text editor.</summary>
  public class MemoEdit : TextEdit
  {
    public MemoEdit() { var box = (TextBox)inner; box.Multiline = true; box.ScrollBars = ScrollBars.Both; }
  }

  /// <summary>A text editor with buttons (Properties.Buttons) at its right; a click raises ButtonPressed and ButtonClick.</summary>
  public class ButtonEdit : TextEdit
  {
    readonly List<Button> buttons = new List<Button>();
    public override string EditorTypeName => "ButtonEdit";
    public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;
    public event ButtonPressedEventHandler ButtonClick { add => Properties.ButtonClick += value; remove => Properties.ButtonClick -= value; }

    internal override void ApplyProperties()
    {
      base.ApplyProperties();
      foreach (var b in buttons) { Controls.Remove(b); b.Dispose(); }
      buttons.Clear();
      if (!(Properties is RepositoryItemButtonEdit p)) return;
      foreach (var eb in p.Buttons.Where(b => b.Visible && b.Kind != ButtonPredefines.Combo && b.Kind != ButtonPredefines.SpinUp))
      {
        var button = new Button { Text = eb.Kind == ButtonPredefines.Ellipsis ? "..." : eb.Caption, Dock = DockStyle.Right, Width = 24, TabStop = false, Enabled = eb.Enabled };
        var editorButton = eb;
        button.Click += (s, e) =>
        {
          var args = new ButtonPressedEventArgs(editorButton);
          p.RaiseButtonPressed(this, args);
          p.RaiseButtonClick(this, args);
        };
        buttons.Add(button);
        Controls.Add(button);
      }
    }
  }

  public class PopupBaseEdit : ButtonEdit
  {
    protected virtual DevExpress.XtraEditors.Popup.PopupBaseForm CreatePopupForm() => null;
  }

  public class BaseSpinEdit : ButtonEdit { }

  /// <summary>A numeric text editor: Up/Down keys and the wheel change the value by one.</summary>
  public class SpinEdit : BaseSpinEdit
  {
    public SpinEdit() { EditValue = 0m; }
    public decimal Value { get => EditValue == null || EditValue is DBNull ? 0m : Convert.ToDecimal(EditValue); set => EditValue = value; }
    public override string EditorTypeName => "SpinEdit";
    public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;

    protected override void ParseEditorValue()
    {
      EditValue = Properties.RaiseParseEditValue(this, inner.Text.Trim().Length == 0 ? 0m : decimal.Parse(inner.Text, CultureInfo.CurrentCulture));
    }

    internal void Spin(bool up)
    {
      decimal v = EditValue == null || EditValue is DBNull ? 0m : Convert.ToDecimal(EditValue);
      EditValue = up ? v + 1 : v - 1;
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if ((e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) && !Properties.ReadOnly) { Spin(e.KeyCode == Keys.Up); e.Handled = true; }
    }
  }

  /// <summary>A ComboBox with Properties.Items; EditValue is the chosen item or the typed text.</summary>
  public class ComboBoxEdit : PopupBaseEdit
  {
    public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;
    public ComboBoxEdit()
    {
      var box = (ComboBox)inner;
      box.SelectedIndexChanged += (s, e) =>
      {
        if (updating) return;
        ParseEditorValue();
        (Properties as RepositoryItemComboBox)?.RaiseSelectedValueChanged(this, EventArgs.Empty);
        SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        SelectedValueChanged?.Invoke(this, EventArgs.Empty);
      };
    }

    public event EventHandler SelectedIndexChanged;
    public event EventHandler SelectedValueChanged;

    internal override Control CreateInnerControl() => new ComboBox();
    public override string EditorTypeName => "ComboBoxEdit";

    public object SelectedItem { get => ((ComboBox)inner).SelectedItem; set => ((ComboBox)inner).SelectedItem = value; }

    internal override void ApplyProperties()
    {
      base.ApplyProperties();
      var box = (ComboBox)inner;
      var p = Properties as RepositoryItemButtonEdit;
      box.DropDownStyle = p != null && p.TextEditStyle != TextEditStyles.Standard ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
      box.Items.Clear();
      if (Properties is RepositoryItemComboBox c) { box.Items.AddRange(c.Items.ToArray()); box.MaxDropDownItems = Math.Max(1, Math.Min(c.DropDownRows, 100)); }
    }

    protected override void ParseEditorValue()
    {
      var box = (ComboBox)inner;
      EditValue = box.SelectedItem != null && box.SelectedItem.ToString() == box.Text ? box.SelectedItem : box.Text;
    }

    internal override void ShowValue()
    {
      var box = (ComboBox)inner;
      box.SelectedIndex = EditValue == null ? -1 : box.Items.IndexOf(EditValue);
      if (box.SelectedIndex < 0 && box.DropDownStyle == ComboBoxStyle.DropDown) box.Text = Properties.GetDisplayText(null, EditValue);
    }
  }

  /// <summary>A drop-down list of the rows of Properties.DataSource: shows DisplayMember, EditValue is ValueMember.</summary>
  public class LookUpEdit : PopupBaseEdit
  {
    public LookUpEdit()
    {
      var box = (ComboBox)inner;
      box.SelectedIndexChanged += (s, e) => { if (!updating && box.SelectedItem is LookUpRow row) SetFromInner(row.Value); };
    }

    internal override Control CreateInnerControl() => new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
    public override string EditorTypeName => "LookUpEdit";
    public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)base.Properties;

    internal override void ApplyProperties()
    {
      base.ApplyProperties();
      var box = (ComboBox)inner;
      box.Items.Clear();
      if (Properties is RepositoryItemLookUpEdit p) box.Items.AddRange(p.GetRows().ToArray<object>());
    }

    protected override void ParseEditorValue() { }

    internal override void ShowValue()
    {
      var box = (ComboBox)inner;
      box.SelectedIndex = box.Items.Cast<LookUpRow>().ToList().FindIndex(r => Equals(r.Value, EditValue));
    }

    /// <summary>The row of DataSource whose ValueMember is EditValue.</summary>
    public object GetSelectedDataRow() => ((RepositoryItemLookUpEdit)Properties).GetDataRow(EditValue);
  }

  /// <summary>A look-up whose list is a tree in the original: here its rows show as a flat list.</summary>
  public class TreeListLookUpEdit : LookUpEdit
  {
    public override string EditorTypeName => "TreeListLookUpEdit";
    public new RepositoryItemTreeListLookUpEdit Properties => (RepositoryItemTreeListLookUpEdit)base.Properties;
  }

  public class DateEdit : PopupBaseEdit
  {
    public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;
    public DateTime DateTime { get => EditValue is DateTime d ? d : DateTime.MinValue; set => EditValue = value; }
    /// <summary>Raised when the date changes</summary>
    public event EventHandler DateTimeChanged;
    public DateEdit()
    {
      EditValueChanged += (s, e) => DateTimeChanged?.Invoke(this, e);
      var picker = (DateTimePicker)inner;
      picker.ValueChanged += (s, e) => { if (!updating) SetFromInner(picker.Value); };
    }

    internal override Control CreateInnerControl() => new DateTimePicker { Format = DateTimePickerFormat.Short };
    public override string EditorTypeName => "DateEdit";
    protected override void ParseEditorValue() { }

    internal override void ShowValue()
    {
      var picker = (DateTimePicker)inner;
      if (EditValue is DateTime d) picker.Value = d < picker.MinDate ? picker.MinDate : d > picker.MaxDate ? picker.MaxDate : d;
    }
  }

  public class CheckedComboBoxEdit : PopupBaseEdit
  {
    public override string EditorTypeName => "CheckedComboBoxEdit";
    public new RepositoryItemCheckedComboBoxEdit Properties => base.Properties as RepositoryItemCheckedComboBoxEdit;
  }

  /// <summary>A link: a click raises OpenLink and, unless handled, opens EditValue.</summary>
  public class HyperLinkEdit : ButtonEdit
  {
    public HyperLinkEdit()
    {
      ((LinkLabel)inner).LinkClicked += (s, e) =>
      {
        var args = new OpenLinkEventArgs(EditValue);
        (Properties as RepositoryItemHyperLinkEdit)?.RaiseOpenLink(this, args);
        if (!args.Handled && args.EditValue != null) Process.Start(args.EditValue.ToString());
      };
    }

    internal override Control CreateInnerControl() => new LinkLabel { TextAlign = ContentAlignment.MiddleLeft };
    public override string EditorTypeName => "HyperLinkEdit";
    protected override void ParseEditorValue() { }
  }

  /// <summary>A check box: EditValue true/false, null shows the third state; mouse clicks and Space toggle it.</summary>
  public class CheckEdit : BaseEdit
  {
    /// <summary>Raised when the check state changes</summary>
    public event EventHandler CheckedChanged;
    public CheckEdit()
    {
      EditValueChanged += (s, e) => CheckedChanged?.Invoke(this, e);
      inner.MouseClick += (s, e) => { if (e.Button == MouseButtons.Left && !Properties.ReadOnly) Toggle(); };
      EditValueChanged += (s, e) => Properties.RaiseCheckedChanged(this, EventArgs.Empty);
    }

    public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;
    public bool Checked { get => EditValue is bool b && b; set => EditValue = value; }

    internal override Control CreateInnerControl() => new CheckBox { AutoCheck = false, ThreeState = true };
    public override string EditorTypeName => "CheckEdit";

    public CheckEditViewInfo ViewInfo => new CheckEditViewInfo(Properties);

    void Toggle() { EditValue = !(EditValue is bool b && b); }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Space && !Properties.ReadOnly) Toggle();
      base.OnKeyUp(e);
    }

    internal override void ApplyProperties()
    {
      base.ApplyProperties();
      var box = (CheckBox)inner;
      var p = Properties as RepositoryItemCheckEdit;
      box.Text = p?.Caption ?? "";
      var align = p?.GlyphAlignment ?? HorzAlignment.Near;
      box.CheckAlign = align == HorzAlignment.Far ? ContentAlignment.MiddleRight : align == HorzAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
    }

    internal override void ShowValue()
    {
      ((CheckBox)inner).CheckState = EditValue is bool b ? (b ? CheckState.Checked : CheckState.Unchecked) : CheckState.Indeterminate;
    }
  }

  public class ProgressBarControl : BaseEdit
  {
    internal override Control CreateInnerControl() => new ProgressBar();
    public override string EditorTypeName => "ProgressBarControl";

    internal override void ShowValue()
    {
      var bar = (ProgressBar)inner;
      int v = EditValue == null || EditValue is DBNull ? 0 : Convert.ToInt32(EditValue);
      bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, v));
    }
  }

  /// <summary>A CheckedListBox whose ItemCheck carries the new state; adding checked items raises nothing.</summary>
  public class CheckedListBoxControl : CheckedListBox
  {
    bool adding;

    public CheckedListBoxControl() { Items = new CheckedListBoxItemCollection(this); }

    public new CheckedListBoxItemCollection Items { get; }

    public new BorderStyles BorderStyle
    {
      get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default;
      set => base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
    }

    public new event DevExpress.XtraEditors.Controls.ItemCheckEventHandler ItemCheck;

    public object GetItemValue(int index) => base.Items[index];

    protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
    {
      base.OnItemCheck(ice);
      if (!adding) ItemCheck?.Invoke(this, new DevExpress.XtraEditors.Controls.ItemCheckEventArgs(ice.Index, ice.NewValue));
    }

    public class CheckedListBoxItemCollection
    {
      readonly CheckedListBoxControl owner;
      internal CheckedListBoxItemCollection(CheckedListBoxControl owner) { this.owner = owner; }

      public int Add(object value) => Add(value, false);
      public void Clear() => ((CheckedListBox)owner).Items.Clear();
      public int Count => ((CheckedListBox)owner).Items.Count;
      public CheckedListBoxItem this[int index] => new CheckedListBoxItem(owner, index);

      public int Add(object value, bool isChecked)
      {
        owner.adding = true;
        try { return ((CheckedListBox)owner).Items.Add(value, isChecked); } finally { owner.adding = false; }
      }
    }
  }

  /// <summary>A TrackBar; its Properties set the tick marks.</summary>
  public class TrackBarControl : TrackBar
  {
    public TrackBarControl() { Properties = new TrackBarProperties(this); ValueChanged += (s, e) => EditValueChanged?.Invoke(this, e); }
    public TrackBarProperties Properties { get; }
    public object EditValue { get => Value; set => Value = Convert.ToInt32(value); }
    public event EventHandler EditValueChanged;
  }

  public class TrackBarProperties : ISupportInitialize
  {
    public void BeginInit() { }
    public void EndInit() { }
    readonly TrackBar bar;
    internal TrackBarProperties(TrackBar bar) { this.bar = bar; }
    public TickStyle TickStyle { get => bar.TickStyle; set => bar.TickStyle = value; }
    public int TickFrequency { get => bar.TickFrequency; set => bar.TickFrequency = value; }
    public int Minimum { get => bar.Minimum; set => bar.Minimum = value; }
    public int Maximum { get => bar.Maximum; set => bar.Maximum = value; }
  }
}

namespace DevExpress.XtraEditors.Controls
{
  /// <summary>A value with a check state: of a CheckedListBoxControl (its row) or of a checked combo box's items.</summary>
  public class CheckedListBoxItem
  {
    readonly CheckedListBox box;
    readonly int index;
    object value;
    CheckState state;
    public CheckedListBoxItem(object value) { this.value = value; }
    public CheckedListBoxItem(object value, bool isChecked) { this.value = value; state = isChecked ? CheckState.Checked : CheckState.Unchecked; }
    internal CheckedListBoxItem(CheckedListBox box, int index) { this.box = box; this.index = index; }
    public object Value => box != null ? box.Items[index] : value;
    public CheckState CheckState
    {
      get => box != null ? box.GetItemCheckState(index) : state;
      set { if (box != null) box.SetItemCheckState(index, value); else state = value; }
    }
    public override string ToString() => Convert.ToString(Value);
  }

  public enum CheckStyles { Standard, Radio, UserDefined }

  public enum ButtonPredefines { Glyph, Ellipsis, Combo, SpinUp, SpinDown, Close, OK, Plus, Minus, Delete, Search, Clear, Right }
  public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
  public enum EditValueChangedFiringMode { Default, Buffered }
  public enum BorderStyles { Default, NoBorder, Simple }

  /// <summary>A collection that tells its owner when it changes.</summary>
  public class OwnedCollection<T> : Collection<T>
  {
    internal Action Changed;
    protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Changed?.Invoke(); }
    protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
    protected override void SetItem(int index, T item) { base.SetItem(index, item); Changed?.Invoke(); }
    protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
  }

  public class EditorButtonImageOptions
  {
    public Image Image { get; set; }
    public ImageLocation Location { get; set; }
  }

  public delegate void BeforeShowMenuEventHandler(object sender, BeforeShowMenuEventArgs e);
  public class BeforeShowMenuEventArgs : EventArgs
  {
    public BeforeShowMenuEventArgs(DevExpress.Utils.Menu.DXPopupMenu menu) { Menu = menu; }
    public DevExpress.Utils.Menu.DXPopupMenu Menu { get; }
  }

  public class EditorButton
  {
    public EditorButton() : this(ButtonPredefines.Ellipsis) { }
    public EditorButton(ButtonPredefines kind) { Kind = kind; }
    public EditorButton(ButtonPredefines kind, string caption) { Kind = kind; Caption = caption; }
    public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation, Image image)
    { Kind = kind; Caption = caption; Visible = visible; }
    public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, EditorButtonImageOptions imageOptions,
      DevExpress.Utils.KeyShortcut shortcut, DevExpress.Utils.SerializableAppearanceObject appearance, DevExpress.Utils.SerializableAppearanceObject appearanceHovered,
      DevExpress.Utils.SerializableAppearanceObject appearancePressed, DevExpress.Utils.SerializableAppearanceObject appearanceDisabled, string toolTip, object tag,
      object superTip, DevExpress.Utils.ToolTipAnchor toolTipAnchor)
    { Kind = kind; Caption = caption; Visible = visible; ToolTip = toolTip; }
    public ButtonPredefines Kind { get; set; }
    public string Caption { get; set; } = "";
    public string ToolTip { get; set; }
    public bool Visible { get; set; } = true;
    bool enabled = true;
    public bool Enabled { get => enabled; set { enabled = value; Owner?.Changed?.Invoke(); } }
    internal EditorButtonCollection Owner;
    public int Index => Owner?.IndexOf(this) ?? -1;
  }

  public class EditorButtonCollection : OwnedCollection<EditorButton>
  {
    public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
    protected override void InsertItem(int index, EditorButton item) { item.Owner = this; base.InsertItem(index, item); }
  }

  public class ComboBoxItemCollection : OwnedCollection<object>
  {
    public void AddRange(object[] items) { foreach (var i in items) Add(i); }
    public void AddRange(System.Collections.ICollection items) { foreach (var i in items) Add(i); }
  }

  public class LookUpColumnInfo
  {
    public LookUpColumnInfo() { }
    public LookUpColumnInfo(string fieldName) { FieldName = fieldName; Caption = fieldName; }
    public LookUpColumnInfo(string fieldName, string caption) { FieldName = fieldName; Caption = caption; }
    public bool Visible { get; set; } = true;
    public string FieldName { get; set; }
    public string Caption { get; set; }
  }

  public class LookUpColumnInfoCollection : OwnedCollection<LookUpColumnInfo> { }

  /// <summary>A row of a look-up list: its value and shown text.</summary>
  internal class LookUpRow
  {
    public LookUpRow(object value, string text) { Value = value; Text = text; }
    public object Value { get; }
    public string Text { get; }
    public override string ToString() => Text;
  }

  public class ChangingEventArgs : CancelEventArgs
  {
    public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
    public object OldValue { get; }
    public object NewValue { get; set; }
  }

  public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
  public class ButtonPressedEventArgs : EventArgs
  {
    public ButtonPressedEventArgs(EditorButton button) { Button = button; }
    public EditorButton Button { get; }
  }

  public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);
  public class OpenLinkEventArgs : EventArgs
  {
    public OpenLinkEventArgs(object editValue) { EditValue = editValue; }
    public object EditValue { get; set; }
    public bool Handled { get; set; }
  }

  public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);
  public class ItemCheckEventArgs : EventArgs
  {
    public ItemCheckEventArgs(int index, CheckState state) { Index = index; State = state; }
    public int Index { get; }
    public CheckState State { get; }
  }
}

namespace DevExpress.XtraEditors.Mask
{
  public enum MaskType { None, Numeric, RegEx, DateTime, Simple, Regular, Custom }

  /// <summary>Masks do not filter typing here; a numeric mask used as display format formats the shown value.</summary>
  public class MaskProperties
  {
    public string EditMask { get; set; } = "";
    public MaskType MaskType { get; set; }
    public bool UseMaskAsDisplayFormat { get; set; }
    public bool ShowPlaceHolders { get; set; } = true;
  }
}

namespace DevExpress.XtraEditors.Popup
{
  public class PopupBaseForm : Form
  {
    public PopupBaseForm(PopupBaseEdit ownerEdit) { OwnerEdit = ownerEdit; }
    public PopupBaseEdit OwnerEdit { get; }
  }

  public class PopupLookUpEditForm : PopupBaseForm
  {
    public PopupLookUpEditForm(LookUpEdit ownerEdit) : base(ownerEdit) { }
  }
}

namespace DevExpress.XtraEditors
{
  public class PanelControl : Panel, ISupportInitialize
  {
    public new BorderStyles BorderStyle
    {
      get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default;
      set => base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
    }
    public void BeginInit() { }
    public void EndInit() { }
  }

  public class SplitterControl : Splitter { }

  /// <summary>A label</summary>
  public class LabelControl : Label
  {
    public AppearanceObject Appearance { get; } = new AppearanceObject();
  }

  /// <summary>A panel with a caption</summary>
  public class GroupControl : GroupBox, ISupportInitialize
  {
    public string Caption { get => Text; set => Text = value; }
    public void BeginInit() { }
    public void EndInit() { }
  }


  /// <summary>A PictureBox; Properties.SizeMode sets how the image fits, Properties.ContextMenuStrip its menu.</summary>
  public class PictureEdit : PictureBox
  {
    public PictureEdit() { Properties = new Repository.RepositoryItemPictureEdit(this); }
    public Repository.RepositoryItemPictureEdit Properties { get; }
    public new BorderStyles BorderStyle
    {
      get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default;
      set => base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
    }
  }
}

namespace DevExpress.XtraEditors.Controls
{
  public enum PictureSizeMode { Clip, Stretch, Zoom, StretchHorizontal, StretchVertical, Squeeze }
}

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemPictureEdit
  {
    readonly PictureEdit owner;
    PictureSizeMode sizeMode;
    internal RepositoryItemPictureEdit(PictureEdit owner) { this.owner = owner; }

    public PictureSizeMode SizeMode
    {
      get => sizeMode;
      set
      {
        sizeMode = value;
        owner.SizeMode = value == PictureSizeMode.Clip ? PictureBoxSizeMode.Normal : value == PictureSizeMode.Zoom || value == PictureSizeMode.Squeeze ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.StretchImage;
      }
    }
    /// <summary>100: the image at its own size</summary>
    public int ZoomPercent { get => owner.SizeMode == PictureBoxSizeMode.Normal ? 100 : 0; set { if (value == 100) owner.SizeMode = PictureBoxSizeMode.Normal; } }
    public ContextMenuStrip ContextMenuStrip { get => owner.ContextMenuStrip; set => owner.ContextMenuStrip = value; }
  }
}

namespace DevExpress.XtraEditors
{
  /// <summary>A panel shown under a PopupContainerEdit when its button is pressed.</summary>
  public class PopupContainerControl : Panel { }

  /// <summary>A text box whose combo button drops Properties.PopupControl in a borderless form; closing it raises CloseUp.</summary>
  public class PopupContainerEdit : PopupBaseEdit
  {
    public override string EditorTypeName => "PopupContainerEdit";
    public new RepositoryItemPopupContainerEdit Properties => (RepositoryItemPopupContainerEdit)base.Properties;
    public event CloseUpEventHandler CloseUp;

    public PopupContainerEdit()
    {
      var button = new Button { Text = "\u25BC", Dock = DockStyle.Right, Width = 20, TabStop = false };
      button.Click += (s, e) => ShowPopup();
      Controls.Add(button);
    }

    public void ShowPopup()
    {
      var control = Properties.PopupControl;
      if (control == null) return;
      var form = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, Size = control.Size };
      control.Dock = DockStyle.Fill;
      form.Controls.Add(control);
      form.Location = PointToScreen(new Point(0, Height));
      form.Deactivate += (s, e) => form.Close();
      form.FormClosed += (s, e) =>
      {
        form.Controls.Remove(control);
        var args = new CloseUpEventArgs(EditValue);
        CloseUp?.Invoke(this, args);
        if (args.AcceptValue) EditValue = args.Value;
      };
      form.Show(FindForm());
    }
  }
}

namespace DevExpress.XtraEditors.Controls
{
  public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);
  public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);
  public class ConvertEditValueEventArgs : EventArgs
  {
    public ConvertEditValueEventArgs(object value) { Value = value; }
    public object Value { get; set; }
    public bool Handled { get; set; }
  }
  public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);
  public class CloseUpEventArgs : EventArgs
  {
    public CloseUpEventArgs(object value) { Value = value; }
    public object Value { get; set; }
    public bool AcceptValue { get; set; }
  }
}
