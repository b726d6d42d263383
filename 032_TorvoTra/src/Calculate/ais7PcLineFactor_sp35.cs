/*
 * sp35 gives a KC and KD of 1 to the most strained column and 0.6 to every other column, whatever
 * the load or lengths.
 */
namespace TorvoTra.Calculate
{
	internal class ais7PcLineFactor_sp35 : ais7PcLineFactor
	{
		public override double GetKC(short n, ais7Nagruzka nagr, ais7Lambda L, ais7PcColumns clList)
		{
			return n == 0 ? 1 : 0.6;
		}

		public override double GetKD(short n, ais7Nagruzka nagr, ais7Lambda L, ais7PcColumns clList)
		{
			return this.GetKC(n, nagr, L, clList);
		}
	}
}
