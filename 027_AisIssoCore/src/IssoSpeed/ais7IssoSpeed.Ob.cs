using AisIssoCore.IssoOb;
using System;
using System.Data;

namespace AisIssoCore.IssoSpeed
{
    public partial class ais7IssoSpeed
    {
        /// <summary>
        /// Безопасная скорость по конструкции ограждений: отношение мощности ограждения (M_OGR, кДж)
        /// к требуемому уровню удерживающей способности (ais7UsLevel, кДж) по каждой стороне проезда
        /// </summary>
        private bool GetV_OB(int cIsso, double Vp, ais7ICDefValueType defType)
        {
            logger.Write("Начало расчета по ограждениям", AisLog.aisLogItemType.Info);
            double Vclc = Vp;
            foreach (DataRow row in dbClient.ExecSQLReader(aisProezdData.getSQL(cIsso)).Rows)
                foreach (aisProezdData.pLocation loc in new[] { aisProezdData.pLocation.left, aisProezdData.pLocation.right })
                {
                    var pData = new aisProezdData(row, loc);
                    if (pData.CWhe == AisIssoEnum.ais7EnumWheOb.Undefined)
                        continue;
                    string name = String.Format("ПС №{0}, {1} ограждение", pData.NPs, pData.name.ToLower());
                    if (pData.Mogr <= 0)
                    {
                        logger.Write(name + ". Отсутствует значение мощности ограждения", AisLog.aisLogItemType.Warning);
                        continue;
                    }
                    ais7UsLevel level = ais7IssoOb.GetUsLevel(pData);
                    double V1 = getSpeedOnE(Math.Min(1, pData.Mogr / (int)level), Vp);
                    logger.Write(name + String.Format(": уровень {0} ({1} кДж), мощность {2} кДж, ограничение скорости {3:f0}км/ч", level, (int)level, pData.Mogr, V1), AisLog.aisLogItemType.Info);
                    Vclc = Math.Min(Vclc, V1);
                }
            SpeedOgr[ais7ICValueType.Calculate, defType] = Convert.ToInt16(Vclc);
            return true;
        }

        /// <summary>
        /// Ограничения по состоянию ограждений, профилю и водоотводу: исходных данных для них в базе нет, значения не назначаются
        /// </summary>
        private bool GetV_p3(int cIsso, double Vp, ais7ICDefValueType defType)
        {
            logger.Write("Ограничения скорости по состоянию ограждений, перелому профиля и водоотводу не рассчитываются", AisLog.aisLogItemType.Warning);
            return true;
        }
    }
}
