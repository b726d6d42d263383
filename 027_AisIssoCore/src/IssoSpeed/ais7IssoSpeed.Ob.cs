using AisIssoCore.IssoOb;
using System;
using System.Data;
using System.Linq;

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

        // дефекты ограждений (высота, удерживающая способность, отсутствие) и перелома продольного профиля - те же коды, что у проверок 010 ais7WarningCheckerI_DEFECT
        static readonly int[] obDefects = { 1050, 1210, 2140 };
        static readonly int[] profileDefects = { 980, 990, 1000, 1010, 1020 };

        /// <summary>
        /// Доля сохранившейся способности элемента по категории дефекта Б: нижняя граница интервала, который этой категории
        /// ставят проверки ограждений (Б1 - от 0.7, Б2 - от 0.5, Б3 - от 0.1, Б4 - менее 0.1)
        /// </summary>
        private static double getEOnB(int b)
        {
            return b <= 0 ? 1 : b == 1 ? 0.7 : b == 2 ? 0.5 : b == 3 ? 0.1 : 0;
        }

        /// <summary>
        /// Безопасная скорость по дефектам ограждений (SpeedOgrDef), перелома продольного профиля (SpeedProfile) и системы
        /// водоотвода (SpeedWater): неустраненные дефекты группы defType снижают скорость по их категории Б так же,
        /// как недостаточная мощность ограждения (getSpeedOnE)
        /// </summary>
        private bool GetV_p3(int cIsso, double Vp, ais7ICDefValueType defType)
        {
            var tree = AisModuleCore.aisAppCoordinator.Instance.GetModule<DefectsTree.aisIssoDefectsTree>();
            DataTable sDefect = dbClient.GetTable("S_DEFECT");
            DataTable sDef4Constr = DefectsTree.aisIssoDefectsTree.SDef4Constr;
            double vOgr = Vp, vProfile = Vp, vWater = Vp;
            foreach (DataRow row in dbClient.GetTable("I_DEFECT", cIsso).Rows)
            {
                if (row["datef"] != DBNull.Value || row["c_defect"] == DBNull.Value)
                    continue;
                int cDefect = Convert.ToInt32(row["c_defect"]);
                int cGrConstr = row["c_gr_constr"] == DBNull.Value ? -1 : Convert.ToInt32(row["c_gr_constr"]);
                if (defType == ais7ICDefValueType.Construct)
                {
                    // группа дефекта: по связи дефекта с конструкцией, иначе по справочнику дефектов (как defFilter)
                    var grp = sDef4Constr.Select().FirstOrDefault(r => Convert.ToInt32(r["c_defect"]) == cDefect && Convert.ToInt32(r["c_gr_constr"]) == cGrConstr);
                    object defGrp = grp != null ? grp["def_grp"] : DBNull.Value;
                    if (defGrp == DBNull.Value)
                        defGrp = sDefect.Select().Where(r => Convert.ToInt32(r["c_defect"]) == cDefect).Select(r => r["def_grp"]).FirstOrDefault() ?? DBNull.Value;
                    if (defGrp != DBNull.Value && Convert.ToInt32(defGrp) == 1)
                        continue;
                }
                var node = tree == null || cGrConstr == -1 ? null : tree.LocateNode(cGrConstr);
                string kind = obDefects.Contains(cDefect) ? "Ограждения" : profileDefects.Contains(cDefect) ? "Продольный профиль" :
                    node != null && String.Equals(node.GetConstrNode().TableName, "i_vodotv", StringComparison.OrdinalIgnoreCase) ? "Водоотвод" : null;
                if (kind == null)
                    continue;
                double V1 = getSpeedOnE(getEOnB(row["b"] == DBNull.Value ? 0 : Convert.ToInt32(row["b"])), Vp);
                logger.Write(String.Format("{0}. Дефект №{1} \"{2}\"{3}, категория Б{4}: ограничение скорости {5:f0}км/ч", kind, row["n_def"],
                    dbClient.GetReferenceTableValue("S_DEFECT", cDefect), node == null ? "" : " (" + node.GetConstrFullName() + ")", row["b"], V1),
                    AisLog.aisLogItemType.Info);
                if (kind == "Ограждения")
                    vOgr = Math.Min(vOgr, V1);
                else if (kind == "Продольный профиль")
                    vProfile = Math.Min(vProfile, V1);
                else
                    vWater = Math.Min(vWater, V1);
            }
            SpeedOgrDef[ais7ICValueType.Calculate, defType] = Convert.ToInt16(vOgr);
            SpeedProfile[ais7ICValueType.Calculate, defType] = Convert.ToInt16(vProfile);
            SpeedWater[ais7ICValueType.Calculate, defType] = Convert.ToInt16(vWater);
            return true;
        }
    }
}
