// Stand-in for DevExpress XtraEditors repository items, editor registry, view infos and painters:
// repository items hold editor settings and events and make editors; painters and view infos draw nothing (plain stand-ins).
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors.Repository
{
  /// <summary>Editor settings shared by the editors it makes; their events are raised with the editor as sender.</summary>
  public class RepositoryItem : Component, ISupportInitialize
  {
    public void BeginInit() { }
    public void EndInit() { }
    bool readOnly;
    int updateCount;

    public virtual string EditorTypeName => "BaseEdit";
    public bool ReadOnly { get => readOnly; set { readOnly = value; OnPropertiesChanged(); } }
    public bool AutoHeight { get; set; } = true;
    public AppearanceObject Appearance { get; } = new AppearanceObject();
    public SerializableAppearanceObject AppearanceReadOnly { get; } = new SerializableAppearanceObject();
    public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
    public virtual HorzAlignment DefaultAlignment => HorzAlignment.Near;
    bool validateOnEnterKey;
    public virtual bool ValidateOnEnterKey { get => validateOnEnterKey; set => validateOnEnterKey = value; }
    public event EventHandler DoubleClick;
    internal void RaiseDoubleClick(object editor) => DoubleClick?.Invoke(editor, EventArgs.Empty);
    /// <summary>Text shown for an empty value</summary>
    public string NullText { get; set; } = "";
    /// <summary>Raised by an editor of this item before its value is taken</summary>
    public event CancelEventHandler Validating;
    internal void RaiseValidating(object editor, CancelEventArgs e) => Validating?.Invoke(editor, e);

    public event EventHandler EditValueChanged;
    public event ChangingEventHandler EditValueChanging;
    public event KeyPressEventHandler KeyPress;
    internal event EventHandler PropertiesChanged;

    internal void RaiseEditValueChanged(object editor, EventArgs e) => EditValueChanged?.Invoke(editor, e);
    internal void RaiseEditValueChanging(object editor, ChangingEventArgs e) => EditValueChanging?.Invoke(editor, e);
    internal void RaiseKeyPress(object editor, KeyPressEventArgs e) => KeyPress?.Invoke(editor, e);
    /// <summary>Raised with the value parsed from the typed text; handlers may change it</summary>
    public event ConvertEditValueEventHandler ParseEditValue;
    internal object RaiseParseEditValue(object editor, object value)
    {
      var e = new ConvertEditValueEventArgs(value);
      ParseEditValue?.Invoke(editor, e);
      return e.Value;
    }

    public void BeginUpdate() { updateCount++; }
    public void EndUpdate() { if (--updateCount == 0) OnPropertiesChanged(); }
    protected void OnPropertiesChanged() { if (updateCount == 0) PropertiesChanged?.Invoke(this, EventArgs.Empty); }
    internal void Changed() => OnPropertiesChanged();

    public virtual void Assign(RepositoryItem item)
    {
      BeginUpdate();
      ReadOnly = item.ReadOnly;
      Appearance.Assign(item.Appearance);
      EditValueChangedFiringMode = item.EditValueChangedFiringMode;
      EndUpdate();
    }

    protected virtual bool IsNullValue(object editValue) => editValue == null || editValue is DBNull;

    public virtual string GetDisplayText(FormatInfo format, object editValue) => IsNullValue(editValue) ? "" : FormatValue(editValue);

    internal virtual string FormatValue(object editValue) => editValue.ToString();

    /// <summary>Makes the editor registered under EditorTypeName, bound to this item.</summary>
    public string Name { get; set; }

    public virtual BaseEdit CreateEditor()
    {
      var info = EditorRegistrationInfo.Default.Editors[EditorTypeName];
      var editor = info != null ? (BaseEdit)Activator.CreateInstance(info.EditorType) : new TextEdit();
      editor.Bind(this);
      return editor;
    }
  }

  public class RepositoryItemTextEdit : RepositoryItem
  {
    char passwordChar;

    public RepositoryItemTextEdit() { Mask = new MaskProperties(); }
    public override string EditorTypeName => "TextEdit";
    public MaskProperties Mask { get; }
    public string NullText { get; set; } = "";
    public char PasswordChar { get => passwordChar; set { passwordChar = value; OnPropertiesChanged(); } }
    public int MaxLength { get; set; }
    /// <summary>Pause (ms) before EditValueChanged after typing; changes are reported at once here</summary>
    public int EditValueChangedDelay { get; set; }
    /// <summary>Raised before the editor's context menu opens; handlers add their items</summary>
    public event BeforeShowMenuEventHandler BeforeShowMenu;
    internal void RaiseBeforeShowMenu(object editor, BeforeShowMenuEventArgs e) => BeforeShowMenu?.Invoke(editor, e);

    internal override string FormatValue(object editValue)
    {
      if (PasswordChar != '\0') return new string(PasswordChar, editValue.ToString().Length);
      if (Mask.UseMaskAsDisplayFormat && Mask.MaskType == MaskType.Numeric && Mask.EditMask != "" && editValue is IFormattable f)
      {
        try { return f.ToString(Mask.EditMask, CultureInfo.CurrentCulture); } catch (FormatException) { }
      }
      return base.FormatValue(editValue);
    }
  }

  public class RepositoryItemButtonEdit : RepositoryItemTextEdit
  {
    TextEditStyles textEditStyle;

    public RepositoryItemButtonEdit()
    {
      Buttons = new EditorButtonCollection { Changed = Changed };
      Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
    }

    public override string EditorTypeName => "ButtonEdit";
    public EditorButtonCollection Buttons { get; }
    public TextEditStyles TextEditStyle { get => textEditStyle; set { textEditStyle = value; OnPropertiesChanged(); } }

    public event ButtonPressedEventHandler ButtonClick;
    public event ButtonPressedEventHandler ButtonPressed;
    internal void RaiseButtonClick(object editor, ButtonPressedEventArgs e) => ButtonClick?.Invoke(editor, e);
    internal void RaiseButtonPressed(object editor, ButtonPressedEventArgs e) => ButtonPressed?.Invoke(editor, e);
  }

  public class RepositoryItemPopupBase : RepositoryItemButtonEdit
  {
    public RepositoryItemPopupBase() { Buttons[0].Kind = ButtonPredefines.Combo; }
  }

  public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
  {
    public RepositoryItemSpinEdit()
    {
      Buttons[0].Kind = ButtonPredefines.SpinUp;
      Mask.MaskType = MaskType.Numeric;
    }

    public override string EditorTypeName => "SpinEdit";
    public bool IsFloatValue { get; set; } = true;
    public decimal MinValue { get; set; }
    public decimal MaxValue { get; set; }
    public DefaultBoolean AllowNullInput { get; set; }
    public string EditMask { get => Mask.EditMask; set => Mask.EditMask = value; }
  }

  public class RepositoryItemComboBox : RepositoryItemPopupBase
  {
    public RepositoryItemComboBox() { Items = new ComboBoxItemCollection { Changed = Changed }; }
    public override string EditorTypeName => "ComboBoxEdit";
    public ComboBoxItemCollection Items { get; }
    /// <summary>How many items the drop-down list shows without scrolling</summary>
    public int DropDownRows { get; set; } = 7;

    public event EventHandler SelectedValueChanged;
    internal void RaiseSelectedValueChanged(object editor, EventArgs e) => SelectedValueChanged?.Invoke(editor, e);
  }

  /// <summary>A look-up list: rows of DataSource (a list or an IListSource), shown by DisplayMember, valued by ValueMember.</summary>
  public class RepositoryItemLookUpEdit : RepositoryItemPopupBase
  {
    object dataSource;
    string valueMember = "", displayMember = "";

    public RepositoryItemLookUpEdit() { Columns = new LookUpColumnInfoCollection(); }
    public override string EditorTypeName => "LookUpEdit";
    public object DataSource { get => dataSource; set { dataSource = value; OnPropertiesChanged(); } }
    public string ValueMember { get => valueMember; set { valueMember = value; OnPropertiesChanged(); } }
    public string DisplayMember { get => displayMember; set { displayMember = value; OnPropertiesChanged(); } }
    /// <summary>The field that identifies a row (the rows are found by ValueMember here)</summary>
    public string KeyMember { get; set; } = "";
    public LookUpColumnInfoCollection Columns { get; }

    internal object GetDataRow(object value)
    {
      var list = dataSource is IListSource source ? source.GetList() : dataSource as IEnumerable;
      if (list != null)
        foreach (var row in list)
          if (Equals(Member(row, valueMember), value)) return row;
      return null;
    }

    /// <summary>The DisplayMember of the row whose ValueMember equals the value, or null</summary>
    public object GetDisplayValueByKeyValue(object keyValue)
    {
      var row = GetDataSourceRowByKeyValue(keyValue);
      return row == null ? null : Member(row, displayMember);
    }

    /// <summary>The data source row whose ValueMember equals the value, or null</summary>
    public object GetDataSourceRowByKeyValue(object keyValue)
    {
      var list = dataSource is IListSource source ? source.GetList() : dataSource as IEnumerable;
      if (list == null) return null;
      foreach (var row in list)
        if (Equals(Member(row, valueMember), keyValue) || Convert.ToString(Member(row, valueMember)) == Convert.ToString(keyValue) && keyValue != null) return row;
      return null;
    }

    internal IEnumerable<LookUpRow> GetRows()
    {
      var list = dataSource is IListSource source ? source.GetList() : dataSource as IEnumerable;
      if (list == null) yield break;
      foreach (var row in list)
        yield return new LookUpRow(Member(row, valueMember), Convert.ToString(Member(row, displayMember)));
    }

    static object Member(object row, string name)
    {
      if (string.IsNullOrEmpty(name)) return row;
      return TypeDescriptor.GetProperties(row)[name]?.GetValue(row);
    }

    public override string GetDisplayText(FormatInfo format, object editValue)
    {
      foreach (var row in GetRows())
        if (Equals(row.Value, editValue)) return row.Text;
      return base.GetDisplayText(format, editValue);
    }
  }

  public class RepositoryItemTreeListLookUpEdit : RepositoryItemLookUpEdit, ISupportInitialize
  {
    public override string EditorTypeName => "TreeListLookUpEdit";
    public XtraTreeList.TreeList TreeList { get; set; }
    public void BeginInit() { }
    public void EndInit() { }
  }

  public class RepositoryItemCalendarTime : RepositoryItemButtonEdit, ISupportInitialize
  {
    public void BeginInit() { }
    public void EndInit() { }
  }

  public class RepositoryItemDateEdit : RepositoryItemPopupBase
  {
    public override string EditorTypeName => "DateEdit";
    public RepositoryItemCalendarTime CalendarTimeProperties { get; } = new RepositoryItemCalendarTime();
    public DateTime MinValue { get; set; } = DateTime.MinValue;
    public DateTime MaxValue { get; set; } = DateTime.MaxValue;
    public DateTime NullDate { get; set; } = DateTime.MinValue;
    public VistaTimeProperties VistaTimeProperties { get; } = new VistaTimeProperties();
    internal override string FormatValue(object editValue) => editValue is DateTime d ? d.ToShortDateString() : base.FormatValue(editValue);
  }

  /// <summary>Values with a check state (a checked combo box's items)</summary>
  public class CheckedListBoxItemCollection : System.Collections.ObjectModel.Collection<DevExpress.XtraEditors.Controls.CheckedListBoxItem>
  {
    public int Add(object value) { base.Add(new DevExpress.XtraEditors.Controls.CheckedListBoxItem(value)); return Count - 1; }
    public void AddRange(object[] values) { foreach (var v in values) Add(v); }
  }

  public class VistaTimeProperties
  {
    public bool AllowEdit { get; set; }
    public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
  }

  public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
  {
    public override string EditorTypeName => "CheckedComboBoxEdit";
    /// <summary>The values that can be checked</summary>
    public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
    public string SelectAllItemCaption { get; set; } = "";
    public char SeparatorChar { get; set; } = ',';
  }

  public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
  {
    public RepositoryItemHyperLinkEdit() { Buttons.Clear(); }
    public override string EditorTypeName => "HyperLinkEdit";
    public bool SingleClick { get; set; }
    public string Caption { get; set; } = "";
    public Color LinkColor { get; set; }

    public event OpenLinkEventHandler OpenLink;
    internal void RaiseOpenLink(object editor, OpenLinkEventArgs e) => OpenLink?.Invoke(editor, e);
  }

  public class RepositoryItemCheckEdit : RepositoryItem
  {
    string caption = "";
    HorzAlignment glyphAlignment = HorzAlignment.Near;

    public override string EditorTypeName => "CheckEdit";
    public string Caption { get => caption; set { caption = value; OnPropertiesChanged(); } }
    public HorzAlignment GlyphAlignment { get => glyphAlignment; set { glyphAlignment = value; OnPropertiesChanged(); } }
    public event EventHandler CheckedChanged;
    internal void RaiseCheckedChanged(object editor, EventArgs e) => CheckedChanged?.Invoke(editor, e);
    public CheckStyles CheckStyle { get; set; }
    public int RadioGroupIndex { get; set; } = -1;
  }

  public class RepositoryItemProgressBar : RepositoryItem
  {
    public override string EditorTypeName => "ProgressBarControl";
  }
}

