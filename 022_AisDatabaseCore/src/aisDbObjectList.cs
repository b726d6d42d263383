/*
 * Lists catalogue objects and adds a case-insensitive name lookup that skips null entries, returns
 * the first match or null, and locks the list while it searches.
 */
using System.Collections.Generic;
using System.Linq;

namespace AisDatabaseCore
{
    public class aisDbObjectList : List<aisDbObject>
    {
        public aisDbObject this[string name]
        {
            get
            {
                lock (this)
                {
                    return this.FirstOrDefault(item => item != null && item.Name.Equals(name, System.StringComparison.InvariantCultureIgnoreCase));
                }
            }
        }
    }
}
