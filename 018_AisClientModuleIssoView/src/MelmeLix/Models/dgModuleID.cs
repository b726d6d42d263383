/*
 * Module codes passed to the ISSO access check; each member has a fixed number and a Description
 * caption.
 */
using System.ComponentModel;

namespace MelmeLix.Models
{
	/// <summary>
	/// Модуль, для которого проверяется доступ
	/// </summary>
	public enum dgModuleID
	{
		[Description("Проверка сооружений")]
		CheckIssoList = 200,

		[Description("Расчет классов ИССО")]
		CalcateClasses = 300,

		[Description("Определение безопасной скорости")]
		CalcateSpeed = 400,

		[Description("Генерация точек проверки")]
		GenerateCheckPointsData_gb = 1000,
	}
}