namespace DevExpress.XtraEditors.Registrator
{
  [AttributeUsage(AttributeTargets.Class)]
  public class UserRepositoryItemAttribute : Attribute
  {
    public UserRepositoryItemAttribute(string registerMethodName) { RegisterMethodName = registerMethodName; }
    public string RegisterMethodName { get; }
  }

  public class EditorClassInfo
  {
    public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, BaseControlPainter painter, bool designTimeVisible, Image image)
    {
      Name = name; EditorType = editorType; PropertiesType = propertiesType;
    }
    public string Name { get; }
    public Type EditorType { get; }
    public Type PropertiesType { get; }
  }

  public class EditorClassInfoCollection : System.Collections.ObjectModel.Collection<EditorClassInfo>
  {
    /// <summary>The last registration under that name.</summary>
    public EditorClassInfo this[string name]
    {
      get { for (int i = Count - 1; i >= 0; i--) if (this[i].Name == name) return this[i]; return null; }
    }
  }

  /// <summary>Which editor class and repository item stand behind an editor name.</summary>
  public class EditorRegistrationInfo
  {
    public static EditorRegistrationInfo Default { get; } = new EditorRegistrationInfo();

    EditorRegistrationInfo()
    {
      var standard = new (string, Type, Type)[]
      {
        ("TextEdit", typeof(TextEdit), typeof(Repository.RepositoryItemTextEdit)),
        ("ButtonEdit", typeof(ButtonEdit), typeof(Repository.RepositoryItemButtonEdit)),
        ("RichTextEdit", typeof(RichTextEdit), typeof(Repository.RepositoryItemTextEdit)),
        ("SpinEdit", typeof(SpinEdit), typeof(Repository.RepositoryItemSpinEdit)),
        ("ComboBoxEdit", typeof(ComboBoxEdit), typeof(Repository.RepositoryItemComboBox)),
        ("LookUpEdit", typeof(LookUpEdit), typeof(Repository.RepositoryItemLookUpEdit)),
        ("TreeListLookUpEdit", typeof(TreeListLookUpEdit), typeof(Repository.RepositoryItemTreeListLookUpEdit)),
        ("DateEdit", typeof(DateEdit), typeof(Repository.RepositoryItemDateEdit)),
        ("CheckedComboBoxEdit", typeof(CheckedComboBoxEdit), typeof(Repository.RepositoryItemCheckedComboBoxEdit)),
        ("HyperLinkEdit", typeof(HyperLinkEdit), typeof(Repository.RepositoryItemHyperLinkEdit)),
        ("CheckEdit", typeof(CheckEdit), typeof(Repository.RepositoryItemCheckEdit)),
        ("ProgressBarControl", typeof(ProgressBarControl), typeof(Repository.RepositoryItemProgressBar)),
        ("PopupContainerEdit", typeof(PopupContainerEdit), typeof(Repository.RepositoryItemPopupContainerEdit)),
        ("MemoEdit", typeof(MemoEdit), typeof(Repository.RepositoryItemMemoEdit)),
        ("ColorEdit", typeof(ColorEdit), typeof(Repository.RepositoryItemColorEdit)),
        ("FontEdit", typeof(FontEdit), typeof(Repository.RepositoryItemFontEdit)),
        ("RadioGroup", typeof(RadioGroup), typeof(Repository.RepositoryItemRadioGroup)),
      };
      foreach (var (name, editor, item) in standard) Editors.Add(new EditorClassInfo(name, editor, item, null, null, true, null));
    }

    public EditorClassInfoCollection Editors { get; } = new EditorClassInfoCollection();

    internal Repository.RepositoryItem CreateRepositoryItem(string editorName)
    {
      var info = Editors[editorName];
      return info != null ? (Repository.RepositoryItem)Activator.CreateInstance(info.PropertiesType) : new Repository.RepositoryItemTextEdit();
    }
  }
}

