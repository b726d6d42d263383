using System.Net.Security;
using System.ServiceModel;

namespace Ais7IssoManagement.WCF
{
    /// <summary>
    /// Контракт WCF сервиса создания сооружений
    /// </summary>
    [ServiceContract(ProtectionLevel = ProtectionLevel.None)]
    public interface IaisIssoCreation
    {
        /// <summary>
        /// Получить новый id сооружения
        /// </summary>
        /// <param name="UprId">Код организации</param>
        /// <returns>Код нового сооружения</returns>
        [OperationContract]
        int GetNewIssoID(int UprId);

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
        [OperationContract]
        int NewIsso(int DbId, int upr, short c_typisso, int kra, int c_dor, int w_isso);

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
        [OperationContract]
        int NewIssoAs(int sourceIsso, int upr, short c_typisso, int kra, int c_dor, int w_isso);
    }
}
