using System;
using System.Collections.Generic;
using System.Linq;
using AisIssoCore;
using IAis7Connect;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Data.OleDb;
using Ais7IssoManagement.WCF;
using LannoVan;
using AisModuleCore;
using System.Data;
using AisLog;
using System.Threading;
using AisDatabaseCore;
using Ais7Database;
using AisDatabaseCore.dbObjects;
using Ais7Sequrity;
using System.ServiceModel.Description;

namespace Ais7IssoManagement.ServerModules
{
    /// <summary>
    /// Класс работы с WCF сервисом создания сооружений 
    /// </summary>
    public class aisIssoCreationServer: WCF.IaisIssoCreation, IaisServerModule
    {
        private
            aisServiceHosting<aisIssoCreationServer, WCF.IaisIssoCreation> host;

        private static readonly object issoIdLock = new object();
        private static readonly HashSet<int> issuedIssoIds = new HashSet<int>();


        /// <summary>
        /// Возвращает интерфейс сервиса взаимодействия модуля по WCF
        /// </summary>
        /// <returns> Интерфейс, если используется WCF, null если нет</returns>
        Type IaisServerModule.getWCFInterface()
        {
            return null;
        }
        /// <summary>
        /// Инициализация модуля - вызывается при запуске AisApp
        /// </summary>
        /// <returns></returns>
        aisModuleInitResult IaisModule.Init()
        {
            return aisModuleInitResult.Ok;
        }
        /// <summary>
        /// Метод обновления параметров модуля. Вызывается из конструктора, а так же, при отправке серверу клиентом новых параметров
        /// </summary>
        /// <param name="mParams">Параметры запуска модуля - хаш-таблица типа ключ-значение</param>
        void IaisModule.UpdateParams(aisModuleParams mParams)
        {
        }

        /// <summary>
        /// Запуск сервера центра сбора систем ИССО
        /// </summary>
        /// <param name="mParams">Параметры для запуска клиента</param>
        /// <returns>True - в случае успешного запуска сервера</returns>
        bool IaisModule.Start(aisModuleParams mParams)
        {
            if (!Convert.ToBoolean(AisConfig.aisConfig.keyValue("SkipDbUpdate"))) new Thread(UpdateDbStruct).Start();
            // веб-демон
            int port = Convert.ToInt32(AisConfig.aisConfig.keyValue("port"));
            host = new aisServiceHosting<aisIssoCreationServer, WCF.IaisIssoCreation>(false);
            return host.StartService(port, aisBinding.GetBinding(false));
        }
        /// <summary>
        /// Метод выгрузки/остановки модуля - вызывается при выгрузке AisAppCoordinator.Instanse автоматом по команде пользователя. 
        /// </summary>
        void IaisModule.Terminate()
        {
            host.StopService();
        }

        /// <summary>
        /// Метод передачи сообщений между модулями - вызывается при вызове метода AppCoordinator.Instanse.SendMessage(aisModule dest, Int32 MessageId, Object MessageData)
        /// </summary>
        /// <param name="MessageId">Код запроса</param>
        /// <param name="MessageData">Данные для запроса</param>
        void IaisModule.SendMessage(int MessageId, object MessageData)
        {
        }
        /// <summary>
        /// Метод определения эквивалентности модуля заданному (например, по типу) или его параметрам запуска.
        /// Вызывается при запуске AppCoordinator.ModuleStart с заполненными параметрами запуска, 
        /// если StoreItInCollection возвращает False
        /// </summary>
        /// <returns>True - модули эквиваленты</returns>
        bool IaisModule.Equals(Object obj)
        {
            return true;
        }
        /// <summary>
        /// Метод определения эквивалентности модуля заданному (например, по типу) или его параметрам запуска.
        /// Вызывается при запуске AppCoordinator.ModuleStart с заполненными параметрами запуска, 
        /// если StoreItInCollection возвращает False
        /// </summary>
        /// <param name="mParams">Параметры запуска, которые могут быть полезны при определении эквивалентности</param>
        /// <returns>True - модули эквиваленты</returns>
        bool IaisModule.Equals(aisModuleParams mParams)
        {
            return true;
        }

        /// <summary>
        /// Сохранять ли в общей коллекции модулей
        /// Должен возвращать True для Client-модулей и False для Server-модулей
        /// </summary>
        /// <returns>True - если необходимо сохранять ссылку на модуль в коллекции, False - в противном случае</returns>
        bool IaisModule.StoreItInCollection()
        {
            return true;
        }
        /// <summary>
        /// Порядок запуска для данного типа модуля. См. aisStartOrder
        /// </summary>
        /// <returns>Число из перечисления aisStartOrder (или любое число)</returns>
        aisStartOrder IaisModule.StartOrder()
        {
            return aisStartOrder.Normal;
        }

