using System;
using System.Linq;
using Ais7Price;
using Ais7Price.IndexPrice;
using AisDatabaseCore;
using AisIssoCore;
using AisIssoCore.DefectsTree;
using AisIssoCore.IssoOTC;
using AisIssoCore.IssoSpeed;
using AisModuleCore;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Расчеты сооружения (027): оценка состояния по ОДМ и безопасная скорость придуманного моста №5 (db/16_calc.sql)
  /// </summary>
  public class IssoCalcTests : IClassFixture<DatabaseFixture>
  {
    const int bridge = 5;
    const ais7ICValueType clc = ais7ICValueType.Calculate;
    const ais7ICDefValueType all = ais7ICDefValueType.All;

    public IssoCalcTests(DatabaseFixture fixture)
    {
      if (!aisAppCoordinator.Instance.IsModuleTypeLoaded(typeof(aisIssoDefectsTree))) aisAppCoordinator.Instance.AddMouleType(typeof(aisIssoDefectsTree));
    }

    // как карточка сооружения (018 aisIssoPartObject_I_OTC): расчеты группы сооружения, у каждого Execute
    [Fact]
    public void RatingAndSafeSpeedOfBridgeFollowItsDefectsAndData()
    {
      var calcs = ais7IssoCalculate.GetObjects(bridge, ais7IssoCalculate.ClcGroup.Default);
      Assert.Equal(4, calcs.Count);
      foreach (var c in calcs) Assert.True(c.Execute(), c.Description);

      var otc = calcs.OfType<ais7IssoOtcMIIT>().Single();
      // Вб по безопасности: худший дефект Б3 (перелом профиля) и три Б1
      Assert.Equal(3 - (1 - 1 / 1.6) * 0.01 / 0.14, otc.Bb[clc, all], 6);
      // Кд: по пролетным строениям 2 и 5 (второе без дефектов), мостовому полотну 3, водоотводу 4
      Assert.Equal(2, otc.KdMin[clc, all]);
      Assert.Equal(3.5, otc.KdAvg[clc, all], 6);
      Assert.Equal(3, otc.Kr[clc, all]);
      Assert.Equal(4, otc.Kg[ais7ICValueType.Expert, all]); // АК 11.5 из 14
      Assert.Equal(2, otc.IssoKat[clc, all]);
      Assert.Equal(2, otc.IssoKat[ais7ICValueType.Expert, all]);

      var speed = calcs.OfType<ais7IssoSpeed>().Single();
      Assert.Equal(100, speed.SpeedClc[clc, all]);   // III категория
      Assert.Equal(68, speed.SpeedGab[clc, all]);    // габарит 7 м при 700 авт/ч
      Assert.Equal(90, speed.SpeedOgrDef[clc, all]); // ограждение Б1
      Assert.Equal(30, speed.SpeedProfile[clc, all]); // перелом профиля Б3
      Assert.Equal(90, speed.SpeedWater[clc, all]);  // засорение водоотвода Б1
      Assert.Equal(30, speed.Speed[clc, all]);
      // засорение водоотвода - не конструктивный дефект: в оценке конструкций скорость по водоотводу не снижена
      Assert.Equal(100, speed.SpeedWater[clc, ais7ICDefValueType.Construct]);
      Assert.Contains(speed.Logger, i => i.message.Contains("Продольный профиль"));
    }

    // прогноз без устраненных дефектов (018 aisIssoPartObject_I_DEFECT): без трещин балки и перелома профиля категория выше
    [Fact]
    public void RatingRisesWhenWorstDefectsAreLeftOut()
    {
      var otc = new ais7IssoOtcMIIT(bridge);
      Assert.True(otc.Execute(true, new[] { 1, 3 }));
      Assert.Equal(3, otc.KdMin[clc, all]);
      Assert.Equal(3, otc.IssoKat[clc, all]);
    }

    // объемы работ плана (018 ais7FormCalcVolume, 012): у сооружения без опор площадь ригелей - 0;
    // работа 1035 у моста 5 с двумя ограждениями по 0.5 м - их общая ширина на длину моста + 12 м, один раз
    [Fact]
    public void WorkVolumesFollowStructureData()
    {
      Assert.Equal(0, ais7RemWorkVolume.GetVolume(4, 1120, out _));
      var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
      db.ExecSQL("update i_mp_proezd set c_typog_l = 10, c_typog_r = 10 where c_isso = 5 and n_ps = 1");
      try { Assert.Equal(1.0 * (42 + 12), ais7RemWorkVolume.GetVolume(bridge, 1035, out _)); }
      finally { db.ExecSQL("update i_mp_proezd set c_typog_l = null, c_typog_r = null where c_isso = 5 and n_ps = 1"); }
    }

    // цена работы по индексам (012): последняя цена не позже года; год без индекса зоны - по общему индексу (db/27_repairs.sql)
    [Fact]
    public void IndexPriceTakesLatestPriceAndGeneralIndexForZoneWithoutItsOwn()
    {
      var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
      var zone = new Guid("b1a2c3d4-0000-4000-8000-000000000031");
      db.ExecSQL($"insert into s_rem_index_price values (502, '{zone}', 2023, 50), (502, '{zone}', 2024, 100) on conflict do nothing");
      try
      {
        Assert.Equal(100 * Math.Pow(1.05, DateTime.Today.Year - 2024), aisIPRem.GetPrice(502, DateTime.Today.Year, zone).Value, 6);
      }
      finally { db.ExecSQL($"delete from s_rem_index_price where c_zona = '{zone}'"); }
    }
  }
}
