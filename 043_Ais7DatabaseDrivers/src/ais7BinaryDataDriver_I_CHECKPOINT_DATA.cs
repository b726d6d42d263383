/*
 * Compares the checkpoint data stored in two table rows and returns their differences as an array.
 * Each row is turned into a checkpoint object, and the runtime types of the two objects are
 * compared first. Field-by-field comparison happens only when both objects are bend-moment
 * checkpoints.
 */
using System.Collections.Generic;
using System.Data;

using System;
using static System.Math;

using TorvoTra.CheckPoint;

using AisSysUtils;

namespace Ais7Database.Drivers
{
  public class ais7BinaryDataDriver_I_CHECKPOINT_DATA : ais7BinaryDataDriver
  {
    public ais7BinaryDataDriver_I_CHECKPOINT_DATA(string tName, string cName) : base(tName, cName)
    {
    }

    public override ais7BinaryDataDifference[] Compare(DataRow row1, DataRow row2)
    {
      var retList = new List<ais7BinaryDataDifference>();

      var cp1 = ais7CheckPoint.Create(row1);
      var cp2 = ais7CheckPoint.Create(row2);
      // Objects of different runtime types get a single difference carrying each object's CpType,
      // and their fields are not compared.
      if (cp1.GetType() != cp2.GetType())
      {
        retList.Add(new ais7BinaryDataDifference(@"Тип расширенных сведений", ColumnName, cp1.CpType, cp2.CpType));
      }
      else
      {
        // Two matching objects of any other type produce no differences.
        if (cp1 is ais7CheckPoint_BendMoment)
        {
          var d1 = (ais7CheckPoint_BendMoment) cp1;
          var d2 = (ais7CheckPoint_BendMoment) cp2;
          // The check is by enum value, but the difference records each value's description.
          if( d1.cpVid!=d2.cpVid  ) retList.Add(new ais7BinaryDataDifference(@"Вид проверки", "cpVid", d1.cpVid.GetEnumDescription(), d2.cpVid.GetEnumDescription()));
          // A difference counts only when it is above 0.001: 10.0 against 10.0005 is ignored, and
          // 10.0 against 10.002 is reported.
          if (Abs(d1.myStrength - d2.myStrength) > 0.001) retList.Add(new ais7BinaryDataDifference(@"Предельное значение", @"myStrength", d1.myStrength, d2.myStrength));
          if (Abs(d1.constLoad - d2.constLoad) > 0.001) retList.Add(new ais7BinaryDataDifference(@"Расчетное воздействие от постоянной нагрузки", @"constLoad", d1.constLoad, d2.constLoad));
          if (Abs(d1.constPesh - d2.constPesh) > 0.001) retList.Add(new ais7BinaryDataDifference(@"Расчетное воздействие от пешеходной нагрузки", @"constPesh", d1.constPesh, d2.constPesh));
          if (Abs(d1.constOther - d2.constOther) > 0.001) retList.Add(new ais7BinaryDataDifference(@"Расчетное воздействие от прочих нагрузок", @"constOther", d1.constOther, d2.constOther));
        }
      }

      // The array is empty when nothing differs.
      return retList.ToArray();
    }
  }
}
