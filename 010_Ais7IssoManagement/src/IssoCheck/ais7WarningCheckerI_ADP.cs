/*
 * Validates the road passage of a metal-tube structure. It checks the road category against the
 * group of road conditions, each passage's lane count against the category, and whether the skew
 * angle exceeds 80 degrees. Parameters are read from v_adp joined to i_isso, and passage rows from
 * i_proezd. Allowed category and lane pairs come from ais7WarningCheckerI_DEFECT.CPdata.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisDatabaseCore;
using AisModuleCore;
using AisLog;
using AisIssoCore;
using AisIssoEnum;
using AisSysUtils;
using System.Data;
using Ais7Sequrity;

namespace Ais7IssoManagement.IssoCheck
{
    internal partial class ais7WarningCheckerI_ADP : ais7WarningChecker
    {
        public ais7WarningCheckerI_ADP()
        {
            issoGrKod = "I_ADP";
            // Caption is taken from the security module's table metadata for I_ADP and becomes
            // GrName of every message.
            issoGrName = aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo(issoGrKod).Caption;
        }

        private class KatVsGrdu
        {
            public ais7EnumKat kat { get; set; }
            public ais7EnumGrdu[] grdu { get; set; }
        }

        List<KatVsGrdu> katVsGrdu_backup = null;

		public override List<ais7WarningItem> GetMessages(int cIsso)
		{
			List<ais7WarningItem> messages = new List<ais7WarningItem>();
            // Records of any other construction group get an empty list from this checker.
            if (new aisIssoManagement().GetCGrConstr(cIsso) != (short)ais7EnumGrStruct.MetalTube)
                return messages;

            // The left outer join keeps the i_isso row when v_adp has none, and the parameter
            // columns then come back as DBNull.
            DataRow rowIsso = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader($@"select c_kat, k_polos, c_grdu, ygol from i_isso left outer join v_adp i_adp on i_adp.c_isso = i_isso.c_isso where i_isso.c_isso={cIsso}")
                .Select()
                .FirstOrDefault();

            var dorKatObj = rowIsso["c_kat"];
            var kPolosObj = rowIsso["k_polos"];
            var c_grduObj = rowIsso["c_grdu"];
            var YgolObj = rowIsso["ygol"];

            var i_proezdDT = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader($@"select * from i_proezd where c_isso={cIsso}");

            // Category and lane checks need both values, while the skew check further down runs
            // regardless.
            if (dorKatObj !=  DBNull.Value && kPolosObj != DBNull.Value)
            {
                short kolPolos = Convert.ToInt16(kPolosObj);
                ais7EnumKat dorKat = (ais7EnumKat)Convert.ToInt16(dorKatObj);
                // Both local subcategories are looked up as plain Local.
                if ((new ais7EnumKat[] { ais7EnumKat.Local_128_1, ais7EnumKat.Local_128_2 }).Contains(dorKat))
                    dorKat = ais7EnumKat.Local;
                    // Runs for every category, collapsed or not. A category absent from katVsGrdu
                    // gives no message, and a listed category whose array lacks the group gives an
                    // Error item.
                    if (c_grduObj != DBNull.Value && c_grduObj != null)
                    {
                        ais7EnumGrdu grdu = (ais7EnumGrdu)Convert.ToInt16(c_grduObj);
                        if (katVsGrdu.Count(i => i.kat == dorKat) > 0)
                        {
                            var katGruppa = katVsGrdu.First(i => i.kat == dorKat).grdu;
                            if (!katGruppa.Contains(grdu))
                                messages.Add(new ais7WarningItem(aisLogItemType.Error, cIsso, this.issoGrKod, this.issoGrName, "Указанная категория дороги не соответствует указанной группе дорожных условий",
                                    $@"Категория дороги - ""{dorKat.GetEnumDescription()}"", группа дорожных условий - {grdu.GetEnumDescription()}"));
                        }
                    }

                // SQL maps category codes 11 and 12 to 10. isError becomes true when any passage
                // row with a lane count has a category and lanes pair missing from CPdata.
                bool isError = aisAppCoordinator.Instance.GetModule<IaisDatabase>()
						.ExecSQLReader($@"select case when c_kat = 11 or c_kat = 12 then 10 else c_kat end as c_kat, k_polos
                            from i_isso left outer
                            join i_proezd on i_proezd.c_isso = i_isso.c_isso
                            where k_polos is not null and i_isso.c_isso = {cIsso}")
						.Select()
						.Any(i => ais7WarningCheckerI_DEFECT.CPdata.Count(item => (int)item.CKat == Convert.ToInt16(i["c_kat"]) && item.KPolos == Convert.ToInt16(i["k_polos"])) == 0);
				// This item uses the constructor without a severity, so it is a Warning, and it
				// reports the lane count read from v_adp.
				if (isError)
					messages.Add(new ais7WarningItem(cIsso, this.issoGrKod, this.issoGrName, "Указанное количество полос движения не соответствует указанной категории дороги.",
                        $@"Количество полос - {kolPolos}, категория - ""{dorKat.GetEnumDescription()}""" ));

            }

            // A skew above 80 is a Warning shown with one decimal, so 81.46 prints as 81.5;
            // exactly 80 passes.
            if (YgolObj != DBNull.Value && YgolObj != null && Convert.ToDouble(YgolObj) > 80)
                messages.Add(new ais7WarningItem(aisLogItemType.Warning, cIsso, this.issoGrKod, this.issoGrName, $@"Значение параметра ""Косина моста"" превышает 80 градусов ({Convert.ToDouble(YgolObj).ToString("F1") })"));
            return messages;
		}
	}
}
