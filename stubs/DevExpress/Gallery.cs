// Stand-in for the DevExpress ribbon gallery control: items with images in groups, shown as check buttons in a flow
// panel; with ItemCheckMode SingleRadio one item stays checked.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon.Gallery
{
  public enum ItemCheckMode { None, SingleCheck, SingleRadio, Multiple }
}

namespace DevExpress.XtraBars.Ribbon
{
  public class GalleryItem
  {
    bool isChecked;
    internal GalleryItemGroup group;
    public Image Image { get; set; }
    public string Caption { get; set; }
    public object Tag { get; set; }
    public bool Checked
    {
      get => isChecked;
      set
      {
        isChecked = value;
        if (value && group?.gallery?.ItemCheckMode == Gallery.ItemCheckMode.SingleRadio)
          foreach (var other in group.gallery.Groups.SelectMany(g => g.Items).Where(i => i != this)) other.isChecked = false;
        group?.gallery?.Refresh();
      }
    }
  }

  public class GalleryItemCollection : Collection<GalleryItem>
  {
    internal GalleryItemGroup group;
    protected override void InsertItem(int index, GalleryItem item) { item.group = group; base.InsertItem(index, item); group.gallery?.Refresh(); }
  }

  public class GalleryItemGroup
  {
    internal BaseGallery gallery;
    public GalleryItemGroup() { Items = new GalleryItemCollection { group = this }; }
    public string Caption { get; set; }
    public GalleryItemCollection Items { get; }
  }

  public class GalleryItemGroupCollection : Collection<GalleryItemGroup>
  {
    internal BaseGallery gallery;
    protected override void InsertItem(int index, GalleryItemGroup item) { item.gallery = gallery; base.InsertItem(index, item); gallery.Refresh(); }
    public void AddRange(GalleryItemGroup[] groups) { foreach (var g in groups) Add(g); }
  }

  public class BaseGallery
  {
    internal FlowLayoutPanel panel;
    public BaseGallery() { Groups = new GalleryItemGroupCollection { gallery = this }; }
    public GalleryItemGroupCollection Groups { get; }
    public bool FixedImageSize { get; set; }
    public Gallery.ItemCheckMode ItemCheckMode { get; set; }

    internal void Refresh()
    {
      if (panel == null) return;
      panel.Controls.Clear();
      foreach (var item in Groups.SelectMany(g => g.Items))
      {
        var box = new CheckBox { Appearance = Appearance.Button, Image = item.Image, Text = item.Caption ?? Convert.ToString(item.Tag), AutoSize = true, Checked = item.Checked, TextImageRelation = TextImageRelation.ImageAboveText };
        box.Click += (s, e) => item.Checked = ItemCheckMode == Gallery.ItemCheckMode.SingleRadio || !item.Checked;
        panel.Controls.Add(box);
      }
    }
  }

  public class GalleryControlClient : Panel
  {
    public GalleryControl GalleryControl { get; set; }
  }

  public class GalleryControl : Panel, System.ComponentModel.ISupportInitialize
  {
    public void BeginInit() { }
    public void EndInit() { }
    public GalleryControl()
    {
      Gallery.panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
      Controls.Add(Gallery.panel);
    }
    public BaseGallery Gallery { get; } = new BaseGallery();
    public int DesignGalleryGroupIndex { get; set; }
    public int DesignGalleryItemIndex { get; set; }
  }
}
