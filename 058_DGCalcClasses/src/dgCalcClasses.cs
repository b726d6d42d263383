/*
 * Модуль расчета классов нагрузки (aisModuleEnum.DGCalcClasses) - плагин карточки сооружения: загружает точки
 * проверки сооружения, проверяет их данные (ais7CpDataAnalizer) и считает по каждой класс для нагрузок А, Н и
 * эталонной трехосной по выбранным нормам;
 * классы сооружения - наименьшие по точкам (aisNClasses).
 */
using System.Data;
using System.Linq;
using Ais7PassConditionCore;
using AisClientModuleIssoView;
using AisDatabaseCore;
using AisModuleCore;
using TorvoTra;
using TorvoTra.CheckPoint;

namespace DGCalcClasses
{
    [aisModulePlugin(typeof(aisClientModuleIssoView))]
    public class dgCalcClasses : aisModulePlugin, IaisCalcClassesPlugin
    {
        public resultClasses CalculateClasses(int cIsso, ais7PcSnip snip, bool allowEdit)
        {
            var classes = new aisNClasses();
            var points = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("I_CHECKPOINT", cIsso).Rows.Cast<DataRow>()
                .Select(ais7CheckPoint.Create).Where(cp => cp != null).ToList();
            ais7CpDataAnalizer.Check(points);
            foreach (var cp in points)
                foreach (var id in new[] { ais7PcNItemId.A11, ais7PcNItemId.N11, ais7PcNItemId.EN3 })
                    classes[cp][id] = cp.Class(ais7Nagruzka.Create(id), snip).Class;
            return new resultClasses { kAk = classes.K1, kNk = classes.K2, kEN = classes.K3, kn = classes.Kn, mn = classes.mn, ac = classes.ac, kg = classes.kg };
        }
    }
}
