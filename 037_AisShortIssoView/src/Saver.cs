/*
 * Collects table-and-column pairs, as read from XML query files, so that several files can be
 * merged into one list and repeated pairs dropped before a view configuration is built from them.
 */
using System.Collections.Generic;
using System.Linq;

namespace AisShortIssoView
{
    public class Saver
    {
        public ais7QueryItem[] Items { get; set; }

        public void AddRange(ais7QueryItem[] addItems)
        {
            // A null Items is treated as an empty list, so the first AddRange simply stores the
            // added items.
            var ci = Items == null ? new List<ais7QueryItem>() : Items.ToList();
            ci.AddRange(addItems);
            Items = ci.ToArray();
        }

        public Saver Distinct()
        {
            return new Saver
            {
                Items = Items.Distinct(new ItemsComparer()).ToArray()
            };
        }
    }

    public class ais7QueryItem
    {
        public string ParentTableName { get; set; }
        public string ColumnName { get; set; }
    }

    class ItemsComparer : IEqualityComparer<ais7QueryItem>
    {
        public bool Equals(ais7QueryItem x, ais7QueryItem y)
        {
            return string.Equals(x.ParentTableName, y.ParentTableName) && string.Equals(y.ColumnName, x.ColumnName);
        }

        public int GetHashCode(ais7QueryItem obj)
        {
            // XOR of both hashes, with 0 for a null name, so pairs that Equals matches always get
            // the same hash.
            return (obj.ParentTableName?.GetHashCode() ?? 0) ^ (obj.ColumnName?.GetHashCode() ?? 0);
        }
    }
}
