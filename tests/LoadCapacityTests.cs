using System.Collections.Generic;
using System.Data;
using System.Linq;
using AisClientModuleIssoView;
using AisDatabaseCore;
using AisModuleCore;
using AisIssoEnum;
using AisLog;
using TallaRel;
using TorvoTra;
using TorvoTra.Calculate;
using TorvoTra.CheckPoint;
using TorvoTra.PassType;
using TorvoTra.SfData;
using Xunit;

namespace AisTests
{
  public class LoadCapacityTests
  {
    // moment at midspan of a simply supported 12 m span: 0 at the supports, L/4 = 3 at y = 6
    static double midMoment(double y) { return y <= 6 ? y / 2 : (12 - y) / 2; }

    static ais7Surface spanSurface()
    {
      var pts = new List<aisVector3D>();
      for (int x = 0; x <= 6; x++)
        for (int y = 0; y <= 12; y++)
          pts.Add(new aisVector3D(x, y, midMoment(y)));
      var sf = new ais7Surface();
      sf.LoadFromPoints(pts.ToArray());
      return sf;
    }

    [Fact]
    public void SurfaceProfileAndLoadedLength()
    {
      var sf = spanSurface();
      Assert.True(sf.Valid);
      var profile = sf.GetProfileY(3);
      Assert.Equal(3, profile.GetOrdinat(6), 3);
      Assert.Equal(1.5, profile.GetOrdinat(3), 3);
      Assert.Equal(12, sf.Length, 3);

      // one N-30 truck standing in the column at x = 3: the loaded length is the positive part under its axles
      var n = ais7Nagruzka.Create(ais7PcNItemId.N_30);
      var col = new ais7PcColumn(3, 0);
      col.AddAts(new ais7PcColumn.AtsInfo(1, 10, true, new double[0]));
      var cols = new ais7PcColumns(new[] { col });
      Assert.Equal(12, new ais7Lambda(0, sf, cols, n, 1).L2, 3);
      // a column just past the slab's edge takes the profile half a wheel track inside; the other sign loads its negative part, none here
      var edge = new ais7PcColumn(6.5, 0);
      edge.AddAts(new ais7PcColumn.AtsInfo(1, 10, true, new double[0]));
      Assert.Equal(0, new ais7Lambda(0, sf, new ais7PcColumns(new[] { edge }), n, -1).L2, 3);

      // an influence line whose positive part is 0..8 m: the axles stand there, so the loaded length is 8 m
      var line = new ais7PlotData();
      line.PointsList.AddRange(new[] { new aisVector2D(0, 0), new aisVector2D(4, 2), new aisVector2D(8, 0), new aisVector2D(12, -1), new aisVector2D(14, 0) });
      Assert.Equal(8, new ais7Lambda(0, line, cols, n, 1).L2, 3);
      // the other sign loads the negative part only
      Assert.Equal(6, new ais7Lambda(0, line, cols, n, -1).L2, 3);
    }

    [Fact]
    public void VehicleSchemeAxleLoads()
    {
      var n = ais7Nagruzka.Create(ais7PcNItemId.N_30);
      Assert.Equal(30, n.FullWeight, 6);
      var sx = n.LSxema();
      Assert.Equal(new[] { 1.0, 7.0, 8.6 }, sx.Wheels.Select(w => w.X).ToArray());
      Assert.Equal(new[] { 6.0, 12.0, 12.0 }, sx.Wheels.Select(w => w.S).ToArray());
      Assert.Equal(0.95, sx.WheelsDelta, 6);

      // the truck's front at y = 0 on the midspan moment line: 6·0.5 + 12·2.5 + 12·1.7
      var line = new aisPoints2D(Enumerable.Range(0, 13).Select(y => new aisVector2D(y, midMoment(y))));
      double strain;
      var ord = sx.GetCStrain(line, 0, out strain);
      Assert.Equal(new[] { 0.5, 2.5, 1.7 }, ord.Select(o => System.Math.Round(o, 6)).ToArray());
      Assert.Equal(6 * 0.5 + 12 * 2.5 + 12 * 1.7, strain, 6);

      // on the surface each axle splits between its two wheels 1.9 m apart
      n.GetCStrain(spanSurface(), 3, 0, out double sfStrain);
      Assert.Equal(strain, sfStrain, 3);

      // the weight distribution compares equal to itself and less to another vehicle
      Assert.Equal(1, n.Equals(n.Density), 6);
      Assert.True(n.Equals(ais7Nagruzka.Create(ais7PcNItemId.N_13).Density) < 0.5);
      Assert.Null(ais7Nagruzka.Create(999));
    }

