/*
 * Builds passport-group reports for a single structure identified by rParams.SingleIsso. The first
 * class fills the technical-condition assessment section: it settles on one inspection date, lets
 * each calculation write its rows into a typed dataset, fills one summary row from a joined query,
 * and trims the layout when there is no summary row or the structure's group is LOS. The second
 * class assembles a sectioned passport document. It runs a chain of sub-reports chosen by the
 * structure's group code and appends their pages into one XtraReport, then adds optional photo
 * sections and finally prepends a table of contents. Every sub-report it creates is kept in a list
 * so it can be disposed together with the passport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.XtraReports.UI;
using DevExpress.XtraEditors;
using Ais7ReportCore;
using AisIssoCore;

using AisModuleCore;
using AisModuleCoreUI;
using Ais7UI.ClientInterface;
using AisLog;
using Ais7Utils;
using AisSysUtils;
using System.Windows.Forms;
using AisIssoManagementUI.Report;
using AisDatabaseCore;
using Ais7Admin.ClientModules;
using Ais7Admin;
using AisImageCore;
using System.Data;
using System.Data.SqlClient;
using CADImport;



namespace Ais7ClientModuleReportCommon.Passport
{
  /// <summary>
  /// Assessment section used both on its own and as the closing part of the passport built below.
  /// </summary>
  [Ais7ReportCore.aisReport("Оценка тех. состояния", Ais7ReportCore.aisReportType.Обычный, Ais7ReportCore.ais7ReportGroup.Паспортный)]
  public class ais7ReportIssoOtcForPasp : ais7ReportBase
  {
    protected override string myReportTypeName
    {
      get
      {
        return "ais7XtraReportIssoOtc";
      }
    }

    public ais7ReportIssoOtcForPasp()
    {      
    }

    /// <summary>
    /// The inspection date comes from the caller's extra parameters when present, otherwise from
    /// the latest stored assessment; with no date at all, a bare template is returned without
    /// calling base.Execute.
    /// </summary>
    public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
    {
      ais7IssoCalculate[] _calcs = ais7IssoCalculate.GetObjects(rParams.SingleIsso, false).ToArray();

      ais7DataSetOtc report = new ais7DataSetOtc();
      // Section labels handed out in calculation order, so at most eight calculations can be
      // labelled; a ninth would index past the array and raise IndexOutOfRangeException.
      string[] value = { "I.", "II.", "III.", "IV.", "V.", "VI.", "VII.", "VIII." };
      short i = 0;

      // max() over no matching rows yields SQL NULL, which arrives as DBNull and is caught by the
      // check below; a value supplied in ExParams must be a DateTime for the casts that follow.
      object _data_otc = rParams.ExParams.ContainsKey(Ais7ReportCore.ais7ReportExParam.Дата_обследования) ? rParams.ExParams[Ais7ReportCore.ais7ReportExParam.Дата_обследования] : 
        aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLScalar(String.Format("select max(data_otc) from i_otc where c_isso={0}", rParams.SingleIsso));
      
      ais7XtraReportIssoOtc mainrep = new ais7XtraReportIssoOtc();

      if ( _data_otc == null || _data_otc == DBNull.Value)
        return mainrep;
      mainrep.xrLabelTitle.Text = "Раздел \"Оценка технического состояния\"";

      foreach (ais7IssoCalculate calc in _calcs)
      {
        // Each calculation is loaded for the same date and appends its rows to the detail table
        // under its own label, so rows appear grouped in the order GetObjects returned them.
        calc.LoadFromDB((DateTime)_data_otc);
        calc.MakeReport(report.DataTableOtcDetail, value[i++], new ais7ICDefValueType[1]);
      }

      // Outer joins keep the assessment row even when its reference codes have no matching names;
      // the date is matched through DateToDbString so it equals the value chosen above.
      DataTable dt_main = aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLReader(String.Format(@"select 
                        I_OTC_69.DATA_OTC as I_OTC_69_DATA_OTC, 
                        I_OTC_OTC_EXP_S_OTC_EXP.N_OTC_EXP as I_OTC_OTC_EXP_S_OTC_EXP_N_OTC_EXP, 
                        I_OTC_C_TYPOBSL_S_TYPOBSL.N_TYPOBSL as I_OTC_C_TYPOBSL_S_TYPOBSL_N_TYPOBSL, 
                        I_OTC_C_DOBSL_S_TYPOBSL.N_TYPOBSL as I_OTC_C_DOBSL_S_TYPOBSL_N_TYPOBSL, 
                        I_OTC_69.NAME_EXP as I_OTC_69_NAME_EXP, 
                        I_OTC_69.KOR as I_OTC_69_KOR, 
                        I_OTC_69.PRIM_EXP as I_OTC_69_PRIM_EXP 
                        from 
                        I_OTC I_OTC_69 
                        left outer join S_OTC_EXP I_OTC_OTC_EXP_S_OTC_EXP on (I_OTC_OTC_EXP_S_OTC_EXP.C_OTC_EXP = I_OTC_69.OTC_EXP) 
                        left outer join S_TYPOBSL I_OTC_C_TYPOBSL_S_TYPOBSL on (I_OTC_C_TYPOBSL_S_TYPOBSL.C_TYPOBSL = I_OTC_69.C_TYPOBSL) 
                        left outer join S_TYPOBSL I_OTC_C_DOBSL_S_TYPOBSL on (I_OTC_C_DOBSL_S_TYPOBSL.C_TYPOBSL = I_OTC_69.C_DOBSL) 
                        where I_OTC_69.c_isso = {0} and I_OTC_69.DATA_OTC = {1}", rParams.SingleIsso, ((DateTime)_data_otc).DateToDbString()));
      // Only the first matching row is used; further rows for the same structure and date are
      // ignored.
      if (dt_main.Rows.Count > 0)
      {
        ais7DataSetOtc.DataTableOtcMainRow rowmain = report.DataTableOtcMain.NewDataTableOtcMainRow();
        rowmain.expert = Ais7UI.ClientInterface.RepositoryItemPortalUser.GetUserName(dt_main.Rows[0]["I_OTC_69_NAME_EXP"].ToString());
        rowmain.c_typobsl = dt_main.Rows[0]["I_OTC_C_TYPOBSL_S_TYPOBSL_N_TYPOBSL"].ToString();
        rowmain.c_dobsl = dt_main.Rows[0]["I_OTC_C_DOBSL_S_TYPOBSL_N_TYPOBSL"].ToString();
        rowmain.data_otc = (DateTime)dt_main.Rows[0]["I_OTC_69_DATA_OTC"];
        // Unboxing to long needs the KOR column to come back as a 64-bit integer; a NULL here
        // would raise InvalidCastException.
        long _kor = (long)dt_main.Rows[0]["I_OTC_69_KOR"];
        rowmain.org = aisAppCoordinator.Instance.GetModule<ais7Admin>().GetOrgByKeyID(_kor);
        rowmain.otc_exp = dt_main.Rows[0]["I_OTC_OTC_EXP_S_OTC_EXP_N_OTC_EXP"].ToString();
        rowmain.prim = dt_main.Rows[0]["I_OTC_69_PRIM_EXP"].ToString();
        report.DataTableOtcMain.Rows.Add(rowmain);
      }

      // With no summary row the main table is removed and the detail table is moved into its
      // place, so the header shrinks to the detail table's bottom edge: a main table at Y=10 with
      // a detail table 50 high gives a header height of 60.
      if (report.DataTableOtcMain.Rows.Count == 0)
      {
        System.Drawing.PointF p = mainrep.xrTableMain.LocationF;
        mainrep.ReportHeader.Controls.Remove(mainrep.xrTableMain);
        mainrep.xrTableDetail.LocationF = p;
        mainrep.ReportHeader.HeightF = p.Y + mainrep.xrTableDetail.HeightF;
      }

      // The group code of the structure's type decides whether the LOS layout is applied;
      // ExecSQLScalar<int> converts the single result.
      int _c_gr_constr = aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLScalar<int>(
        String.Format(@"select C_GR_CONSTR from I_ISSO left outer join S_TYPISSO on S_TYPISSO.C_TYPISSO = I_ISSO.C_TYPISSO where C_ISSO = {0}",
        rParams.SingleIsso));
      if (_c_gr_constr == (int)ais7IssoSuperType.LOS)
        mainrep = SetDataForLos(mainrep);

      mainrep.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();
      // The filled template is handed to the base class as the main report, while the dataset
      // becomes the data of the cloned parameters.
      rParams[Ais7ReportCore.ais7ReportExParam.Главный_отчет] = mainrep;
      return base.Execute(rParams.Clone(report));
    }
    /// <summary>
    /// Removes the detail table, the group header band and the detail band from the given template
    /// and returns that same instance, so only the report header content remains.
    /// </summary>
    protected ais7XtraReportIssoOtc SetDataForLos(ais7XtraReportIssoOtc report)
    {
      report.ReportHeader.Controls.Remove(report.xrTableDetail);
      report.Bands.Remove(report.GroupHeader1);
      report.Bands.Remove(report.Detail);

      return report;
    }
  }
  
  /// <summary>
  /// Sectioned passport that stitches the pages of many separate reports into one document.
  /// </summary>
  [aisReport("Паспорт ИССО", aisReportType.Секционный, Ais7ReportCore.ais7ReportGroup.Паспортный, Order = 0)]
  public class aisReportPassport : ais7ReportBase
  {
    protected override string myReportTypeName
    {
      get
      {
        return "";
      }
    }

    /// <summary>
    /// The assembled passport can be exported only as Docx.
    /// </summary>
    public override ais7ExportFormat[] ExportTypes
    {
      get
      {
        return new ais7ExportFormat[] { ais7ExportFormat.Docx };
      }
    }

    /// <summary>
    /// Every sub-report executed during assembly, including those whose pages were not added;
    /// Dispose releases them all.
    /// </summary>
    protected List<ais7ReportBase> reports = new List<ais7ReportBase>();

    public aisReportPassport()
    {
    }
    
    /// <summary>
    /// Opens a modal dialog each time the property is read, with all five sections preselected;
    /// returns null on cancel. The item ids are enumReportParams values that Execute uses as array
    /// indexes.
    /// </summary>
    public override ais7ListItem[] ReportParameters
    {
      get
      {
        List<ais7ListItem> items = new List<ais7ListItem>();
        items.Add(new ais7ListItem((int)enumReportParams.Содержание, "Содержание") {  SelectedByDefault = true });
        items.Add(new ais7ListItem((int)enumReportParams.Паспорт, "Паспорт") { SelectedByDefault = true });
        items.Add(new ais7ListItem((int)enumReportParams.Фотографии_сооружения, "Фотографии сооружения") { SelectedByDefault = true });
        items.Add(new ais7ListItem((int)enumReportParams.Фотографии_дефектов_сооружения, "Фотографии дефектов сооружения") { SelectedByDefault = true });
        items.Add(new ais7ListItem((int)enumReportParams.Ведомость_дефектов, "Ведомость дефектов") { SelectedByDefault = true });

        using (AisClientModuleReportCore.Forms.ais7FormReportParams _f =
          new AisClientModuleReportCore.Forms.ais7FormReportParams(items, true, false))
        {
          if (_f.ShowDialog(AisModuleCoreUI.aisUICoordinator.Instance.ApplicationForm) == System.Windows.Forms.DialogResult.OK)
            return _f.SelectedItems;
          else
            return null;
        }
      }
    }

    /// <summary>
    /// Picks the page sequence from the structure's group code, executes each page report and
    /// appends its pages, then optionally the defect list and the assessment section. An unlisted
    /// code only gets the watermark and returns false, which makes Execute return null.
    /// </summary>
    protected virtual bool MainPart(DevExpress.XtraReports.UI.XtraReport report, ais7ReportParams rParam, bool defs)
    {
      List<Type> _types = new List<Type>();
      aisIssoManagement _management = new aisIssoManagement();

      int type = _management.GetCGrConstr(rParam.SingleIsso);
      switch (type)
      {
        // Each case lists page reports in print order; pages appear exactly in this sequence.
        case 70:
          _types.AddRange(new Type[]
          {
            typeof(ais7ReportPage1),
            typeof(ais7ReportPage2),
            typeof(mainPages.ais7ReportSpan),
            typeof(ais7ReportPage4),
            typeof(ais7ReportPage5),
            typeof(ais7ReportSupport),
            typeof(ais7ReportPage7),
            typeof(ais7ReportPage8),
            typeof(ais7ReportPage9),
            typeof(ais7ReportObstacle),
            typeof(ais7ReportPage11),
            typeof(ais7ReportPage12)
          });
          break;

        case 72:
          _types.AddRange(new Type[]
          {
            typeof(ais7ReportPage1),
            typeof(ais7ReportPage2),
            typeof(mainPages.ais7ReportSpecialSpan),
            typeof(ais7ReportPage5),
            typeof(ais7ReportSupport),
            typeof(ais7ReportPage7),
            typeof(ais7ReportPage8),
            typeof(ais7ReportObstacle),
            typeof(ais7ReportPage11),
            typeof(ais7ReportPage12)
          });
          break;
        case 75:
          _types.AddRange(new Type[]
          {
            typeof(ais7ReportPage1),
            typeof(mainPages.ais7ReportTray),
            typeof(mainPages.ais7ReportTubeSector), typeof(ais7ReportPage8),
            typeof(ais7ReportObstacle),
            typeof(ais7ReportPage11)
          });
          break;
        case 77:
        // Both codes share one page sequence.
        case 80:
          _types.AddRange(new Type[]
          {
            typeof(ais7ReportPage1),
            typeof(mainPages.ais7ReportBasicTube),
            typeof(mainPages.ais7ReportTubeSector),
            typeof(ais7ReportPage8),
            typeof(ais7ReportObstacle),
            typeof(ais7ReportPage11)
          });
          break;
        case 90:
          _types.AddRange(new Type[]
          {
            typeof(ais7ReportPage1),
            typeof(mainPages.ais7ReportTunnel),
            typeof(mainPages.ais7ReportTunnelSite),
            typeof(mainPages.ais7ReportTunnelp4),
            typeof(mainPages.ais7ReportExcavation),
            typeof(ais7ReportPage8),
            typeof(ais7ReportPage9),
            typeof(ais7ReportObstacle),
            typeof(ais7ReportPage11),
            typeof(ais7ReportPage12)
          });
          break;
        case 95:
          _types.AddRange(new Type[]
          {
            typeof(ais7ReportPage1),
            typeof(mainPages.ais7ReportGallery),
            typeof(mainPages.ais7ReportGalleryp3),
            typeof(ais7ReportPage8),
            typeof(ais7ReportPage9),
            typeof(ais7ReportObstacle),
            typeof(ais7ReportPage11),
            typeof(ais7ReportPage12)
          });
          break;
        case 100:
          _types.AddRange(new Type[]
          {
            typeof(ais7ReportPage1),
            typeof(ais7ReportPedestrianBridge),
            typeof(mainPages.ais7ReportBPSpan),
            typeof(ais7ReportPage5),
            typeof(ais7ReportSupport),
            typeof(ais7ReportPage7),
            typeof(ais7ReportPage8),
            typeof(ais7ReportPage9),
            typeof(ais7ReportObstacle),
            typeof(ais7ReportPage11),
            typeof(ais7ReportPage12)
          });
          break;
        case 110:
          _types.AddRange(new Type[]
          {
            typeof(ais7ReportPage1),
            typeof(mainPages.ais7ReportUnderground),
            typeof(ais7ReportPage8),
            typeof(ais7ReportObstacle),
            typeof(ais7ReportPage11),
            typeof(ais7ReportPage12)
          });
          break;
        case 120:
          _types.AddRange(new Type[]
          {
            typeof(ais7ReportPage1),
            typeof(mainPages.ais7ReportWall),
            typeof(mainPages.ais7ReportWallSite),
            typeof(ais7ReportPage11),
            typeof(ais7ReportPage12)
          });
          break;
        case (int)ais7IssoSuperType.LOS:
          _types.AddRange(new Type[]
          {
            typeof(ais7ReportPage1),
            typeof(mainPages.ais7ReportLos),
            typeof(mainPages.ais7ReportLosSite),
            typeof(ais7ReportPage11),
            typeof(ais7ReportPage12)
          });
          break;

        default:
          AssingWaterMark(report);
          return false;
      }

      foreach (Type _type in _types)
      {
        // Each listed type needs a public parameterless constructor and must derive from
        // ais7ReportBase, or the cast throws.
        ais7ReportBase rep = (ais7ReportBase)Activator.CreateInstance(_type);
        // Every page report gets its own Clone of the parameters rather than the shared instance.
        report.Pages.AddRange(rep.Execute(rParam.Clone()).Pages);
        reports.Add(rep );
      }

      // The defect list is only reachable when the passport section itself is selected, since
      // MainPart is not called otherwise.
      if (defs)
      {
        ais7ReportParams param = rParam.Clone();
        // Selects the passport template for the defect list before it runs.
        param[Ais7ReportCore.ais7ReportExParam.Главный_отчет] = new SingleIsso.ais7XtraReportDefectsListPasp();

        SingleIsso.ais7ReportDefectList _defs = new SingleIsso.ais7ReportDefectList();
        report.Pages.AddRange(_defs.Execute(
          param
        ).Pages);
        reports.Add(_defs);
      }

      ais7ReportIssoOtcForPasp _opc = CreateSubReport<ais7ReportIssoOtcForPasp>();
      reports.Add(_opc);
      XtraReport _opcresult = _opc.Execute(rParam.Clone());
      // Template-based results report emptiness through ReportIsEmpty, others through IsEmpty();
      // an assessment with no inspection date comes back empty and adds no pages.
      if ((_opcresult is aisReportTemplateBase) ? !(_opcresult as aisReportTemplateBase).ReportIsEmpty : !_opcresult.IsEmpty())
        report.Pages.AddRange(_opcresult.Pages);
      
      // The watermark is applied after all main pages are in place.
      AssingWaterMark(report);

      return true;
    }

    /// <summary>
    /// Photo section built from parameters cloned for the single structure with the passport photo
    /// template; its pages are added only when non-empty, yet the instance is always recorded for
    /// disposal.
    /// </summary>
    protected virtual void Photos(DevExpress.XtraReports.UI.XtraReport report, ais7ReportParams rParams)
    {
      ais7ReportParams params_photos = rParams.Clone(rParams.SingleIsso);
      SingleIsso.ais7ReportFoto fotos = new SingleIsso.ais7ReportFoto();
      params_photos[Ais7ReportCore.ais7ReportExParam.Главный_отчет] = new SingleIsso.ais7XtraReportFoto_Pasp();
      XtraReport _foto = fotos.Execute(params_photos);
      if (!_foto.IsEmpty())
        report.Pages.AddRange(_foto.Pages);
      reports.Add(fotos);
    }

    /// <summary>
    /// Same pattern as Photos, using the defect-photo report and its passport template.
    /// </summary>
    protected virtual void DefPhotos(DevExpress.XtraReports.UI.XtraReport report, ais7ReportParams rParams)
    {
      ais7ReportParams params_ph_def = rParams.Clone(rParams.SingleIsso);
      SingleIsso.ais7ReportDefFoto def_foto = new SingleIsso.ais7ReportDefFoto();
      params_ph_def[Ais7ReportCore.ais7ReportExParam.Главный_отчет] = new SingleIsso.ais7XtraReportDefFoto_Pasp();
      XtraReport _defs = def_foto.Execute(params_ph_def);
      if (!_defs.IsEmpty())
        report.Pages.AddRange(_defs.Pages);
      reports.Add(def_foto);
    }

    /// <summary>
    /// Given the report after all other sections are added; inserting from the last contents page
    /// backwards at index 0 keeps their order: pages C0, C1 go in as C1 then C0, ending as C0, C1
    /// ahead of everything else. Always returns true.
    /// </summary>
    protected virtual bool Contents(DevExpress.XtraReports.UI.XtraReport report, ais7ReportParams rParams)
    {
      DevExpress.XtraPrinting.PageList _contents = new Ais7ReportCore.Common.ais7ReportContents().Execute(report, rParams);
      for (int i = _contents.Count - 1; i >= 0; i--)
        report.Pages.Insert(0, _contents[i]);
      return true;
    }

    /// <summary>
    /// No selected parameters means all five sections; otherwise only the selected ids are switched
    /// on, so each id must lie in 0..4. Selecting ids 1 and 4 builds just those two sections.
    /// </summary>
    public override XtraReport Execute(ais7ReportParams rParams)
    {
      bool[] _params = (rParams.Parameters == null || rParams.Parameters.Length == 0) ?
        new bool[] { true, true, true, true, true } : new bool[5];
      if (rParams.Parameters != null && rParams.Parameters.Length > 0)
      {
        for (int i = 0; i < rParams.Parameters.Length; ++i)
          _params[rParams.Parameters[i].Id] = true;
      }

      // Results are combined with AND, so one false part turns the whole result into null.
      bool _result = true;
      XtraReport report = new XtraReport();
      
      //Единственный выделенный ИССО может не иметь видов ТС вообще:
      if (_params[(int)enumReportParams.Паспорт])
        _result &= MainPart(report, rParams, _params[(int)enumReportParams.Ведомость_дефектов]);
      // Photo sections run after the main part so their pages follow it.
      if (_params[(int)enumReportParams.Фотографии_сооружения])
        Photos(report, rParams);
      if (_params[(int)enumReportParams.Фотографии_дефектов_сооружения])
        DefPhotos(report, rParams);
      // Contents run last so they see every page added before them.
      if (_params[(int)enumReportParams.Содержание])
      {
        _result &= Contents(report, rParams);
      }

      // ResultReport is assigned only when every part succeeded.
      return (!_result) ? null : (ResultReport = report);
    }

    /// <summary>
    /// Sub-reports are disposed before the base class releases its own resources.
    /// </summary>
    public override void Dispose()
    {
      foreach (var rep in reports)
        rep.Dispose();
      base.Dispose();
    }

  }
}
