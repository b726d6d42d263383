/*
 * Collects filter conditions, each pairing a kind tag with an integer value, and renders them as a
 * SQL fragment of "and" clauses. ais1DGfilter is a plain list of serializable ais1DGfilterItem
 * entries, and every lookup by kind uses the first matching entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ais7IssoManagement.ServerModules
{
    [DataContract]
    public class ais1DGfilterItem
    {
        public enum itemType
        {
            upr,
            c_dor,
            kra
        }

        [DataMember]
        public itemType propName { get; protected set; }

        [DataMember]
        public int value { get; protected set; }

        public ais1DGfilterItem(itemType propName, int value)
        {
            this.propName = propName;
            this.value = value;
        }
    }

    public class ais1DGfilter : List<ais1DGfilterItem>
    {

        public ais1DGfilter()
        { }


        public bool contains(ais1DGfilterItem.itemType type)
        {
            return this.Any(i => i.propName == type);
        }

        /// <summary>
        /// Returns -1 when no entry of that kind exists. When a kind appears more than once, only
        /// the first entry's value is used.
        /// </summary>
        public int this[ais1DGfilterItem.itemType propName]
        {
            get
            {
                if (contains(propName))
                    return this.First(i => i.propName == propName).value;
                else
                    return -1;
            }
        }

        /// <summary>
        /// Clauses come out in the fixed order upr, c_dor, kra, whatever order the items were added
        /// in. For example, upr 3 and kra 7 give "and sys_db_timestamp.upr = 3 and s_ra.c_obl = 7
        /// ", and an empty filter gives "".
        /// </summary>
        public string generate()
        {
            return
                (contains(ais1DGfilterItem.itemType.upr) ? string.Format("and sys_db_timestamp.upr = {0} ", this[ais1DGfilterItem.itemType.upr]) : "")  +

                (contains(ais1DGfilterItem.itemType.c_dor) ? string.Format("and i_isso.c_dor = {0} ", this[ais1DGfilterItem.itemType.c_dor]) : "") + 


                (contains(ais1DGfilterItem.itemType.kra) ? string.Format("and s_ra.c_obl = {0} ", this[ais1DGfilterItem.itemType.kra]) : "")
              ;
        }
    }

}
