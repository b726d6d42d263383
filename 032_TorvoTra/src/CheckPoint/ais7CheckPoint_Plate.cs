/*
 * Checks a deck slab against a load placed across the carriageway, for bending (PlateM) or shear
 * (PlateQ). When the key is not blocked, each load gets its own influence surface built from its
 * widest-loaded axle, the slab geometry (C, Ck, Lb, coverHeight) and the section position
 * CalcType. Class, NagruzkaForce and Execute each first replace the single surface with that
 * generated one, so it always matches the load being checked. They then read the columns that
 * CalculateSurface returns. CheckData reports which of these inputs are missing for the chosen
 * CalcType.
 */
#pragma warning disable 1587
/// <summary>
/// Проверка прочности по проезду на расположение одиночной поперечной нагрузки II
///</summary>
#pragma warning restore  1587
using AisDatabaseCore;
using AisIssoCore.IssoShema;
using AisIssoEnum;
using AisLog;
using TallaRel;
using AisModuleCore;
using TorvoTra.Calculate;
using TorvoTra.PassType;
using TorvoTra.SfData;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Collections;

namespace TorvoTra.CheckPoint
{
  /// <summary>
  /// Наезд нагрузки на плиту проезжей части (поперечное расположение нагрузки)
  /// </summary>
  [AvailableCPType(CPType = CpSubType.st12)]
  [HiddenFields("MIRROR,LOB_POS,LAMBDA")]
  [Obsolete]
  public class ais7CheckPoint_Plate : ais7CheckPoint_BendMoment_LL
  {
    #region AISproject_1.0.3
    /// <summary>
    /// Always false, so impact calculation is switched off for this check.
    /// </summary>
    public override bool CanImpactCalculate
    {
      get { return false; }
    }
    #endregion AISproject_1.0.3
   
    #region AISproject_1.0.98
    /// <summary>
    /// Сопротивление (физическая величина) в тс 
    /// </summary>
    [OrderID(20)]
    [Description("Предельное значение")]
    [Category("Расширенные параметры")]
    [EditorType(EditorTypeAttribute.EType.DoubleBox, "F3")]
    [ValueEdges(0)]
    [DataMember]
    public override double myStrength { get; set; }
    #endregion AISproject_1.0.98

    #region _AISproject_1.0.15_
    public override Type GDgetObjectType
    {
      get { return typeof(ais7PcGDFactorCalculate_plate_12); }
    }
    #endregion _AISproject_1.0.15_

    /// <summary>
    /// Moment capacity from reinforcement. The bar area comes from bar count and diameter, with
    /// millimetres turned into metres. X = Rs·As/Rb, and M = Rb·X·(h0 − X/2)·100, with h0 also in
    /// millimetres. Example: 5 bars of 12 mm give As = 5.655e-4; with Rb = 1000 and Rs = 30000, X =
    /// 0.016965. With h0 = 200, M = 1000·0.016965·0.19152·100 ≈ 324.9.
    /// </summary>
    public static double GetMlim(double Rb, double Rs, int ArmCount, double ArmDiameter, double h0)
    {
      var As = ArmCount * Math.PI * Math.Pow(ArmDiameter / 1000.0, 2) / 4;
      var X = Rs * As / Rb;
      return (Rb * X * (h0 / 1000.0 - 0.5 * X)) * 100;

    }

