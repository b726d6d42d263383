/*
 * Computes a condition category for one structure from its defect records. execute builds safety,
 * durability and repairability defect lists for both calculated and expert defect categories,
 * turns their values into parameters and 1–5 indicators, then calculateIssoKat takes IssoKat as
 * the minimum of several mapped scores. The constructor looks up the structure's group once and
 * stores it in IssoCGroup; that group picks the tables getKg reads, which gauge indicators apply
 * and which properties are shown. Each indicator is an ais7ICValues indexed by value type and
 * defect type, so Calculate, Expert and Assigned results sit side by side; SetDefaultAssigned
 * seeds Assigned from Expert and UpdateAssigned recomputes the Assigned category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisDatabaseCore;
using AisSysUtils;
using System.ComponentModel;
using System.Data;

using AisLog;
using AisIssoCore.IssoOTC.DefectsList;
using AisModuleCore;
using AisIssoCore.DefectsTree;

namespace AisIssoCore.IssoOTC
{
    public class ais7IssoOtcMIIT : aisIssoOtcBase
    {
        public override string Description
        {
            get
            {
                return "Оценка состояния по ОДМ";
            }
        }

        public override short ClcID
        {
            get
            {
                return 20;
            }
        }

        public override bool UseInShortVersion
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Maps a parameter to a whole indicator from 1 to 5. Only an exact 5 gives 5, and each
        /// lower bound is exclusive: 4.5 gives 4, 4.0 gives 3, 3.2 gives 3, and 2.0 or anything
        /// below gives 1.
        /// </summary>
        public byte get_DR_pokaz(double param)
        {
            if (param == 5)
                return 5;
            else if (param > 4)
                return 4;
            else if (param > 3)
                return 3;
            else if (param > 2)
                return 2;
            else
                return 1;
        }

        /// <summary>
        /// The base class's indicator conversion uses the same 1..5 mapping as the durability and
        /// safety indicators here.
        /// </summary>
        internal override byte getK(double value)
        {
            return get_DR_pokaz(value);
        }

        [Description("Обобщенный параметр дефектности сооружения Воб"), PropVisibility(true, true, false)]
        public ais7ICValues<double> Bob { get; protected set; }

        [Description("Параметр дефектности по безопасности Вб"), PropVisibility(true, true, false)]
        public ais7ICValues<double> Bb { get; protected set; }

        [Description("Параметр дефектности по долговечности Вд"), PropVisibility(true, true, false)]
        public ais7ICValues<double> Bd { get; protected set; }

        [Description("Параметр дефектности по ремонтопригодности Вр"), PropVisibility(true, true, false)]
        public ais7ICValues<double> Br { get; protected set; }

        [Description("Показатель габарита проезжей части Кпч"), PropVisibility(true, false, true)]
        public ais7ICValues<byte> Kpch { get; set; }
        [Description("Показатель подмостового габарита Кпг"), PropVisibility(true, false, true)]
        public ais7ICValues<byte> Kpg { get; set; }
        [Description("Показатель габарита прохожей части Ктр"), PropVisibility(true, false, true)]
        public ais7ICValues<byte> Ktr { get; set; }

        [Description("Обобщенный показатель технического состояния Коб"), PropVisibility(true, true, false)]
        public ais7ICValues<double> Kob { get; protected set; }

        [Description("Показатель вида ремонтного воздействия Кр"), PropVisibility(true, true, true)]
        public ais7ICValues<byte> Kr { get; set; }

        [Description("Показатель технического состояния по долговечности Кд"), PropVisibility(true, true, false)]
        public ais7ICValues<double> Kd { get; protected set; }

        [Description("Показатель технического состояния по долговечности Кдmin"), PropVisibility(true, true, false)]
        public ais7ICValues<int> KdMin { get; protected set; }

        [Description("Показатель технического состояния по долговечности Кд(ср)"), PropVisibility(true, true, false)]
        public ais7ICValues<double> KdAvg { get; protected set; }

        [Description("Показатель технического состояния по грузоподъемности Кг"), PropVisibility(false, true, false)]
        public ais7ICValues<byte> Kg { get; protected set; }

        [Description("Показатель технического состояния по безопасности Кб"), PropVisibility(true, true, false)]
        public ais7ICValues<byte> Kb { get; protected set; }

        [Description("Общая оценка (категория) технического состояния"), PropVisibility(true, true, true)]
        public ais7ICValues<byte> IssoKat { get; protected set; }

        [Description("Допустимый класс нагрузки АК (Как)"), PropVisibility(false, true, false)]
        public ais7ICValues<double> Kak { get; protected set; }

        [Description("Допустимый класс нагрузки НК (Кнк)"), PropVisibility(false, true, false)]
        public ais7ICValues<double> Knk { get; protected set; }

        [Description("Допустимая масса эталонной трехосной нагрузки (Кэт)"), PropVisibility(false, true, false)]
        public ais7ICValues<double> Kn30 { get; protected set; }


        [Description("Коэффициент воздействия в потоке"), PropVisibility(false, true, false)]
        public ais7ICValues<double> K { get; protected set; }

        /// <summary>
        /// Called by getKg with the four load-class containers after they are filled from I_ADP and
        /// before their presence is checked, so a handler can fill in or adjust the expert values.
        /// </summary>
        public delegate void CorrectKValuesDlg(ais7ICValues<double> Kak, ais7ICValues<double> Knk, ais7ICValues<double> Kn30, ais7ICValues<double> K);

        public CorrectKValuesDlg CorrectKValuesFn { get; set; }

        /// <summary>
        /// Prints the base class messages first, then the main parameters and indicators. KdMin,
        /// KdAvg, Br and the load classes are not printed.
        /// </summary>
        public override void PrintMessages()
        {
            base.PrintMessages();
            ais7Console.WriteLine("Расчетные данные", ConsoleColor.Yellow);
            System.Console.WriteLine("  Обобщенный параметр дефектности (Воб)          " + Bob.ToString());
            System.Console.WriteLine("  Параметр дефектности по безопасности (Вб)      " + Bb.ToString());
            System.Console.WriteLine("  Параметр дефектности по долговечности (Вд)     " + Bd.ToString());
            System.Console.WriteLine("  Показатель габарита проезжей части (Кпч)       " + Kpch.ToString());
            System.Console.WriteLine("  Показатель подмостового габарита (Кпг)         " + Kpg.ToString());
            System.Console.WriteLine("  Показатель габарита прохожей части (Ктр)       " + Ktr.ToString());
            System.Console.WriteLine("  Обобщенный показатель тех. состояния (Коб)     " + Kob.ToString());
            System.Console.WriteLine("  Показатель вида ремонтного воздействия (Кр)    " + Kr.ToString());
            System.Console.WriteLine("  Оценка тех состояния по долговечности (Кд)     " + Kd.ToString());
            System.Console.WriteLine("  Оценка тех. состояния по грузоподъемности (Кг) " + Kg.ToString());
            System.Console.WriteLine("  Оценка тех. состояния по безопасности (Кб)     " + Kb.ToString());
            System.Console.WriteLine("  Категория тех. состояния сооружения (К)        " + IssoKat.ToString());
        }

        /// <summary>
        /// Builds the shown property list from IssoCGroup. IssoKat always comes first, Kpch appears
        /// only for group 70, Kpg and Ktr for groups 70 and 100, and Kak, Knk, Kn30 and K only for
        /// group 70.
        /// </summary>
        public override string[] PropsToShow
        {
            get
            {
                var res = new List<string>(new string[] { "IssoKat" });
                if (IssoCGroup == 70)
                    res.Add("Kpch");
                if (IssoCGroup == 70 ||
                    IssoCGroup == 100)
                    res.AddRange(new string[] { "Kpg", "Ktr" });
                res.AddRange(new string[] { "Kr", "Kob", "Kg", "Kb", "Kd", "KdAvg", "KdMin", "Bob", "Bb", "Bd", "Br" });
                if (IssoCGroup == 70)
                    res.AddRange(new string[] { "Kak", "Knk", "Kn30", "K" });
                return res.ToArray();
            }
        }

        /// <summary>
        /// Stays -1 until the constructor sets it. Every group-dependent branch compares against
        /// it, so no group-specific branch is taken while it is -1.
        /// </summary>
        private int IssoCGroup = -1;

        /// <summary>
        /// Allocates every indicator container before the group lookup, so PrintMessages and the
        /// indexers used in execute never meet a null container.
        /// </summary>
        public ais7IssoOtcMIIT(int CIsso)
            : base(CIsso)
        {
            IssoKat = new ais7ICValues<byte>() { IsFinalKategory = true, Bold = true };
            Kpch = new ais7ICValues<byte>();
            Kpg = new ais7ICValues<byte>();
            Ktr = new ais7ICValues<byte>();
            Kr = new ais7ICValues<byte>();
            Kob = new ais7ICValues<double>();
            Kg = new ais7ICValues<byte>();
            Kb = new ais7ICValues<byte>();
            Kd = new ais7ICValues<double>();
            KdAvg = new ais7ICValues<double>();
            KdMin = new ais7ICValues<int>();
            Bob = new ais7ICValues<double>();
            Bb = new ais7ICValues<double>();
            Bd = new ais7ICValues<double>();
            Br = new ais7ICValues<double>();
            Kak = new ais7ICValues<double>();
            Knk = new ais7ICValues<double>();
            Kn30 = new ais7ICValues<double>();
            K = new ais7ICValues<double>();

            IssoCGroup = new aisIssoManagement().GetCGrConstr(CIsso);
        }
        /// <summary>
        /// Writes one defect list's summary to the log. Both loops run from 0 to MaxKat inclusive,
        /// so Weights and Count must cover MaxKat + 1 categories.
        /// </summary>
        void printInfo(aisClientLogger logger, string name, ais7OtcDefectsList defList)
        {
            logger.Write("--- Расчет на " + name);
            logger.Write("  максимальная категория: " + defList.MaxKat.ToString());
            logger.Write("  базовый параметр: " + defList.Base.ToString());
            string str = "";
            for (int i = 0; i <= defList.MaxKat; i++)
                str = str + defList.Weights[i].ToString() + "; ";
            logger.Write("  коэффициценты влияния: " + str);
            str = "";
            for (int i = 0; i <= defList.MaxKat; i++)
                str = str + defList.Count(i).ToString() + "; ";
            logger.Write("  кол-во дефектов: " + str);
            logger.Write("  значение: " + defList.Value.value.ToString());
        }

        /// <summary>
        /// Adds a default value of 5 for every construction and group of the structure that has no
        /// entry in dValues yet, so parts without defects still count in the durability minimum and
        /// average.
        /// </summary>
        void addParams(ais7OtcValues dValues)
        {
            aisIssoDefectsTreeNode node;
            aisConstrItem[] ch;
            // The recursive query starts from the groups linked to IssoCGroup through S_CNCT with
            // C_GR_CONSTR above 10 and walks down through child groups. It keeps only live rows
            // with C_GR_CONSTR below 1000, ITEM_TYPE 100 or no parent, whose id4d is null or equal
            // to the row's own group.
            foreach (DataRow row in AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(string.Format(@"WITH recursive Rec (c_gr_constr, parent_group, n_gr_constr, text, item_type, life, is_constr, id4d, obj_id, level) AS ( 
                	SELECT C_GR_CONSTR, parent_group, n_gr_constr, TEXT, item_type, life, is_constr, id4d, OBJECT_ID(N_GR_CONSTR), 0 AS level 
                		FROM S_GR_CONSTR 
                		WHERE C_GR_CONSTR > 10 and C_GR_CONSTR in (select C_NMD2 from S_CNCT where C_NMD1 =  {0})
                	UNION ALL 
                	SELECT S_GR_CONSTR.C_GR_CONSTR, S_GR_CONSTR.parent_group, S_GR_CONSTR.n_gr_constr, S_GR_CONSTR.TEXT, 
                		S_GR_CONSTR.item_type, S_GR_CONSTR.life, S_GR_CONSTR.is_constr, S_GR_CONSTR.id4d, OBJECT_ID(S_GR_CONSTR.N_GR_CONSTR), 
                		level + 1 
                	FROM S_GR_CONSTR, Rec 
                	WHERE S_GR_CONSTR.PARENT_GROUP = Rec.c_gr_constr
                ) 
                
                SELECT * FROM Rec 
                where (C_GR_CONSTR < 1000 or ITEM_TYPE = 100 or PARENT_GROUP is null) and LIFE = true and (id4d is null or id4d = c_gr_constr)
                order by c_gr_constr", IssoCGroup)).Rows)
            {
                // The structure's own group can be returned by the query and is skipped here.
                if ((int)row["c_gr_constr"] == IssoCGroup)//Самое сооружение
                    continue;
                if (row["is_constr"] != DBNull.Value && Convert.ToBoolean(row["is_constr"]))
                {
                    node = AisModuleCore.aisAppCoordinator.Instance.GetModule<aisIssoDefectsTree>().LocateNode((int)row["c_gr_constr"]);
                    // The assignment to ch happens only after the node is found. A node with no
                    // constructions for this structure adds nothing before Clear2 is called.
                    if (node != null && (ch = node.ConstrList(CIsso)) != null && ch.Length > 0)
                    {
                        foreach (aisConstrItem rec in ch)
                        {
                            // Contains is checked first, so a real durability value already in the
                            // list is never overwritten by the default.
                            if (!dValues.Contains((int)row["c_gr_constr"], rec.ItemId))
                                dValues.Add(new ais7OtcValue((int)row["c_gr_constr"], rec.ItemId, 5));
                        }

                    }
                    dValues.Clear2((int)row["c_gr_constr"]);
                }
                else if (!dValues.Contains((int)row["c_gr_constr"], -2))// сооружения
                    dValues.Add(new ais7OtcValue((int)row["c_gr_constr"], -2, 5));
            }

        }
        /// <summary>
        /// Показатель по грузоподъемности Кг: для мостов - по фактическим классам АК и НК (I_ADP), для остальных - по группе грузоподъемности C_PG
        /// </summary>
        bool getKg(aisClientLogger logger, ais7ICDefValueType defType)
        {
            // Group 70 takes Kg from the expert load classes in I_ADP. Other groups take it from
            // C_PG in a table chosen by group.
            if (IssoCGroup == 70)
            {
                DataTable adp = dbClient.GetTable("I_ADP", CIsso);
                if (adp.Rows.Count > 0)
                {
                    DataRow r = adp.Rows[0];
                    // Copies each non-null column into the Expert slot of its container. Null
                    // columns leave any earlier value in place.
                    foreach (var kv in new[] { Tuple.Create(Kak, "K_AK"), Tuple.Create(Knk, "K_NK"), Tuple.Create(Kn30, "K_N3"), Tuple.Create(K, "K") })
                        if (r[kv.Item2] != DBNull.Value)
                            kv.Item1[ais7ICValueType.Expert, defType] = Convert.ToDouble(r[kv.Item2]);
                }
                CorrectKValuesFn?.Invoke(Kak, Knk, Kn30, K);
                // Both AK and NK classes must exist after the hook runs, otherwise Kg is left
                // unset and execute stops.
                if (!Kak.IsValueExist(ais7ICValueType.Expert, defType) || !Knk.IsValueExist(ais7ICValueType.Expert, defType))
                {
                    logger.Write("Не заданы фактические классы грузоподъемности мостового сооружения. Расчет по грузоподъемности невозможен.", aisLogItemType.Error);
                    return false;
                }
                // The smaller of the two ratios decides. For example, Kak 12 and Knk 14 give
                // min(0.857, 1.0) = 0.857, and since 0.857 >= 0.78 Kg becomes 4.
                double e = Math.Min(Kak[ais7ICValueType.Expert, defType] / 14.0, Knk[ais7ICValueType.Expert, defType] / 14.0);
                Kg[ais7ICValueType.Expert, defType] = e >= 1 ? (byte)5 : e >= 0.78 ? (byte)4 : e >= 0.6 ? (byte)3 : e >= 0.35 ? (byte)2 : (byte)1;
            }
            else
            {
                // Any group not listed here yields null, so table stays null and the method fails
                // with the group-capacity error.
                string table = IssoCGroup == 80 ? "I_TRUBA" : IssoCGroup == 110 ? "I_P_PER" : IssoCGroup == 77 ? "I_PTT" : IssoCGroup == 100 ? "I_PE_M" : null;
                DataTable t = table == null ? null : dbClient.GetTable(table, CIsso);
                if (t == null || t.Rows.Count == 0 || t.Rows[0]["C_PG"] == DBNull.Value)
                {
                    logger.Write("Не задана группа грузоподъемности сооружения. Расчет по грузоподъемности невозможен.", aisLogItemType.Error);
                    return false;
                }
                short pg = Convert.ToInt16(t.Rows[0]["C_PG"]);
                // Integer division drops the units digit: C_PG 20 gives 6 - 2 = 4, C_PG 5 gives 6,
                // clamped to 5, and C_PG 70 gives -1, clamped to 0.
                Kg[ais7ICValueType.Expert, defType] = (byte)Math.Max(0, Math.Min(5, 6 - pg / 10));
            }
            // Kg has no separate calculated source, so the Calculate value is always a copy of the
            // Expert value.
            Kg[ais7ICValueType.Calculate, defType] = Kg[ais7ICValueType.Expert, defType];
            return true;
        }

        /// <summary>
        /// Оценка по ОДМ: параметры дефектности Вб, Вд, Вр по категориям дефектов, показатели Кб, Кд, Кр, Кг, габаритов и общая категория
        /// </summary>
        protected override bool execute(aisClientLogger logger, ais7ICDefValueType defType, int[] excludeDefList)
        {
            // The same defect table and pass list feed both passes. Only the parameter type chosen
            // for each list tells the calculated categories (B, D, R) from the expert ones (B1,
            // D1, R1).
            DataTable tbDefects = getDefects(defType, excludeDefList);
            byte[] psList = getPsList().ToArray();

            foreach (var vt in new[] { ais7ICValueType.Calculate, ais7ICValueType.Expert })
            {
                bool exp = vt == ais7ICValueType.Expert;
                var listB = new ais7OtcDefectsList_Miit(tbDefects, exp ? ais7OtcParamType.B1 : ais7OtcParamType.B, psList);
                var listD = new ais7OtcDefectsList_Miit_D(tbDefects, exp ? ais7OtcParamType.D1 : ais7OtcParamType.D, psList);
                var listR = new ais7OtcDefectsList_Miit_R(tbDefects, exp ? ais7OtcParamType.R1 : ais7OtcParamType.R, psList);
                // Only the full defect set is logged and kept as the main lists, so runs with
                // other defect types do not replace them.
                if (defType == ais7ICDefValueType.All)
                {
                    printInfo(logger, "безопасность" + (exp ? " (экспертные категории)" : ""), listB);
                    printInfo(logger, "долговечность" + (exp ? " (экспертные категории)" : ""), listD);
                    printInfo(logger, "ремонтопригодность" + (exp ? " (экспертные категории)" : ""), listR);
                    if (exp) { B1_main = listB; D1_main = listD; R1_main = listR; }
                    else { B_main = listB; D_main = listD; R_main = listR; }
                }
                Bb[vt, defType] = listB.Value.value;
                Bd[vt, defType] = listD.Value.value;
                Br[vt, defType] = listR.Value.value;
                // Bob is the worst of the three parameters, e.g. Bb 4.2, Bd 3.6 and Br 4.8 give
                // 3.6.
                Bob[vt, defType] = Math.Min(Bb[vt, defType], Math.Min(Bd[vt, defType], Br[vt, defType]));

                // долговечность по конструкциям: конструкции без дефектов - 5, итог по сооружению (группа 10) не входит
                ais7OtcValues dValues = listD.AllValues();
                addParams(dValues);
                // Each construction's durability value becomes a 1..5 indicator through
                // get_DR_pokaz before the minimum and average are taken.
                int[] kdList = dValues.SubList(i => i.CGrconst == null || i.CGrconst.CGrConstr != 10).ConvertAll(i => get_DR_pokaz(i.value));
                KdMin[vt, defType] = kdList.Length > 0 ? kdList.Min() : 5;
                KdAvg[vt, defType] = kdList.Length > 0 ? kdList.Average() : 5;
                // For example, indicators {5, 3, 4} give KdMin 3, KdAvg 4 and Kd 3.5. With no
                // values at all, each of the three is 5.
                Kd[vt, defType] = (KdMin[vt, defType] + KdAvg[vt, defType]) / 2;

                // Kb and Kr are whole indicators, while Bb itself, not Kb, is the value that goes
                // into Kob below.
                Kb[vt, defType] = get_DR_pokaz(Bb[vt, defType]);
                Kr[vt, defType] = get_DR_pokaz(Br[vt, defType]);
                // обобщенный показатель: худший из параметра безопасности и показателя долговечности (Кг и Кр снижают категорию отдельно)
                Kob[vt, defType] = Math.Min(Bb[vt, defType], Kd[vt, defType]);
            }

            // габариты назначаются экспертом (UpdateAssigned); расчетное значение их не снижает
            foreach (var g in new[] { Kpch, Kpg, Ktr })
                g[ais7ICValueType.Calculate, defType] = 5;

            // If Kg fails, the method returns before any category is computed and Executed stays
            // unset.
            if (!getKg(logger, defType))
                return false;
            // Both categories are computed only after Kg is set, because calculateIssoKat reads Kg
            // for each value type.
            calculateIssoKat(ais7ICValueType.Calculate, defType);
            calculateIssoKat(ais7ICValueType.Expert, defType);
            if (defType == ais7ICDefValueType.All)
                logger.Write(string.Format("Категория технического состояния: {0} (экспертная {1})",
                    IssoKat[ais7ICValueType.Calculate, defType], IssoKat[ais7ICValueType.Expert, defType]));
            // Marks the results ready; reached only when both passes and getKg succeed.
            Executed = true;
            return true;
        }

        /// <summary>
        /// Starts at 5 and only lowers the category: each step takes the minimum with one mapped
        /// indicator, so the result is the worst score.
        /// </summary>
        void calculateIssoKat(ais7ICValueType rType, ais7ICDefValueType defType)
        {
            IssoKat[rType, defType] = 5;
            double value;
            value = Kob[rType, defType];
            // Kob maps like get_DR_pokaz but can reach 0: 4.5 gives 4, 1.5 gives 1, and 1.0 or
            // less gives 0.
            IssoKat[rType, defType] = Math.Min(IssoKat[rType, defType], value == 5 ? (byte)5 : value > 4 ? (byte)4 : value > 3 ? (byte)3 : value > 2 ? (byte)2 : value > 1 ? (byte)1 : (byte)0);

            //Специфика труб и мостов
            if (IssoCGroup == 70 || IssoCGroup == 100)//для мостов и труб
            {
                // For values 0 to 5 each gauge mapping returns the value itself, so the gauge
                // indicator directly caps the category. Groups other than 70 and 100 skip these
                // caps.
                IssoKat[rType, defType] = Math.Min(IssoKat[rType, defType], Kpch[rType, defType] == 5 ? (byte)5 : Kpch[rType, defType] < 4 ? Kpch[rType, defType] < 3 ? Kpch[rType, defType] >= 2 ? (byte)2 : Kpch[rType, defType] >= 1 ? (byte)1 : (byte)0 : (byte)3 : (byte)4);
                IssoKat[rType, defType] = Math.Min(IssoKat[rType, defType], Ktr[rType, defType] == 5 ? (byte)5 : Ktr[rType, defType] < 4 ? Ktr[rType, defType] < 3 ? Ktr[rType, defType] >= 2 ? (byte)2 : Ktr[rType, defType] >= 1 ? (byte)1 : (byte)0 : (byte)3 : (byte)4);
                IssoKat[rType, defType] = Math.Min(IssoKat[rType, defType], Kpg[rType, defType] == 5 ? (byte)5 : Kpg[rType, defType] < 4 ? Kpg[rType, defType] < 3 ? Kpg[rType, defType] >= 2 ? (byte)2 : Kpg[rType, defType] >= 1 ? (byte)1 : (byte)0 : (byte)3 : (byte)4);
            }

            //Снижение:
            //От оценки технического состояния по грузоподъемности
            IssoKat[rType, defType] = Math.Min(IssoKat[rType, defType], Kg[rType, defType] == 5 ? (byte)5 : Kg[rType, defType] < 4 ? Kg[rType, defType] < 3 ? Kg[rType, defType] >= 2 ? (byte)2 : Kg[rType, defType] >= 1 ? (byte)1 : (byte)0 : (byte)3 : (byte)4);
            //От оценки по ремонтопригодности

            IssoKat[rType, defType] = Math.Min(IssoKat[rType, defType], Kr[rType, defType] != 5 ? Kr[rType, defType] == 4 || Kr[rType, defType] == 3 || Kr[rType, defType] == 2 ? (byte)4 : (byte)(Kr[rType, defType] == 1 ? 2 : 1) : (byte)5);
        }
        /// <summary>
        /// Only IssoKat, the three gauge indicators and Kr are copied from Expert to Assigned, for
        /// each defect type in DefTypesAvailable. These are the values an expert may override.
        /// </summary>
        public override void SetDefaultAssigned()
        {
            foreach (var defType in DefTypesAvailable)
            {
                IssoKat[ais7ICValueType.Assigned, defType] = IssoKat[ais7ICValueType.Expert, defType];
                Kpch[ais7ICValueType.Assigned, defType] = Kpch[ais7ICValueType.Expert, defType];
                Kpg[ais7ICValueType.Assigned, defType] = Kpg[ais7ICValueType.Expert, defType];
                Ktr[ais7ICValueType.Assigned, defType] = Ktr[ais7ICValueType.Expert, defType];
                Kr[ais7ICValueType.Assigned, defType] = Kr[ais7ICValueType.Expert, defType];
            }
        }
        /// <summary>
        /// Stores the new value only for Kpch, Kpg, Ktr or Kr. Any other name still recomputes and
        /// returns the Assigned category. Convert.ToByte throws for values outside 0..255 or that
        /// cannot be converted.
        /// </summary>
        public override byte UpdateAssigned(string propName, ais7ICDefValueType defType, object newValue)
        {
            if (propName == "Kpch")
                Kpch[ais7ICValueType.Assigned, defType] = Convert.ToByte(newValue);
            if (propName == "Kpg")
                Kpg[ais7ICValueType.Assigned, defType] = Convert.ToByte(newValue);
            if (propName == "Ktr")
                Ktr[ais7ICValueType.Assigned, defType] = Convert.ToByte(newValue);
            if (propName == "Kr")
                Kr[ais7ICValueType.Assigned, defType] = Convert.ToByte(newValue);
            // The recomputation reads the Assigned slots of every indicator, so edits to one
            // property are combined with the others' current Assigned values.
            calculateIssoKat(ais7ICValueType.Assigned, defType);
            return IssoKat[ais7ICValueType.Assigned, defType];
        }
    }
}
