using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Ais7Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;


namespace Ais7UI.ClientInterface
{
  /// <summary>
  /// Элемент списка фильтра: код и наименование
  /// </summary>
  public class ais7IssoListFilterItem
  {
    public int id;
    public string name;
    public bool selected;
    public ais7IssoListFilterItem(int id, string name) { this.id = id; this.name = name; }
    public override string ToString() => name;
  }

  /// <summary>
  /// Фильтр на ленте: кнопка с выпадающим списком отмечаемых значений. Ничего не отмечено - все значения (-1)
  /// </summary>
  public class ais7RibbonListFilter : BarButtonItem
  {
    public enum FilterState { AllValues, SetValues }

    readonly string name;
    readonly PopupMenu menu = new PopupMenu();
    public List<ais7IssoListFilterItem> Items { get; } = new List<ais7IssoListFilterItem>();
    public event EventHandler FilterChanged;

    public bool ApplyOnLinkClick { get; set; }
    public bool AllItemsVisible { get; set; } = true;
    public string AllItemsText { get; set; } = "Все";
    public string NullValueText { get; set; } = "";
    public bool Multiselect { get; set; } = true;
    public bool SearchEnabled { get; set; } = true;
    public int Width { get; set; }
    public Size ListSize { get; set; }
    public int AllItemsCount { get; set; }
    public int ItemsCount { get; set; }

    public ais7RibbonListFilter(RibbonControl ribbon, string name, string hint)
    {
      this.name = name;
      Hint = hint;
      ButtonStyle = BarButtonStyle.DropDown;
      DropDownControl = menu;
      ribbon?.Items.Add(this);
      refresh();
    }

    public FilterState State => Items.Any(i => i.selected) ? FilterState.SetValues : FilterState.AllValues;
    public bool AllItemsSelected => State == FilterState.AllValues;

    public void AddFilterItem(int id, string name, bool selected = false)
    {
      if (Items.Any(i => i.id == id)) return; // one item a code
      Items.Add(new ais7IssoListFilterItem(id, name) { selected = selected });
      refresh();
    }

    public void AddFilterItem(ais7ListItem item, bool selected) => AddFilterItem(item.Id, item.Name, selected);

    public void Clear()
    {
      Items.Clear();
      refresh();
    }

    public void ClearSelection() => select(Items.Select(i => false));

    public void SelectItems(params int[] ids) => select(Items.Select(i => ids != null && ids.Contains(i.id)));

    public void SelectItems(params ais7IssoListFilterItem[] items) => select(Items.Select(i => items.Contains(i)));

    public List<int> SelectedInt32List() => Items.Where(i => i.selected).Select(i => i.id).ToList();

    /// <summary>
    /// Коды отмеченных значений через запятую для IN (...); -1, если не отмечено ничего
    /// </summary>
    public string Selected4SQL()
    {
      var ids = SelectedInt32List();
      return ids.Count == 0 ? "-1" : string.Join(",", ids);
    }

    void select(IEnumerable<bool> marks)
    {
      var m = marks.ToList();
      bool changed = false;
      for (int i = 0; i < Items.Count; i++)
        if (Items[i].selected != m[i]) { Items[i].selected = m[i]; changed = true; }
      refresh();
      if (changed) FilterChanged?.Invoke(this, EventArgs.Empty);
    }

    void check(ais7IssoListFilterItem item, bool value)
    {
      if (!Multiselect) foreach (var i in Items) i.selected = false;
      item.selected = value;
      refresh();
      if (!ApplyOnLinkClick) FilterChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Надпись кнопки и пункты выпадающего списка по текущему состоянию
    /// </summary>
    void refresh()
    {
      var selected = Items.Where(i => i.selected).ToList();
      Caption = name + ": " + (selected.Count == 0 ? (NullValueText != "" ? NullValueText : AllItemsText) : string.Join(", ", selected));
      menu.ItemLinks.Clear();
      if (AllItemsVisible)
      {
        var all = new BarCheckItem { Caption = AllItemsText, Checked = selected.Count == 0 };
        all.ItemClick += (s, e) => select(Items.Select(i => false));
        menu.ItemLinks.Add(all);
      }
      foreach (var item in Items)
      {
        var b = new BarCheckItem { Caption = item.name, Checked = item.selected };
        b.ItemClick += (s, e) => check(item, !item.selected);
        menu.ItemLinks.Add(b);
      }
      if (ApplyOnLinkClick)
      {
        var apply = new BarButtonItem { Caption = "Применить" };
        apply.ItemClick += (s, e) => FilterChanged?.Invoke(this, EventArgs.Empty);
        menu.ItemLinks.Add(apply, true);
      }
    }
  }
}
