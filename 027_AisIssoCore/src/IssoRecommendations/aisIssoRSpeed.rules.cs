using AisIssoEnum;
using System;
using System.Linq;

namespace AisIssoCore.IssoRecommendations
{
    public partial class aisIssoRSpeed
    {
        /// <summary>
        /// Правила знака 3.24: знак нужен, когда безопасная скорость на сооружении (Vb) ниже разрешенной ПДД:
        /// 60 км/ч в населенном пункте (RAST = 0), 110 км/ч на автомагистрали, 90 км/ч вне населенных пунктов
        /// </summary>
        static readonly speedRule[] rules = new[]
        {
            new speedRule { Highway = false, c1 = rast => rast < 0.01, c2 = (Vb, Vp) => Vb < 60, Resutl = true,
                Comment = "Безопасная скорость на сооружении ниже разрешенной в населенных пунктах (60 км/ч)" },
            new speedRule { Highway = false, c1 = rast => rast < 0.01, c2 = (Vb, Vp) => true, Resutl = false },
            new speedRule { Highway = true, c2 = (Vb, Vp) => Vb < 110, Resutl = true,
                Comment = "Безопасная скорость на сооружении ниже разрешенной на автомагистралях (110 км/ч)" },
            new speedRule { Highway = true, c2 = (Vb, Vp) => true, Resutl = false },
            new speedRule { Highway = false, c2 = (Vb, Vp) => Vb < 90, Resutl = true,
                Comment = "Безопасная скорость на сооружении ниже разрешенной вне населенных пунктов (90 км/ч)" },
            new speedRule { Highway = false, c2 = (Vb, Vp) => true, Resutl = false },
        }.Select(r => { r.CategoryList = Enum.GetValues(typeof(ais7EnumKat)).Cast<ais7EnumKat>().ToArray(); return r; }).ToArray();
    }
}
