/*
 * Gives each column of load a KC and a KD factor, chosen per code edition. Each subclass overrides
 * GetKC and GetKD, which receive the column's rank n. Create maps an ais7PcSnip value to its
 * subclass and returns null for any other value. ApplyLineFactor sorts the columns by strain,
 * writes the factors and the lambda lengths into each column, and can then drop columns with no
 * strain. The Default subclass gives every column the rank-0 factors of another factor object.
 */
using TorvoTra.PassType;
using AisModuleCore;
using AisSysUtils;

namespace TorvoTra.Calculate
{
	internal abstract class ais7PcLineFactor
	{
		/// <summary>
		/// The base factors are 1 at every rank, so an edition that does not override a factor
		/// leaves it unscaled.
		/// </summary>
		public virtual double GetKC(short n, ais7Nagruzka nagr, ais7Lambda L, ais7PcColumns clList)
		{
			return 1;
		}

		public virtual double GetKD(short n, ais7Nagruzka nagr, ais7Lambda L, ais7PcColumns clList)
		{
			return 1;
		}

		public virtual bool IsH2ColumnsDisabled(ais7Nagruzka nagr, ais7PcColumns clList)
		{
			return false;
		}

		/// <summary>
		/// GetKList(3, 0.85) gives {0.85, 0.85, 0.85}; an n of zero gives an empty array.
		/// </summary>
		internal static double[] GetKList(int n, double k)
		{
			var l = new double[n];
			for (int i = 0; i < n; i++)
				l[i] = k;
			return l;
		}

		public virtual void ApplyLineFactor(ais7PcColumns clList, ais7Lambda L, ais7Nagruzka nagruzka, bool clearNull)
		{
			short n = 0;
			// Sorting must come first because n is the position in descending order, so rank 0 is
			// the most strained column.
			clList.SortByStrainDesc();
			foreach (var cl in clList)
			{
				cl.KC = this.GetKC(n, nagruzka, L, clList);
				cl.KD = this.GetKD(n, nagruzka, L, clList);
				cl.L1 = L.L;
				cl.L2 = L.L2;
				n++;
			}
			// Removal runs after the factors are assigned, so columns with zero strain still took
			// up ranks.
			if (clearNull)
				clList.RemoveAll(item => item.FullStrain(ais7PassTypeEnum.NoLimit) == 0);
		}

		public virtual void ApplyLineFactor(ais7PcColumns clList, ais7Lambda L, ais7Nagruzka nagruzka)
		{
			this.ApplyLineFactor(clList, L, nagruzka, true);
		}

		public static ais7PcLineFactor Create(ais7PcSnip snip)
		{
			switch (snip)
			{
				case ais7PcSnip.sn38:
					return new ais7PcLineFactor_sn38();
				case ais7PcSnip.sn43:
				case ais7PcSnip.sn48:
				case ais7PcSnip.sn53:
					return new ais7PcLineFactor_sn43_sn48_sn53();
				case ais7PcSnip.sn62:
					return new ais7PcLineFactor_sn62();
				case ais7PcSnip.sn84:
					return new ais7PcLineFactor_sn84();
				case ais7PcSnip.sp35:
					return new ais7PcLineFactor_sp35();
				case ais7PcSnip.odm16:
					return new ais7PcLineFactor_odm16();
				case ais7PcSnip.gost2014:
					return new ais7PcLineFactor_gost2014();
			}
			return null;
		}

		/// <summary>
		/// Each read returns a new instance.
		/// </summary>
		public static ais7PcLineFactor_Default Default
		{
			get
			{
				return new ais7PcLineFactor_Default();
			}
		}
	}

	internal class ais7PcLineFactor_Default : ais7PcLineFactor
	{
		public void ApplyLineFactor(ais7PcLineFactor lineF, ais7PcColumns clList, ais7Lambda L, ais7Nagruzka nagruzka)
		{
			// Rank 0 is used for all columns, so every column gets the top factor; a null clList
			// assigns nothing but is still passed to lineF.
			var kc = lineF.GetKC(0, nagruzka, L, clList);
			var kd = lineF.GetKD(0, nagruzka, L, clList);
			if (clList != null)
				foreach (var cl in clList)
				{
					cl.KC = kc;
					cl.KD = kd;
					cl.L1 = L.L;
					cl.L2 = L.L2;
				}
		}
	}
}
