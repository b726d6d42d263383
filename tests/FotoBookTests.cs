using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Ais7ClientModuleFoto;
using Ais7Utils;
using Ais7Admin;
using AisClient;
using AisClientModuleIssoView;
using AisDatabaseCore;
using AisIssoManagementUI.IssoDocs;
using AisIssoManagementUI.IssoTree;
using AisKniga;
using IAis7Connect;
using AisModuleCore;
using AisModuleCoreUI;
using Xunit;
using ZaldeVex;

namespace AisTests
{
  /// <summary>
  /// Перенос изображений сооружения в книгу ИССО (002, кнопка "Перенести в книгу ИССО..."): в мастере выбираются все
  /// изображения и нажимаются "Далее >" и "Готово", сообщение о записи закрывается. Книга ИССО в карточке сооружения
  /// (раздел I_KNIGA над 029) и ее документы в менеджере документов (028): карточка открывается, как в IssoCardWindowTests
  /// </summary>
  public class FotoBookTests : IClassFixture<RunningServer>
  {
    const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    static object call(object o, string name, params object[] args) => o.GetType().GetMethod(name, any).Invoke(o, args);

    static IaisDatabase db => aisAppCoordinator.Instance.GetModule<IaisDatabase>();

    /// <summary>Модуль сооружения 3 с изображениями из файлов, переносимыми в книгу; возвращается файл новой записи книги (распакованный)</summary>
    static (string ext, byte[] data) toBook(ais7FotoView view, params string[] files)
    {
      var module = aisAppCoordinator.Instance.GetModule<ais7ClientModuleFoto>(new aisModuleParams(new[]
      {
        new aisModuleParam(aisModuleParamKey.CIsso, 3), new aisModuleParam(aisModuleParamKey.ModuleType, view)
      }));
      foreach (var f in files)
        using (var ms = new MemoryStream(File.ReadAllBytes(f)))
          call(module, "addItem", ms, Path.GetFileNameWithoutExtension(f), false, null);
      bool done = false;
      new Thread(() =>
      {
        while (!done)
        {
          Thread.Sleep(300);
          foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
            form.BeginInvoke(new Action(() =>
            {
              if (form.IsDisposed) return;
              if (form is ais7FormImageToKniga)
              {
                var page = form.GetType().GetField("wizardPagePhoto", any).GetValue(form);
                if (((Control)page).Visible && !((ais7FormImageToKniga)form).Selected.Any())
                  call(form.GetType().GetField("peSelectAllPhoto", any).GetValue(form), "OnClick", EventArgs.Empty);
                buttons(form).FirstOrDefault(b => b.Visible && b.Enabled && (b.Text == "Далее >" || b.Text == "Готово"))?.PerformClick();
              }
              else form.Close();
            }));
        }
      }) { IsBackground = true }.Start();
      // кнопка "Перенести в книгу ИССО..." модуля
      var button = (DevExpress.XtraBars.BarItem)module.GetType().GetField("bToKniga", any).GetValue(module);
      Assert.True(button.Enabled);
      try { typeof(DevExpress.XtraBars.BarItem).GetMethod("OnClick", any).Invoke(button, new object[] { null }); }
      finally { done = true; }
      module.ModuleForm.Close();

      var row = db.ExecSQLReader("select filetype, docu from i_kniga where c_isso = 3 order by n desc limit 1").Rows.Cast<DataRow>().Single();
      using (var zip = new ZipArchive(new MemoryStream((byte[])row["docu"])))
      using (var ms = new MemoryStream())
      {
        var entry = zip.Entries.Single();
        Assert.Equal("." + row["filetype"], entry.FullName);
        using (var s = entry.Open()) s.CopyTo(ms);
        return ((string)row["filetype"], ms.ToArray());
      }
    }

    static System.Collections.Generic.IEnumerable<Button> buttons(Control c) =>
      c.Controls.Cast<Control>().SelectMany(i => (i is Button b ? new[] { b } : new Button[0]).Concat(buttons(i)));