    #region AIS_Project_1.2.14
    /// <summary>
    /// Collects messages rather than throwing. Fatal entries mark data the calculation cannot run
    /// without; Deviation entries are warnings.
    /// </summary>
    public override ais7CpCheckData CheckData()
    {
      ais7CpCheckData ret = new ais7CpCheckData();

      if (IsKeyBlocked && (!SfData.ContainsKey(ais7SfUse.Single) || SfData[ais7SfUse.Single] == null || !SfData[ais7SfUse.Single].Valid))
        ret.Add(this, "Отсутствуют параметры поверхности (линии) влияния.", aisLogItemType.Fatal);

      if (psShema.GetItems(ais7PsShemaItemType.Way).Length == 0)
        ret.Add(this, "Отсутствует описание проезда (ширина проезда) на мостовом полотне", aisLogItemType.Deviation);

      if (CalcType == ais7PlateCalcType.Undefined)
      {
        ret.Add(this, "Отсутствует значение \"Положение сечения плиты\"", aisLogItemType.Fatal);
      }
      else if (CalcType == ais7PlateCalcType.Console)
      {
        // A cantilever section needs both the load overhang C and the overhang length Ck. Any
        // other section position needs only the clear span Lb.
        if (C < 0.01)
          ret.Add(this, "Отсутствует значение \"Свес консоли для размещения временной нагрузки (С), м\"", aisLogItemType.Fatal);
        if (Ck < 0.01)
          ret.Add(this, "Отсутствует значение \"Длина консольного свеса (Ск), м\"", aisLogItemType.Fatal);
      }
      else
      {
        if (Lb < 0.01)
          ret.Add(this, "Отсутствует значение \"Пролет плиты в свету (L), м\"", aisLogItemType.Fatal);
      }

      if (CpTypeId == CpSubType.stNone)
      {
        ret.Add(this, "Отсутствует значение \"Вид проверки\"", aisLogItemType.Fatal);
      }

      // The cover-thickness warning appears only when the span Lb is also missing. A zero cover
      // together with a set span passes silently.
      if (coverHeight < 0.01)
      {
        if(Lb < 0.01)
            ret.Add(this, "Отсутствует значение \"Толщина одежды ездового полотна (δ), м\"", aisLogItemType.Deviation);
      }

      if (Math.Abs(myStrength) < double.Epsilon && CRnnm == AisIssoEnum.ais7EnumSRnnm.ProectRnnm)
        ret.Add(this, "Отсутствует значение \"Проектные нагрузки\", при отсутстсвующем значении несущей способности", aisLogItemType.Deviation);

      return ret;
    }
    #endregion AIS_Project_1.2.14

    /// <summary>
    /// Shear capacity as 1.3·Rbt·h0/10. For example, Rbt = 100 and h0 = 200 give 2600.
    /// </summary>
    public static double GetQlim(double Rbt, double h0)
    {
      return (1.3 * Rbt * h0 / 10.0);
    }

    #region __AISproject_1.0.15.26__
    /// <summary>
    /// Положение сечения плиты
    /// </summary>
    [OrderID(60)]
    [Description("Положение сечения плиты")]
    [Category("Расширенные параметры")]
    [AisSysUtils.EditorType(EditorTypeAttribute.EType.EnumObjectType)]
    [DataMember]
    public ais7PlateCalcType CalcType { get; set; }
    #endregion __AISproject_1.0.15.26__

    #region __AISproject_1.1.11__
    [OrderID(70)]
    [Description("Толщина одежды ездового полотна (δ), м")]
    [Category("Расширенные параметры")]
    [AisSysUtils.EditorType(EditorTypeAttribute.EType.DoubleBox, "F3")]
    [ValueEdges(0.0, 1.0)]
    [DataMember]
    public double coverHeight { get; set; }

    /// <summary>
    /// The base-class CoverHeight is routed to the serialized coverHeight, so InitBase and
    /// getSurface read the same value.
    /// </summary>
    public override double CoverHeight { get { return coverHeight; } set { coverHeight = value; } }
    #endregion __AISproject_1.1.11__
    #region __AISproject_1.1.11__
    [OrderID(80)]
    [Description("Вылет участка консоли для размещения временной нагрузки (С), м")]
    [Category("Расширенные параметры")]
    [AisSysUtils.EditorType(EditorTypeAttribute.EType.DoubleBox, "F3")]
    [ValueEdges(0.0, 9.0)]
    [DataMember]
    public double C { get; set; }
    #endregion __AISproject_1.1.11__

    /// <summary>
    /// Длина консольного свеса
    /// </summary>
    [OrderID(83)]
    [Description("Длина консольного свеса (Ск), м")]
    [Category("Расширенные параметры")]
    [AisSysUtils.EditorType(EditorTypeAttribute.EType.DoubleBox, "F3")]
    [ValueEdges(0.0, 10.0)]
    [DataMember]
    public double Ck { get; set; }

