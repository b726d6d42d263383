/*
 * Normalised, schema-aware object name used as a dictionary key. SetName lowercases the name,
 * splits "schema.name" at dots, and removes square brackets and a "public" schema. ToString gives
 * "name" or "schema.name" in lower case, and Comparer compares those strings ignoring case. For
 * example, "[Public].V_ISSO" gives schema "[public]", which becomes "public" once the brackets are
 * stripped and is then set to null, leaving "v_isso".
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace AisDatabaseCore
{
    [DataContract]
    public class aisDbObjectName
    {
        [DataMember]
        private string schema { get; set; }
        [DataMember]
        private string name { get; set; }

        public void SetName(string value)
        {
            // With more than one dot only the first and last parts are kept: "a.b.c" gives schema
            // "a" and name "c".
            name = (value.Contains('.') ? value.Split('.').Last() : value).ToLower();
            SetSchema(value.Contains('.') ? value.Split('.').First().ToLower() : null);
        }
        public void SetSchema(string value)
        {
            schema = value;
            if (schema != null && schema.Replace("[", "").Replace("]", "").ToLower() == "public")
                schema = null;

            if (!string.IsNullOrEmpty(schema))
                schema = schema.Replace("[", "").Replace("]", "");
        }
        public string GetName() { return name; }
        public string GetSchema() { return schema; }            

        public aisDbObjectName(string name)
            => SetName(name);

        public static aisDbObjectName Empty { get => new aisDbObjectName(""); }

        public override string ToString()
        {
            string result = (schema == null) ? name : $"{schema}.{name}";
            return result.ToLower();
        }
        /// <summary>
        /// Maps a view name to its table name: "v_isso" becomes "i_isso".
        /// </summary>
        public void RenameToTable()
        {
            if (name.ToLower().StartsWith("v_"))
                name = "i" + name.Substring(1);
        }

        /// <summary>
        /// The schema is lowercased here because SetSchema, when called directly, does not
        /// lowercase it; this keeps the hash consistent with the case-insensitive Comparer.
        /// </summary>
        public override int GetHashCode()
        {
            if (schema != null)
                return name.GetHashCode() ^ schema.ToLower().GetHashCode();
            else
                return name.GetHashCode();
        }

        public class Comparer : IEqualityComparer<aisDbObjectName>
        {
            public bool Equals(aisDbObjectName x, aisDbObjectName y)
            => x.ToString().Equals(y.ToString(), System.StringComparison.CurrentCultureIgnoreCase);

            public int GetHashCode(aisDbObjectName obj)
            => obj.GetHashCode();            
        }
    }
}
