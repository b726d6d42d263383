using PridalinModuleCore;
using System.Linq;
using System.Reflection;

namespace LannoVan
{
    /// <summary>
    /// Ключи, которые заблокированы
    /// </summary>
    public class pridalinSenseLockBlock
    {
        /// <summary>
        /// Проверяет ключ на блокировку
        /// </summary>
        /// <returns></returns>
        public static bool IsBlocked()
        {
            long keyId = 0;
            pridalinClientModule comServer = (pridalinClientModule)pridalinAppCoordinator.Instance.GetModule(pridalinModuleEnum.CommunicationManager);
            pridalinClientModule softClient = (pridalinClientModule)pridalinAppCoordinator.Instance.GetModule(pridalinModuleEnum.SoftwareManager);

            if (comServer != null && softClient != null)
            {
                MethodInfo method = (comServer as pridalinClientModule).GetType().GetMethod("GetKeyID");
                if (method != null)
                    keyId = (long)method.Invoke((comServer as pridalinClientModule), null);
            }
            else
            {
                keyId = pridalin7SenseLockGetKeyIDEx.KeyID;
            }

            return IsBlocked(keyId);
        }

        /// <summary>
        /// Проверяет ключ (по ID) на блокировку
        /// </summary>
        /// <param name="key">Ключ</param>
        /// <returns></returns>
        public static bool IsBlocked(long key)
        {
            return blockedKeys.Contains(key);
        }

        /// <summary>
        /// ID заблокированных ключей
        /// </summary>
        private static long[] blockedKeys = new long[]
        {
            0,                                                          //2018/06/13 Для кнопки SIM при HIDCheck()
            -1073545561170812009,   //Брак. Выдавал ключ по API
            -3090032294325962602,   //Брак. Выдавал ключ по API
        };
    }
}