    #region __AISproject_1.1.11__
    [OrderID(90)]
    [Description("Пролет плиты в свету (L), м")]
    [Category("Расширенные параметры")]
    [AisSysUtils.EditorType(EditorTypeAttribute.EType.DoubleBox, "F3")]
    [DataMember]
    public double Lb { get; set; }
    #endregion __AISproject_1.1.11__


    #region __AISproject_1.1.11__
    [OrderID(100)]
    [Description("Фиксированная привязка к проезду")]
    [Category("Расширенные параметры")]
    [AisSysUtils.EditorType(EditorTypeAttribute.EType.CheckBox)]
    [DataMember]
    public bool ALock { get; set; }
    #endregion __AISproject_1.1.11__

    #region __AISproject_1.1.11__
    [OrderID(110)]
    [Description("Расстояние привязки (A), м")]
    [Category("Расширенные параметры")]
    [AisSysUtils.EditorType(EditorTypeAttribute.EType.DoubleBox, "F3")]
    [ValueEdges(0.0)]
    [DataMember]
    public double AValue { get; set; }
    #endregion __AISproject_1.1.11__

    #region __AISproject_1.2.40
    /// <summary>
    /// Packs three values plus a NaN fourth slot.
    /// </summary>
    public override double[] ExValues
    {
      get
      {
        return new double[]
        { 
          myStrength, 
          constLoad, 
          constPesh,
          double.NaN 
        };
      }
      // The setter needs at least four elements, even though it reads only the first three.
      // Shorter or null arrays are ignored.
      set
      {
        if (value == null || value.Length <= 3)
          return;
        myStrength = value[0];
        constLoad = value[1];
        constPesh = value[2];
      }
    }

    public override PropertyInfo[] ExtendedPropList
    {
      get
      {
        return new[] 
        { 
          GetType().GetProperty("cpVid"),
          GetType().GetProperty("myStrength"),
          GetType().GetProperty("constLoad"),
          GetType().GetProperty("constPesh"),
          GetType().GetProperty("kStrength"),
          GetType().GetProperty("CalcType"),
          GetType().GetProperty("coverHeight"),
          GetType().GetProperty("C"),
          GetType().GetProperty("Lb"),
          GetType().GetProperty("ALock"),
          GetType().GetProperty("AValue"),
          GetType().GetProperty("Ck")
        };
      }
    }
    #endregion __AISproject_1.2.40

    #region __AISproject_1.2.40
    /// <summary>
    /// Resets the check to a bending beam case: one plain surface, zero loads and strength,
    /// strength factor 1 and section position Beam00.
    /// </summary>
    protected override void InitDefault()
    {
      cpVid = ais7EnumCpTypePs.BeamM;
      SfData.Clear();
      SfData.Add(CurrentSurface, new ais7Surface());
      myStrength = 0.0;
      constLoad = 0.0;
      constPesh = 0.0;
      constOther = 0;
      kStrength = 1.0;
      CalcType = ais7PlateCalcType.Beam00;
      coverHeight = 0.0;
      C = 0.0;
      Ck = 0.0;
      Lb = 0.0;
      ALock = false;
    }
    #endregion __AISproject_1.2.40

    #region __AISproject_1.2.40

    /// <summary>
    /// Pushes the current cover thickness into every stored plain surface, so a blocked,
    /// user-entered surface also accounts for the pavement layer.
    /// </summary>
    public override void InitBase()
    {
      foreach (var surf in SfData.Values.OfType<ais7Surface>())
        (surf as ais7Surface).SetCoverHight(CoverHeight);
    }
    #endregion __AISproject_1.2.40

    #region AISproject_1.0.59
    /// <summary>
    /// Описание
    /// </summary>
    public override string Description
    {
      get { return "Прочность при плоском изгибе сечения плиты"; }
    }
    #endregion AISproject_1.0.59

    #region AIS_Project_1.2.2
    public bool GoingAround { get; set; }


   

