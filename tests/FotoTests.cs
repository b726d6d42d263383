using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AisConfig;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Ais7ClientModuleFoto;
using Ais7ImportExportCore.FileContents;
using Ais7IssoManagement.Requests;
using Ais7Utils;
using Ais7Admin;
using Ais7Admin.WCF;
using AisClient;
using AisDatabaseCore;
using AisModuleCore;
using AisModuleCoreUI;
using AisWinServer;
using IAis7Connect;
using Xunit;
using ZaldeVex;

namespace AisTests
{
  /// <summary>
  /// Копия сервера из bin/ на порту клиентского домена (WebServerTests.serverOnClientPort), запущенная на время тестов класса
  /// </summary>
  public class RunningServer : IDisposable
  {
    readonly monoProcess server = WebServerTests.serverOnClientPort();

    public RunningServer() => Assert.True(server.WaitFor("Сервер запущен"), server.Output);

    public void Dispose() => server.Dispose();
  }

  /// <summary>
  /// Модуль изображений (002) в главном окне клиента; выбор файлов в диалогах заменяют вызовы того, что делается с выбранным файлом
  /// </summary>
  public class FotoTests : IClassFixture<RunningServer>
  {
    internal static ais7ClientModuleFoto open(int cIsso, ais7FotoView view)
    {
      // под Mono в домене, не первом в процессе, завершение запроса WCF, отправленное в контекст синхронизации WinForms
      // ожидающего потока, теряется, и вызов ждет вечно: окна модуля создаются без этого контекста
      WindowsFormsSynchronizationContext.AutoInstall = false;
      Program.Open(new aisDbSet { Id = 1, Name = "Тестовая база 1" }).Show();
      // изображения прежних запусков (оба теста - сооружение 3)
      aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL("delete from i_foto where c_isso = 3; delete from i_sxema where c_isso = 3");
      return aisAppCoordinator.Instance.GetModule<ais7ClientModuleFoto>(new aisModuleParams(new[]
      {
        new aisModuleParam(aisModuleParamKey.CIsso, cIsso), new aisModuleParam(aisModuleParamKey.ModuleType, view)
      }));
    }

    static object call(object o, string name, params object[] args) =>
      o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

    static T field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

    /// <summary>
    /// Как addItems для файла, выбранного в диалоге
    /// </summary>
    static void add(ais7ClientModuleFoto module, string file)
    {
      using (var ms = new MemoryStream(File.ReadAllBytes(file)))
        call(module, "addItem", ms, Path.GetFileNameWithoutExtension(file), false, null);
    }

    static short[] stored(string table, int cIsso, string also = "") =>
      aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader($"select n from {table} where c_isso = @c_isso{also} order by n",
        new[] { new aisDbParam { PName = "c_isso", PType = aisDbDataType.db_integer, PValue = cIsso } })
        .Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToInt16(r["n"])).ToArray();

    [Fact]
    public void PhotosAddDeleteZoomAndSaveBackIdentical()
    {
      ClientTests.inClientDomain(null, () =>
      {
        var files = new[] { Color.Red, Color.Blue }.Select(c =>
        {
          string f = Path.Combine(Path.GetTempPath(), "foto_" + c.Name + ".jpg");
          using (var bmp = new Bitmap(64, 48))
          {
            using (var g = Graphics.FromImage(bmp)) g.Clear(c);
            bmp.Save(f, ImageFormat.Jpeg);
          }
          return f;
        }).ToArray();
        var module = open(3, ais7FotoView.Foto);
        foreach (var f in files) add(module, f);
        short[] n = stored("i_foto", 3);
        Assert.Equal(2, n.Length);

        // замена второй фотографии, отмененная при выбранной первой (ее изображение в базе - NULL), сохранением не записывается
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        Func<object> second = () => db.ExecSQLReader("select foto from i_foto where c_isso = 3 order by n desc").Rows[0][0];
        object before = second();
        var list = field<aisGalleryDb>(module, "fotoList");
        list.SelectByID(n[1]);
        call(module, "setFotoImage", File.ReadAllBytes(files[0]));
        list.SelectByID(n[0]);
        db.ExecSQL("update i_foto set foto = null where c_isso = 3 and n = (select min(n) from i_foto where c_isso = 3)");
        call(module, "doCancel");
        call(module, "doSave");
        Assert.Equal(before, second());

        call(module, "deleteItems", new[] { n[0] });
        Assert.Equal(new[] { n[1] }, stored("i_foto", 3));
        module.ModuleForm.Close();
        aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL("update i_foto set preview = null where c_isso = 3"); // как после doSave

        // открытый снова модуль показывает оставшуюся фотографию
        module = aisAppCoordinator.Instance.GetModule<ais7ClientModuleFoto>(new aisModuleParams(new[]
        {
          new aisModuleParam(aisModuleParamKey.CIsso, 3), new aisModuleParam(aisModuleParamKey.ModuleType, ais7FotoView.Foto)
        }));
        Assert.Equal(1, field<aisGalleryDb>(module, "fotoList").FotoCount);
        Assert.Equal(n[1], (short)field<zaldeVex>(module, "mainFoto").Tag);
        Assert.Equal(new[] { n[1] }, stored("i_foto", 3, " and preview is not null")); // превью, стертое перед открытием, сделал сервер

        // главное превью перед показом на карте (aisGeo.ShowOnMap)
        aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL("update i_foto set preview = null where c_isso = 3");
        aisAppCoordinator.Instance.GetModule<IaisWinServerCAD>().UpdateMainPreview(3);
        Assert.Equal(new[] { n[1] }, stored("i_foto", 3, " and preview is not null"));
        var viewer = field<zaldeVex>(module, "mainFoto");
        viewer.FitToScreen();
        float scale = viewer.ScaleValue;
        viewer.ZoomIn();
        Assert.True(viewer.ScaleValue > scale);

        // как saveImageToDisk после выбора файла
        string saved = Path.GetTempFileName();
        File.WriteAllBytes(saved, viewer.ImageData.ToArray());
        Assert.Equal(File.ReadAllBytes(files[1]), File.ReadAllBytes(saved));
        module.ModuleForm.Close();
      });
    }