    [Fact]
    public void CheckDataRejectsBadInput()
    {
      // the check point class is found by its type code
      Assert.Equal(typeof(ais7CheckPoint_Compare), ais7CheckPoint.GetCpType(CpSubType.st70));
      Assert.Null(ais7CheckPoint.GetCpType(CpSubType.stNone));
      var cp = (ais7CheckPoint_Compare)ais7CheckPoint.Create(CpSubType.st70);

      // no influence line and no design loads
      var res = cp.CheckData();
      Assert.Contains(res, i => i.Text == "Отсутствуют данные линии влияния" && i.ItemType == aisLogItemType.Error);
      Assert.Contains(res, i => i.Text == "Отсутствует значение \"Проектные нагрузки\"" && i.ItemType == aisLogItemType.Fatal);
      Assert.Equal(aisLogItemType.Fatal, res.CDataType);

      // with an influence line and design loads set, nothing is left to report
      cp.plotData.PointsList.AddRange(new[] { new aisVector2D(0, 0), new aisVector2D(6, 3), new aisVector2D(12, 0) });
      cp.CRnnm = ais7EnumSRnnm.AM;
      Assert.Empty(cp.CheckData());
    }

    // расчет классов (плагин карточки) не идет по точкам с ошибками данных: исключение с их перечнем
    [Fact]
    public void AnalyzerStopsOnBadPointData()
    {
      var bad = ais7CheckPoint.Create(CpSubType.st70);
      bad.CIsso = 5;
      var ex = Assert.Throws<Ais7PassConditionCore.ais7CpDataAnalizer.ais7CpDataAnalizerException>(() => Ais7PassConditionCore.ais7CpDataAnalizer.Check(new[] { bad }));
      Assert.Contains("Отсутствуют данные линии влияния", ex.Message);
    }

    // сталежелезобетонная точка: несущая способность по моменту сопротивления сечения, сечение в потоке точки
    [Fact]
    public void SteelConcreteSectionGivesStrength()
    {
      var cp = new ais7CheckPoint_StGb { Ry = 300 };
      var cs = cp.CS;
      cs.Add(TorvoTra.CheckPoint.StGbCrossSection.ais7StGbCrossSection.DefaultVL(cs), 0);
      cs.VerticalItem.Height = 1000; cs.VerticalItem.Width = 10;
      cs.AddLowerItem(); cs.AddUpperItem();
      foreach (var i in cs.Items.Where(i => !i.Vertical)) { i.Width = 400; i.Height = 20; }
      // симметричный двутавр: A = 26000 мм2, ц.т. на 520 мм, I = 2·(400·20³/12 + 8000·510²) + 10·1000³/12
      double I = 2 * (400 * 8000 / 12.0 + 8000 * 510.0 * 510) + 10 * 1e9 / 12;
      Assert.Equal(26000, cs.A, 6);
      Assert.Equal(520, cs.Yc, 6);
      Assert.Equal(I, cs.I, 0);
      Assert.Equal(300 * I / 520 / 9.80665e6, cp.Strength, 6);
      Assert.Contains("Нет железобетонной плиты", cs.Messages);

      var ms = new System.IO.MemoryStream();
      cp.ToStream(ms);
      var cp2 = new ais7CheckPoint_StGb();
      cp2.FromStream(new System.IO.MemoryStream(ms.ToArray()));
      Assert.Equal(cp.Strength, cp2.Strength, 6);
      Assert.Equal(3, cp2.CS.Items.Count);
    }

