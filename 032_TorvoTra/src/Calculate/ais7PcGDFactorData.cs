/*
 * Caches one pair of M and G formulas for each combination of load type, code edition and Mn flag,
 * so each pair is built only once. CIsso, TypeNk and N are fixed by the constructor and passed to
 * every M lookup. On a cache miss, GetFormula creates the calculator from the check point's
 * GDgetObjectType by reflection, or takes the coordinator's module, builds both formulas and
 * stores them in fList. When useKg1 is set, G is a constant value of 1 instead of a computed
 * formula.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorvoTra.PassType;
using AisIssoEnum;
using System.Runtime.Serialization;
using AisModuleCore;
using TorvoTra.CheckPoint;

namespace TorvoTra.Calculate
{
	[DataContract]
	public class ais7PcGDFactorData
	{
		[DataContract]
		public class MGformula
		{
			[DataMember]
			public ais7PcSnip Snip { get; set; }
			[DataMember]
			public ais7PcNType nType { get; set; }
			[DataMember]
			public ais7PcGDFactorCalculate.GDFormula mFormula { get; set; }
			[DataMember]
			public ais7PcGDFactorCalculate.GDFormula gFormula { get; set; }
			[DataMember]
			public bool Mn { get; set; }
		}

		[DataMember]
		bool useKg1 = false;
		[DataMember]
		protected List<MGformula> fList = new List<MGformula>();

		public ais7PcGDFactorData(int cIsso, ais7EnumS_TYPNK typeNk, short n, bool useKg1)
		{
			CIsso = cIsso;
			TypeNk = typeNk;
			N = n;
			this.useKg1 = useKg1;
		}

		public MGformula GetFormula(ais7CheckPoint cp, ais7PcSnip snip, ais7PcNType nType, bool mn)
		{
			// The lookup key is the triple nType, Snip and Mn; a match skips the calculator and is
			// returned by the search at the end.
			var formulaExists = fList.Any(i => i.nType == nType && i.Snip == snip && i.Mn == mn);
			if (!formulaExists)
			{
				// Activator needs a public parameterless constructor on GDgetObjectType, and the
				// cast fails unless that type is an ais7PcGDFactorCalculate.
				var c = cp.GDgetObjectType != null ? (ais7PcGDFactorCalculate)Activator.CreateInstance(cp.GDgetObjectType) : aisAppCoordinator.Instance.GetModule<ais7PcGDFactorCalculate>();
				var m = c.getM(CIsso, TypeNk, N, nType, snip, mn);
				var g = useKg1 ? new ais7PcGDFactorCalculate.GDFormula(nType, snip, mn, new ais7PcGDFactorCalculate.GDValue(1)) : c.getG(TypeNk, nType, snip, mn);
				var mgF = new MGformula()
				{
					Snip = snip,
					nType = nType,
					mFormula = m,
					gFormula = g,
					Mn = mn,
				};
				fList.Add(mgF);
				return mgF;
			}
			return fList.FirstOrDefault(i => i.nType == nType && i.Snip == snip && i.Mn == mn);
		}
		[DataMember]
		public ais7EnumS_TYPNK TypeNk { get; protected set; }
		[DataMember]
		public int CIsso { get; protected set; }
		[DataMember]
		public short N { get; protected set; }
	}
}
