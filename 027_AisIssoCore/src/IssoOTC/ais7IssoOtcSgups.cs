/*
 * Rates the technical condition of one structure on several indicators from its open defects and
 * from load-capacity data read from the database. execute fills Kd from defect lists first, then
 * derives Kg (load capacity) by the structure's main construction group. It then builds Kb and Kr,
 * lowering their Base values from Kg and the D-list Base before reading them, and finally weights
 * all four into Kob. Each indicator keeps a Calculate and an Expert value per defect group. When
 * execute runs with defType All, the six defect lists are kept in the *_main properties, and
 * GetConstrData later splits them into per-construct rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using AisIssoCore.IssoOTC.DefectsList;
using System.ComponentModel;
using AisIssoCore.DefectsTree;
using AisLog;
using AisIssoEnum;
using AisDatabaseCore.Drivers;
using AisModuleCore;
using AisSysUtils;

namespace AisIssoCore.IssoOTC
{
    /// <summary>
    /// Fills Kg, Kb, Kd, Kr and Kob for one structure. Kg gets a value only for main construction
    /// groups 70, 100, 75, 77, 80 and 110, so execute returns false for any other group.
    /// </summary>
    public class ais7IssoOtcSgups : aisIssoOtcBase 
    {
        /// <summary>
        /// Expert values read from i_adp in the group-70 branch. Kg is derived from these two
        /// fields by taking the smaller of the two ratios to 14.
        /// </summary>
        ais7ICValues<double> Kak;
        ais7ICValues<double> Knk;
        public override string Description { get { return "Комплексная оценка состояния"; } }
        public override short ClcID { get { return 30; } }
        public override bool IsInPasport { get { return false; } }
        public override bool UseInShortVersion { get { return true; } }
        public override bool SkipWhenCheckIsso { get { return true; } }
        [Description("Оценка состояния по показателю \"Грузоподъемность\""), PropVisibility(0, 1, 0)]
        public ais7ICValues<byte> Kg { get; protected set; }
        [Description("Оценка состояния по показателю \"Безопасность\"")]
        [PropVisibility(1, 1, 0)]
        public ais7ICValues<double> Kb { get; protected set; }
        [Description("Оценка состояния по показателю \"Долговечность\"")]
        [PropVisibility(1, 1, 0)]
        public ais7ICValues<double> Kd { get; protected set; }
        [Description("Оценка состояния по показателю \"Ремонтопригодность\"")]
        [PropVisibility(1, 1, 0)]
        public ais7ICValues<double> Kr { get; protected set; }
        [Description("Обобщенная оценка технического состояния")]
        [PropVisibility(1, 1, 1)]
        public ais7ICValues<double> Kob { get; protected set; }

        public override string[] PropsToShow { get { return new string[] { "Kob", "Kg", "Kb", "Kd", "Kr" }; } }

        /// <summary>
        /// Creates every indicator empty. IsValueExist then reports false until execute stores a
        /// value for a given value type and defect group.
        /// </summary>
        public ais7IssoOtcSgups(int CIsso)
            : base(CIsso)
        {
            Kb = new ais7ICValues<double>();
            Kd = new ais7ICValues<double>();
            Kr = new ais7ICValues<double>();
            Kob = new ais7ICValues<double>() { Bold = true };
            Kg = new ais7ICValues<byte>();

            Kak = new ais7ICValues<double>();
            Knk = new ais7ICValues<double>();
        }


        /// <summary>
        /// Returns true and sets Executed only when an expert Kg exists for defType. The 77/80/110
        /// and 75 branches return false early, so Kb, Kr and Kob stay unset there, while Kd is
        /// already filled.
        /// </summary>
        protected override bool execute(aisClientLogger logger, ais7ICDefValueType defType, int[] excludeDefList)
        {
            //данные о конструкции 
            aisIssoManagement isMan = new aisIssoManagement();

            // The main construction group code picks one of the Kg branches below. The same defect
            // table and span numbers feed every defect list in this method.
            int cGrConstrMain = isMan.GetCGrConstr(this.CIsso);
            DataTable tbDefects = getDefects(defType, excludeDefList);
            List<byte> nPsInConstrs = getPsList();

            // The calculated and expert variants differ only in the parameter they read. The
            // calculated list uses D and the expert list uses D1.
            ais7OtcDefectsList defList = new ais7OtcDefectsList_Sgups_D(tbDefects, ais7OtcParamType.D, nPsInConstrs.ToArray());
            ais7OtcDefectsList defListExp = new ais7OtcDefectsList_Sgups_D(tbDefects, ais7OtcParamType.D1, nPsInConstrs.ToArray());

            Kd[ais7ICValueType.Calculate, defType] = defList.Value.value;
            Kd[ais7ICValueType.Expert, defType] = defListExp.Value.value;


            if (cGrConstrMain == 70) //вантовые тоннели - особенная интерпретация грузоподъемности состояния
            {
                DataRow rSeq = dbClient.ExecSQLReader("select c_rnnm, k_ak, k_nk, k_n3, k from i_adp where c_isso = " + this.CIsso).Rows[0];
                // A null c_rnnm becomes ssNone. Any other code is mapped to the enum through the
                // S_RNNM driver. Rows[0] throws if i_adp has no row for the structure.
                ais7EnumSRnnm rnnm = rSeq["c_rnnm"] == DBNull.Value ? ais7EnumSRnnm.ssNone : (ais7EnumSRnnm)(aisDataTableDriver.Create("S_RNNM") as aisDataTableDriver_S).GetEnumValue(Convert.ToInt16(rSeq["c_rnnm"]));
                if (rSeq["k_ak"] != DBNull.Value)
                    Kak[ais7ICValueType.Expert, defType] = (double)rSeq["k_ak"];
                if(rSeq["k_nk"] != DBNull.Value)
                    Knk[ais7ICValueType.Expert, defType] = (double)rSeq["k_nk"];

                // The table lookup on rnnm runs only when both k_ak and k_nk are missing. If
                // exactly one of them exists, or rnnm is ssNone, the else branch runs.
                if(!Kak.IsValueExist(ais7ICValueType.Expert, defType)
                    && !Knk.IsValueExist(ais7ICValueType.Expert, defType)
                    && rnnm != ais7EnumSRnnm.ssNone)
                {
                    switch(rnnm)
                    {
                        case ais7EnumSRnnm.RB_1: case ais7EnumSRnnm.RB_2:
                        case ais7EnumSRnnm.AP_1: case ais7EnumSRnnm.AP_2:
                        case ais7EnumSRnnm.BIG_1: case ais7EnumSRnnm.BIG_2:
                        case ais7EnumSRnnm.EXP:
                            Kg[ais7ICValueType.Expert, defType] = 5;
                            break;
                        case ais7EnumSRnnm.ZH_1: case ais7EnumSRnnm.FPR:case ais7EnumSRnnm.V2:
                            Kg[ais7ICValueType.Expert, defType] = 4;
                            break;
                        case ais7EnumSRnnm.V4: case ais7EnumSRnnm.MET: 
                            Kg[ais7ICValueType.Expert, defType] = 3;
                            break;
                        default:
                            Kg[ais7ICValueType.Expert, defType] = 2; 
                            break;
                    }
                }
                else
                {
                    // If either value is missing, only an error is logged and Kg stays unset.
                    // Execution still continues to the Kb and Kr steps.
                    if (!Kak.IsValueExist(ais7ICValueType.Expert, defType) || !Knk.IsValueExist(ais7ICValueType.Expert, defType)) //для вантовых тоннелей таких значений нет - их надо вычислить по эку, а не брать из эба
                        logger.Write("Не заданы фактические классы грузоподъемности мостового сооружения. Расчет по грузоподъемности невозможен.", aisLogItemType.Error);
                    else
                    {
                        // Worked example: k_ak = 12 and k_nk = 10 give min(0.857, 0.714) = 0.714.
                        // That is at least 0.6 but below 0.78, so Kg = 3.
                        double e = Math.Min(Kak[ais7ICValueType.Expert, defType] / 14.0, Knk[ais7ICValueType.Expert, defType] / 14.0);
                        Kg[ais7ICValueType.Expert, defType] = e >= 1 ? (byte)5 : e >= 0.78 ? (byte)4 : e >= 0.6 ? (byte)3 : e >= 0.35 ? (byte)2 : (byte)1;
                    }
                }


                // Copies the expert capacity into the calculated slot, so both value types carry
                // the same Kg.
                if (Kg.IsValueExist(ais7ICValueType.Expert, defType))
                    Kg[ais7ICValueType.Calculate, defType] = Kg[ais7ICValueType.Expert, defType];
            }

            if (cGrConstrMain == 100) //ПЕР через препятствие - тоже особенность в Kg
            {
                DataRow rMet = dbClient.ExecSQLReader("select c_rnnm, c_pg from i_pe_m where c_isso = " + this.CIsso).Rows[0];
                ais7EnumSRnnm rnnm = rMet["c_rnnm"] == DBNull.Value ? ais7EnumSRnnm.ssNone : (ais7EnumSRnnm)(aisDataTableDriver.Create("S_RNNM") as aisDataTableDriver_S).GetEnumValue(Convert.ToInt16(rMet["c_rnnm"]));
                // A null c_pg becomes -1, which marks that no class code is present.
                short pg = rMet["c_pg"] != DBNull.Value ? (short)rMet["c_pg"] : (short)-1;

                // Any rnnm other than ssNone maps to 5 for PE_M_OP and to 4 for every other value.
                // This applies only while pg is absent.
                if (rnnm != ais7EnumSRnnm.ssNone && pg == -1)
                    Kg[ais7ICValueType.Expert, defType] = rnnm == ais7EnumSRnnm.PE_M_OP ? (byte)5 : (byte)4;

                 // A c_pg value outside 10..60 leaves Kg unset. This branch does not return false
                 // in that case: it continues, and the final return reports false.
                 if (pg != -1)
                 {
                     switch (pg)
                     {
                         case 10: Kg[ais7ICValueType.Expert, defType] = 5; break;
                         case 20: Kg[ais7ICValueType.Expert, defType] = 4; break;
                         case 30: Kg[ais7ICValueType.Expert, defType] = 3; break;
                         case 40: Kg[ais7ICValueType.Expert, defType] = 2; break;
                         case 50: Kg[ais7ICValueType.Expert, defType] = 1; break;
                         case 60: Kg[ais7ICValueType.Expert, defType] = 0; break;
                     }
                 }

                if (Kg.IsValueExist(ais7ICValueType.Expert, defType))
                        Kg[ais7ICValueType.Calculate, defType] = Kg[ais7ICValueType.Expert, defType];
                    
                
            }

            // These three groups share one lookup and differ only in the source table.
            if (new int[]{77,80,110}.Contains(cGrConstrMain))
            {
                string tableName = "";
                switch (cGrConstrMain)
                {
                    case 80: tableName = "i_truba"; break;
                    case 110: tableName = "i_p_per"; break;
                    case 77: tableName = "i_ptt"; break;
                }

                // The table name goes into {1} and CIsso into {0}. For example, group 80 reads
                // "select c_rnnm, c_pg from i_truba where c_isso = <CIsso>".
                DataRow rMet = dbClient.ExecSQLReader(string.Format("select c_rnnm, c_pg from {1} where c_isso = {0}",CIsso, tableName)).Rows[0];
                ais7EnumSRnnm rnnm = rMet["c_rnnm"] == DBNull.Value ? ais7EnumSRnnm.ssNone : (ais7EnumSRnnm)(aisDataTableDriver.Create("S_RNNM") as aisDataTableDriver_S).GetEnumValue(Convert.ToInt16(rMet["c_rnnm"]));
                short pg = rMet["c_pg"] != DBNull.Value ? (short)rMet["c_pg"] : (short)-1;

                // A c_pg code takes precedence, and rnnm is consulted only when c_pg is null.
                if (pg != -1)
                {
                    switch (pg)
                    {
                        case 10: Kg[ais7ICValueType.Expert, defType] = 5; break;
                        case 20: Kg[ais7ICValueType.Expert, defType] = 4; break;
                        case 30: Kg[ais7ICValueType.Expert, defType] = 3; break;
                        case 40: Kg[ais7ICValueType.Expert, defType] = 2; break;
                        case 50: Kg[ais7ICValueType.Expert, defType] = 1; break;
                        case 60: Kg[ais7ICValueType.Expert, defType] = 0; break;
                    }
                }
                else if (rnnm != ais7EnumSRnnm.ssNone)
                {
                    switch (rnnm)
                    {
                        case ais7EnumSRnnm.SPS: case ais7EnumSRnnm.SPI:
                        case ais7EnumSRnnm.RB_1: case ais7EnumSRnnm.RB_2:
                        case ais7EnumSRnnm.AP_1: case ais7EnumSRnnm.AP_2:
                        case ais7EnumSRnnm.BIG_1: case ais7EnumSRnnm.BIG_2:
                        case ais7EnumSRnnm.EXP:
                            Kg[ais7ICValueType.Expert, defType] = 5;
                            break;
                        case ais7EnumSRnnm.ZH_1: case ais7EnumSRnnm.FPR: case ais7EnumSRnnm.V1:
                        case ais7EnumSRnnm.V2: case ais7EnumSRnnm.V3: case ais7EnumSRnnm.V4:
                        case ais7EnumSRnnm.MET: case ais7EnumSRnnm.CH:
                        case ais7EnumSRnnm.GRU: case ais7EnumSRnnm.AM: case ais7EnumSRnnm.SID:
                            Kg[ais7ICValueType.Expert, defType] = 4;
                            break;
                        case ais7EnumSRnnm.NP: case ais7EnumSRnnm.KRP: case ais7EnumSRnnm.KRPZ:
                        case ais7EnumSRnnm.BP: case ais7EnumSRnnm.BBG: case ais7EnumSRnnm.MUBG_1: 
                            Kg[ais7ICValueType.Expert, defType] = 3;
                            break;
                        // rnnm values not listed above leave Kg unset, so the method returns false
                        // just below.
                        default:
                            
                            break;
                    }
                }
                
                 if (Kg.IsValueExist(ais7ICValueType.Expert, defType))
                        Kg[ais7ICValueType.Calculate, defType] = Kg[ais7ICValueType.Expert, defType];
                    else return false;
                
            }

            if (cGrConstrMain == 75) //ЛОтоков
            {

                DataRow rMet = dbClient.ExecSQLReader("select c_rnnm, NAGR_O from i_lotok where c_isso = " + this.CIsso).Rows[0];
                ais7EnumSRnnm rnnm = rMet["c_rnnm"] == DBNull.Value ? ais7EnumSRnnm.ssNone : (ais7EnumSRnnm)(aisDataTableDriver.Create("S_RNNM") as aisDataTableDriver_S).GetEnumValue(Convert.ToInt16(rMet["c_rnnm"]));
                // A null NAGR_O becomes NaN, which sends the code to the rnnm lookup instead.
                double nagrO = rMet["NAGR_O"] != DBNull.Value ? Convert.ToDouble(rMet["NAGR_O"]) : double.NaN; //временная нагрузка [кН]

                if (!double.IsNaN(nagrO))
                {
                    // The thresholds are inclusive lower bounds. For example, nagrO = 15 fails
                    // 25.7 and 20 but passes 12, giving Kg = 3. Exactly 7.2 gives 1, and anything
                    // lower gives 0.
                    if (nagrO >= 25.7) Kg[ais7ICValueType.Expert, defType] = 5;
                    else if (nagrO >= 20) Kg[ais7ICValueType.Expert, defType] = 4;
                    else if (nagrO >= 12) Kg[ais7ICValueType.Expert, defType] = 3;
                    else if (nagrO >= 9) Kg[ais7ICValueType.Expert, defType] = 2;
                    else if (nagrO >= 7.2) Kg[ais7ICValueType.Expert, defType] = 1;
                    else Kg[ais7ICValueType.Expert, defType] = 0;
                }
                else if (rnnm != ais7EnumSRnnm.ssNone)
                {
                    // This table differs from the 77/80/110 one: NP maps to 4 instead of 3, and
                    // MUBG_1 maps to 2 instead of 3.
                    switch (rnnm)
                    {
                        case ais7EnumSRnnm.SPS: case ais7EnumSRnnm.SPI:
                        case ais7EnumSRnnm.RB_1: case ais7EnumSRnnm.RB_2:
                        case ais7EnumSRnnm.AP_1: case ais7EnumSRnnm.AP_2:
                        case ais7EnumSRnnm.BIG_1: case ais7EnumSRnnm.BIG_2:
                        case ais7EnumSRnnm.EXP:
                            Kg[ais7ICValueType.Expert, defType] = 5;
                            break;
                        case ais7EnumSRnnm.ZH_1: case ais7EnumSRnnm.FPR: case ais7EnumSRnnm.V1:
                        case ais7EnumSRnnm.V2: case ais7EnumSRnnm.V3: case ais7EnumSRnnm.V4:
                        case ais7EnumSRnnm.MET: case ais7EnumSRnnm.CH: case ais7EnumSRnnm.NP:
                        case ais7EnumSRnnm.GRU: case ais7EnumSRnnm.AM: case ais7EnumSRnnm.SID:
                            Kg[ais7ICValueType.Expert, defType] = 4;
                            break;
                        case ais7EnumSRnnm.KRP: case ais7EnumSRnnm.KRPZ:
                        case ais7EnumSRnnm.BP: case ais7EnumSRnnm.BBG:
                            Kg[ais7ICValueType.Expert, defType] = 3;
                            break;
                        case ais7EnumSRnnm.MUBG_1:
                            Kg[ais7ICValueType.Expert, defType] = 2;
                            break;
                        default:

                            break;
                    }
                }

                if (Kg.IsValueExist(ais7ICValueType.Expert, defType))
                    Kg[ais7ICValueType.Calculate, defType] = Kg[ais7ICValueType.Expert, defType];
                else return false;

            }

            // Both B lists are built after Kg is known. This lets their Base be lowered below
            // before Value is read for Kb.
            ais7OtcDefectsList_Sgups_B defListB = new ais7OtcDefectsList_Sgups_B(tbDefects, ais7OtcParamType.B, nPsInConstrs.ToArray());
            ais7OtcDefectsList_Sgups_B defListBExp = new ais7OtcDefectsList_Sgups_B(tbDefects, ais7OtcParamType.B1, nPsInConstrs.ToArray());

            if (Kg.IsValueExist(ais7ICValueType.Expert, defType))
            {
                // The cap applies when Kg is 1 or the calculated D list has Base 1, and B Base is
                // 2 or more. Example: Kg = 1 and B Base 4 give Base 2, while B Base 1 stays 1.
                if ((Kg[ais7ICValueType.Expert, defType] == 1 || defList.Base == 1) 
                    && defListB.Base >= 2) defListB.Base = 2; //принудительный перевод в предотказное состояние
                if ((Kg[ais7ICValueType.Expert, defType] == 1 || defListExp.Base == 1) 
                    && defListBExp.Base >= 2) defListBExp.Base = 2; //принудительный перевод в предотказное состояние
            }

            Kb[ais7ICValueType.Calculate, defType] = defListB.Value.value;
            Kb[ais7ICValueType.Expert, defType] = defListBExp.Value.value;

            ais7OtcDefectsList_Sgups_R defListR = new ais7OtcDefectsList_Sgups_R(tbDefects, ais7OtcParamType.R, nPsInConstrs.ToArray());
            ais7OtcDefectsList_Sgups_R defListRExp = new ais7OtcDefectsList_Sgups_R(tbDefects, ais7OtcParamType.R1, nPsInConstrs.ToArray());


            if (Kg.IsValueExist(ais7ICValueType.Expert, defType))
            {
                // R Base is capped at 3 when Kg is at most 2 or the D list has Base 1.
                // useAllDefects is true only for the Kg case.
                if ((Kg[ais7ICValueType.Expert, defType] <= 2 || defList.Base == 1) && defListR.Base >= 3)
                {
                    defListR.Base = 3; 
                    defListR.useAllDefects = Kg[ais7ICValueType.Expert, defType] <= 2; //принудительный перевод в предаварийное/аварийное состояние                    
                    if(!defListR.useAllDefects)
                    {
                        // When the cap came only from D Base 1, delDefKat takes the largest R
                        // among defects with D = 4. Select sorts them so that R is at row 0, and
                        // [0] throws if no defect has D = 4.
                        defListR.delDefKat = (short)tbDefects.Select("D=4", "R desc")[0]["R"];
                    }
                }
                if ((Kg[ais7ICValueType.Expert, defType] <= 2 || defListExp.Base == 1) && defListRExp.Base >= 3)
                {
                    defListRExp.Base = 3;  //принудительный перевод в предаварийное/аварийное состояние
                    defListRExp.useAllDefects = Kg[ais7ICValueType.Expert, defType] <= 2;
                    if (!defListRExp.useAllDefects)
                    {
                        // This is the expert counterpart of the line above, reading D1 and R1
                        // instead of D and R.
                        defListRExp.delDefKat = (short)tbDefects.Select("D1=4", "R1 desc")[0]["R1"];
                    }
                }
            }
            Kr[ais7ICValueType.Calculate, defType] = defListR.Value.value;
            Kr[ais7ICValueType.Expert, defType] = defListRExp.Value.value;

            // Kob is computed only when Kg exists. Both variants use the expert Kg, and the
            // weights sum to 1.0. Example: Kg 4, Kb 3.5, Kd 4, Kr 3 give 1.2 + 1.05 + 0.8 + 0.6 =
            // 3.65.
            if (Kg.IsValueExist(ais7ICValueType.Expert, defType))
            {
                Kob[ais7ICValueType.Calculate, defType] =
                    Kg[ais7ICValueType.Expert, defType] * 0.3 +
                    Kb[ais7ICValueType.Calculate, defType] * 0.3 +
                    Kd[ais7ICValueType.Calculate, defType] * 0.2 +
                    Kr[ais7ICValueType.Calculate, defType] * 0.2;

                Kob[ais7ICValueType.Expert, defType] =
                    Kg[ais7ICValueType.Expert, defType] * 0.3 +
                    Kb[ais7ICValueType.Expert, defType] * 0.3 +
                    Kd[ais7ICValueType.Expert, defType] * 0.2 +
                    Kr[ais7ICValueType.Expert, defType] * 0.2;
            }

            //запоминаем запросы для отчета (не для экспертных определяемых)
            if (defType == ais7ICDefValueType.All)
            {
                // Only the All run stores the lists. GetConstrData reads these properties, so it
                // returns nothing until such a run has set them.
                D_main = defList;
                D1_main = defListExp;
                B_main = defListB;
                B1_main = defListBExp;
                R_main = defListR;
                R1_main = defListRExp;
            }

            // Executed and the return value both follow the existence of an expert Kg, not the
            // presence of Kob or the other indicators.
            this.Executed = Kg.IsValueExist(ais7ICValueType.Expert, defType);
            return Kg.IsValueExist(ais7ICValueType.Expert, defType);
        }
    }

    /// <summary>
    /// One report row per construct and number, holding the B, D and R values of the calculated and
    /// expert lists. A parameter with no list for the construct keeps its default of 5.
    /// </summary>
    public class aisOtcConstrData
    {
        public int cGrConstr {get;set;}
        public int nGrConstr { get; set; }
        public string name { get; set; }
        public double b { get; set; } = 5;
        public double d { get; set; } = 5;
        public double r { get; set; } = 5;

        public double b1 { get; set; } = 5;
        public double d1 { get; set; } = 5;
        public double r1 { get; set; } = 5;

        /// <summary>
        /// Shows "calculated/expert" with three decimals when the two differ by more than 0.01, and
        /// only the calculated value otherwise. Example: b = 3.5 and b1 = 4 give "3.500/4.000".
        /// </summary>
        public string B { get { return Math.Abs(b - b1) > 0.01? b.ToString("F3") + "/" + b1.ToString("F3") : b.ToString("F3"); } }
        public string D { get { return Math.Abs(d - d1) > 0.01 ? d.ToString("F3") + "/" + d1.ToString("F3") : d.ToString("F3"); } }
        public string R { get { return Math.Abs(r - r1) > 0.01 ? r.ToString("F3") + "/" + r1.ToString("F3") : r.ToString("F3"); } }
        public byte k { get; set; }
        public byte k1 { get; set; }
        /// <summary>
        /// Derives k from d and k1 from d1 through the owner's getK. The base getK returns 0, and
        /// ais7IssoOtcSgups does not override it.
        /// </summary>
        internal void updateK(aisIssoOtcBase otc)
        {
            k = otc.getK(d);
            k1 = otc.getK(d1);
        }

        /// <summary>
        /// Shows "-" when both classes are 0, "k/k1" when they differ, and a single number when
        /// they match.
        /// </summary>
        public string K { get { return k == 0 && k1== 0? "-":k != k1? $"{k}/{k1}" : $"{k}"; } }

        public aisOtcConstrData(int cGrConstr,int nGrConstr)
        {
            this.cGrConstr = cGrConstr;
            this.nGrConstr = nGrConstr;

            // The node is looked up by the construct code in the defects tree module. For
            // nGrConstr above 0 the name adds the element name, prefixed by the full construct
            // name when the node is deeper than level 1. Otherwise it uses the node's NGrConstr
            // text.
            aisIssoDefectsTreeNode n = aisAppCoordinator.Instance.GetModule<aisIssoDefectsTree>().LocateNode(cGrConstr);
            if (nGrConstr > 0)
                name = n.Level > 1 ? n.GetConstrFullName() + ". " + n.GetConstrMainName(nGrConstr) : n.GetConstrMainName(nGrConstr);
            else name = n.NGrConstr;
        }

        /// <summary>
        /// An overload, not an override of object.Equals. It matches a defect list by both
        /// construct code and number and is used by GetConstrData to locate rows.
        /// </summary>
        public bool Equals(ais7OtcDefectsList defList)
        {
            return cGrConstr == defList.cGrConstr && nGrConstr == defList.nGrConstr;
        }

        public string Print()
        {
            return name + ", Б:" + B + ", Д:" + D + ", Р:" + R + ", K:" + K;
        }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// Holds the six defect lists kept from the last All run and the queries shared by the rating
    /// calculations.
    /// </summary>
    public abstract class aisIssoOtcBase : ais7IssoCalculate
    {
        public aisIssoOtcBase(int CIsso) : base(CIsso) { }

        public ais7OtcDefectsList B_main { get; protected set; }
        public ais7OtcDefectsList B1_main { get; protected set; }
        public ais7OtcDefectsList D_main { get; protected set; }
        public ais7OtcDefectsList D1_main { get; protected set; }
        public ais7OtcDefectsList R_main { get; protected set; }
        public ais7OtcDefectsList R1_main { get; protected set; }

        /// <summary>
        /// Неустраненные дефекты сооружения с категориями (группа дефектов defType, кроме исключенных)
        /// </summary>
        protected DataTable getDefects(ais7ICDefValueType defType, int[] excludeDefList)
        {
            // Any filter for the defect group is appended with " and " so that it extends the
            // WHERE clause. A null or empty filter adds nothing.
            string exFilter = ais7IssoCalculate.defFilter(defType);
            if (exFilter != null && exFilter.Length > 0) exFilter = " and " + exFilter;

            // Only defects with a null datef are read. The left joins keep defects that have no
            // match in the reference tables, and the joined columns come back null for those
            // defects.
            string sql = string.Format(@"select I_DEFECT.c_isso, I_DEFECT.c_defect, IsMainConstr(I_DEFECT.c_gr_constr) as mainConstr, I_DEFECT.c_gr_constr, life, is_constr, n_constr, 
                                                I_DEFECT.B, I_DEFECT.B1, I_DEFECT.D, I_DEFECT.D1, I_DEFECT.R, I_DEFECT.R1
                                            from I_DEFECT 
                                            left outer join s_gr_constr on s_gr_constr.c_gr_constr=I_DEFECT.c_gr_constr 
                                            left outer join s_defect on s_defect.c_defect = I_DEFECT.c_defect
                                            left outer join s_def4constr on s_def4constr.c_defect = I_DEFECT.c_defect and s_def4constr.c_gr_constr = I_DEFECT.c_gr_constr
                                            
                                            where I_DEFECT.datef is null and  C_ISSO = {0} " + exFilter, CIsso);

            // A null or empty exclusion array adds no condition, so every open defect of the group
            // is returned.
            if (excludeDefList != null && excludeDefList.Length > 0)
                sql += string.Format(" and I_DEFECT.n_def not in ({0})", excludeDefList.ToListStr());

            return dbClient.ExecSQLReader(sql);
        }

        /// <summary>
        /// Номера пролетных строений сооружения
        /// </summary>
        protected List<byte> getPsList()
        {
            List<byte> nPsInConstrs = new List<byte>();
            // Each n_ps is converted to byte. Convert.ToByte throws for values above 255 or for
            // null cells.
            foreach (DataRow r in dbClient.ExecSQLReader("select n_ps from i_ps where c_isso = " + CIsso).Rows)
                nPsInConstrs.Add(Convert.ToByte(r[0]));
            return nPsInConstrs;
        }

        /// <summary>
        /// The base returns 0 for any value, so construct rows show "-" for K unless a subclass
        /// overrides this.
        /// </summary>
        internal virtual byte getK(double value)
        {
            return 0;
        }

        public IEnumerable<aisOtcConstrData> GetConstrData()
        {
            List<aisOtcConstrData> constrData = new List<aisOtcConstrData>();
            // Row keys come only from the B, D and R lists, and duplicates are collapsed on the
            // next line by keeping the first row per key.
            if (B_main != null) constrData.AddRange(B_main.Divide().Select(i => new aisOtcConstrData(i.cGrConstr,i.nGrConstr)));
            if (D_main != null) constrData.AddRange(D_main.Divide().Select(i => new aisOtcConstrData(i.cGrConstr, i.nGrConstr)));
            if (R_main != null) constrData.AddRange(R_main.Divide().Select(i => new aisOtcConstrData(i.cGrConstr, i.nGrConstr)));

            constrData = constrData.GroupBy(i => new { i.cGrConstr, i.nGrConstr }).Select(i=>i.First()).ToList();

            foreach (string p in new string[] { "B_main", "B1_main", "D_main", "D1_main", "R_main", "R1_main" })
            {
                // Maps a property name to a row property by taking the part before the underscore
                // and lowercasing it. "B1_main" becomes "b1" and "D_main" becomes "d".
                string propName = p.Split('_').First().ToLower();
                // Each list is read by reflection, and each part from Divide writes its Value into
                // the matching row. First throws if an expert list yields a key absent from the B,
                // D and R lists.
                ais7OtcDefectsList defListMain = (ais7OtcDefectsList)this.GetType().GetProperty(p).GetValue(this);
                if (defListMain != null)
                {
                    foreach (var cd in defListMain.Divide())
                    {
                        aisOtcConstrData constrD = constrData.First(i => i.Equals(cd));
                        constrD.GetType().GetProperty(propName).SetValue(constrD, cd.Value.value);
                    }
                }
            }

            // K classes are computed only after all six values are set, because updateK reads d
            // and d1. Each row is also written to the console.
            foreach (var cd in constrData)
            {
                cd.updateK(this);
                Console.WriteLine(cd.Print());
            }

            // Sorted by construct code, then by number. OrderBy is deferred and runs when the
            // caller enumerates.
            return constrData.OrderBy(i => i.cGrConstr).ThenBy(i => i.nGrConstr);
        }
    }
}
