using System;
using System.Collections.Generic;
using AisLog;
using AisModuleCore;
using IAis7Connect;
using System.ServiceModel;
using Ais7Database;
using System.Data;
using Ais7IssoManagement.Requests;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using AisConfig;

namespace Ais7IssoManagement.ServerModules
{
    /// <summary>
    /// Обработка запросов на модификацию данных сооружений.
    /// </summary>
    public class aisIssoModifyManage : IaisServerModule, IaisIssoModifyRequestManage
    {
        /// <summary>
        /// Сравнивать себя с другим объектом
        /// </summary>
        /// <param name="mParams">Параметры, переданные модулю</param>
        /// <returns>True - если объект эквивалентен переданному, в противном случае - False</returns>
        public bool Equals(aisModuleParams mParams)
        {
            return true;
        }

        /// <summary>
        /// возвращает интерфейс сервиса взаимодействия модуля по WCF
        /// </summary>
        /// <returns> интерфейс, если используется WCF, null если нет</returns>
        public Type getWCFInterface()
        {
            return null;
        }

        /// <summary>
        /// Инициализация модуля - вызывается при запуске aisApp
        /// </summary>
        /// <returns></returns>
        public aisModuleInitResult Init()
        {
            return aisDatabaseConfig.DbConfigExists(aisDatabaseConfig.DatabaseType.Server) == true ? aisModuleInitResult.Ok : aisModuleInitResult.DoNotAddToCollection;
        }
        /// <summary>
        /// Метод передачи сообщений между модулями - вызывается при вызове метода appCoordinator.Instanse.SendMessage(aisModule dest, Int32 MessageId, Object MessageData)
        /// </summary>
        /// <param name="MessageId">код запроса</param>
        /// <param name="MessageData">данные для запроса</param>
        public void SendMessage(int MessageId, object MessageData)
        {
            // нет сообщений от других модулей
        }

        private aisServiceHosting<aisIssoModifyManage, IaisIssoModifyRequestManage> host = new aisServiceHosting<aisIssoModifyManage, IaisIssoModifyRequestManage>(false);

        /// <summary>
        /// Запуск сервера центра сбора систем ИССО
        /// </summary>
        /// <param name="mParams">Параметры для запуска клиента</param>
        /// <returns>True - в случае успешного запуска клиента</returns>
        public bool Start(aisModuleParams mParams)
        {
            // веб-демон       
            int port = Convert.ToInt32(AisConfig.aisConfig.keyValue("port"));
            return host.StartService(port, aisBinding.GetBinding(false));
        }

        /// <summary>
        /// Порядок запуска для данного типа модуля. См. aisStartOrder
        /// </summary>
        /// <returns>Число из перечисления aisStartOrder (или любое число)</returns>
        public aisStartOrder StartOrder()
        {
            return aisStartOrder.Normal;
        }

        /// <summary>
        /// Сохранять ли в общей коллекции модулей
        /// Должен возвращать True для Client-модулей и False для Server-модулей
        /// </summary>
        /// <returns>True - если необходимо сохранять ссылку на модуль в коллекции, False - в противном случае</returns>
        public bool StoreItInCollection()
        {
            return true;
        }

        public void Terminate()
        {
            if (host != null)
                host.StopService();
        }

        /// <summary>
        /// Метод обновления параметров модуля. Вызывается из конструктора, а так же, при отправке серверу клиентом новых параметров
        /// </summary>
        /// <param name="mParams">Параметры запуска модуля - хаш-таблица типа ключ-значение</param>
        public void UpdateParams(aisModuleParams mParams)
        {
            // сигнал из host об изменении параметров, см примеры
        }

        /// <summary>
        /// Возвращает данные из таблицы запросов.
        /// </summary>
        /// <param name="filter">Фильтр для SQL запроса, добавляемый по WHERE в конце запроса - начинать с AND</param>
        /// <param name="dbId">Код БД</param>
        /// <returns>Перечислитель для запросов</returns>
        public IEnumerable<ais7IssoModifyRequest> GetRList(string filter, int dbId)
        {
            var db = new aisDatabase462(aisDatabaseConfig.DatabaseType.Server);
            string typeFilter = " (typeRequest is null or typeRequest in (0,1,2,3)) ";
            string sql =
                string.Format(
                    @"select id, UserId, datePost, Requests.keyId, Requests.status, dateExec, data 
                            from Requests 
                                left outer join keys.Keys on keys.Keys.keyId = Requests.keyId 
                            where {0} and (dbid = {2} or {2} = -1) {1} order by id desc",
                    typeFilter,
                    (filter != null) && (filter.Length > 0) ? " and " + filter : "", dbId);

            List<ais7IssoModifyRequest> res = new List<ais7IssoModifyRequest>();
            foreach (DataRow row in db.ExecSQLReader(sql).Rows)
            {
                using (MemoryStream stream = new MemoryStream((byte[])row["data"]))
                {
                    ais7IssoModifyRequest req =
                        ais7Request.FromStream<ais7IssoModifyRequest>((int)row["id"], (DateTime)row["datePost"],
                            row["dateExec"] == DBNull.Value ? DateTime.MinValue : (DateTime)row["dateExec"], stream);
                    // установка ключа нужна для обратной совоместимости со старыми реквестами
                    if (req.KeyID == 0 && !row["keyId"].Equals(DBNull.Value))
                        req.KeyID = Convert.ToInt64(row["keyId"]);
                    // установка кода пользователя - аналогично
                    if (req.UserId == 0 && !row["UserId"].Equals(DBNull.Value))
                        req.UserId = Convert.ToInt32(row["UserId"]);
                    // правильный status - null может быть записан для реквеста старой версии
                    req.RequestStatus = (ais7Request.Status)Math.Min((int)req.RequestStatus, (short)row["status"]);
                    res.Add(req);
                }
            }
            return res;
        }
        /// <summary>
        /// Возвращает данные свойства doc таблицы запросов для указанной записи.
        /// </summary>
        /// <param name="id">id запроса</param>
        /// <returns></returns>
        public byte[] LoadDoc(int id)
        {
            var db = new aisDatabase462(aisDatabaseConfig.DatabaseType.Server);
            return db.ExecSQLScalar<byte[]>("select doc from requests where id = " + id);
        }
    }
}
