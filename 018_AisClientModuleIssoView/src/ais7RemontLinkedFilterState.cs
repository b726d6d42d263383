using System.ComponentModel;

namespace AisClientModuleIssoView
{
	/// <summary>
	/// Статус компонента
	/// </summary>
	internal enum ais7RemontLinkedFilterState
	{
		/// <summary>
		/// С записью ничего не связано
		/// </summary>
		[Description("Фильтр отключен")]
		Disabled,

		/// <summary>
		/// Ремонтная работа получилась путем выбора дефектов
		/// </summary>
		[Description("Фильтр по рем. работам")]
		RemontSource,

		/// <summary>
		/// Дефект получился путем выбора ремонтных работ
		/// </summary>
		[Description("Фильтр по дефектам")]
		DefectSource
	}
}
