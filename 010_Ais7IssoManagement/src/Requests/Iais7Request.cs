using System.ServiceModel;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using Ais7IssoManagement.Report;
using Ais7IssoManagement.Requests;

namespace Ais7IssoManagement.Requests
{
    /// <summary>
    /// Контракты сервера для запросов.
    /// </summary>
    [ServiceContract]
    public interface Iais7Request
    {
        /// <summary>
        /// Добавить в реестр запросов модификации сооружения.
        /// </summary>
        /// <param name="request">Объект запроса.</param>
        /// <returns>Идентификатор записи в реестре запросов.</returns>
        [OperationContract]
        int IssoModify(ais7IssoModifyRequest request);
        [OperationContract]
        int NewRemontExec(ais7RemontExecRequest request);

        /// <summary>
        /// Выгружает данные по таблице изменений из БД по выбранным кодам БД и году.
        /// </summary>
        /// <param name="cDatabase">код БД</param>
        /// <param name="year">год</param>
        /// <returns>данные</returns>
        [OperationContract]
        IEnumerable<aisIssoChangesData> GetChanges(int cDatabase, int year);        
    }

    /// <summary>
    /// Контракты сервера для запросов.
    /// </summary>
    [ServiceContract]
    public interface IaisIssoModifyRequestManage
    {
        /// <summary>
        /// Данные из реестра запросов на модификацию.
        /// </summary>
        /// <param name="filter">SQL-выражение для выбора из БД (для общего списка всех запросов) данных о запросах.</param>
        /// <param name="dbId">код БД, может быть -1</param>
        /// <returns>Перечислитель объектов запросов по модификации.</returns>
        [OperationContract]
        IEnumerable<ais7IssoModifyRequest> GetRList(string filter, int dbId);

        /// <summary>
        /// Возвращает документ по идентификатору.
        /// </summary>
        /// <param name="id">id запрос.</param>
        /// <returns>данные</returns>
        [OperationContract]
        byte[] LoadDoc(int id);
    }
}