namespace DevExpress.XtraEditors.ViewInfo
{
  public class BaseEditViewInfo
  {
    public BaseEditViewInfo(Repository.RepositoryItem item) { Item = item; }
    public Repository.RepositoryItem Item { get; }
    public string DisplayText { get; set; } = "";
    public AppearanceObject Appearance => Item.Appearance;
    protected virtual void CalcContentRect(Rectangle bounds) { }
  }

  public class TextEditViewInfo : BaseEditViewInfo { public TextEditViewInfo(Repository.RepositoryItem item) : base(item) { } }
  public class ButtonEditViewInfo : TextEditViewInfo { public ButtonEditViewInfo(Repository.RepositoryItem item) : base(item) { } }
  public class BaseSpinEditViewInfo : ButtonEditViewInfo { public BaseSpinEditViewInfo(Repository.RepositoryItem item) : base(item) { } }
  public class LookUpEditViewInfo : ButtonEditViewInfo { public LookUpEditViewInfo(Repository.RepositoryItem item) : base(item) { } }
  public class HyperLinkEditViewInfo : ButtonEditViewInfo { public HyperLinkEditViewInfo(Repository.RepositoryItem item) : base(item) { } }

  public class CheckEditViewInfo : BaseEditViewInfo
  {
    public CheckEditViewInfo(Repository.RepositoryItem item) : base(item) { }
    public HorzAlignment GlyphAlignment => (Item as Repository.RepositoryItemCheckEdit)?.GlyphAlignment ?? HorzAlignment.Near;
  }
}

