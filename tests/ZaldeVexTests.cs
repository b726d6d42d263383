using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AisDatabaseCore;
using AisModuleCore;
using AisWinServer;
using Xunit;
using ZaldeVex;

namespace AisTests
{
  public class ZaldeVexTests
  {
    static byte[] Png(Color color, int width, int height)
    {
      using (var bm = new Bitmap(width, height))
      using (var ms = new MemoryStream())
      {
        using (var gr = Graphics.FromImage(bm)) gr.Clear(color);
        bm.Save(ms, ImageFormat.Png);
        return ms.ToArray();
      }
    }

    /// <summary>Данные в просмотрщик и ожидание загрузки (OnLoad приходит через очередь сообщений)</summary>
    static void Load(zaldeVex viewer, byte[] data)
    {
      bool loaded = false;
      viewer.OnLoad += (s, e) => loaded = true;
      viewer.ImageData = data;
      for (int i = 0; i < 100 && !loaded; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
      Assert.True(loaded);
    }

    [Fact]
    public void ViewerShowsImageFromFileFittedToWindow()
    {
      string file = Path.GetTempFileName();
      File.WriteAllBytes(file, Png(Color.Red, 400, 200));
      using (var viewer = new zaldeVex { UserEnabled = true, Size = new Size(200, 200) })
      {
        var handle = viewer.Handle;
        Load(viewer, File.ReadAllBytes(file));
        Assert.True(viewer.IsLoaded && viewer.RasterImage);
        Assert.Equal(new Point(400, 200), viewer.ImageSize);
        Assert.Equal("png", viewer.ImageExt);
        Assert.Equal(0.5f, viewer.ScaleValue);   // вписано в окно 200x200

        using (var shot = new Bitmap(200, 200))
        {
          viewer.DrawToBitmap(shot, new Rectangle(0, 0, 200, 200));
          Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(100, 100).ToArgb());  // картинка по центру
          Assert.Equal(Color.White.ToArgb(), shot.GetPixel(100, 10).ToArgb()); // поле над ней
        }
      }
      File.Delete(file);
    }

    [Fact]
    public void DrawingReadsStructureCode()
    {
      string dxf = "0\nSECTION\n2\nENTITIES\n0\nLINE\n10\n0\n20\n0\n11\n100\n21\n50\n0\nTEXT\n10\n5\n20\n40\n40\n2.5\n1\nКод ИССО 1000123\n0\nENDSEC\n0\nEOF\n";
      var image = new ais7ImageCad(System.Text.Encoding.Default.GetBytes(dxf), AisImageCore.aisImageType.DXF, null);
      Assert.True(image.IsAbsSize);
      Assert.True(image.IsIssoBoxExists);
      Assert.Equal(1000123, image.CIsso);
    }

    [Fact]
    public void TallDrawingExportsToPortraitPage()
    {
      string dxf = "0\nSECTION\n2\nENTITIES\n0\nLINE\n10\n0\n20\n0\n11\n50\n21\n100\n0\nENDSEC\n0\nEOF\n";
      var image = new ais7ImageCad(System.Text.Encoding.Default.GetBytes(dxf), AisImageCore.aisImageType.DXF, null);
      var box = System.Text.RegularExpressions.Regex.Match(System.Text.Encoding.ASCII.GetString(image.ExportToPdf()), @"/MediaBox \[0 0 ([\d.]+) ([\d.]+)\]");
      Assert.True(double.Parse(box.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) < double.Parse(box.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture));
    }

    [Fact]
    public void CopyOfDrawingDrawsAfterSourceIsFreed()
    {
      // растровый чертеж (gif) и его копия (Clone, как в просмотрщике): освобождение исходного не трогает копию
      byte[] gif;
      using (var bm = new Bitmap(40, 20))
      using (var ms = new MemoryStream())
      {
        using (var gr = Graphics.FromImage(bm)) gr.Clear(Color.Red);
        bm.Save(ms, ImageFormat.Gif);
        gif = ms.ToArray();
      }
      var source = new ais7ImageCad(gif, AisImageCore.aisImageType.GIF, null);
      var copy = ais7ImageBase.Clone(source);
      source.FreeImage();
      using (var shot = new Bitmap(40, 20))
      {
        using (var gr = Graphics.FromImage(shot)) copy.Draw(gr, new RectangleF(0, 0, 40, 20));
        Color c = shot.GetPixel(20, 10); // красный из палитры gif
        Assert.True(c.R > 200 && c.G < 50 && c.B < 50);
      }
    }

