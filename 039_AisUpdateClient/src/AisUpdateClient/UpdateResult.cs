/*
 * Lists the three outcomes of an update run, each with a Description attribute that holds its
 * display text.
 */
namespace AisUpdateClient
{
    internal enum UpdateResult
    {
        [System.ComponentModel.Description("Обновление выполнено успешно")]
        Success = 0,
        [System.ComponentModel.Description("Обновление не выполнено. См. предыдущие записи")]
        Error = 1,
        [System.ComponentModel.Description("Обновление системы не требуется")]
        NotNeeded = 2
    }
}
