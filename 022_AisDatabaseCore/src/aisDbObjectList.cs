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
                    var result = this.FirstOrDefault(item => item != null && item.Name.Equals(name, System.StringComparison.InvariantCultureIgnoreCase));
                    return result;
                }
            }
        }
    }
}
