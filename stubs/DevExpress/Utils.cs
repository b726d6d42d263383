// Stand-in for DevExpress Utils, LookAndFeel and Skins: appearance holders, mouse args, menus; skins are no-ops.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
  public enum HorzAlignment { Default, Near, Center, Far }
  public enum DefaultBoolean { True, False, Default }

  /// <summary>A point with float coordinates (report control locations).</summary>
  public struct PointFloat
  {
    public PointFloat(float x, float y) { X = x; Y = y; }
    public float X { get; set; }
    public float Y { get; set; }
    public static implicit operator System.Drawing.PointF(PointFloat p) => new System.Drawing.PointF(p.X, p.Y);
    public static implicit operator PointFloat(System.Drawing.PointF p) => new PointFloat(p.X, p.Y);
  }

  public class FormatInfo { }

  public class AppearanceOptions
  {
    public bool UseBackColor { get; set; }
    public bool UseForeColor { get; set; }
    public bool UseBorderColor { get; set; }
    public bool UseFont { get; set; }
    public bool UseTextOptions { get; set; }
  }

  public enum WordWrap { Default, Wrap, NoWrap }
  public enum ToolTipAnchor { Default, BottomRight, Cursor, Object }

  public class TextOptions
  {
    public HorzAlignment HAlignment { get; set; }
    public WordWrap WordWrap { get; set; }
  }

  public class SerializableAppearanceObject : AppearanceObject { public Color BackColor2 { get; set; } }

  public class KeyShortcut
  {
    public KeyShortcut(Keys key) { Key = key; }
    public Keys Key { get; }
  }

  /// <summary>Style holder; controls read BackColor/ForeColor/Font when the matching Use* option is set.</summary>
  public class AppearanceObject
  {
    public Color BackColor { get; set; }
    public Color ForeColor { get; set; }
    public Color BorderColor { get; set; }
    public Font Font { get; set; } = Control.DefaultFont;
    public AppearanceOptions Options { get; } = new AppearanceOptions();
    public TextOptions TextOptions { get; } = new TextOptions();

    public void Assign(AppearanceObject source)
    {
      BackColor = source.BackColor; ForeColor = source.ForeColor; BorderColor = source.BorderColor; Font = source.Font;
      Options.UseBackColor = source.Options.UseBackColor; Options.UseForeColor = source.Options.UseForeColor;
      Options.UseBorderColor = source.Options.UseBorderColor; Options.UseFont = source.Options.UseFont;
      Options.UseTextOptions = source.Options.UseTextOptions; TextOptions.HAlignment = source.TextOptions.HAlignment;
    }
  }

  /// <summary>Mouse args that handlers can mark as handled (the editors then skip their own reaction).</summary>
  public class DXMouseEventArgs : MouseEventArgs
  {
    public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
    public bool Handled { get; set; }

    public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e)
    {
      return e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
    }
  }
}

namespace DevExpress.Utils.Menu
{
  public class DXMenuItem
  {
    public DXMenuItem() { }
    public DXMenuItem(string caption) { Caption = caption; }
    public DXMenuItem(string caption, EventHandler click) { Caption = caption; Click += click; }
    public string Caption { get; set; }
    public bool Enabled { get; set; } = true;
    public bool BeginGroup { get; set; }
    internal void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);
    public event EventHandler Click;
  }

  public class DXMenuItemCollection : Collection<DXMenuItem>
  {
    public new int Add(DXMenuItem item) { base.Add(item); return Count - 1; }
  }

  public class DXPopupMenu : DXMenuItem
  {
    public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();
  }
}

namespace DevExpress.Utils.Serializing
{
  public enum XtraSerializationVisibility { Hidden, Visible, Content, Collection, Reference, SimpleCollection, NameCollection }

  [AttributeUsage(AttributeTargets.Property)]
  public class XtraSerializablePropertyAttribute : Attribute
  {
    public XtraSerializablePropertyAttribute() { }
    public XtraSerializablePropertyAttribute(XtraSerializationVisibility visibility) { Visibility = visibility; }
    public XtraSerializationVisibility Visibility { get; }
  }
}

namespace DevExpress.LookAndFeel
{
  public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

  /// <summary>Skin settings are kept but not drawn: the controls keep the system look.</summary>
  public class UserLookAndFeel
  {
    public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
    public string SkinName { get; set; } = "";
    public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
    public bool UseDefaultLookAndFeel { get; set; } = true;
    public bool UseWindowsXPTheme { get; set; }

    public void SetSkinStyle(string skinName) { SkinName = skinName; Style = LookAndFeelStyle.Skin; }
  }
}

namespace DevExpress.Skins
{
  public class SkinColors
  {
    readonly Dictionary<string, Color> colors = new Dictionary<string, Color>
    {
      { "Control", SystemColors.Control }, { "Highlight", SystemColors.Highlight }, { "ReadOnly", SystemColors.ControlLight },
    };
    public Color this[string name] => colors.TryGetValue(name, out var c) ? c : Color.Empty;
  }

  public class Skin
  {
    public SkinColors Colors { get; } = new SkinColors();
  }

  /// <summary>Every look and feel has the system colours as its skin.</summary>
  public static class CommonSkins
  {
    static readonly Skin skin = new Skin();
    public static Skin GetSkin(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel) => skin;
  }
}
