/*
 * sn84 scales only AClass and AB loads by rank. For KD, AClass gets 1 then 0.6 and AB gets 1 then
 * 0.7; for KC, AB gets 1 then 0.7. Every other case gets 1.
 */
namespace TorvoTra.Calculate
{
	internal class ais7PcLineFactor_sn84 : ais7PcLineFactor
	{
		public override double GetKD(short n, ais7Nagruzka nagr, ais7Lambda L, ais7PcColumns clList)
		{
			switch (nagr.ItemType)
			{
				case ais7PcNType.AClass:
					return n == 0 ? 1 : 0.6;
				case ais7PcNType.AB:
					return n == 0 ? 1 : 0.7;
				default:
					return 1;
			}
		}

		public override double GetKC(short n, ais7Nagruzka nagr, ais7Lambda L, ais7PcColumns clList)
		{
			switch (nagr.ItemType)
			{
				case ais7PcNType.AB:
					return n == 0 ? 1 : 0.7;
				default:
					return 1;
			}
		}
	}
}
