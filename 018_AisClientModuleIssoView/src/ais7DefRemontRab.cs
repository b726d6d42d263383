/*
 * Loads repair-work entries from the database and wraps each result row as an object whose
 * identity is its c_rem code and whose display text is its n_rem name. GetList builds the whole
 * list in one query ordered by code.
 */
using System;
using System.Collections.Generic;
using AisModuleCore;
using AisDatabaseCore;
using System.Data;

namespace AisClientModuleIssoView
{
    class ais7DefRemontRab
    {
        public Int32 cRem { get; protected set; }
        public String nRem { get; protected set; }
        public String nUnit { get; protected set; }

        /// <summary>
        /// Expects the c_rem, n_rem and sn_unit_dime columns. A unit left null by the outer join
        /// becomes an empty string, because DBNull.ToString returns "".
        /// </summary>
        public ais7DefRemontRab(DataRow sDefRow)
        {
            cRem = Convert.ToInt32(sDefRow["c_rem"]);
            nRem = sDefRow["n_rem"].ToString();
            nUnit = sDefRow["sn_unit_dime"].ToString();

        }
        /// <summary>
        /// Two entries are equal when their codes match, whatever their names or units. GetHashCode
        /// hashes the same code, so hashing agrees with Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj != null) && (obj is ais7DefRemontRab))
                return ((obj as ais7DefRemontRab).cRem == cRem);
            return false;
        }
        public override string ToString()
        {
            return nRem;
        }
        public override int GetHashCode()
        {
            return cRem.GetHashCode();
        }

        public static List<ais7DefRemontRab> GetList()
        {
            List<ais7DefRemontRab> ret = new List<ais7DefRemontRab>();

            IaisDatabase iDatabase = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // The left join keeps entries that have no unit row, and only rows with c_typrem 25
            // are returned.
            foreach (DataRow r in iDatabase.ExecSQLReader(String.Format(
                @"select c_rem, n_rem, sn_unit_dime 
                    from fn_s_rem({0}) s_rem 
                        left outer join s_unit_dimension on (s_unit_dimension.c_unit_dimen=s_rem.ind_unit) 
                    where c_typrem=25 order by c_rem", aisAppCoordinator.Instance.DatabaseId)).Rows)
                ret.Add(new ais7DefRemontRab(r));
            return ret;
        }

    }
}
