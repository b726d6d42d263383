/*
 * Holds a database function's definition. The constructor queries pg_get_functiondef for every
 * pg_proc entry with the given schema and name, with single quotes doubled, and joins all the rows
 * with no separator. DDL returns that stored text whatever type or contents are requested. The
 * owner must be an ais7Database.
 */
using AisDatabaseCore;
using AisModuleCore;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Ais7Database
{
    [DataContract]
    public class ais7DbFunction : ais7DbSchemaObject
    {
        /// <summary>
        /// Serialized so that DDL still returns the text without a database query.
        /// </summary>
        [DataMember]
        String CreateText;
        public ais7DbFunction(object owner, string sName, string name)
            : base(owner, sName, name, "")
        {
            CreateText = String.Join("",
                (Owner as ais7Database).ExecSQLReader(
                          "select pg_get_functiondef(p.oid) from pg_proc p\r\n                    " +
                          "LEFT JOIN pg_catalog.pg_namespace n ON n.oid = p.pronamespace  \r\n\t                " +
                          "where n.nspname = '" + (sName ?? "").Replace("'", "''") + "' and proname = '" + (name ?? "").Replace("'", "''") + "'")
                .Select().ToList().ConvertAll(ii => ii[0].ToString()).ToArray());
        }

        public override String DDL(ais7DbObject.ais7DbType dbType, ais7DbObject.ais7DDLcontain contains)
        {
            return CreateText;
        }
    }
}
