using System;
using System.Data;
using System.Linq;
using System.Reflection;
using AisClientModuleIssoView;
using AisClientModuleIssoView.ais7GridControl;
using AisDatabaseCore;
using AisIssoManagementUI.IssoTree;
using AisModuleCore;
using DevExpress.XtraGrid.Views.BandedGrid;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Разделы карточки с ленточной сеткой "главная-подчиненная" (018 ais7MasterDetialGridControl): прочность бетона моста
  /// 1400 (db/34_banded_sections.sql) - участки слева, по ленте на каждый год испытаний. Карточка открывается за проверкой
  /// доступа, как в IssoCardWindowTests.
  /// </summary>
  public class BandedSectionsWindowTests : IClassFixture<RunningServer>
  {
    const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    static T field<T>(object o, string name) => (T)o.GetType().GetField(name, any).GetValue(o);

    /// <summary>Раздел дерева карточки (как выбор узла дерева при "Все группы параметров")</summary>
    static aisIssoPartObject part(aisIssoViewForm form, string table)
    {
      field<DevExpress.XtraBars.BarCheckItem>(form, "allItemsCItem").Checked = true;
      var tree = field<DevExpress.XtraTreeList.TreeList>(form, "trList");
      tree.FocusedNode = tree.LocateNode(n => ((aisIssoTreeNodeUI)n.GetValue(0)).NodeTable.Name == table);
      return form.focusedObject;
    }

    static DataRow[] rows(ais7VGridControlBase grid) =>
      ((DataSet)grid.DataSource.DataSource).Tables[grid.DataSource.DataMember].Rows.Cast<DataRow>().OrderBy(r => Convert.ToInt32(r["n"])).ToArray();

    /// <summary>
    /// Раздел открывается своим редактором (выбор по таблице), показывает основные записи и ленты значений по годам;
    /// значение ленты, измененное и сохраненное, записано в подчиненную таблицу и показано после повторного открытия
    /// </summary>
    [Fact]
    public void BandedSectionShowsMasterAndDetailRowsAndSavesValue()
    {
      const string restore = "update i_concrete_val set strength = 32.5 where c_isso = 1400 and n = 1 and year_t = 2019; " +
        "delete from i_concrete_val where c_isso = 1400 and n = 2 and year_t = 2024";
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        db.ExecSQL(restore);
        var form = (aisIssoViewForm)IssoCardWindowTests.open(1400, true).ModuleForm;
        var section = Assert.IsType<aisIssoPartObject_I_CONCRETE>(part(form, "i_concrete"));
        var grid = section.rootGrid;
        Assert.Equal("ais7MasterDetialGridControl", grid.GetType().Name);
        var view = field<AdvBandedGridView>(grid, "gGridMainView");
        Assert.Equal(new[] { "Параметры", "2019", "2024" }, view.Bands.Select(b => b.Caption));
        var shown = rows(grid);
        Assert.Equal(new[] { "Опора 1", "Пролетное строение 1" }, shown.Select(r => r["place"].ToString()));
        Assert.Equal(new object[] { 32.5m, 30.1m, 41.0m, DBNull.Value },
          new[] { shown[0]["strength_2019"], shown[0]["strength_2024"], shown[1]["strength_2019"], shown[1]["strength_2024"] });
        Assert.Equal("ударный импульс", shown[0]["method_2024"]);

        shown[0]["strength_2019"] = 33.2m;
        shown[1]["strength_2024"] = 39.5m;
        Assert.True(grid.Modified);
        Assert.True(grid.DoSave());
        Assert.Equal(33.2m, Convert.ToDecimal(db.ExecSQLScalar("select strength from i_concrete_val where c_isso = 1400 and n = 1 and year_t = 2019")));
        Assert.Equal(39.5m, Convert.ToDecimal(db.ExecSQLScalar("select strength from i_concrete_val where c_isso = 1400 and n = 2 and year_t = 2024")));
        form.Close();

        form = (aisIssoViewForm)IssoCardWindowTests.open(1400, true).ModuleForm;
        shown = rows(part(form, "i_concrete").rootGrid);
        Assert.Equal(33.2m, shown[0]["strength_2019"]);
        Assert.Equal(39.5m, shown[1]["strength_2024"]);
        form.Close();
        db.ExecSQL(restore);
      }));
    }

    /// <summary>
    /// "Добавить набор значений": новая лента (год испытаний из формы новой записи), ее значение сохраняется новой записью
    /// подчиненной таблицы; "Удалить набор значений" (выбор из списка) удаляет ленту и записи этого года
    /// </summary>
    [Fact]
    public void ValueSetAddedSavedAndDeleted()
    {
      const string clean = "delete from i_concrete_val where c_isso = 1400 and year_t = 2025";
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        db.ExecSQL(clean);
        var form = (aisIssoViewForm)IssoCardWindowTests.open(1400, true).ModuleForm;
        var grid = part(form, "i_concrete").rootGrid;
        var view = field<AdvBandedGridView>(grid, "gGridMainView");
        grid.GetType().GetMethod("BNewSubRow_ItemClick", any).Invoke(grid, new object[] { null, null });
        Assert.Equal(new[] { "Параметры", "2019", "2024", "2025" }, view.Bands.Select(b => b.Caption));
        rows(grid)[0]["strength_2025"] = 28.4m;
        Assert.True(grid.DoSave());
        Assert.Equal(28.4m, Convert.ToDecimal(db.ExecSQLScalar("select strength from i_concrete_val where c_isso = 1400 and n = 1 and year_t = 2025")));
        Assert.Equal(0L, Convert.ToInt64(db.ExecSQLScalar("select count(*) from i_concrete_val where c_isso = 1400 and n = 2 and year_t = 2025")));

        grid.GetType().GetMethod("BDeleteSubRow_ItemClick", any).Invoke(grid, new object[] { null, null });
        Assert.Equal(new[] { "Параметры", "2019", "2024" }, view.Bands.Select(b => b.Caption));
        Assert.False(rows(grid)[0].Table.Columns.Contains("strength_2025"));
        Assert.Equal(0L, Convert.ToInt64(db.ExecSQLScalar("select count(*) from i_concrete_val where c_isso = 1400 and year_t = 2025")));
        form.Close();
        db.ExecSQL(clean);
      }, dialog =>
      {
        if (dialog is Ais7UI.Forms.ais7AddRecordForm add)
          ((DevExpress.XtraVerticalGrid.Rows.CategoryRow)add.vGridControlData.Rows[0]).ChildRows[0].Properties.Value = 2025;
        else if (dialog is Ais7UI.Forms.ais7FormSelectFromList list)
          list.Select(2);
        return false;
      }));
    }
    /// <summary>
    /// Схема записи раздела (aisIssoPartObject_CONCRETE_SFCURVE): загруженная из файла сохраняется в поле SXEMA основной
    /// записи и выгружается в файл теми же байтами
    /// </summary>
    [Fact]
    public void SchemeLoadedIntoRecordAndSavedToFile()
    {
      const string clean = "update i_concrete set sxema = null where c_isso = 1400";
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        db.ExecSQL(clean);
        var scheme = System.IO.Path.GetTempFileName();
        System.IO.File.WriteAllText(scheme, "0\nSECTION\n2\nENTITIES\n0\nENDSEC\n0\nEOF\n");
        var form = (aisIssoViewForm)IssoCardWindowTests.open(1400, true).ModuleForm;
        var section = part(form, "i_concrete");
        section.rootGrid.FocusedRecord = rows(section.rootGrid)[1];
        typeof(aisIssoPartObject_CONCRETE_SFCURVE).GetMethod("LoadSxema", any).Invoke(section, new object[] { scheme });
        Assert.Equal(System.IO.File.ReadAllBytes(scheme), (byte[])db.ExecSQLScalar("select sxema from i_concrete where c_isso = 1400 and n = 2"));
        Assert.True(((DevExpress.XtraBars.BarButtonItem)typeof(aisIssoPartObject_CONCRETE_SFCURVE).GetField("bView", any).GetValue(section)).Enabled);
        var saved = scheme + ".dwg";
        typeof(aisIssoPartObject_CONCRETE_SFCURVE).GetMethod("SaveSxema", any).Invoke(section, new object[] { saved });
        Assert.Equal(System.IO.File.ReadAllBytes(scheme), System.IO.File.ReadAllBytes(saved));
        form.Close();
        db.ExecSQL(clean);
        System.IO.File.Delete(scheme);
        System.IO.File.Delete(saved);
      }));
    }
  }
}
