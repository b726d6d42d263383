using System.Linq;
using AisModuleCore;

namespace AisSystemID
{
    /// <summary>
    /// Проверка ключа системы на блокировку (ключ дает модуль IaisSystemId; 0 - ключа нет)
    /// </summary>
    public static class aisSystemKeyIdEx
    {
        // 0 - нет ключа; остальные - ключи-брак (как в списке pridalinSenseLockBlock)
        private static readonly long[] blockedKeys = { 0, -1073545561170812009, -3090032294325962602 };

        public static bool IsBlocked()
        {
            long key = aisAppCoordinator.Instance.GetModule<IaisSystemId>()?.GetKey() ?? 0;
            return blockedKeys.Contains(key);
        }
    }
}