    [System.Runtime.InteropServices.DllImport("libc")] static extern int readlink(string path, byte[] buf, int size);

    /// <summary>Файлы pdf, открытые процессом (/proc/self/fd)</summary>
    static int OpenPdfFiles() => Directory.GetFiles("/proc/self/fd").Count(fd =>
    {
      var buf = new byte[4096];
      int n = readlink(fd, buf, buf.Length);
      return n > 0 && System.Text.Encoding.UTF8.GetString(buf, 0, n).EndsWith(".pdf");
    });

    [Fact]
    public void FreedPdfClosesItsDocumentAndCopyKeepsOwn()
    {
      // pdf в просмотрщике, его копия (Clone) и освобождение (новое изображение, закрытие): документ закрыт, копия цела
      if (aisAppCoordinator.Instance == null) aisAppCoordinator.Init();
      string text = "%PDF-1.1\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj\n2 0 obj<</Type/Pages/Kids[3 0 R]/Count 1>>endobj\n"
        + "3 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 100 50]>>endobj\ntrailer<</Root 1 0 R>>\n%%EOF\n";
      int before = OpenPdfFiles();
      var pdf = new ais7ImagePdf(System.Text.Encoding.ASCII.GetBytes(text), AisImageCore.aisImageType.PDF, null, true);
      var copy = (ais7ImagePdf)ais7ImageBase.Clone(pdf);
      pdf.FreeImage();
      Assert.Equal(new TallaRel.aisPoint(100, 50), copy.AbsPageSize(0));
      copy.FreeImage();
      Assert.Equal(before, OpenPdfFiles());
    }

    [Fact]
    public void EmptyViewerHasNothingToPrint()
    {
      using (var viewer = new zaldeVex())
      {
        Assert.False(viewer.CanExportToPdf);
        viewer.PrintPreview(); // пункт "Печать" контекстного меню
      }
    }
  }

  public class WinServerTests : IClassFixture<DatabaseFixture>
  {
    readonly DatabaseFixture f;
    public WinServerTests(DatabaseFixture fixture) => f = fixture;

    [Fact]
    public void UpdatePreviewStoresSmallImageOfEachPhoto()
    {
      ((IaisModule)new aisWinServerCAD()).Init(); // как при загрузке модулей сервера: регистрирует преобразователь изображений
      var db = f.Db;
      db.ExecSQL("drop table if exists zaldevex_test_foto");
      db.ExecSQL("create table zaldevex_test_foto (c_isso int, n int, foto bytea, preview bytea)");
      try
      {
        byte[] foto;
        using (var bm = new Bitmap(1000, 500))
        using (var ms = new MemoryStream())
        {
          bm.Save(ms, ImageFormat.Jpeg);
          foto = ms.ToArray();
        }
        db.ExecSQL(null, "insert into zaldevex_test_foto values (1, 1, @foto, null), (1, 2, null, null)",
          new[] { new aisDbParam { PName = "foto", PType = aisDbDataType.db_bytea, PValue = foto } });

        ((IaisWinServerCAD)new aisWinServerCAD()).UpdatePreview(1, "foto", "zaldevex_test_foto");

        using (var preview = Image.FromStream(new MemoryStream((byte[])db.ExecSQLScalar("select preview from zaldevex_test_foto where n = 1"))))
          Assert.Equal(new Size(304, 152), preview.Size);
        Assert.Equal(DBNull.Value, db.ExecSQLScalar("select preview from zaldevex_test_foto where n = 2") ?? DBNull.Value);
      }
      finally
      {
        db.ExecSQL("drop table zaldevex_test_foto");
      }
    }
  }
}
