/*
 * For gost2014, KC and KD depend only on rank: 1 for the most strained column, 0.6 for the second
 * and 0.3 for each further column.
 */
using TorvoTra;
using AisModuleCore;
using AisSysUtils;

namespace TorvoTra.Calculate
{
	internal class ais7PcLineFactor_gost2014 : ais7PcLineFactor
	{
		public override double GetKC(short n, ais7Nagruzka nagr, ais7Lambda L, ais7PcColumns clList)
		{
			switch (n)
			{
				case 0:
					return 1;
				case 1:
					return 0.6;
				default:
					return 0.3;
			}
		}

		public override double GetKD(short n, ais7Nagruzka nagr, ais7Lambda L, ais7PcColumns clList)
		{
			return this.GetKC(n, nagr, L, clList);
		}
	}
}
