/*
 * Column type for the short view, derived from aisDbColumn, that also sets Name and Caption from
 * name and description in both constructors.
 */
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;

namespace AisShortIssoView
{
    internal class aisIssoShortViewColumn : aisDbColumn
    {
        public aisIssoShortViewColumn(IaisDbObject owner, string name, string description, string dataType, long size, bool primaryKey, bool notNull) : base(owner, name, description, dataType, size, primaryKey, notNull)
        {
            Name = name;
            Caption = description;
        }
        /// <summary>
        /// Builds a column with no owner: text type, size 500, not a primary key and not marked
        /// not-null.
        /// </summary>
        public aisIssoShortViewColumn(string name, string description) : base(null, name, description, aisDbDataType.Text, 500, false, false)
        {
            Name = name;
            Caption = description;
        }
    }
}
