/*
 * For sn62, KC and KD depend on column count, not rank, once L exceeds 25: 1, 0.9 and 0.8 for one
 * to three columns and 0.7 for four or more. An L of 25 or less gives 1.
 */
using System;
using System.Linq;


namespace TorvoTra.Calculate
{
	internal class ais7PcLineFactor_sn62 : ais7PcLineFactor
	{
		public override double GetKC(short n, ais7Nagruzka nagr, ais7Lambda lambda, ais7PcColumns clList)
		{
			// Scheme 6_1 with load N_30 gives 1 whatever the value of L.
			if (clList.Sxema is ais7PcSxema_6_1)
			{
				if (nagr.IdEnum == ais7PcNItemId.N_30)
					return 1;
			}
			if (lambda.L > 25)
				switch (clList.Count)
				{
					case 1:
						return 1;
					case 2:
						return 0.9;
					case 3:
						return 0.8;
					default:
						return 0.7;
				}
			return 1;
		}

		public override double GetKD(short n, ais7Nagruzka nagr, ais7Lambda L, ais7PcColumns clList)
		{
			return this.GetKC(n, nagr, L, clList);
		}
	}
}
