/*
 * Holds the parts of a SELECT statement and joins them in ToString. The select, from and order
 * parts are lower-cased there, while the where condition is kept as written.
 */
using System;
using System.Linq;
using AisSysUtils;
namespace AisDatabaseCore
{
    public class aisSQL
    {
        public string select
        {
            get; set;
        }
        public string from
        {
            get; set;
        }
        public String where
        {
            get; set;
        }

        /// <summary>
        /// Clauses are joined with a plain " and ", so a clause containing OR needs its own
        /// parentheses to keep its meaning.
        /// </summary>
        public void AddWhereClause(string newC)
        {
            where = string.IsNullOrEmpty(where) ? newC : $"{where} and {newC}";
        }

        public string order
        {
            get; set;
        }

        public aisSQL()
        {
            select = "*";
        }

        /// <summary>
        /// A from value containing a space, such as a join or an alias, makes the query
        /// non-default.
        /// </summary>
        public bool IsDefault => select == "*" && !from.Contains(' ');
        public override string ToString()
        {
            if (string.IsNullOrEmpty(select) || string.IsNullOrEmpty(from))
                throw new Exception("Запрос не действительный");
            return ("select " + select + " from " + from + "  ").ToLower() + (string.IsNullOrEmpty(where) ? "" : " where " + where) + (" " + (String.IsNullOrEmpty(order) ? "" : " order by " + order)).ToLower();
        }
    }



}
