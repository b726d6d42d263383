/*
 * Runs a bending-moment section calculation on a surface supplied from outside. The bridge scheme
 * is derived from that surface's X extent rather than from stored data. GetMaxValue chooses the
 * standard from the load, then returns the signed extreme full strain over all computed columns.
 */
using AisIssoCore.IssoShema;
using AisIssoEnum;
using TallaRel;
using AisModuleCore;
using TorvoTra.Calculate;
using TorvoTra.PassType;
using TorvoTra.SfData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoTra.CheckPoint
{
  /// <summary>
  /// Класс для расчета сечений (из ais7CheckPoint_BendMoment)
  /// </summary>
  public class ais7CheckPoint_SimpleLoad : ais7CheckPoint_BendMoment
  {
    public ais7CheckPoint_SimpleLoad() { }

    public ais7CheckPoint_SimpleLoad(ais7Surface surface) : base(CpSubType.st10)
    {
      SetSurface(surface);
    }

    /// <summary>
    /// The scheme length is the surface's X extent, or 0 when no surface is set. A new scheme is
    /// created on every read.
    /// </summary>
    protected override ais7PsShema psShema
    {
      get
      {
        double L = CSurface != null ? CSurface.MaxX - CSurface.MinX : 0;
        return new ais7PsShema(L);
      }
    }

    /// <summary>
    /// Получения экстремума усилия в сечении
    /// </summary>
    public double GetMaxValue(ais7Nagruzka nagr, int cIsso, short nPS, double lambda)
    {
      // Standard sn84 is used unless the load is A14 or N14, which use sp35.
      ais7PcSnip snip = ais7PcSnip.sn38;
      snip = ais7PcSnip.sn84;
      if (nagr.IdEnum == ais7PcNItemId.A14 || nagr.IdEnum == ais7PcNItemId.N14)
        snip = ais7PcSnip.sp35;

      AisIssoEnum.ais7DriveDirection direction = AisIssoEnum.ais7DriveDirection.Undefined;
      // A fresh GD factor record is set for the given structure and span before calculating. It
      // must be set before CalculateSurface.
      GdFactorData = new ais7PcGDFactorData(cIsso, ais7EnumS_TYPNK.Undefined, nPS, false);
      List<ais7PcColumns> sol = CalculateSurface(ais7SfUse.Single, nagr, snip, direction);

      // NaN signals that no column or no load position was produced.
      if (sol == null || sol.Count == 0 || sol.Sum(item => item.Count) == 0) return double.NaN;

      // Starts from 0. A negative Sign keeps the most negative strain, and otherwise the most
      // positive, so strains of the opposite sign give 0.
      double res = 0;
      for (int i = 0; i < sol.Count; i++)
      {
        var item = sol[i];
        var strain = item.FullStrain(ais7PassTypeEnum.NoLimit);
        if (Sign < 0)
        {
          if (strain < res) res = strain;
        }
        else if (strain > res) res = strain;
      }

      return res;
    }
  }
}