namespace DevExpress.XtraEditors.Drawing
{
  public class ControlGraphicsInfoArgs
  {
    public ControlGraphicsInfoArgs(BaseEditViewInfo viewInfo, Graphics graphics, Rectangle bounds) { ViewInfo = viewInfo; Graphics = graphics; Bounds = bounds; }
    public BaseEditViewInfo ViewInfo { get; }
    public Graphics Graphics { get; }
    public Rectangle Bounds { get; }
  }

  public class BaseControlPainter { }
  public class BaseEditPainter : BaseControlPainter { }

  public class TextEditPainter : BaseEditPainter
  {
    protected virtual void DrawContent(ControlGraphicsInfoArgs info) { }
  }

  public class ButtonEditPainter : TextEditPainter
  {
    protected virtual void DrawString(ControlGraphicsInfoArgs info, Rectangle bounds, string text, AppearanceObject appearance) { }
  }

  public class CheckEditPainter : BaseEditPainter { }
  public class HyperLinkEditPainter : ButtonEditPainter { }
}

namespace DevExpress.XtraEditors.Repository
{
  /// <summary>Multi-line text: shown as its text</summary>
  public class RepositoryItemMemoEdit : RepositoryItemTextEdit, ISupportInitialize
  {
    public override string EditorTypeName => "MemoEdit";
    public void BeginInit() { }
    public void EndInit() { }
  }

  public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase, ISupportInitialize
  {
    public override string EditorTypeName => "PopupContainerEdit";
    public PopupContainerControl PopupControl { get; set; }
    public void BeginInit() { }
    public void EndInit() { }
  }
}
