/*
 * Builds a display text for an ISSO code by calling the database function IssoDescr through the
 * coordinator's database module. A DBNull result becomes "[нет данных]", and the code is appended
 * when withCode is set.
 */
using System;

namespace Ais7IssoManagement
{
    public class ais7Isso
    {
        public static string IssoDescription(int CIsso, bool withCode = false)
        {
            var dbConnection = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            do
            {
                var issoName = dbConnection.ExecSQLScalar(string.Format("select IssoDescr({0})", CIsso));
                return string.Format("{0}{1}", issoName == DBNull.Value ? "[нет данных]" : issoName.ToString(), withCode ? String.Format(" (Код ИССО: {0})", CIsso) : "");
            } while (false);
        }

    }
}
