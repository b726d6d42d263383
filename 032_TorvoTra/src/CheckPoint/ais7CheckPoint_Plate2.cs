/*
 * Checks a deck slab with the load placed along the carriageway, for bending or shear. Unlike the
 * transverse check, it keeps one stored 3D influence surface, which every constructor and
 * InitDefault reset. getSurface only returns that stored surface, cast, and never builds one. The
 * capacity helpers GetMlim and GetQlim use the same formulas as the transverse slab check.
 */
using AisIssoCore.IssoShema;
using AisIssoEnum;
using TorvoTra.Calculate;
using TorvoTra.PassType;
using TorvoTra.SfData;
using AisSysUtils;
using System;
using System.ComponentModel;

namespace TorvoTra.CheckPoint
{
  /// <summary>
  /// Наезд нагрузки на плиту проезжей части (продольное расположение нагрузки)
  /// </summary>
  [AvailableCPType(CPType = CpSubType.st14)]
  public class ais7CheckPoint_Plate2 : ais7CheckPoint_BendMoment_LL
  {
    #region _AISproject_1.0.15_
    public override Type GDgetObjectType
    {
      get { return typeof(ais7PcGDFactorCalculate_plate_14); }
    }
    #endregion _AISproject_1.0.15_

    /// <summary>
    /// As = n·π·(d/1000)²/4 and X = Rs·As/Rb give M = Rb·X·(h0/1000 − X/2)·100.
    /// </summary>
    public static double GetMlim(double Rb, double Rs, int ArmCount, double ArmDiameter, double h0)
    {
      var As = ArmCount * Math.PI * Math.Pow(ArmDiameter / 1000.0, 2) / 4;
      var X = Rs * As / Rb;
      return (Rb * X * (h0 / 1000.0 - 0.5 * X)) * 100;

    }


    /// <summary>
    /// Shear limit 1.3·Rbt·h0/10.
    /// </summary>
    public static double GetQlim(double Rbt, double h0)
    {
      return (1.3 * Rbt * h0 / 10.0);
    }


    /// <summary>
    /// Both constructors replace the surface with an empty 3D one. The parameterless one skips the
    /// base setup for the subtype.
    /// </summary>
    public ais7CheckPoint_Plate2()
    {
      kStrength = 1.0;
      SfData.Clear();
      SfData.Add(CurrentSurface, new ais7Surface3D());
    }

    public ais7CheckPoint_Plate2(CpSubType cpSubType)
      : base(cpSubType)
    {
      kStrength = 1.0;
      SfData.Clear();
      SfData.Add(CurrentSurface, new ais7Surface3D());
    }

    private ais7Surface getSurface(ais7Nagruzka nagr)
    {
      // The cast throws if the stored entry is not a 3D surface.
      return (ais7Surface3D)SfData[ais7SfUse.Single];
    }

    /// <summary>
    /// Always true, so this check reports MN as set.
    /// </summary>
    internal override bool MN { get { return true; } }

    #region __AISproject_1.0.15.26__
    /// <summary>
    /// Положение сечения плиты
    /// </summary>
    [OrderID(60)]
    [Description("Положение сечения плиты")]
    [Category("Расширенные параметры")]
    [AisSysUtils.EditorType(AisSysUtils.EditorTypeAttribute.EType.EnumObjectType)]
    [System.Runtime.Serialization.DataMemberAttribute]
    public ais7PlateCalcType CalcType { get; set; }
    #endregion __AISproject_1.0.15.26__

    #region __AISproject_1.2.40
    /// <summary>
    /// The getter returns four values, the last NaN. The setter ignores arrays shorter than four
    /// and reads only the first three.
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
      set
      {
        if (value == null || value.Length <= 3)
          return;
        myStrength = value[0];
        constLoad = value[1];
        constPesh = value[2];
      }
    }

    /// <summary>
    /// Exposes only the common strength and load properties. CalcType is not in this list.
    /// </summary>
    public override System.Reflection.PropertyInfo[] ExtendedPropList
    {
      get
      {
        return new[] 
        { 
          GetType().GetProperty("cpVid"),
          GetType().GetProperty("myStrength"),
          GetType().GetProperty("constLoad"),
          GetType().GetProperty("constPesh"),
          GetType().GetProperty("kStrength")
        };
      }
    }
    #endregion __AISproject_1.2.40

    #region __AISproject_1.2.40
    /// <summary>
    /// Defaults to the bending check on a fresh 3D surface, with zero loads and section position
    /// Beam00.
    /// </summary>
    protected override void InitDefault()
    {
      cpVid = ais7EnumCpTypePs.PlateM;
      SfData.Clear();
      SfData.Add(CurrentSurface, new ais7Surface3D());
      myStrength = 0.0;
      constLoad = 0.0;
      constPesh = 0.0;
      constOther = 0;
      kStrength = 1.0;
      CalcType = ais7PlateCalcType.Beam00;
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
    protected override Array getList(CpSubType CpTypeId)
    {
      return new[] { ais7EnumCpTypePs.PlateM, ais7EnumCpTypePs.PlateQ };

    }
    #endregion AIS_Project_1.2.2
  }
}
