/*
 * Paste target choice: insert into the current record or into a new record.
 */
using System.ComponentModel;

namespace Ais7ClientModuleClipboard
{
	/// <summary>
	/// Метод вставки
	/// </summary>
	public enum ais7ClpbPastMethod
	{
		[Description("Вставить в текущую запись")]
		InCurrent,
		[Description("Вставить в новую запись")]
		InNew
	}
}
