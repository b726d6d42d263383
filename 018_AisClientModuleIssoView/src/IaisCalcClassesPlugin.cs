using TorvoTra;

namespace AisClientModuleIssoView
{
	/// <summary>
	/// Плагин по расчету классов ИССО
	/// </summary>
	public interface IaisCalcClassesPlugin
	{
		/// <summary>
		/// Метод для расчета классов
		/// </summary>
		resultClasses CalculateClasses(int cIsso, ais7PcSnip snip, bool allowEdit);
	}
}
