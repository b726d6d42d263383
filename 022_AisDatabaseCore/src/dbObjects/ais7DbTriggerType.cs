/*
 * Trigger event kinds with readable Description captions; numbering starts at 1, so default(0)
 * matches no member.
 */
using AisModuleCore;
using System.ComponentModel;

namespace AisDatabaseCore.dbObjects
{
    public enum ais7DbTriggerType
    {
        [Description("Добавление записи")]
        insert = 1,
        [Description("Изменение записи")]
        update = 2,
        [Description("Удаление записи")]
        delete = 3
    }
}
