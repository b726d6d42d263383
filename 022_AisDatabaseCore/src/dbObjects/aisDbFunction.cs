/*
 * Represents a database function whose DDL is the definition text fetched from the server catalog
 * when the object is constructed; DDL returns that stored text unchanged.
 */
using AisDatabaseCore.Drivers;
using System;
using System.Linq;
using System.Runtime.Serialization;


namespace AisDatabaseCore.dbObjects
{
    /// <summary>
    /// Объект БД - Функция
    /// </summary>
    [DataContract]
    public class aisDbFunction : aisDbSchemaObject
    {
        #region constructors

        /// <summary>
        /// Создает новую функцию
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="sName"></param>
        /// <param name="name"></param>
        public aisDbFunction(IaisDbObject owner, string sName, string name) : base(owner, sName,name, "") {
            // Looks up the function by schema and name in pg_proc joined to pg_namespace, doubling
            // single quotes in both names. Each returned row's definition is concatenated, so
            // overloads that share a name join into one string.
            CreateText = String.Join("", Database.ExecSQLReader($@"select pg_get_functiondef(p.oid) from pg_proc p
                    LEFT JOIN pg_catalog.pg_namespace n ON n.oid = p.pronamespace  
	                where n.nspname = '{sName?.Replace("'", "''")}' and proname = '{name?.Replace("'", "''")}'").Select().Select(ii => ii[0].ToString()));
        }
        #endregion

        #region methods

        /// <inheritdoc />
        public override string DDL()
        {
            return CreateText;
        }

        /// <summary>
        /// Строка создания объекта
        /// </summary>
        [DataMember]
        string CreateText;
        #endregion

    }
}