    [Fact]
    public void PhotosClosedWhileTheirImagesLoad()
    {
      ClientTests.inClientDomain(domain => Assert.True((bool)domain.GetData("loaded")), () =>
      {
        // окно фотографий сооружения 1 закрывается сразу: изображение догружается в своем потоке через 300 мс,
        // и ошибка там завершила бы клиент (хост тестов ошибки потоков пропускает: видно, кончилась ли загрузка)
        var module = open(1, ais7FotoView.Foto);
        bool loaded = false;
        field<zaldeVex>(module, "mainFoto").OnLoad += (s, e) => loaded = true;
        module.ModuleForm.Close();
        Thread.Sleep(1000);
        AppDomain.CurrentDomain.SetData("loaded", loaded);
      });
    }

    [Fact]
    public void DrawingAddedAndExportedToPdf()
    {
      ClientTests.inClientDomain(null, () =>
      {
        string dxf = Path.Combine(Path.GetTempPath(), "sxema.dxf");
        File.WriteAllText(dxf, "0\nSECTION\n2\nENTITIES\n0\nLINE\n10\n0\n20\n0\n11\n100\n21\n50\n0\nTEXT\n10\n5\n20\n40\n40\n2.5\n1\nOPORA 1\n0\nENDSEC\n0\nEOF\n");
        var module = open(3, ais7FotoView.Sxema);
        add(module, dxf);
        short n = stored("i_sxema", 3).Single();

        field<aisGalleryDb>(module, "fotoList").SelectByID(n);
        var viewer = field<zaldeVex>(module, "mainFoto");
        Assert.True(viewer.IsLoaded);
        // как exportToPdf после выбора файла
        string pdf = Path.GetTempFileName();
        viewer.ExportToPDF(pdf);
        string text = Encoding.ASCII.GetString(File.ReadAllBytes(pdf));
        Assert.StartsWith("%PDF-", text);
        Assert.Contains("OPORA 1", text);
        module.ModuleForm.Close();
      });
    }
  }

  /// <summary>
  /// Экспорт на центральный сервер через контракт сервера (модуль сервера 010, стенд-ин stubs/ExportCentral)
  /// </summary>
  public class ImportExportScreenTests : IClassFixture<RunningServer>
  {
    [Fact]
    public void ExportToCentralServerSendsFileAndListsAttempt()
    {
      string folder = Path.Combine(Path.GetTempPath(), "central" + Guid.NewGuid().ToString("N"));
      var central = new ExportCentral.exportCentral(folder);
      central.Start(9992);
      try
      {
        if (aisAppCoordinator.Instance == null) aisAppCoordinator.Init();
        var export = aisBinding.Connect<Iais7ExportIssoToServer>("127.0.0.1", int.Parse(ConfigurationManager.AppSettings["port"].Trim()));
        Assert.True(export.Started());
        export.StartExport(new System.Collections.Generic.List<int> { 1 }, new ais7RemoteExport { Comments = "проверка" });
        var attempt = Assert.Single(export.GetAttempts());
        Assert.Equal(ais7ExportStatus.Delivered, attempt.RequestStatus);
        Assert.Equal(1, attempt.IssoCount);
        using (var contents = new BinaryFileContents(central.FileOf(attempt.Id)))
          Assert.Equal(new[] { 1 }, contents.header.issolist);
      }
      finally
      {
        central.Stop();
      }
    }
  }
}
