/*
 * Base for the sn38 and sn43/sn48/sn53 factors, where KD equals KC at every rank.
 */
using System;
using System.Linq;
using TorvoTra.PassType;


namespace TorvoTra.Calculate
{
	internal abstract class ais7PcLineFactor_434853 : ais7PcLineFactor
	{
		public override double GetKD(short n, ais7Nagruzka nagr, ais7Lambda L, ais7PcColumns clList)
		{
			return this.GetKC(n, nagr, L, clList);
		}

		public override bool IsH2ColumnsDisabled(ais7Nagruzka nagr, ais7PcColumns clList)
		{
			// The result is true when two unscaled columns strain more than all columns scaled by
			// the rank-0 KC, computed with zero lambda.
			var n2 = clList.Strain4NColumns(2);
			var kc = this.GetKC(0, nagr, ais7Lambda.Zero, clList);
			var n_ = clList.Strain4NColumns(clList.Count, ais7PcLineFactor.GetKList(clList.Count, kc));
			return n2 > n_;
		}
	}
}