        /// <summary>
        /// Обновить представления и поля модулей
        /// </summary>
        private void UpdateDbStruct()
        {
            var db = aisAppCoordinator.Instance.GetModule<aisDatabase>();
            int i = 0;
            while (!db.InitComplete && i++ < 200) Thread.Sleep(2000);
            // ждем создания объектов
            if ((db.ExecSQLScalar("select object_id('v_gr_constr_main')") != DBNull.Value))
                aisAppCoordinator.Instance.GetModule<aisDatabaseThread>().AddThread(new Thread(update), "Обновление представлений БД");
        }
        private void update()
        {
            foreach (ais7IssoCalculate c in ais7IssoCalculate.GetObjects(-1, false))
            {
                try
                {
                    c.UpdateNClcParam();
                }
                catch (Exception e)
                {
                    aisLogger.Write(e);
                }

                try
                {
                    c.UpdateViews();
                }
                catch (Exception e)
                {
                    aisLogger.Write(e);
                }
            }
        }

        /// <summary>
        ///  Получить новый id сооружения
        /// </summary>
        /// <param name="upr">Код организации</param>
        /// <returns>Код нового сооружения</returns>
        public int GetNewIssoID(int upr)
        {
            int SenseCode = new ais7SenseLockGetIssoId().GetIssoCode((short)upr);
            if (SenseCode == -1) return -1;

            int min = SenseCode * 100000;
            int max = (SenseCode + 1) * 100000 - 1;
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            lock (issoIdLock)
            {
                int NewIsso = db.ExecSQLScalar<int>(string.Format("select max(c_isso) from i_isso where c_isso>{0} and c_isso<={1}", min, max));
                NewIsso = NewIsso != 0 ? NewIsso + 1 : min + 1;
                while (!issuedIssoIds.Add(NewIsso)) NewIsso++;
                return NewIsso;
            }

        }

        /// <summary>
        /// Создать пустое сооружение в БД
        /// </summary>
        /// <param name="dbId">Код БД для создаваемого сооружения</param>
        /// <param name="upr">Код управленческой организации</param>
        /// <param name="c_typisso">Код типа сооружения</param>
        /// <param name="kra">Код километра положения сооружения</param>
        /// <param name="c_dor">Код дороги положения сооружения</param>
        /// <param name="w_isso">Третья координата сооружения</param>
        /// <returns>Код нового сооружения</returns>
        public int NewIsso(int dbId, int upr, short c_typisso, int kra, int c_dor, int w_isso)
        {
            // получить id
            int NewIsso = GetNewIssoID((short)upr);
            if (NewIsso == -1) return -1;
            return NewIssoWithId(NewIsso, dbId, upr, c_typisso, kra, c_dor, w_isso);
        }

        /// <summary>
        /// Создать пустое сооружение в БД с кодом <paramref name="NewIsso"/>, выданным GetNewIssoID
        /// </summary>
        public int NewIssoWithId(int NewIsso, int dbId, int upr, short c_typisso, int kra, int c_dor, int w_isso)
        {
            aisDbSettings settings = new aisDbSettings();

            IaisDatabaseAtServer dbisso = aisAppCoordinator.Instance.GetModule<IaisDatabaseAtServer>();
            ais7ConnectedUser user = aisAppCoordinator.Instance.GetModule<ais7ConnectedUsersData>().GetUserInfo(aisAppCoordinator.Instance.UserSid, aisAppCoordinator.Instance.UserIpAddress);
            dbisso.ExecSQL(settings, string.Format("insert into i_isso (c_isso, c_database, upr, c_typisso, kra, c_dor, w_isso, vrem) values ({0},{1},{2},{3},{4},{5},{6}, false)",
                NewIsso, dbId, upr, c_typisso, kra, c_dor, w_isso));

            List<string> tables = new List<string>();
            tables.Add(dbisso.ExecSQLScalar(settings, "select vtoi(N_GR_CONSTR) from S_TYPISSO \r\n                                      left outer join S_GR_CONSTR on S_GR_CONSTR.C_GR_CONSTR = S_TYPISSO.C_GR_CONSTR\r\n                                      where C_TYPISSO = " + c_typisso + " limit 1").ToString());

            foreach (string table in tables)
            {

                // добавить данные по сооружению в другие таблицы
                string ColumnsWithNotNull = "";
                string ColumnsWithNotNullValue = "";
                IaisSequrity sequrity = aisAppCoordinator.Instance.GetModule<IaisSequrity>();
                foreach (aisDbColumn col in sequrity.DbTableInfo(table).Columns)
                {
                    if (col.NotNull)
                    {
                        ColumnsWithNotNull += col.Name + ",";
                        if (col.Name.ToLower() == "c_isso") ColumnsWithNotNullValue += NewIsso.ToString() + ",";
                        else ColumnsWithNotNullValue += col.Default + ",";
                    }

                }
                string insert = string.Format("insert into {0} ({1}) values ({2})", table, ColumnsWithNotNull.Substring(0, ColumnsWithNotNull.Length - 1), ColumnsWithNotNullValue.Substring(0, ColumnsWithNotNullValue.Length - 1));
                dbisso.ExecSQL(settings, insert);
            }
            return NewIsso;

        }