    protected override Array getList(CpSubType CpTypeId)
    {
      return new[] { ais7EnumCpTypePs.PlateM, ais7EnumCpTypePs.PlateQ };

    }
    #endregion AIS_Project_1.2.2


    public ais7CheckPoint_Plate()
    {
    }

    public ais7CheckPoint_Plate(CpSubType cpSubType)
      : base(cpSubType)
    {
      kStrength = 1.0;
      SfData.Clear();
      // With the key blocked, the surface is a plain one meant for user data. Otherwise it is
      // built automatically and later replaced per load by getSurface.
      SfData.Add(CurrentSurface, IsKeyBlocked ? new ais7Surface() : new ais7SurfaceAutoFromN() as ais7SourceData);
      GoingAround = true;

      Lambda = 0.0;
    }

    /// <summary>
    /// Whether the load is tied to the roadway depends only on ALock, whatever the surface use.
    /// </summary>
    public override bool LockNagrInProezd(ais7SfUse sfUse)
    {
      return ALock;
    }
    
    /// <summary>
    /// Returns the stored surface when the key is blocked. Otherwise it builds a strip-shaped
    /// influence surface from points: X runs across the slab span, Y along the traffic, and Z holds
    /// the ordinate. The method also sets Lambda as a side effect.
    /// </summary>
    private ais7Surface getSurface(ais7Nagruzka nagr)
    {
      ais7Surface ret;
      if (IsKeyBlocked) ret = (ais7Surface)SfData[ais7SfUse.Single];
      else
      {
        // Contact width of the heaviest axle. It falls back to 0.2 when there are no axles or when
        // the lookup throws.
        var Wy = 0.2;
        try
        {
          Wy = nagr.Axles.Count == 0 ? 0.2 : nagr.Axles.FirstOrDefault(i => i.SWeight == nagr.Axles.Max(ii => ii.SWeight)).Wy;
        }
        catch { }
        var sf_curr = new ais7SurfaceLL();
        sf_curr.CoverHeight = this.coverHeight;

        double Bp = this.Lb;
        double bp = C;
        
        // Load spread through the pavement on both sides. For example, Wy = 0.2 and a cover of 0.1
        // give 0.4.
        double ePress = Wy + 2*coverHeight ;//ширина загрузки
        ais7Nagruzka.Sxema nType = nagr.LSxema();
        // The first axle's Y is dropped, and Ymin is the smallest remaining one. With a single
        // axle or none, Ymin is double.MaxValue, so the later caps have no effect.
        var Ys = nagr.Axles.ConvertAll(i => i.Y).ToList();
        if (Ys.Count > 0) Ys.RemoveAt(0);
        var Ymin = Ys.Count == 0 ? double.MaxValue : Ys.Min();

        double pLineDX = ePress;//DX линии прикладывания нагрузки
        var surf = new List<aisVector3D>();
        double bp1;
        switch (CalcType)
        {
          // Cantilever: bp is the loaded overhang plus cover, capped at Ck. The strip length
          // pLineDX grows by 2·bp and is then capped by the axle spacing. Example: C = 0.5, cover
          // 0.1, Ck = 1.0 give bp = 0.6. With ePress = 0.4, pLineDX = 1.6. With Ymin = 1.2, the
          // cap (1.6 + 1.2)/2 = 1.4 applies.
          case ais7PlateCalcType.Console:
            {
              Lambda = C;
              bp += coverHeight;
              if (bp > Ck)
                bp = Ck;
              bp1 = AValue - bp;
              pLineDX += 2 * bp;
              double maxY = (pLineDX + Ymin)/2;
              // For NClass loads the cap is the axle spacing itself rather than the average.
              if (nagr.ItemType == ais7PcNType.NClass)
                maxY = Ymin;
              if (pLineDX > maxY)
                pLineDX = maxY;


          // Shear: ordinate 1 over the whole loaded rectangle. The zero points 0.01 beyond each Y
          // edge make the surface drop sharply outside the strip.
          if (cpVid == ais7EnumCpTypePs.PlateQ)
          {
            surf.Add(new aisVector3D(0, 0, 1));//первая точка
            surf.Add(new aisVector3D(0, pLineDX, 1));//вторая точка
            surf.Add(new aisVector3D(bp, 0, 1));//третья точка
            surf.Add(new aisVector3D(bp, pLineDX, 1));//четвертая точка
            surf.Add(new aisVector3D(0, -0.01, 0));
            surf.Add(new aisVector3D(0, pLineDX + 0.01, 0));
            surf.Add(new aisVector3D(bp, -0.01, 0));
            surf.Add(new aisVector3D(bp, pLineDX + 0.01, 0));
          }
          // Moment: the ordinate equals bp at the root X = 0 and falls linearly to 0 at the loaded
          // edge X = bp.
          if (cpVid == ais7EnumCpTypePs.PlateM)
          {
            surf.Add(new aisVector3D(0, 0, bp));//первая точка
            surf.Add(new aisVector3D(0, pLineDX, bp));//вторая точка
            surf.Add(new aisVector3D(bp, 0, 0));//третья точка
            surf.Add(new aisVector3D(bp, pLineDX, 0));//четвертая точка
          }
              }
              break;
            // Slab between supports. Lambda and the anchoring offset use the span, with bp1
            // measured to mid-span for Beam05.
            default:
              {
                Lambda = Bp;
                bp1 = AValue - Bp;
                if (CalcType == ais7PlateCalcType.Beam05)
                  bp1 = AValue - Bp / 2.0;

                // The strip length is ePress + Bp/3, but at least 2·Bp/3. If it overlaps the next
                // axle, it is averaged with the spacing, but kept at least Bp/3 + Ymin/2. Example:
                // Bp = 3 and ePress = 0.4 give 2. With Ymin = 1.2 this becomes 1.3, which the
                // floor raises to 1.6.
                pLineDX += Bp / 3.0;
                if (pLineDX < (2 * Bp / 3.0))
                  pLineDX = 2 * Bp / 3.0;
                if (pLineDX > Ymin)
                {
                  pLineDX = (Ymin + ePress + Bp / 3.0) / 2;
                  if (pLineDX < Bp / 3.0 + Ymin / 2) pLineDX = Bp / 3.0 + Ymin / 2;
                }


              if (cpVid == ais7EnumCpTypePs.PlateQ)
                {
                  // bp2 is ePress capped at Bp/3, and bp3 is ePress + Bp/3 raised to at least
                  // 2·Bp/3. Half their difference sets how far in from each support the peak shear
                  // ordinates lie. Example: Bp = 3 and ePress = 0.4 give pressDY = 0.8.
                  double bp2 = ePress;
                  double bp3 = ePress + Bp / 3.0;
                  if(bp2 > (Bp / 3.0))
                    bp2 = Bp / 3.0;
                  if (bp3 < (2 * Bp / 3.0))
                    bp3 = 2 * Bp / 3.0;

                  double pressDY = (bp3 - bp2) / 2.0;

                  // The ten points are laid out centred on X = 0 at the strip's upper edge and
                  // corner band. They are then mirrored across Y = 0, which gives twenty points,
                  // and shifted so the strip covers X 0..Bp and Y 0..pLineDX.
                  surf.Add(new aisVector3D(-Bp / 2.0, pLineDX / 2.0, 0));//1
                  surf.Add(new aisVector3D(-Bp / 2.0, pLineDX / 2.0 - pressDY + 0.01, 0));//2
                  surf.Add(new aisVector3D(-Bp / 2.0 + pressDY - 0.01, pLineDX / 2.0, 0));//3
                  surf.Add(new aisVector3D(-Bp / 2.0, pLineDX / 2.0 - pressDY, 1));//4

                  // These are simple-span shear ordinates at distance pressDY from each support.
                  // With Bp = 3 and pressDY = 0.8, Qup ≈ 0.733 and Qdown ≈ 0.267.
                  double Qup = (Bp - pressDY)/Bp;
                  double Qdown = pressDY/Bp;
                  surf.Add(new aisVector3D(-Bp/2.0 + pressDY, pLineDX/2.0, Qup));//5
                  surf.Add(new aisVector3D(Bp/2.0 - pressDY, pLineDX / 2.0, Qdown));//6

                  surf.Add(new aisVector3D(Bp / 2.0, pLineDX / 2.0 - pressDY, 0));//7
                  surf.Add(new aisVector3D(Bp / 2.0, pLineDX / 2.0, 0));//8
                  surf.Add(new aisVector3D(Bp / 2.0, pLineDX / 2.0 - pressDY + 0.01, 0));//9
                  surf.Add(new aisVector3D(Bp / 2.0 - pressDY + 0.01, pLineDX / 2.0, 0));//10
                  //Now mirror
                  for (int i = surf.Count - 1; i >= 0; i--)
                    surf.Add(new aisVector3D(surf[i].X, -surf[i].Y, surf[i].Z));


                  foreach (var v in surf)
                  {
                    v.X += Bp / 2.0;
                    v.Y += pLineDX / 2.0;
                  }
                }
                if (cpVid == ais7EnumCpTypePs.PlateM)
                {
                  // For NClass loads the strip length is recomputed without the 2·Bp/3 floor or
                  // the averaging, capped only by Ymin.
                  if (nagr.ItemType == ais7PcNType.NClass)
                  {
                    pLineDX = ePress + Bp / 3.0;
                    if (pLineDX > Ymin)
                      pLineDX = Ymin;
                  }

                  // Moment: zero at both supports and Bp/4 along mid-span, which is the
                  // simple-span ordinate at the centre.
                  surf.Add(new aisVector3D(0, 0, 0));//1 - Точка левого нижнего угла 
                  surf.Add(new aisVector3D(0, pLineDX, 0));//2 - Точка левого верхнего угла
                  surf.Add(new aisVector3D(Bp, 0, 0));//3 - Точка правого нижнего угла 
                  surf.Add(new aisVector3D(Bp, pLineDX, 0));//4 - Точка правого верхнего угла

                  surf.Add(new aisVector3D(Bp / 2.0, 0, Bp / 4.0));//5 - 1-я пластика
                  surf.Add(new aisVector3D(Bp / 2.0, pLineDX, Bp / 4.0));//6 - 2-я пластика

                  // The reduction factor is 0.7. Only for Beam05 on a material that
                  // GetPSMaterialIsSteel does not report as steel is it 0.5. A negative myStrength
                  // flips the sign of every ordinate.
                  double Z = 0.7;
                  if (CalcType == ais7PlateCalcType.Beam05)
                  if (GetPSMaterialIsSteel()) Z = 0.7;
                  else Z = 0.5;
                  if (myStrength < 0d) Z *= -1;
                  
                  foreach (var f in surf)
                    f.Z *= Z;
                }
              }
              break;

          }
        // Spreads the ordinates over the strip length, so the integral along Y keeps the
        // strip-free value. Very short strips are left unscaled.
        if (pLineDX > 0.001)
        {
          foreach(var v in surf)
            v.Z /= pLineDX;
        }
        sf_curr.LoadFromPoints(surf.ToArray(), true);


        // With ALock set, the surface is shifted left by bp1, which is the anchoring distance A
        // minus the loaded length.
        sf_curr.LeftObLocation = (this.ALock ?-bp1 :0);
        // Lambda ends as the X extent of the surface that was actually built, replacing the value
        // set in the switch.
        Lambda = sf_curr.MaxX - sf_curr.MinX;
        ret = sf_curr;
      }
      return ret;
    }

