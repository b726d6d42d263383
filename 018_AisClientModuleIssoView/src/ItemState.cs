/*
 * Volume states with Description captions: values 0 to 3 are planned, accepted, approved and
 * executed, while 1000 and 2000 stand apart for off-list and unplanned items.
 */
using System.ComponentModel;

namespace AisClientModuleIssoView
{
	/// <summary>
	/// Состояние объемов
	/// </summary>
	public enum ItemState
	{
		[Description("Запланировано")]
		Planned = 0,

		[Description("Принято")]
		Accepted = 1,

		[Description("Утверждено")]
		Approved = 2,

		[Description("Выполнено")]
		Executed = 3,

		[Description("Не принадлежит списку")]
		NotInList = 1000,

		[Description("Не запланировано")]
		NotPlanned = 2000
	}
}
