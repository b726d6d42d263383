/*
 * Overrides only KC of the sn84 factors, so KD comes from sn84 unchanged.
 */
using System;
using System.Linq;
using AisSysUtils;
using AisModuleCore;

namespace TorvoTra.Calculate
{
	internal class ais7PcLineFactor_odm16 : ais7PcLineFactor_sn84
	{
		public override double GetKC(short n, ais7Nagruzka nagr, ais7Lambda lambda, ais7PcColumns clList)
		{
			// Scheme II_1 or I_1 with load EN3 gets 1 before any type check. Common loads get 1
			// while L2 is at most 25; above that they get 1 at rank 0 and 0.6 after.
			if (new[] { aisSxemaID.II_1, aisSxemaID.I_1 }.Contains(clList.Sxema.SxemaId) && nagr.IdEnum == ais7PcNItemId.EN3)
				return 1;
			switch (nagr.ItemType)
			{
				case ais7PcNType.Common:
					if (lambda.L2 <= 25) return 1;
					return n == 0 ? 1 : 0.6;
			}
			return base.GetKC(n, nagr, lambda, clList);
		}
	}
}