    /// <summary>
    /// Reads the material code of this span from I_PS by CIsso and Nps. Only codes 130 or 180
    /// return true. A null or DBNull result gives false.
    /// </summary>
    private bool GetPSMaterialIsSteel()
    {
      var material = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(string.Format("select C_MPSBM from I_PS where C_ISSO = {0} and N_PS = {1} ", CIsso, Nps));
      if (material != null && material != DBNull.Value)
      {
        int materialCode = Convert.ToInt32(material);
        if (materialCode == 130 || materialCode == 180)
          return true;
      }
      return false;
    }


    /// <summary>
    /// Uses the per-load surface. Each column is classed against Strength + constPesh. The lowest
    /// class wins, and among equal classes the heaviest. The result is capped at 999, and
    /// cpClassData.Empty is returned when there are no columns.
    /// </summary>
    public override cpClassData Class(ais7Nagruzka nagr, ais7PcSnip snip)
    {
      const double GDFactor = 999;

      var s = SfData[ais7SfUse.Single] as ais7Surface;
      SfData[ais7SfUse.Single] = getSurface(nagr);

      var cols = CalculateSurface(ais7SfUse.Single, nagr, snip, AisIssoEnum.ais7DriveDirection.Undefined, 1);

      var computed = (from i in cols
                      select i.Class(Strength + constPesh, 0, nagr, SfData[ais7SfUse.Single], MN)).ToArray();




      var res = computed.OrderBy(i => i.Class).
        ThenByDescending(i => i.Weight).FirstOrDefault();

      if (res != null) res.Class = Math.Min(GDFactor, res.Class);
      return res == null ? cpClassData.Empty : res;
    }

