/*
 * Builds the beam span passport for one structure. Execute reads every span with its lookup names
 * and deck data through the sql query, groups spans whose values match in every column except the
 * span number, and writes one BPSpan dataset row per group. Each row carries a heading that lists
 * the group's span numbers, the shared structural fields, and the deck fields written by
 * fillExtra. finish then places the report object in the parameters, which are cloned with the
 * dataset and passed to the base Execute. sql, fillExtra and finish are virtual, so a subclass can
 * change the query, the extra fields and the report while keeping the grouping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Ais7ReportCore;
using AisDatabaseCore;
using AisModuleCore;
using DevExpress.XtraReports.UI;

namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
	/// <summary>
	/// Паспорт балочного пролетного
	/// </summary>
	public class ais7ReportBPSpan : ais7ReportBase
	{
		/// <summary>
		/// Report type name returned to the base class; the text is the same as the name of the
		/// report class that finish creates.
		/// </summary>
		protected override string myReportTypeName => "ais7XtraReportBPSpan";
		
		/// <summary>
		/// Query text with a {0} placeholder that Execute fills with the structure code. An
		/// override must keep the placeholder and every alias read by Execute and fillExtra,
		/// including I_PS_N_PS, which is used for grouping, row lookup and ordering.
		/// </summary>
		protected virtual string sql {
			get {
				// Span rows come from I_PS joined to I_PS_PEM on both structure code and span
				// number, so each span carries its own deck data. Every other join swaps a code
				// for its lookup name, and because they are left joins, a span with a missing code
				// or deck row still appears, with DBNull in those columns.
				return "select I_PS_24.N_PL as I_PS_24_N_PL,I_PS_C_SISTPS_S_SISTPS.N_SISTPS as I_PS_C_SISTPS_S_SISTPS_N_SISTPS,I_PS_C_TYPPS_S_TYPPS.N_TYPPS as I_PS_C_TYPPS_S_TYPPS_N_TYPPS,I_PS_C_MPSBM_S_MATIZD.N_MATIZD as I_PS_C_MPSBM_S_MATIZD_N_MATIZD,I_PS_C_TYPPRCH_S_TYPPRCH.N_TYPPRCH as I_PS_C_TYPPRCH_S_TYPPRCH_N_TYPPRCH,I_PS_C_TYPEZD_S_TYPEZD.N_TYPEZD as I_PS_C_TYPEZD_S_TYPEZD_N_TYPEZD,I_PS_C_TYPPRO_S_TYPPRO.I_TYPPRO as I_PS_C_TYPPRO_S_TYPPRO_I_TYPPRO,I_PS_C_RNNM_S_RNNM.N_RNNM as I_PS_C_RNNM_S_RNNM_N_RNNM,I_PS_24.GOD_P as I_PS_24_GOD_P,I_PS_24.GOD_Y as I_PS_24_GOD_Y,I_PS_24.LSXEMA_PS as I_PS_24_LSXEMA_PS,I_PS_24.L_PS as I_PS_24_L_PS,I_PS_24.B_PS as I_PS_24_B_PS,I_PS_C_POKPS_S_POKPS.N_POKPS as I_PS_C_POKPS_S_POKPS_N_POKPS,I_PS_C_SOEDMM_S_SOEDMM.N_SOEDMM as I_PS_C_SOEDMM_S_SOEDMM_N_SOEDMM,I_PS_24.K_GBAL as I_PS_24_K_GBAL,I_PS_24.H_GB1 as I_PS_24_H_GB1,I_PS_24.PRIM as I_PS_24_PRIM,I_PS_24.C_ISSO as I_PS_24_C_ISSO,I_PS_24.N_PS as I_PS_N_PS,I_PS_PEM_30.B_XOD as I_PS_PEM_30_B_XOD,I_PS_PEM_C_FENSE_S_FENCE.N_FENSE as I_PS_PEM_C_FENSE_S_FENCE_N_FENSE,I_PS_PEM_30.H_PER as I_PS_PEM_30_H_PER,I_PS_PEM_C_TYPOD_S_TYPOD.N_TYPOD as I_PS_PEM_C_TYPOD_S_TYPOD_N_TYPOD,I_PS_PEM_30.H_OD as I_PS_PEM_30_H_OD,I_PS_PEM_C_DOPOK_S_MATIZD.N_MATIZD as I_PS_PEM_C_DOPOK_S_MATIZD_N_MATIZD,I_PS_PEM_C_TYPIZOL_S_TYPIZOL.N_TYPIZOL as I_PS_PEM_C_TYPIZOL_S_TYPIZOL_N_TYPIZOL,I_PS_PEM_30.MATIZOL as I_PS_PEM_30_MATIZOL,I_PS_PEM_30.N_ZG as I_PS_PEM_30_N_ZG,I_PS_PEM_30.PRIM as I_PS_PEM_30_PRIM from I_PS I_PS_24 left outer join I_PS_PEM I_PS_PEM_30 on (I_PS_PEM_30.C_ISSO=I_PS_24.C_ISSO and I_PS_PEM_30.N_PS=I_PS_24.N_PS)" +
"left outer join S_SISTPS I_PS_C_SISTPS_S_SISTPS on (I_PS_C_SISTPS_S_SISTPS.C_SISTPS = I_PS_24.C_SISTPS)" +
"left outer join S_TYPPS I_PS_C_TYPPS_S_TYPPS on (I_PS_C_TYPPS_S_TYPPS.C_TYPPS = I_PS_24.C_TYPPS)" +
"left outer join S_MATIZD I_PS_C_MPSBM_S_MATIZD on (I_PS_C_MPSBM_S_MATIZD.C_MATIZD = I_PS_24.C_MPSBM)" +
"left outer join S_TYPPRCH I_PS_C_TYPPRCH_S_TYPPRCH on (I_PS_C_TYPPRCH_S_TYPPRCH.C_TYPPRCH = I_PS_24.C_TYPPRCH)" +
"left outer join S_TYPEZD I_PS_C_TYPEZD_S_TYPEZD on (I_PS_C_TYPEZD_S_TYPEZD.C_TYPEZD = I_PS_24.C_TYPEZD)" +
"left outer join S_TYPPRO I_PS_C_TYPPRO_S_TYPPRO on (I_PS_C_TYPPRO_S_TYPPRO.C_TYPPRO = I_PS_24.C_TYPPRO)" +
"left outer join S_RNNM I_PS_C_RNNM_S_RNNM on (I_PS_C_RNNM_S_RNNM.C_RNNM = I_PS_24.C_RNNM)" +
"left outer join S_POKPS I_PS_C_POKPS_S_POKPS on (I_PS_C_POKPS_S_POKPS.C_POKPS = I_PS_24.C_POKPS)" +
"left outer join S_SOEDMM I_PS_C_SOEDMM_S_SOEDMM on (I_PS_C_SOEDMM_S_SOEDMM.C_SOEDMM = I_PS_24.C_SOEDMM)" +
"left outer join S_FENCE I_PS_PEM_C_FENSE_S_FENCE on (I_PS_PEM_C_FENSE_S_FENCE.C_FENSE = I_PS_PEM_30.C_FENSE)" +
"left outer join S_TYPOD I_PS_PEM_C_TYPOD_S_TYPOD on (I_PS_PEM_C_TYPOD_S_TYPOD.C_TYPOD = I_PS_PEM_30.C_TYPOD)" +
"left outer join S_MATIZD I_PS_PEM_C_DOPOK_S_MATIZD on (I_PS_PEM_C_DOPOK_S_MATIZD.C_MATIZD = I_PS_PEM_30.C_DOPOK)" +
"left outer join S_TYPIZOL I_PS_PEM_C_TYPIZOL_S_TYPIZOL on (I_PS_PEM_C_TYPIZOL_S_TYPIZOL.C_TYPIZOL = I_PS_PEM_30.C_TYPIZOL)" +
"where I_PS_24.C_ISSO = {0} order by I_PS_N_PS ";
			}
		}

		/// <summary>
		/// Формирование пасепорта
		/// </summary>
		public override XtraReport Execute(ais7ReportParams rParams)
		{
			//Получаем данные из БД
			var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
			// The structure code is put straight into the query text; the result has one row per
			// span, sorted by span number.
			var dt = db.ExecSQLReader(string.Format(sql, Convert.ToString(rParams.SingleIsso)));

			//Заполняем данные для отчета
			var ds = new ais7ReportDataSetPasport();
			// Each inner list holds the span numbers of one group of identical spans, in ascending
			// order because the rows arrive sorted.
			List<List<int>> rolls = new List<List<int>>();

			// Marks rows already placed in a group, so every span lands in exactly one group.
			bool[] cheked = new bool[dt.Rows.Count];
			for(int i = 0; i < dt.Rows.Count; i++)
			{
				cheked[i] = false;
			}
			// Pairwise comparison, quadratic in the number of spans: row i opens a group and
			// collects every later unmarked row that equals it.
			for(int i = 0; i < dt.Rows.Count; i++)
			{
				List<int> sameAs = new List<int>();
				// Starting at j = i makes row i compare equal to itself, so an unmarked row always
				// becomes the first member of its own group.
				for(int j = i; j < dt.Rows.Count; j++)
				{
					bool equals = true;
					// A difference counts only outside I_PS_N_PS; DBNull equals DBNull, so two
					// spans that both lack a value still match.
					for(int s = 0; s < dt.Columns.Count; s++)
					{
						DataRow r1 = dt.Rows[i];
						DataRow r2 = dt.Rows[j];

						if(!r1[dt.Columns[s].ToString()].Equals(r2[dt.Columns[s].ToString()])) {
							if(!dt.Columns[s].Equals(dt.Columns["I_PS_N_PS"]))
								equals = false;
						}
					}
					// Rows taken by an earlier group are skipped, so when such a row later comes
					// up as i it yields an empty list.
					if(!cheked[j] && equals)
					{
						cheked[j] = true;
						sameAs.Add(Convert.ToInt32(dt.Rows[j]["I_PS_N_PS"]));
					}
				}
				// Empty lists come from rows already grouped and are dropped.
				if(sameAs.Count > 0)
					rolls.Add(sameAs);
			}
			for(int i = 0; i < rolls.Count; i++)
			{
				
				// The group's first span is the source row; all members share every other column,
				// so any member would give the same values.
				DataRow row = dt.Select("I_PS_N_PS = " + rolls[i][0])[0];
				var newRow = ds.BPSpan.NewBPSpanRow();
				// Singular heading for a one-span group, plural for more.
				newRow.Info = ((rolls[i].Count == 1) ? "Пролетное строение № " : "Пролетные строения №");
				
				// Four or more consecutive numbers collapse to a range, e.g. [2,3,4,5] gives
				// 2...5; a group with a gap is listed with commas, e.g. [1,3,7,8] gives 1, 3, 7,
				// 8.
				if(rolls[i].Count > 3)
				{
					bool continuity = true;
					//Проверим на непрерывность
					for(int j = 0; j+1 < rolls[i].Count; j++)
					{
						// Any gap, such as 3 followed by 5, ends the check.
						if(rolls[i][j]+1 != rolls[i][j+1])
						{
							continuity = false;
							break;
						}
					}
						
					if(continuity)
					{
						newRow.Info +=
							Convert.ToString(rolls[i][0]) + "..." +
							Convert.ToString(rolls[i][rolls[i].Count-1]);	
					}
					else
					{
						for(int j = 0; j+1 < rolls[i].Count; j++)
						{
							newRow.Info += Convert.ToString(rolls[i][j])+", ";
						}
						newRow.Info += Convert.ToString(rolls[i][rolls[i].Count-1]);
					}
				}
				else
				{
					// Groups of up to three are always listed in full, e.g. [4,5,6] gives 4, 5, 6.
					for(int j = 0; j+1 < rolls[i].Count; j++)
					{
						newRow.Info += Convert.ToString(rolls[i][j])+", ";
					}
					newRow.Info += Convert.ToString(rolls[i][rolls[i].Count-1]);
				}
				newRow.Info += ". Мостовое полотно.";
				// Final text, e.g. Группа параметров "Пролетные строения №2...5. Мостовое
				// полотно."
				newRow.Info = "Группа параметров \"" + newRow.Info + "\"";
				newRow.PS1N = Convert.ToString(row["I_PS_24_N_PL"]);
				newRow.PS2Static = Convert.ToString(row["I_PS_C_SISTPS_S_SISTPS_N_SISTPS"]);
				newRow.PS3TypeMain = Convert.ToString(row["I_PS_C_TYPPS_S_TYPPS_N_TYPPS"]);
				newRow.PS4Mat = Convert.ToString(row["I_PS_C_MPSBM_S_MATIZD_N_MATIZD"]);
				newRow.PS5ConstrType = Convert.ToString(row["I_PS_C_TYPPRCH_S_TYPPRCH_N_TYPPRCH"]);
				newRow.PS6DriveLevel = Convert.ToString(row["I_PS_C_TYPEZD_S_TYPEZD_N_TYPEZD"]);
				newRow.PS7TypeProj = Convert.ToString(row["I_PS_C_TYPPRO_S_TYPPRO_I_TYPPRO"]);
				newRow.PS8CalcLoad = Convert.ToString(row["I_PS_C_RNNM_S_RNNM_N_RNNM"]);
				newRow.PS9YearMade = Convert.ToString(row["I_PS_24_GOD_P"]);
				newRow.PS10YearSet = Convert.ToString(row["I_PS_24_GOD_Y"]);
				newRow.PS11LongScheme = Convert.ToString(row["I_PS_24_LSXEMA_PS"]);
				// Numeric columns are copied through the indexer without conversion, so a missing
				// value stays DBNull instead of turning into the empty string that the
				// Convert.ToString fields get.
				newRow["PS12FullLength"] = row["I_PS_24_L_PS"];
				newRow["PS13FullWidth"] = row["I_PS_24_B_PS"];
				newRow.PS14WideUnite = Convert.ToString(row["I_PS_C_POKPS_S_POKPS_N_POKPS"]);
				newRow.PS15LongUnite = Convert.ToString(row["I_PS_C_SOEDMM_S_SOEDMM_N_SOEDMM"]);
				newRow.PS16NMainConstr = Convert.ToString(row["I_PS_24_K_GBAL"]);
				newRow["PS17HMainConstr"] = row["I_PS_24_H_GB1"];
				newRow.PS18Extra = Convert.ToString(row["I_PS_24_PRIM"]);
				// N is the zero-based group index, in the order the groups were found.
				newRow.N = i;
				// Deck fields are taken from the same source row.
				fillExtra(newRow, row);
				ds.BPSpan.Rows.Add(newRow);
			}
			
			// Runs before the base call so that the report object is already in rParams when they
			// are cloned with the dataset.
			finish(rParams);

			//Вызов формирования отчета
			return base.Execute(rParams.Clone(ds));
		}
		
		protected virtual void finish(ais7ReportParams rParams) {
			// Creates the report and sets its structure caption; an override can supply a
			// different report.
			var rep = new ais7XtraReportBPSpan { IssoInfo = { Format = "Код сооружения: " + rParams.SingleIsso } };
			rParams[ais7ReportExParam.XtraReportObject] = rep;
		}
		/// <summary>
		/// Copies deck data; these columns are DBNull when a span has no I_PS_PEM row, because of
		/// the left join.
		/// </summary>
		protected virtual void fillExtra(ais7ReportDataSetPasport.BPSpanRow newRow, DataRow Row) {
			newRow["PS19WalkWidth"] = Row["I_PS_PEM_30_B_XOD"];
			newRow.PS20RailType = Convert.ToString(Row["I_PS_PEM_C_FENSE_S_FENCE_N_FENSE"]);
			newRow["PS21RailHeight"] = Row["I_PS_PEM_30_H_PER"];
			newRow.PS22ClothType = Convert.ToString(Row["I_PS_PEM_C_TYPOD_S_TYPOD_N_TYPOD"]);
			newRow["PS23ClothWidth"] = Row["I_PS_PEM_30_H_OD"];
			newRow.PS24Mat = Convert.ToString(Row["I_PS_PEM_C_DOPOK_S_MATIZD_N_MATIZD"]);
			newRow.PS25HydroType = Convert.ToString(Row["I_PS_PEM_C_TYPIZOL_S_TYPIZOL_N_TYPIZOL"]);
			newRow.PS26HydroMat = Convert.ToString(Row["I_PS_PEM_30_MATIZOL"]);
			// Three-way result: DBNull gives an empty string, otherwise the flag gives есть or
			// нет.
			newRow.PS27HasSafe = Row["I_PS_PEM_30_N_ZG"] == DBNull.Value ? "" : (Convert.ToBoolean(Row["I_PS_PEM_30_N_ZG"]) ? "есть" : "нет");
			newRow.PS28Extra = Convert.ToString(Row["I_PS_PEM_30_PRIM"]);
		}

		/// <summary>
		/// Maps DBNull to -1, which matches none of the codes tested in IsItGBPS; any other value
		/// is converted to short.
		/// </summary>
		private short GetVal(object ob) {
			if(ob == DBNull.Value)
				return -1;
			return Convert.ToInt16(ob);
		}
		/// <summary>
		/// Expects a row holding the raw code columns C_SISTPS, C_MPSBM, C_TYPEZD and C_TYPPS.
		/// Returns true only when every code falls in its listed set; a missing column or a value
		/// that does not fit a short throws, and the catch turns that into false.
		/// </summary>
		public bool IsItGBPS(DataRow row) {
			try {
				bool flag = true;
				flag = flag && (GetVal(row["C_SISTPS"]) == 10 || GetVal(row["C_SISTPS"]) == 30);
				flag = flag && (GetVal(row["C_MPSBM"]) == 40 || GetVal(row["C_MPSBM"]) == 50);
				flag = flag && (GetVal(row["C_TYPEZD"]) == 10);
				var typePs = GetVal(row["C_TYPPS"]);
				flag = flag && (
					typePs == 10 ||
					typePs == 20 ||
					typePs == 25 ||
					typePs == 60 ||
					typePs == 65
					);
				return flag;
			} catch {
				return false;
			}
		}
	}
}