    // устойчивость стенки (st790): коэффициент - обратная величина суммы отношений напряжений к критическим, как у прочих подтипов
    [Fact]
    public void WallStabilityGivesReserveCoefficient()
    {
      var cp = Assert.IsType<aisCheckPoint_WallStability>(ais7CheckPoint.Create(CpSubType.st790));
      cp.σxcr = 100; cp.σycr = 100; cp.τxycr = 100;
      cp.σxc_g = 11; cp.σyp_g = 10;
      var k = (double)typeof(aisCheckPoint_WallStability).GetMethod("CalculateCaseCValue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
        .Invoke(cp, new object[] { new Dictionary<ais7SfUse, double>(), true });
      // 10/11·11/100 + 11/10·10/100 = 0.21: напряжения ниже критических дают запас больше единицы
      Assert.Equal(1 / 0.21, k, 6);
    }

    // ортотропная плита: коэффициент v горизонтальной полки уголкового ребра по таблице bf/hw 0 - 0.5 - 0.667 (100 - 10 - 5.2)
    [Fact]
    public void OrthoPlateAngleRibShelfCoefficient()
    {
      var cp = new ais7CheckPoint_OrthoPlate(CpSubType.st510) { plateElementType = ais7CheckPoint_OrthoPlate.OrthoPlateElementType.LongitudinalRib,
        ribShape = TorvoTra.PsModels.ais7OrthoLongRibShape.LShape, plateElementPart = ais7CheckPoint_OrthoPlate.OrthoPlateElementPart.HorizontShelf, hw_r = 0.3, bf_r = 0.18 };
      var v = (double)typeof(ais7CheckPoint_OrthoPlate).GetMethod("Get_v", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(cp, null);
      Assert.Equal(10 + (5.2 - 10) * (0.6 - 0.5) / (0.667 - 0.5), v, 6);
    }

    // поверхность момента плиты по нагрузке: у обеих осей Н-30 (6 и 12 т) вершина 0.7·L/4, множитель 0.7 - по разу
    [Fact]
    public void PlateSurfaceFromLoadScalesEachAxleOnce()
    {
      var cp = new ais7CheckPoint_Plate { cpVid = ais7EnumCpTypePs.BeamM, CalcType = ais7PlateCalcType.Beam00, Lb = 3 };
      var sf = new ais7SurfaceAutoFromN();
      sf.Prepare(cp, ais7Nagruzka.Create(ais7PcNItemId.N_30));
      Assert.Equal(new[] { 0.525 }, sf.SourceSurface.PointsList.Where(p => p.Z > 0).Select(p => System.Math.Round(p.Z, 6)).Distinct());
    }

    // коэффициент надежности нагрузки, не заданный для типа нагрузки и норм (одиночная по ГОСТ 2014), - единица, а не ноль
    [Fact]
    public void LoadFactorOfUncoveredLoadTypeIsOne()
    {
      var g = new ais7PcGDFactorCalculate().getG(ais7EnumS_TYPNK.KT_10, ais7PcNType.Single, ais7PcSnip.gost2014, false).GetValue(null);
      Assert.Equal(1, g.cValue, 6);
      Assert.Equal(1, g.dValue, 6);
    }
  }

  /// <summary>
  /// Точки проверки придуманного моста №5 (db/20_pc.sql): загрузка из базы и расчет класса нагрузки
  /// </summary>
  public class LoadCapacityDbTests : IClassFixture<DatabaseFixture>
  {
    public LoadCapacityDbTests(DatabaseFixture fixture)
    {
      if (!aisAppCoordinator.Instance.IsModuleTypeLoaded(typeof(ais7PcGDFactorCalculate))) aisAppCoordinator.Instance.AddMouleType(typeof(ais7PcGDFactorCalculate));
    }

    [Fact]
    public void CheckPointOfBridgeGivesLoadClass()
    {
      var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
      DataRow row = db.ExecSQLReader("select * from i_checkpoint where c_isso = 5 and n = 1").Rows[0];
      var cp = Assert.IsType<ais7CheckPoint_Compare>(ais7CheckPoint.Create(row));
      Assert.Equal(1, cp.Nps);
      Assert.Equal(250 - 60, cp.Strength, 6);
      Assert.Equal(3, cp.plotData.PointsList.Count);
      Assert.Empty(cp.CheckData());

      var a11 = ais7Nagruzka.Create(ais7PcNItemId.A11);
      var cls = cp.Class(a11, ais7PcSnip.sn84);
      var force = cp.NagruzkaForce(a11, ais7PcSnip.sn84);
      Assert.True(force > 0);
      Assert.Equal(11 * 190 / force, cls.Class, 3);
      var pass = cp.Execute(ais7PassTypeEnum.NoLimit, a11, ais7PcSnip.sn84, ais7DriveDirection.Forward);
      Assert.Equal(190 / force, pass.PassValue, 3);
    }

    // поиск невыгодного положения на поверхности: расчет сечения по штампу нагрузки, без схемы проезда из базы
    [Fact]
    public void WorstPositionOnSurfaceFindsLargestEffect()
    {
      var sf = new ais7Surface();
      var pts = new List<aisVector3D>();
      for (int x = 0; x <= 6; x++)
        for (int y = 0; y <= 12; y++)
          pts.Add(new aisVector3D(x, y, y <= 6 ? y / 2.0 : (12 - y) / 2.0));
      sf.LoadFromPoints(pts.ToArray());
      var cp = new ais7CheckPoint_SimpleLoad(sf);
      double v = cp.GetMaxValue(ais7Nagruzka.Create(ais7PcNItemId.N11), 5, 1, 12);
      // четыре оси по 19.8 т через 1.2 м: наибольший момент, когда ось над вершиной линии влияния (6 м)
      double best = 19.8 * (3 + 2.4 + 2.4 + 1.8);
      Assert.Equal(best, v, 6);
    }

    // кнопка "Грузоподъемность" карточки: плагин модуля DGCalcClasses, зарегистрированный для модуля карточки
    [Fact]
    public void CardPluginCalculatesClassesOfBridge()
    {
      System.Reflection.Assembly.Load("DGCalcClasses"); // клиент загружает DGCalcClasses.dll вместе с модулями
      var plugin = new aisClientModuleIssoView().GetPlugin<IaisCalcClassesPlugin>();
      Assert.NotNull(plugin);
      var r = plugin.CalculateClasses(5, ais7PcSnip.sn84, true);

      var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
      var cp = ais7CheckPoint.Create(db.ExecSQLReader("select * from i_checkpoint where c_isso = 5 and n = 1").Rows[0]);
      Assert.Equal(cp.Class(ais7Nagruzka.Create(ais7PcNItemId.A11), ais7PcSnip.sn84).Class, r.kAk, 3);
      Assert.Equal(cp.Class(ais7Nagruzka.Create(ais7PcNItemId.N11), ais7PcSnip.sn84).Class, r.kNk, 3);
      Assert.True(r.kAk > 0 && r.kNk > 0);
    }

    // схема пролетного строения из нескольких частей через "+": консоли и шаг балок - из схемы, расчетный пролет - из поля l_rps (20.4 м)
    [Fact]
    public void BeamSchemeTakesDesignSpanFromItsField()
    {
      var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
      db.ExecSQL("update i_ps set lsxema_ps = 'К0.8+1.8+1.8+К0.8', k_gbal = 3 where c_isso = 5 and n_ps = 1");
      try
      {
        var general = (TorvoTra.PsModels.ais7GeneralBeamSxema)typeof(TorvoTra.PsModels.ais7GeneralBeamSxema)
          .GetMethod("ParseFromDb", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { 5, (short)1 });
        Assert.Equal(0.8, general.K1, 6);
        Assert.Equal(1.8, general.b, 6);
        Assert.Equal(20.4, general.Lrps, 6);
        Assert.Equal(20.4, TorvoTra.PsModels.ais7StGbBeamSxemaPlate.ParseFromDb(5, 1).Lrps, 6);
      }
      finally { db.ExecSQL("update i_ps set lsxema_ps = null, k_gbal = null where c_isso = 5 and n_ps = 1"); }
    }
  }
}

namespace AisTests
{
  /// <summary>
  /// Конструктор пролетов (018) в главном окне клиента, с сервером из bin/
  /// </summary>
  public class LoadCapacityWindowTests : IClassFixture<RunningServer>
  {
    static T field<T>(object o, string name) =>
      (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);

