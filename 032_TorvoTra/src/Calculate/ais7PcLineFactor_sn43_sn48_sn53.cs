/*
 * For sn43, sn48 and sn53, NClass, Single and Track loads get a flat 0.77 at every rank; other
 * loads follow the same column-count rule as sn38.
 */
using System;
using System.Linq;
using TorvoTra.PassType;

namespace TorvoTra.Calculate
{
	internal class ais7PcLineFactor_sn43_sn48_sn53 : ais7PcLineFactor_434853
	{
		public override double GetKC(short n, ais7Nagruzka nagr, ais7Lambda L, ais7PcColumns clList)
		{
			if (new[] { ais7PcNType.NClass, ais7PcNType.Single, ais7PcNType.Track }.Contains(nagr.ItemType))
				return 0.77;
			switch (clList.Count)
			{
				case 1:
				case 2:
					return 1;
				case 3:
					// With three columns, ranks 0 and 1 get 1 and rank 2 gets 0 if two columns at
					// 1 outstrain three at 0.85; otherwise all three get 0.85.
					return clList.Strain4NColumns(2, 1) > clList.Strain4NColumns(3, 0.85) ? (n < 2 ? 1 : 0) : 0.85;
				default:
					return clList.Strain4NColumns(2, new double[] { 1, 1 }) > clList.Strain4NColumns(clList.Count, 0.75) ? (n < 2 ? 1 : 0) : 0.75;
			}
		}
	}
}