    [Fact]
    public void PhotosGoToBookAsOnePdfAndDrawingsAsOnePdfEach()
    {
      ClientTests.inClientDomain(domain => Assert.True(domain.GetData("error") == null, (string)domain.GetData("error")), () =>
      {
        try
        {
          if (!(aisUICoordinator.Instance.ApplicationForm is Form main) || main.IsDisposed)
            Program.Open(new aisDbSet { Id = 1, Name = "Тестовая база 1" }).Show();
          db.ExecSQL("delete from i_foto where c_isso = 3; delete from i_sxema where c_isso = 3; delete from i_kniga where c_isso = 3");
          var photos = new[] { Color.Red, Color.Blue }.Select(c =>
          {
            string f = Path.Combine(Path.GetTempPath(), "kniga_" + c.Name + ".jpg");
            using (var bmp = new Bitmap(64, 48))
            {
              using (var g = Graphics.FromImage(bmp)) g.Clear(c);
              bmp.Save(f, ImageFormat.Jpeg);
            }
            return f;
          }).ToArray();
          var (ext, pdf) = toBook(ais7FotoView.Foto, photos);
          Assert.Equal("pdf", ext);
          string text = Encoding.ASCII.GetString(pdf);
          Assert.StartsWith("%PDF-", text);
          // подписи фотографий (текст страниц - в UTF-16, шестнадцатеричными строками)
          foreach (var title in new[] { "kniga_Red", "kniga_Blue" })
            Assert.Contains(string.Concat(title.Select(c => ((int)c).ToString("X4"))), text);

          string dxf = Path.Combine(Path.GetTempPath(), "kniga_sxema.dxf");
          File.WriteAllText(dxf, "0\nSECTION\n2\nENTITIES\n0\nLINE\n10\n0\n20\n0\n11\n100\n21\n50\n0\nTEXT\n10\n5\n20\n40\n40\n2.5\n1\nOPORA 1\n0\nENDSEC\n0\nEOF\n");
          var (zipExt, zipped) = toBook(ais7FotoView.Sxema, dxf);
          Assert.Equal("zip", zipExt);
          using (var zip = new ZipArchive(new MemoryStream(zipped)))
          using (var ms = new MemoryStream())
          {
            var entry = zip.Entries.Single();
            Assert.Equal("kniga_sxema.pdf", entry.FullName);
            using (var s = entry.Open()) s.CopyTo(ms);
            text = Encoding.ASCII.GetString(ms.ToArray());
          }
          Assert.StartsWith("%PDF-", text);
          Assert.Contains("OPORA 1", text);
          Assert.Equal(2, db.ExecSQLScalar<int>("select count(*) from i_kniga where c_isso = 3"));
          AppDomain.CurrentDomain.SetData("error", null);
        }
        catch (Exception ex) { AppDomain.CurrentDomain.SetData("error", ex.ToString()); }
        finally { db.ExecSQL("delete from i_foto where c_isso = 3; delete from i_sxema where c_isso = 3; delete from i_kniga where c_isso = 3"); }
      });
    }

    /// <summary>Раздел "Книга ИССО" карточки сооружения 3 (как выбор узла дерева при "Все группы параметров")</summary>
    static aisIssoPartObject_I_KNIGA bookPart(out aisIssoViewForm form)
    {
      form = (aisIssoViewForm)IssoCardWindowTests.open(3, true).ModuleForm;
      ((DevExpress.XtraBars.BarCheckItem)form.GetType().GetField("allItemsCItem", any).GetValue(form)).Checked = true;
      var tree = (DevExpress.XtraTreeList.TreeList)form.GetType().GetField("trList", any).GetValue(form);
      tree.FocusedNode = tree.LocateNode(n => ((aisIssoTreeNodeUI)n.GetValue(0)).NodeTable.Name == "i_kniga");
      return Assert.IsType<aisIssoPartObject_I_KNIGA>(form.focusedObject);
    }

    static DevExpress.XtraTreeList.TreeList bookTree(aisIssoPartObject_I_KNIGA book) =>
      (DevExpress.XtraTreeList.TreeList)typeof(aisIssoPartObject_I_KNIGA).GetField("bookTree", any).GetValue(book);