    // пролет 1 моста №5 (db/20_pc.sql): схема по полям пролета, чертеж сечения в 2D-панели, сохранение схемы кнопкой
    [Fact]
    public void SpanDesignerDrawsAndSavesScheme()
    {
      // нарисовано; вкладки: схема и три типа балок (крайние с консолями и средние); схема сохранена с шестью балками
      ClientTests.inClientDomain(domain => Assert.Equal("True:True:4 6", domain.GetData("seen")), () =>
      {
        AisClient.Program.Open(new Ais7Admin.aisDbSet { Id = 1, Name = "Тестовая база 1" }).Show();
        DataRow row = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select * from i_ps where c_isso = 5 and n_ps = 1").Rows[0];
        string seen = null;
        int ticks = 0;
        var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
          var form = System.Windows.Forms.Application.OpenForms.OfType<AisClientModuleIssoView.Forms.ais7FormEditBeam>().FirstOrDefault();
          if (form == null && ++ticks < 100) return;
          timer.Stop();
          if (form == null)
          {
            seen = "нет окна конструктора: " + string.Join(", ", System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Select(f => f.GetType().Name + " " + f.Text));
            foreach (var f in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal).ToList()) f.Close();
            return;
          }
          try
          {
            var panel = field<Ais7Object3dView.ais72DViewPanel>(form, "viewPanel");
            using (var bmp = new System.Drawing.Bitmap(panel.Width, panel.Height))
            {
              panel.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height));
              int dark = 0;
              for (int x = 0; x < bmp.Width; x += 2)
                for (int y = 0; y < bmp.Height; y += 2)
                  if (bmp.GetPixel(x, y).GetBrightness() < 0.3) dark++;
              seen = $"{panel.LastDrawSettings?.k > 0}:{dark > 50}:{field<AisClientModuleIssoView.Controls.ais7ColoredTabControl>(form, "xtcBeamSxema").TabPages.Count}";
            }
          }
          catch (System.Exception ex) { seen = ex.ToString(); }
          field<DevExpress.XtraEditors.SimpleButton>(form, "buttonCreate").PerformClick();
        };
        timer.Start();
        bool ok = new AisClientModuleIssoView.SubModules.ais7ClientModuleGbPsCalculate().RunDesigner(row, AisClientModuleIssoView.SubModules.ais7ClientModuleGbPsCalculate.DesignerMode.New);
        var saved = ok ? TorvoTra.PsModels.ais7BeamSxema.FromMemoryStream(new System.IO.MemoryStream((byte[])row["PS_DATA"]), 5, 1) as TorvoTra.PsModels.ais7GbBeamSxema : null;
        System.AppDomain.CurrentDomain.SetData("seen", seen + " " + saved?.Балки.Length);
      });
    }

    /// <summary>
    /// Карточка моста №5 в главном окне (за проверкой доступа, как IssoCardWindowTests); окна сообщений закрываются кнопкой OK,
    /// их заголовок и текст собираются в boxes
    /// </summary>
    static void inCard(System.Action<aisClientModuleIssoView, List<string>> step)
    {
      if (AisModuleCoreUI.aisUICoordinator.Instance.ApplicationForm == null)
        AisClient.Program.Open(new Ais7Admin.aisDbSet { Id = 1, Name = "Тестовая база 1" }).Show();
      var boxes = new List<string>();
      bool done = false;
      new System.Threading.Thread(() =>
      {
        while (!done)
        {
          System.Threading.Thread.Sleep(100);
          foreach (var f in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal && f.GetType().Name == "MessageBoxForm").ToArray())
          {
            var text = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(f);
            lock (boxes) boxes.Add(f.Text + ": " + text);
            f.Invoke(new System.Action(() => f.DialogResult = System.Windows.Forms.DialogResult.OK));
          }
        }
      }) { IsBackground = true }.Start();
      try
      {
        var module = IssoCardWindowTests.open(5, true);
        step(module, boxes);
        module.ModuleForm.Close();
      }
      finally { done = true; }
    }

    /// <summary>Точек на экране в окне панели, отличных от ее белого фона (через точку по обеим осям)</summary>
    static int drawn(System.Windows.Forms.Control panel)
    {
      using (var bmp = new System.Drawing.Bitmap(panel.Width, panel.Height))
      {
        using (var g = System.Drawing.Graphics.FromImage(bmp))
          g.CopyFromScreen(panel.PointToScreen(System.Drawing.Point.Empty), System.Drawing.Point.Empty, bmp.Size);
        int n = 0;
        for (int x = 0; x < bmp.Width; x += 2)
          for (int y = 0; y < bmp.Height; y += 2)
            if (bmp.GetPixel(x, y).GetBrightness() < 0.95) n++;
        return n;
      }
    }

    static void press(DevExpress.XtraBars.BarItem button, DevExpress.XtraBars.BarItemLinkCollection links) =>
      typeof(DevExpress.XtraBars.BarItem).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
        .Invoke(button, new object[] { links.Cast<DevExpress.XtraBars.BarItemLink>().Single(l => l.Item == button) });

    // кнопка "Грузоподъемность" раздела "Мостовой переход" карточки моста №5: плагин DGCalcClasses по точкам проверки моста;
    // точка без линии влияния - сообщение с перечнем ошибок данных, расчет не идет; с верными точками расчет проходит без
    // сообщений, а рассчитанные классы в запись не пишутся: без ключа системы раздел только для чтения
    [Fact]
    public void CardLoadClassButtonRunsPlugin()
    {
      ClientTests.inClientDomain(null, () => inCard((module, boxes) =>
      {
        var form = (aisIssoViewForm)module.ModuleForm;
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        db.ExecSQL("insert into i_checkpoint (c_isso, n, n_ps, c_cptype, relem) values (5, 2, 1, 70, 'Точка без линии влияния')");
        try
        {
          field<DevExpress.XtraBars.BarCheckItem>(form, "allItemsCItem").Checked = true;
          var tree = field<DevExpress.XtraTreeList.TreeList>(form, "trList");
          tree.FocusedNode = tree.LocateNode(n => ((AisIssoManagementUI.IssoTree.aisIssoTreeNodeUI)n.GetValue(0)).NodeTable.Name == "i_adp");
          var adp = Assert.IsType<aisIssoPartObject_I_ADP>(form.focusedObject);
          var button = field<DevExpress.XtraBars.BarButtonItem>(adp, "bCalcClasses");

          lock (boxes) boxes.Clear();
          press(button, adp.myGroup.ItemLinks);
          Assert.Contains(boxes, b => b.StartsWith("Мостовой переход: Ошибки в данных точек проверки") && b.Contains("Отсутствуют данные линии влияния"));

          db.ExecSQL("delete from i_checkpoint where c_isso = 5 and n = 2");
          lock (boxes) boxes.Clear();
          press(button, adp.myGroup.ItemLinks);
          Assert.DoesNotContain(boxes, b => b.StartsWith("Мостовой переход"));
          Assert.Equal(System.DBNull.Value, field<DataSet>(adp, "myDataSet").Tables[0].Rows[0]["k_ak_clc"]);
        }
        finally
        {
          db.ExecSQL("delete from i_checkpoint where c_isso = 5 and n = 2");
        }
      }));
    }

    // раздел "Мостовой переход" карточки моста 1 (тип "Мост" - в группе 70, db/39_passport): открыт, в "Ограничениях" -
    // экспертные значения его строки I_ADP (скорость, классы АК и НК; масса и коэффициент не заданы)
    [Fact]
    public void CardSectionOfBridge1ShowsItsLimits()
    {
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        var form = (aisIssoViewForm)IssoCardWindowTests.open(1, true).ModuleForm;
        var adp = Assert.IsType<aisIssoPartObject_I_ADP>(IssoCardWindowTests.part(form, "i_adp"));
        Assert.Equal(new double?[] { 60, 11, 14, null, null }, field<DevExpress.XtraTreeList.TreeList>(adp, "treeParams").Nodes.Select(n => (double?)n.GetValue(2)));
        form.Close();
      }));
    }

    // "Схематическое изображение конструкции" в меню "Информация" карточки: окно с OpenGL-панелью рисует пролеты моста №5
    // подряд моделями пролета 033 (пролет 1 - 21 м, с балками схемы PS_DATA, по ширине схемы полотна 0..7 м; у пролета 2
    // длина не задана); кадр дорисован до конца (ошибки рисования панель глотает) и виден на экране: камера панели
    // смотрит на пролеты, не в точку
    [Fact]
    public void CardShowsSpansIn3D()
    {
      ClientTests.inClientDomain(domain => Assert.Matches(@"^2:21:0\.\.7:True:\d{4,}$", (string)domain.GetData("seen")), () => inCard((module, boxes) =>
      {
        string seen = null;
        int ticks = 0;
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        Ais7Object3dView.ais7OpenGlViewSettings painted = null;
        timer.Tick += (s, e) =>
        {
          var f = System.Windows.Forms.Application.OpenForms.OfType<Ais7IssoInfoView.ais7FormIsso3D>().FirstOrDefault();
          if (f != null && painted == null) f.Panel.OnPaintObject += (ps, pe) => painted = pe.settings;
          if ((f == null || painted == null) && ++ticks < 100) return;
          timer.Stop();
          seen = f == null ? "нет окна" : painted == null ? "не нарисовано" : $"{f.Spans.Spans.Count}:{painted.ObjectSize.maxY}:{painted.ObjectSize.minX}..{painted.ObjectSize.maxX}:{field<object>(f.Spans.Spans[0], "Beams") != null}:{drawn(f.Panel)}";
          f?.Close();
        };
        timer.Start();
        press(module.bIsso3D, ((DevExpress.XtraBars.PopupMenu)module.bIssoInfo.DropDownControl).ItemLinks);
        System.AppDomain.CurrentDomain.SetData("seen", seen);
      }));
    }
  }
}
