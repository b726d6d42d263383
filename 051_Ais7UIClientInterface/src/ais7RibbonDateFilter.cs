/*
 * Wraps a ribbon date editor item, exposing its value as a DateTime and raising DateChanged
 * whenever the editor's value changes.
 */
using System;
using System.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars.Ribbon;


namespace Ais7UI.ClientInterface
{
  public class ais7RibbonDateFilter
  {
    BarEditItem valueText = new BarEditItem();
    public event EventHandler DateChanged;

    public ais7RibbonDateFilter(string name)
    {
      valueText.Caption = name;
      valueText.Edit = new RepositoryItemDateEdit();
      // The handler is attached before the initial value is set, but DateChanged has no
      // subscribers inside the constructor, so that first change raises nothing.
      valueText.EditValueChanged += (sender, e) => { if (DateChanged != null) DateChanged(this, new EventArgs()); };
      Value = DateTime.Now;
    }

    void SetValue(DateTime newValue)
    {
      valueText.EditValue = newValue;
    }

    public DateTime Value
    {
      // Reads the editor's boxed value back as a DateTime.
      get { return Convert.ToDateTime(valueText.EditValue); }
      set
      {
        SetValue(value);
      }
    }

    public void AddToGroup(RibbonPageGroup group)
    {
      // Registers the item with the ribbon before linking it into the group.
      group.Ribbon.Items.Add(valueText);
      // Width is the measured width of today's short date in the ribbon font plus 30 pixels.
      using (Graphics graphics = Graphics.FromHwnd(group.Ribbon.Handle))
        valueText.Width = Convert.ToInt32(graphics.MeasureString(DateTime.Now.ToShortDateString(),
          group.Ribbon.Font).Width + 30);
      group.ItemLinks.Add(valueText);
    }

  }
}
