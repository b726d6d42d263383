/*
 * Holds a road's id, name and length, plus the ids of structures lying between two kilometre
 * marks. Each assignment to either mark reruns the query, which takes its direction code and
 * ordered bounds from the current pair of marks.
 */
using System;
using System.Data;
using System.Collections.Generic;
using AisModuleCore;
using AisDatabaseCore;
using AisIssoCore;

namespace Ais7ClientModuleIssoIssoList {
	internal class ais7DorInTreeList {
		public int CDor { get; protected set; }
		public string Name { get; protected set; }
		public string DorLength { get; protected set; }
		/// <summary>
		/// Setting both marks runs the query twice, and the first run uses the other mark's old
		/// value.
		/// </summary>
		public double KmFrom { get { return kmFrom; } set { kmFrom = value; updateIssoList(); } }
		public double KmTo { get { return kmTo; } set { kmTo = value; updateIssoList(); } }
		public string Direction { get { if (IDirection == 20) return "[по ходу км]"; return "[против хода км]"; } }
		/// <summary>
		/// Equal marks count as travel along the kilometre direction.
		/// </summary>
		public short IDirection { get { if (KmFrom <= KmTo) return 20; return 30; } }
		public List<int> IssoList { get; protected set; }
		public int IssoCount { get { return IssoList.Count; } }
		double kmFrom = 0;
		double kmTo = 0;
		private string sql = "select i_isso.c_isso from i_isso " +
				"where c_dor={0} and c_isso in (select c_isso from i_proezd where c_naprav in (10,{1}) or c_naprav is null) and " +
				"      c_typisso<70 and i_isso.w_isso>={2} and i_isso.w_isso<={3} and i_isso.god_end is null and " +
				"      c_database=" + aisAppCoordinator.Instance.DatabaseId.ToString();
		public ais7DorInTreeList(int cDor, string name) {
			IssoList = new List<int>();
			CDor = cDor;
			Name = name;
			DataTable dt = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("S_DOR");
			// A road id that is missing from S_DOR makes this index throw.
			DataRow row = dt.Select("c_dor=" + cDor.ToString())[0];
			double kmb = 0, kme = 0;
			// A null start or end mark shows as 0.
			if (row["begin1"] != DBNull.Value) kmb = Convert.ToDouble(row["begin1"]);
			if (row["end1"] != DBNull.Value) kme = Convert.ToDouble(row["end1"]);
			DorLength = string.Format("{0:N3} - {1:N3}", kmb, kme);
		}
		private void updateIssoList() {
			IssoList.Clear();
			// With KmFrom 12 and KmTo 5, the direction is 30 and the range runs from 5 to 12.
			foreach (DataRow row in aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(string.Format(sql, CDor, IDirection,
					new ais7IssoLocation(Math.Min(KmFrom, KmTo)).Value, new ais7IssoLocation(Math.Max(KmFrom, KmTo)).Value)).Rows) IssoList.Add((int)row[0]);
		}
		public override string ToString() {
			return Name;
		}
	}
}
