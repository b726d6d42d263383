/*
 * Модуль расчета классов нагрузки (aisModuleEnum.DGCalcClasses) - плагин карточки сооружения: загружает точки
 * проверки сооружения и считает по каждой класс для нагрузок А, Н и эталонной трехосной по выбранным нормам;
 * классы сооружения - наименьшие по точкам (aisNClasses).
 */
using System.Data;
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
            foreach (DataRow row in aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("I_CHECKPOINT", cIsso).Rows)
            {
                var cp = ais7CheckPoint.Create(row);
                if (cp != null)
                    foreach (var id in new[] { ais7PcNItemId.A11, ais7PcNItemId.N11, ais7PcNItemId.EN3 })
                        classes[cp][id] = cp.Class(ais7Nagruzka.Create(id), snip).Class;
            }
            return new resultClasses { kAk = classes.K1, kNk = classes.K2, kEN = classes.K3, kn = classes.Kn, mn = classes.mn, ac = classes.ac, kg = classes.kg };
        }
    }
}
