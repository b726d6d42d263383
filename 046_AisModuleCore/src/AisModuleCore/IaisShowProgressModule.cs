using System;
using System.Runtime.CompilerServices;

namespace AisModuleCore
{
	/// <summary>
	/// Модуль отображения состояния процесса
	/// </summary>
	public interface IaisShowProgressModule
	{
		/// <summary>
		/// Статус типа StartWait
		/// </summary>
		/// <param name="fText">Текст диалога</param>
		/// <returns></returns>
		IDisposable StartWait(string fText = null);
		/// <summary>
		/// Отобразить диалог
		/// </summary>
		/// <param name="caption">Заголовок</param>
		/// <param name="text">Текст</param>
		/// <param name="canCancel">Процесс может быть прерван</param>
		/// <param name="maxValue">Максимальное значение прогресса</param>
		/// <param name="delay">Задержка перед запуском</param>
		/// <returns>Объект диалога</returns>
		IDisposable Start(string caption, string text, bool canCancel, int maxValue=-1, int delay=0);
	}
}
