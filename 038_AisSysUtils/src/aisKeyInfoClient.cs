namespace AisSysUtils
{
    /// <summary>
    /// Сведения о ключе лицензирования с мастер-сервера
    /// </summary>
    public class aisKeyInfoClient : aisBaseApiClient
    {
        protected override string controllerName => "Master";

        /// <summary>
        /// Код организации (S_SORG) владельца ключа, -1 - не определена
        /// </summary>
        public int GetKeyOrg(long keyId)
        {
            try
            {
                return Get<int>("GetKeyOrg", new { keyId });
            }
            catch
            {
                return -1;
            }
        }
    }
}