    /// <summary>
    /// Largest full strain over all columns for this load's surface. It is never below 0, and is 0
    /// when nothing is computed.
    /// </summary>
    public override double NagruzkaForce(ais7Nagruzka nagr, ais7PcSnip snip)
    {
      double max = 0;
      var s = SfData[ais7SfUse.Single] as ais7Surface;
      SfData[ais7SfUse.Single] = getSurface(nagr);
      
      var cols = CalculateSurface(ais7SfUse.Single, nagr, snip,
                                  AisIssoEnum.ais7DriveDirection.Undefined, 1);

      
      
      var data = new double[cols.Count];
      for (int i = 0; i < cols.Count; i++)
      {
        var col = cols[i];
        var strain = col.FullStrain(ais7PassTypeEnum.NoLimit);
        data[i] = strain;
      }
      max = data.Length == 0 ? max : Math.Max(max, data.Max());
      return max;
    }

    /// <summary>
    /// The pass value is the smallest capacity-to-strain ratio over all columns, capped at 1.0.
    /// Example: Strength + constPesh = 50 with strains 40 and 80 give 1.25 and 0.625, so the result
    /// is 0.625. With no columns it is 0.
    /// </summary>
    public override ais7PassType Execute(ais7PassTypeEnum restriction, ais7Nagruzka nagr,
                                         ais7PcSnip snip, AisIssoEnum.ais7DriveDirection direction = AisIssoEnum.ais7DriveDirection.Undefined)
    {
      double ret = 1.0;
      SfData[ais7SfUse.Single] = getSurface(nagr);

      var cols = CalculateSurface(ais7SfUse.Single, nagr, snip, direction, 1);

      var data = new double[cols.Count];
      for (int i = 0; i < cols.Count; i++)
      {
        var col = cols[i];
        var strain = col.FullStrain(ais7PassTypeEnum.NoLimit);
        data[i] = Strength + constPesh;
        data[i] /= strain;
      }
      ret = data.Length == 0 ? 0 : Math.Min(data.Min(), ret);
      return new ais7PassType(this, nagr, snip, direction, restriction) { PassValue = ret };
      
    }

    #region __AISproject_1.2.85__
    /// <summary>
    /// Load data can be edited only when the key is blocked, which is when getSurface uses the
    /// stored surface.
    /// </summary>
    public override bool EnabledLoadData => IsKeyBlocked;

    #endregion

    /// <summary>
    /// Treats axles as equal when their Wx differ by less than 0.0001. GetHashCode returns the same
    /// value for every axle, so Equals alone decides.
    /// </summary>
    private class ais7NagruzkaAxleWeigthComparer : IEqualityComparer<ais7NagruzkaAxle>
    {
      public bool Equals(ais7NagruzkaAxle ax1, ais7NagruzkaAxle ax2)
      {
        return Math.Abs(ax1.Wx - ax2.Wx) < 0.0001;
      }
      public int GetHashCode(ais7NagruzkaAxle obj)
      {
        return 0;
      }
    }

  }
}
