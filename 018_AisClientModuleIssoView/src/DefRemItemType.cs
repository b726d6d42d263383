using System.ComponentModel;

namespace AisClientModuleIssoView
{
	/// <summary>
	/// Тип объекта (дефект или ремонтная работа)
	/// </summary>
	public enum DefRemItemType
	{
		[Description("Дефект")]
		Defect,

		[Description("Ремонтная работа")]
		Remont,
	}

}
