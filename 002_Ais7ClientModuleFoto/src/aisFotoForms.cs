using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using AisModuleCoreUI;
using ZaldeVex;

namespace Ais7ClientModuleFoto
{
  /// <summary>
  /// Окно модуля изображений; ClipboardChanged - при возврате в окно (буфер обмена мог измениться, пока окно было неактивно)
  /// </summary>
  public class aisFormFoto : ais7ClientModuleForm
  {
    public aisFormFoto(AisModuleCore.aisModule module)
    {
      Module = module;
      Activated += (s, e) => ClipboardChanged?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler ClipboardChanged;
  }

  /// <summary>
  /// Вырезание части изображения: прямоугольник выделяется мышью, OK дает вырезанную часть (Cropped, JPEG)
  /// </summary>
  public class aisFormCut : DevExpress.XtraEditors.XtraForm
  {
    readonly Image image;
    readonly PictureBox box = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
    Point start;
    /// <summary>
    /// Выделенная часть в координатах изображения
    /// </summary>
    public Rectangle Selection { get; set; }

    public aisFormCut(IClientModuleFotoParent parent, byte[] data)
    {
      image = Image.FromStream(new MemoryStream(data));
      Text = "Вырезать часть изображения";
      StartPosition = FormStartPosition.CenterParent;
      ClientSize = new Size(640, 480);
      box.Image = image;
      Selection = new Rectangle(Point.Empty, image.Size);
      box.MouseDown += (s, e) => start = ToImage(e.Location);
      box.MouseUp += (s, e) =>
      {
        var end = ToImage(e.Location);
        Selection = Rectangle.FromLTRB(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y), Math.Max(start.X, end.X), Math.Max(start.Y, end.Y));
        box.Invalidate();
      };
      box.Paint += (s, e) =>
      {
        float k = Scale();
        var o = Offset(k);
        e.Graphics.DrawRectangle(Pens.Red, o.X + Selection.X * k, o.Y + Selection.Y * k, Selection.Width * k, Selection.Height * k);
      };
      var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
      var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
      var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
      buttons.Controls.AddRange(new Control[] { ok, cancel });
      Controls.Add(box);
      Controls.Add(buttons);
    }

    float Scale() => Math.Min((float)box.Width / image.Width, (float)box.Height / image.Height);
    PointF Offset(float k) => new PointF((box.Width - image.Width * k) / 2, (box.Height - image.Height * k) / 2);

    Point ToImage(Point p)
    {
      float k = Scale();
      var o = Offset(k);
      return new Point(Math.Max(0, Math.Min(image.Width, (int)((p.X - o.X) / k))), Math.Max(0, Math.Min(image.Height, (int)((p.Y - o.Y) / k))));
    }

    /// <summary>
    /// Вырезанная часть изображения
    /// </summary>
    public byte[] Cropped
    {
      get
      {
        var rect = Rectangle.Intersect(Selection, new Rectangle(Point.Empty, image.Size));
        using (var part = new Bitmap(rect.Width, rect.Height))
        using (var ms = new MemoryStream())
        {
          using (var g = Graphics.FromImage(part))
            g.DrawImage(image, new Rectangle(Point.Empty, rect.Size), rect, GraphicsUnit.Pixel);
          part.Save(ms, ImageFormat.Jpeg);
          return ms.ToArray();
        }
      }
    }
  }

  /// <summary>
  /// Яркость и контраст изображения: ползунки, просмотр, OK дает измененное изображение (Stream, JPEG)
  /// </summary>
  public class ais7FormBrightness : DevExpress.XtraEditors.XtraForm
  {
    readonly Image image;
    readonly PictureBox box = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
    readonly TrackBar brightness = new TrackBar { Dock = DockStyle.Bottom, Minimum = -100, Maximum = 100, TickFrequency = 10 };
    readonly TrackBar contrast = new TrackBar { Dock = DockStyle.Bottom, Minimum = -100, Maximum = 100, TickFrequency = 10 };

    public ais7FormBrightness(Image image)
    {
      this.image = new Bitmap(image);
      Text = "Яркость/контраст";
      StartPosition = FormStartPosition.CenterParent;
      ClientSize = new Size(640, 560);
      var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
      var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
      var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
      buttons.Controls.AddRange(new Control[] { ok, cancel });
      Controls.Add(box);
      Controls.Add(new Label { Text = "Яркость", Dock = DockStyle.Bottom });
      Controls.Add(brightness);
      Controls.Add(new Label { Text = "Контраст", Dock = DockStyle.Bottom });
      Controls.Add(contrast);
      Controls.Add(buttons);
      brightness.ValueChanged += (s, e) => Preview();
      contrast.ValueChanged += (s, e) => Preview();
      Preview();
    }

    public int Brightness { get => brightness.Value; set => brightness.Value = value; }
    public int Contrast { get => contrast.Value; set => contrast.Value = value; }

    void Preview() { var old = box.Image; box.Image = Adjusted(); if (old != null && old != image) old.Dispose(); }

    Bitmap Adjusted()
    {
      float c = 1 + contrast.Value / 100f, b = brightness.Value / 100f, t = (1 - c) / 2 + b;
      var matrix = new ColorMatrix(new[]
      {
        new[] { c, 0, 0, 0, 0f }, new[] { 0, c, 0, 0, 0f }, new[] { 0, 0, c, 0, 0f }, new[] { 0, 0, 0, 1, 0f }, new[] { t, t, t, 0, 1f },
      });
      var result = new Bitmap(image.Width, image.Height);
      using (var g = Graphics.FromImage(result))
      using (var attributes = new ImageAttributes())
      {
        attributes.SetColorMatrix(matrix);
        g.DrawImage(image, new Rectangle(Point.Empty, image.Size), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
      }
      return result;
    }

    /// <summary>
    /// Измененное изображение
    /// </summary>
    public byte[] Stream
    {
      get
      {
        using (var bmp = Adjusted())
        using (var ms = new MemoryStream())
        {
          bmp.Save(ms, ImageFormat.Jpeg);
          return ms.ToArray();
        }
      }
    }
  }
}