    /// <summary>
    /// Документ из файла добавляется в книгу карточки, книга его показывает; "Открыть документ" передает его через менеджер
    /// документов программе, сопоставленной файлу (здесь - своя xdg-open: меняет файл и завершается); менеджер замечает
    /// изменение, на вопрос о сохранении - "Да", и документ записан в базу. Пока документ открыт, повторно он не открывается
    /// </summary>
    [Fact]
    public void BookDocumentOpenedChangedInItsProgramSavedBack()
    {
      ClientTests.inClientDomain(domain => Assert.True(domain.GetData("error") == null, (string)domain.GetData("error")), () =>
      {
        string path = Environment.GetEnvironmentVariable("PATH");
        try
        {
          IssoCardWindowTests.inMainWindow(() =>
          {
            db.ExecSQL("delete from i_kniga where c_isso = 3");
            string file = Path.Combine(Path.GetTempPath(), "Акт осмотра.txt");
            File.WriteAllText(file, "первая редакция");
            var book = bookPart(out var form);
            var item = book.AddDocument(file);
            Assert.Equal("первая редакция", Encoding.UTF8.GetString(new aisKnigaItem(3, item.n).UnzippedDocData()));
            Assert.Equal(item.ToString(), bookTree(book).FocusedNode.GetValue(0).ToString());
            Assert.StartsWith("Акт осмотра (", item.ToString());

            string dir = Path.Combine(Path.GetTempPath(), "kniga_opener");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "xdg-open"), "#!/bin/sh\nsleep 2\nprintf 'вторая редакция' > \"$1\"\n");
            Process.Start("chmod", "+x \"" + Path.Combine(dir, "xdg-open") + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            var docs = aisAppCoordinator.Instance.GetModule<aisClientModuleDocManager>();
            Func<int> opened = () => (int)docs.GetType().GetProperty("Count", any).GetValue(docs);
            Assert.True(book.OpenDocument());
            Assert.Equal(1, opened());
            Assert.False(book.OpenDocument());
            // пока документ правится, пользователь допущен к базе, как при запуске клиента (Program.Main до слота лицензии;
            // администратор - по группе пользователя процесса сервера): с правом на менеджер документов задается вопрос о
            // записи в базу (допуск - после чтения описаний таблиц: клиент их хранит, а без ролей они только для чтения)
            Assert.NotEqual(Guid.Empty, aisBinding.GetChannel<IaisClientStart>().CheckUser(1));
            for (var until = DateTime.Now.AddSeconds(40); opened() > 0 && DateTime.Now < until; Thread.Sleep(100))
              Application.DoEvents();
            Assert.Equal(0, opened());
            Assert.Equal("вторая редакция", Encoding.UTF8.GetString(new aisKnigaItem(3, item.n).UnzippedDocData()));
            form.Close();
          }, f => f.Text == "Менеджер документов" && (f.DialogResult = DialogResult.Yes) == DialogResult.Yes);
          AppDomain.CurrentDomain.SetData("error", null);
        }
        catch (Exception ex) { AppDomain.CurrentDomain.SetData("error", ex.ToString()); }
        finally
        {
          Environment.SetEnvironmentVariable("PATH", path);
          aisBinding.GetChannel<IaisClientStart>().Disconnect(1);
          db.ExecSQL("delete from i_kniga where c_isso = 3");
        }
      });
    }

    /// <summary>Файл больше 20 Мб в книгу не добавляется: сообщение о размере, записи нет</summary>
    [Fact]
    public void BookRefusesFileOver20Mb()
    {
      ClientTests.inClientDomain(domain => Assert.True(domain.GetData("error") == null, (string)domain.GetData("error")), () =>
      {
        try
        {
          IssoCardWindowTests.inMainWindow(() =>
          {
            db.ExecSQL("delete from i_kniga where c_isso = 3");
            string file = Path.Combine(Path.GetTempPath(), "kniga_big.pdf");
            using (var fs = File.Create(file)) fs.SetLength(21L * 1024 * 1024);
            var book = bookPart(out var form);
            Assert.Contains("20Мб", Assert.ThrowsAny<Exception>(() => book.AddDocument(file)).Message);
            Assert.Equal(0, db.ExecSQLScalar<int>("select count(*) from i_kniga where c_isso = 3"));
            File.Delete(file);
            form.Close();
          });
          AppDomain.CurrentDomain.SetData("error", null);
        }
        catch (Exception ex) { AppDomain.CurrentDomain.SetData("error", ex.ToString()); }
      });
    }
  }
}
