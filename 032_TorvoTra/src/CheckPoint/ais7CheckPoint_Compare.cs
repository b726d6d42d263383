/*
 * Rates a structure by comparing a capacity margin with load effects taken from a single influence
 * line. The constructor registers that line as the only surface. CalculateSurface places every
 * load and scheme on it to build column results. NagruzkaForce, Class and Execute reduce those
 * results to a peak force, a best class or a pass ratio. Strength is SuperStrength minus
 * myStrength. FromStream remaps the three stored values when it reads the default stream version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using AisSysUtils;
using AisLog;
using AisIssoCore;
using AisDatabaseCore;
using AisIssoEnum;
using TallaRel;
using TorvoTra.SfData;
using TorvoTra.Calculate;
using TorvoTra.PassType;
using AisModuleCore;

namespace TorvoTra.CheckPoint
{
  [AvailableCPType(CPType = CpSubType.st70)]
  [HiddenFields("MIRROR,LOB_POS")]
  public class ais7CheckPoint_Compare : ais7CheckPoint
    {
    public override String Description
      {
      get
        { return "По сопоставлению воздействий"; }
      }

    /// <summary>
    /// The "as" cast yields null when the surface stored under InfluenceLine is not an
    /// ais7PlotData.
    /// </summary>
    public ais7PlotData plotData
      {
      get
        { return SfData[ais7SfUse.InfluenceLine] as ais7PlotData; }
      }

    [OrderID(10), Description("Условная несущая способность, тс")]
    [Category("Расширенные параметры")]
    [EditorType(EditorTypeAttribute.EType.DoubleText,"F3")]
    public double SuperStrength { get; set; }

    [OrderID(20), Description("Расчетное воздействие от сверхпроектной постоянной нагрузки, тс")]
    [Category("Расширенные параметры")]
    [EditorType(EditorTypeAttribute.EType.DoubleText, "F3")]
    public double myStrength { get; set; }

    /// <summary>
    /// Limited to 0.001–1.50 and hidden in the editor; the cpSubType constructor sets it to 1.0,
    /// the parameterless one leaves it at 0.
    /// </summary>
    [OrderID(15), Description("Коэфф. влияния доп. факторов")]
    [Category("Расширенные параметры")]
    [EditorType(EditorTypeAttribute.EType.DoubleText, "F3"), ValueEdges(0.001, 1.50), Visible(false), DataMember]
    public double kStrength { get; set; }

    /// <summary>
    /// Only slot 1 carries data (myStrength); the other three slots are NaN, and the setter ignores
    /// null arrays or arrays shorter than two.
    /// </summary>
    public override double[] ExValues
      {
      get
        {
        return new double[]
          {
          Double.NaN,
          myStrength,
          Double.NaN,
          Double.NaN
          };
        }
      set
        {
        if (value != null && value.Length > 1)
          myStrength = value[1];
        }
      }
    
    public override ais7SourceData CSurface
      {
      get { return plotData; }
      }
    
    /// <summary>
    /// Remaining capacity after the extra permanent load, e.g. SuperStrength 100 and myStrength 30
    /// give 70.
    /// </summary>
    public override double Strength
      { get { return SuperStrength - myStrength; } }

    public override ais7SfUse[] AvailableSfTypes
      {
      get { return new ais7SfUse[] { ais7SfUse.InfluenceLine }; }
      }

    /// <summary>
    /// Adds no influence-line entry and sets no current surface, unlike the cpSubType constructor.
    /// </summary>
    public ais7CheckPoint_Compare() : base() 
      {
      }

    public ais7CheckPoint_Compare(CpSubType cpSubType)
      : base(cpSubType) 
      {
      kStrength = 1.0;
      // The entry must exist before currentSurface points at it; plotData and the other members
      // read this key directly.
      SfData.Add(ais7SfUse.InfluenceLine, new ais7PlotData());
      currentSurface = ais7SfUse.InfluenceLine;
      // A change to CRnnm or Lambda re-runs UpdateStrength, so the derived values follow the
      // design load class and span.
      this.PropertyChanged += (sender, e) =>
        {
        if (e.PropertyName == "CRnnm" || e.PropertyName == "Lambda") UpdateStrength();
        };
      }

    public override Boolean IsCRnnmRequired
      { get { return true; } }

    /// <summary>
    /// Fewer than two influence-line points is an Error, while a missing plot or an empty point
    /// list is Fatal, as is an unset design load class.
    /// </summary>
    public override ais7CpCheckData CheckData()
      {
      ais7CpCheckData rslt = new ais7CpCheckData();
      if ((SfData[ais7SfUse.InfluenceLine] as ais7PlotData).PointsList.Count < 2)
        rslt.Add(this, "Отсутствуют данные линии влияния", aisLogItemType.Error);
      if (CRnnm == ais7EnumSRnnm.ssNone)
        rslt.Add(this, "Отсутствует значение \"Проектные нагрузки\"", aisLogItemType.Fatal);
      if (plotData == null || plotData.PointsList == null || plotData.PointsList.Count == 0)
        rslt.Add(this, "Отсутствуют значения для определения создаваемого усилия", aisLogItemType.Fatal);
      if (TypeNK == ais7EnumS_TYPNK.ssOp)
        {
        // Only for a support, the i_opora row is looked up by structure id and support number; no
        // row means no structural description.
        var opora = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(String.Format("select * from i_opora where c_isso = {0} and n={1}", CIsso, Nnk)).Select().FirstOrDefault();
        if (opora == null)
          rslt.Add(this, "Отсутствует конструктивное описание опоры", aisLogItemType.Error);
        }
      return rslt;
      }


    public override PropertyInfo[] ExtendedPropList
      {
      get { return new PropertyInfo[] { GetType().GetProperty("SuperStrength"), GetType().GetProperty("myStrength"), GetType().GetProperty("kStrength") }; }
      }
   
    /// <summary>
    /// The index argument is ignored because this point has one surface; Lambda becomes the x span,
    /// e.g. MinX 2 and MaxX 26 give 24.
    /// </summary>
    public override void LoadDataFromCsv(String filName, ais7SfUse index)
      {
      plotData.LoadFromCSV(filName);
      Lambda = plotData.MaxX - plotData.MinX;
      UpdateStrength();
      }

    public override void SaveDataToCSV(String fileName, ais7SfUse index)
      {
      plotData.SaveToCSV(fileName);
      }

    /// <summary>
    /// True only for the four listed Snip codes.
    /// </summary>
    public override Boolean UseKgEq1
      { get { return new ais7PcSnip[] { ais7PcSnip.sn38, ais7PcSnip.sn43, ais7PcSnip.sn48, ais7PcSnip.sn53 }.Contains(Snip); } }

    public override bool FromStream(System.IO.MemoryStream stream)
      {
      StreamVersion vers;
      Boolean rslt = fromStream(stream, out vers);
      // Default-version streams use the older layout. The value read as myStrength moves to
      // kStrength, SuperStrength moves to myStrength, and SuperStrength is zeroed. Each step reads
      // its source before the next step overwrites it.
      if (vers == StreamVersion.Default)
        {
        kStrength = myStrength;
        myStrength = SuperStrength;
        SuperStrength = 0.0;
        }
      return rslt;
      }

    void UpdateStrength()
      {
      }

    public override double NagruzkaForce(ais7Nagruzka nagr, ais7PcSnip snip)
      {
      // Cached results are reused when present; otherwise they are computed once and stored in
      // execResults.
      ClearExecutedData(nagr, snip);
      var results = execResults.Locate(nagr, snip);
      if (results == null || results.Length == 0)
        {
        results = CalculateSurface(ais7SfUse.InfluenceLine, nagr, snip).ToArray();
        execResults.AddRange(results);
        }
      // An empty result set yields 0 instead of letting Max throw on an empty array.
      double[] strenghts = results.Length > 0
        ? results.Select(item => item.FullStrain(ais7PassTypeEnum.NoLimit)).ToArray()
        : new double[] { 0.0 };
      return strenghts.Max();
      }

    /// <summary>
    /// Each column is classed against Strength, and the lowest Class wins, with ties going to the
    /// greater Weight. Any exception is printed and turns into cpClassData.Empty.
    /// </summary>
    public override cpClassData Class(ais7Nagruzka nagr, ais7PcSnip snip)
      {
      var distrib = CalculateSurface(ais7SfUse.InfluenceLine, nagr, snip);
      List<double> strs;
      cpClassData[] allClass;
      try
        {
        strs = distrib.Select(item => item.FullStrain(ais7PassTypeEnum.NoLimit)).ToList();

        allClass = distrib.Select(item =>
                               item.Class(Strength, PedestianWeight, nagr, SfData[ais7SfUse.InfluenceLine],MN)).ToArray();

        return allClass.Length > 0 ? allClass.OrderBy(i => i.Class).ThenByDescending(i => i.Weight).FirstOrDefault() : cpClassData.Empty;
        }
      catch (Exception ex)
        {
        Console.WriteLine(ex.Message);
        return cpClassData.Empty;
        }
      }

    public override ais7PassType Execute(ais7PassTypeEnum restriction, ais7Nagruzka nagr, ais7PcSnip snip, ais7DriveDirection direction)
      {
      var distrib = CalculateSurface(ais7SfUse.InfluenceLine, nagr, snip,direction);
      var inStrength = Strength;
      // The four lane-restricted restrictions add PedestianWeight to the capacity, e.g. Strength
      // 70 plus 5 against a peak strain of 50 gives a PassValue of 1.5.
      switch (restriction)
        {
        case ais7PassTypeEnum.OneWay:
        case ais7PassTypeEnum.TwoWay:
        case ais7PassTypeEnum.OneWayFullWght:
        case ais7PassTypeEnum.TwoWayFullWght:
          inStrength += PedestianWeight;
          break;
        }
      // The tiny fallback only keeps the division defined; with no columns the result is Unknown
      // anyway.
      var outStrength = distrib.Count>0 ? distrib.Max(item => item.FullStrain(restriction)) : 0.000001;
      return distrib.Count > 0
        ? new ais7PassType(this, nagr, snip,direction, restriction) { PassValue = inStrength / outStrength }
        : ais7PassType.Unknown(this, nagr, snip,direction);
      }

    /// <summary>
    /// For each load in the chosen direction and each scheme, the load is run along the
    /// influence-line points and its worst position is kept. Columns are placed at the interval
    /// locations, then gd, lambda and line factors are applied. A scheme with no intervals
    /// contributes no column.
    /// </summary>
    internal override List<ais7PcColumns> CalculateSurface(ais7SfUse surfaceType, ais7Nagruzka nagr, ais7PcSnip snip, ais7DriveDirection direction, ais7PcCalculate.GetPCharacter getPCh, short sfSign)
      {
      List<ais7PcColumns> rslt = new List<ais7PcColumns>();
      foreach (var eNagr in nagr.NagruzkaList(direction))
        {
        foreach (var eSxema in SfData[surfaceType].GetSxemaList(nagr, LockNagrInProezd(surfaceType), snip, CIsso))
          {
          var newCalc = new ais7PcCalculateProfile(new aisPoints2D(plotData.PointsList), eNagr.LSxema(), eSxema.MaxAtsInColonn,
            eNagr.Distance);

          newCalc.Calculate(true);

          ais7PcColumns col = new ais7PcColumns();
          var maxIntervals = eSxema.GetIntervals(psShema, eNagr);
          if (maxIntervals.Count > 0)
            {
            // The gd term is computed only for AClass loads; every other load type uses 0.
            var gd = eNagr.ItemType == ais7PcNType.AClass ? nagr.GetDStrain(new aisPoints2D(plotData.PointsList)) : 0.0;
            var maxPosition = newCalc.MaxPosition();
            var force = maxPosition.Strain;
            var places = maxIntervals.ColumnsLocation(eNagr.Width);
            // MaxColonnCount of -1 means no cap; otherwise, e.g., a cap of 2 with 3 places adds 2
            // columns.
            for (int i = 0; i < Math.Min((eSxema.MaxColonnCount != -1) ? eSxema.MaxColonnCount : Int32.MaxValue, places.Length); i++)
              col.Add(maxPosition.ToColumn(places[i], gd));
            eSxema.FilterAstInColumns(col);
            ais7Lambda lambda = new ais7Lambda(Lambda, SfData[surfaceType], col, eNagr, Sign);
            col.Nagruzka = eNagr;
            col.Snip = snip;
            col.Sxema = eSxema;
            col.SourceDataType = ais7SfUse.InfluenceLine;
            eSxema.ApplyGDFactor(this,col, GdFactorData, lambda, SfData[surfaceType].MN);
            ais7PcLineFactor.Create(snip).ApplyLineFactor(col, lambda, eNagr);
            rslt.Add(col);
            }
          }
        }
      return rslt;
      }
    /// <summary>
    /// Returns an empty interval set whatever the inputs.
    /// </summary>
    public override aisIntervals LocatePlace(ais7Nagruzka nagr, ais7PcSnip snip, Boolean useDynamic,ais7DriveDirection direction)
      {
      return new aisIntervals() ;
      }

    }
}
