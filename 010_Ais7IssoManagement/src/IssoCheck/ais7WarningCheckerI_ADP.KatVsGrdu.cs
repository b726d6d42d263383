using System.Collections.Generic;
using AisIssoEnum;

namespace Ais7IssoManagement.IssoCheck
{
    internal partial class ais7WarningCheckerI_ADP
    {
        /// <summary>
        /// Допустимые группы дорожных условий для категории дороги (те же, что в таблицах уровня удерживающей способности ais7IssoOb.GetUsLevel)
        /// </summary>
        private List<KatVsGrdu> katVsGrdu
        {
            get
            {
                if (katVsGrdu_backup != null) return katVsGrdu_backup;
                var road = new[] { ais7EnumGrdu.ГДУ10, ais7EnumGrdu.ГДУ20, ais7EnumGrdu.ГДУ30 };
                var city = new[] { ais7EnumGrdu.ГДУ50, ais7EnumGrdu.ГДУ60 };
                katVsGrdu_backup = new List<KatVsGrdu>();
                foreach (var k in new[] { ais7EnumKat.IA, ais7EnumKat.IB, ais7EnumKat.IB2, ais7EnumKat.I, ais7EnumKat.II, ais7EnumKat.III, ais7EnumKat.IVа, ais7EnumKat.IVб, ais7EnumKat.IVв, ais7EnumKat.V })
                    katVsGrdu_backup.Add(new KatVsGrdu { kat = k, grdu = road });
                foreach (var k in new[] { ais7EnumKat.VI, ais7EnumKat.VII, ais7EnumKat.VIII, ais7EnumKat.IX, ais7EnumKat.X, ais7EnumKat.XI, ais7EnumKat.T })
                    katVsGrdu_backup.Add(new KatVsGrdu { kat = k, grdu = city });
                return katVsGrdu_backup;
            }
        }
    }
}
