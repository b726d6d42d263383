/*
 * Key status codes with display descriptions. The key manager erases a key whose status is Erased
 * and treats a failed lookup as Active.
 */
using System.ComponentModel;

namespace LannoVan
{
    public enum aisKeyStatus : int
    {
        [Description("Активен")]
        Active = 0,

        [Description("Временно отключен")]
        NotUsed = 1,

        [Description("УДАЛЕН")]
        Erased = 2,

        [Description("Без лицензии")]
        NotLicense = 3,

        [Description("Заморожен")]
        Frozen = 999,

        [Description("!!Попытка взлома ключа!!")]
        Breaking = 1000
    }

}
