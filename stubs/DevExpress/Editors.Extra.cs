// Stand-in for more DevExpress XtraEditors controls (colour, font, radio group, error provider),
// on System.Windows.Forms controls in the manner of Editors.cs.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  /// <summary>A colour swatch; a click opens the colour dialog. EditValue is the Color.</summary>
  public class ColorEdit : BaseEdit
  {
    public ColorEdit() { inner.Click += (s, e) => { using (var d = new ColorDialog { Color = Color }) if (d.ShowDialog() == DialogResult.OK) Color = d.Color; }; }
    internal override Control CreateInnerControl() => new Label { BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
    public override string EditorTypeName => "ColorEdit";
    public new RepositoryItemColorEdit Properties => (RepositoryItemColorEdit)base.Properties;
    public Color Color
    {
      get => EditValue is Color c ? c : Color.Empty;
      set { EditValue = value; Properties.RaiseColorChanged(this, EventArgs.Empty); }
    }
    internal override void ShowValue() { inner.BackColor = Color.IsEmpty ? SystemColors.Window : Color; }
  }

  /// <summary>A list of the installed font families; EditValue is the family name.</summary>
  public class FontEdit : ComboBoxEdit
  {
    public FontEdit()
    {
      using (var fonts = new InstalledFontCollection())
        ((ComboBox)inner).Items.AddRange(fonts.Families.Select(f => (object)f.Name).ToArray());
    }
    public override string EditorTypeName => "FontEdit";
    internal override void ApplyProperties() { }
  }

  /// <summary>Radio buttons, one per Properties.Items; EditValue is the value of the chosen item.</summary>
  public class RadioGroup : BaseEdit
  {
    internal override Control CreateInnerControl() => new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown };
    public override string EditorTypeName => "RadioGroup";
    public new RepositoryItemRadioGroup Properties => (RepositoryItemRadioGroup)base.Properties;
    public event EventHandler SelectedIndexChanged;
    int selectedIndex = -1;

    public int SelectedIndex
    {
      get => selectedIndex;
      set
      {
        if (selectedIndex == value) return;
        selectedIndex = value;
        EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null;
        SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    internal override void ApplyProperties()
    {
      base.ApplyProperties();
      inner.Controls.Clear();
      if (!(base.Properties is RepositoryItemRadioGroup p)) return;
      for (int i = 0; i < p.Items.Count; i++)
      {
        int index = i;
        var b = new RadioButton { Text = p.Items[i].Description, AutoSize = true };
        b.CheckedChanged += (s, e) => { if (b.Checked && !updating) SelectedIndex = index; };
        inner.Controls.Add(b);
      }
    }

    internal override void ShowValue()
    {
      for (int i = 0; i < inner.Controls.Count; i++) ((RadioButton)inner.Controls[i]).Checked = i == selectedIndex;
    }
  }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
  public class DXErrorProvider : ErrorProvider { }
}

namespace DevExpress.XtraEditors.Controls
{
  public class RadioGroupItem
  {
    public RadioGroupItem(object value, string description) { Value = value; Description = description; }
    public object Value { get; set; }
    public string Description { get; set; }
  }

  public class RadioGroupItemCollection : OwnedCollection<RadioGroupItem>
  {
    public void AddRange(RadioGroupItem[] items) { foreach (var i in items) Add(i); }
  }
}

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemColorEdit : RepositoryItemButtonEdit
  {
    public override string EditorTypeName => "ColorEdit";
    public event EventHandler ColorChanged;
    internal void RaiseColorChanged(object editor, EventArgs e) => ColorChanged?.Invoke(editor, e);
  }

  public class RepositoryItemFontEdit : RepositoryItemComboBox, ISupportInitialize
  {
    public override string EditorTypeName => "FontEdit";
    public void BeginInit() { }
    public void EndInit() { }
  }

  public class RepositoryItemRadioGroup : RepositoryItem, ISupportInitialize
  {
    public RepositoryItemRadioGroup() { Items = new RadioGroupItemCollection { Changed = Changed }; }
    public override string EditorTypeName => "RadioGroup";
    public RadioGroupItemCollection Items { get; }
    public void BeginInit() { }
    public void EndInit() { }
  }
}
