using System;
using AisModuleCore;
using AisLog;
using IAis7Connect;
using System.ServiceModel;

namespace Ais7IssoManagement.WCF
{
    /// <summary>
    /// Клиент WCF сервиса создания сооружений 
    /// </summary>
    public class aisIssoCreationClient: aisClientModule, IaisIssoCreation
    {
        /// <summary>
        /// Возвращает указатель на прокси-класс для использования WCF сервиса 
        /// </summary>
        /// <returns>Указатель для использования методов WCF сервиса</returns>
        protected virtual IaisIssoCreation createProxy()
        {
            BasicHttpBinding binding = IAis7Connect.aisBinding.GetBinding(false);
            return IAis7Connect.aisBinding.GetChannel<IaisIssoCreation>(binding, aisAppCoordinator.Instance.ServerHost, aisAppCoordinator.Instance.Port);
        }

        /// <summary>
        /// Загрузка клиента, переопределяем метод Start, если нужна специальная обработка
        /// </summary>
        /// <param name="mParams">Параметры для запуска клиента</param>
        /// <returns>True - в случае успешного запуска клиента</returns>
        public override bool Start(aisModuleParams mParams)
        {
            try
            {
                proxy = createProxy();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        private IaisIssoCreation proxy = null;

        /// <summary>
        /// Получить новый id сооружения
        /// </summary>
        /// <param name="UprId">Код организации</param>
        /// <returns>Код нового сооружения</returns>
        public int GetNewIssoID(int UprId)
        {
            return proxy.GetNewIssoID(UprId);
        }

        /// <summary>
        /// Создать пустое сооружение в БД
        /// </summary>
        /// <param name="DbId">Код БД для создаваемого сооружения</param>
        /// <param name="upr">Код управленческой организации</param>
        /// <param name="c_typisso">Код типа сооружения</param>
        /// <param name="kra">Код километра положения сооружения</param>
        /// <param name="c_dor">Код дороги положения сооружения</param>
        /// <param name="w_isso">Третья координата сооружения</param>
        /// <returns>Код нового сооружения</returns>

        public int NewIsso(int DbId, int upr, short c_typisso, int kra, int c_dor, int w_isso)
        {
            return proxy.NewIsso(DbId, upr, c_typisso, kra, c_dor, w_isso);
        }

        /// <summary>
        /// Создать сооружение на основе существующего в БД
        /// </summary>
        /// <param name="sourceIsso">Код сооружения-образца</param>
        /// <param name="upr">Код управленческой организации</param>
        /// <param name="c_typisso">Код типа сооружения</param>
        /// <param name="kra">Код километра положения сооружения</param>
        /// <param name="c_dor">Код дороги положения сооружения</param>
        /// <param name="w_isso">Третья координата сооружения</param>
        /// <returns>Код нового сооружения</returns>
        public int NewIssoAs(int sourceIsso, int upr, short c_typisso, int kra, int c_dor, int w_isso)
        {
            return proxy.NewIssoAs(sourceIsso, upr, c_typisso, kra, c_dor, w_isso);
        }
    }
}