        /// <summary>
        /// Создать сооружение на основе существующего в БД
        /// </summary>
        /// <param name="sourceCIsso">Код сооружения-образца</param>
        /// <param name="upr">Код управленческой организации</param>
        /// <param name="c_typisso">Код типа сооружения</param>
        /// <param name="kra">Код километра положения сооружения</param>
        /// <param name="c_dor">Код дороги положения сооружения</param>
        /// <param name="w_isso">Третья координата сооружения</param>
        /// <returns>Код нового сооружения</returns>
        public int NewIssoAs(int sourceCIsso, int upr, short c_typisso, int kra, int c_dor, int w_isso)
        {
            // получить id
            int destCIsso = GetNewIssoID((short)upr);
            if (destCIsso == -1) return -1;
            return NewIssoAsWithId(destCIsso, sourceCIsso, upr, c_typisso, kra, c_dor, w_isso);
        }

        /// <summary>
        /// Создать сооружение с кодом <paramref name="destCIsso"/>, выданным GetNewIssoID, на основе существующего в БД
        /// </summary>
        public int NewIssoAsWithId(int destCIsso, int sourceCIsso, int upr, short c_typisso, int kra, int c_dor, int w_isso)
        {
            aisDbSettings settings = new aisDbSettings();

            // таблицы, которые нельзя копировать
            aisDatabase sourceDb = aisAppCoordinator.Instance.GetModule<aisDatabase>();
            List<string> skipTables = new List<string>();
            skipTables.AddRange(new string[] { "I_TABLE", "I_OGR" });
            skipTables.AddRange(new string[] { "I_FOTO", "I_SXEMA", "I_KNIGA" });
            skipTables.AddRange(new string[] { "I_DEFECT", "I_DEF_MOD", "I_DEF_DESCR", "I_FOTO_DEF" });
            skipTables.AddRange(new string[] { "I_REMONT", "I_REM", "I_DEF_REM" });
            skipTables.AddRange(new string[] { "I_OTC", "I_ISSO_CLC", "I_PLAN_KAM" });

            // копируем таблицы групп конструкций
            try
            {
                List<string> tables = sourceDb.ExecSQLReader(settings, "select VtoI(N_GR_CONSTR) from V_GR_CONSTR_MAIN \r\n                                where OBJECT_ID(dbo.VtoI(N_GR_CONSTR)) is not null order by C_GR_CONSTR").Select().ToList().ConvertAll(row => row[0].ToString());
                foreach (string name in tables)
                    CopyTable(settings, name, sourceCIsso, destCIsso, skipTables);
            }
            catch (Exception e)
            {
                aisLogger.Write("Ошибка создания сооружения \"как\": " + e.Message, aisLogItemType.Error);
                return -1;
            }


            sourceDb.ExecSQL(settings, string.Format("update i_isso set upr={0}, c_typisso={1}, kra={2}, c_dor={3}, w_isso={4} where c_isso={5}",
                upr, c_typisso, kra, c_dor, w_isso, destCIsso));

            return destCIsso;

        }

        /// <summary>
        /// Копирует данные из таблицы <paramref name="tableName"/> <paramref name="sourceId"/> в <paramref name="destId"/>
        /// </summary>
        /// <param name="settings">Настройки источника</param>
        /// <param name="tableName">Таблица, данные из которой будут скопированы</param>
        /// <param name="sourceId">Идентификатор источника (сооружения) в <paramref name="tableName"/></param>
        /// <param name="destId">Идентификатор назначения (сооружения) в <paramref name="tableName"/></param>
        /// <param name="skipTables">Таблицы, в которых <paramref name="sourceId"/> не нужно менять</param>
        protected void CopyTable(aisDbSettings settings, string tableName, int sourceId, int destId, List<string> skipTables)
        {
            IaisDatabaseAtServer db = aisAppCoordinator.Instance.GetModule<IaisDatabaseAtServer>();

            aisDbTable table = aisAppCoordinator.Instance.GetModule<aisDatabase>()[tableName];
            // количество записей для КС
            int count = Convert.ToInt32(db.ExecSQLScalar(settings, string.Format("select count(*) from {0} where c_isso = {1}", table.Name, sourceId)));
            if (count > 0)
            {
                if (!skipTables.Contains(tableName.ToUpper()) && table.GetType() != typeof(aisDbView))
                {
                    // часть sql для колонок таблицы
                    string colsForQuery = "";
                    string colsFromQuery = "";

                    foreach (aisDbColumn col in table.Columns)
                    {
                        colsForQuery += col.Name + ",";
                        if (col.Name.ToLower() == "c_isso")
                            colsFromQuery += destId.ToString() + ",";
                        else
                            colsFromQuery += col.Name + ",";
                    }
                    // запрос
                    string copyQueary = string.Format("insert into {0} ({1}) select {2} from {0} where c_isso={3}", tableName, colsForQuery.Substring(0, colsForQuery.Length - 1), colsFromQuery.Substring(0, colsFromQuery.Length - 1), sourceId);
                    // выполняем запрос (на основном сервере)
                    db.ExecSQL(settings, copyQueary);
                }

            }
        }
    }
}
