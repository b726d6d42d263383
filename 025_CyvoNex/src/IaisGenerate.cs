/*
 * Defines one contract whose Generate method yields pridalin7PassConditionData items.
 */
using System.Collections.Generic;

namespace CyvoNex
{
    public interface IaisGenerate
	{
		System.Collections.Generic.IEnumerable<PridalinGenCore.pridalin7PassConditionData> Generate();
	}
}
