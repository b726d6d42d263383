/*
 * Holds the parts of a simple select query and joins them into SQL text; repeated where clauses
 * are combined with "and".
 */
using System;
using System.Linq;

namespace Ais7Database
{
    public class aisSQL
    {
        public String select { get; set; }
        public String from { get; set; }
        public String where { get; set; }
        public void AddWhereClause(string newC)
        {
            where = String.IsNullOrEmpty(where) ? newC : where + " and " + newC;
        }
        public String order { get; set; }

        public aisSQL()
        {
            select = "*";
        }
        public bool IsDefault
        {
            // True for select * over a name with no spaces; a null from throws here.
            get => select == "*" && !from.Contains(' ');
        }
        public override string ToString()
        {
            if (String.IsNullOrEmpty(select) || String.IsNullOrEmpty(from))
                throw new Exception("Запрос не действительный");
            // Select, from and order are lowercased but where keeps its case: select "ID", from
            // "T", where "Name='A'" gives "select id from t   where Name='A' ".
            return ("select " + select + " from " + from + "  ").ToLower() + (String.IsNullOrEmpty(where) ? "" : " where " + where) + (" " + (String.IsNullOrEmpty(order) ? "" : " order by " + order)).ToLower();
        }
    }
}
