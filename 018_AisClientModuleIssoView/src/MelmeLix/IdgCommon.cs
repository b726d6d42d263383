using MelmeLix.Models;
using System.Collections.Generic;
using System.ServiceModel;

namespace MelmeLix
{
	/// <summary>
	/// ДГ модуль: Проверка классов
	/// </summary>
	[ServiceContract]
	public interface IdgCommon
	{
		/// <summary>
		/// Список ответственных за ИССО
		/// </summary>
		/// <param name="key">Ключ ИССО</param>
		/// <returns>Возвращает список ответственных</returns>
		[OperationContract]
		IEnumerable<dgUser> GetKeyUsers(long key);

		/// <summary>
		/// Метод для определения доступности ИССО
		/// </summary>
		/// <param name="cisso">Список ИССО</param>
		/// <param name="user">Текущий пользователь</param>
		/// <param name="operation">Модуль, для которого проверяется доступ</param>
		/// <returns>Возвращает доступные ИССО</returns>
		[OperationContract]
		int[] GetAvailableIssoList(dgUser user, int[] cisso, dgModuleID operation);
	}
}
