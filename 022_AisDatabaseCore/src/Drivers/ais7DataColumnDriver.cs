/*
 * Turns raw column values into display values. The base driver passes values through unchanged.
 * Create finds a subclass named after the table and column, or returns null when there is none.
 * The boolean driver maps values to yes/no text, and the reference driver looks an id up in a
 * reference table through the database module.
 */
using System;
using System.Data;

namespace AisDatabaseCore.Drivers
{
    using AisDatabaseCore.dbObjects;
    using AisModuleCore;

    public abstract class ais7DataColumnDriver
    {
        public virtual System.Type ResultValueType => null;        
        public virtual ColDriverViewType ViewType => ColDriverViewType.Always;
        public virtual object Convert(object source) { return source; }
        /// <summary>
        /// The row-aware overload only delegates, so a subclass that overrides just Convert(object)
        /// still applies here.
        /// </summary>
        public virtual object Convert(int rowHandle, DataRow row, string cIssoField, object value)
        {
            return Convert(value);
        }
        public virtual aisDbReference ViewReference { get { return null; } }
        
        /// <summary>
        /// The lookup is case-insensitive and does not throw. For example, ("i_defect", "c_defect")
        /// resolves ais7DataColumnDriver_I_DEFECT_C_DEFECT. The type needs a public parameterless
        /// constructor.
        /// </summary>
        public static ais7DataColumnDriver Create(string tableName, string columnName)
        {
            var driverName = string.Format("{0}_{1}_{2}", typeof(ais7DataColumnDriver).ToString(), tableName.ToUpper(), columnName.ToUpper());

            Type type = Type.GetType(driverName, false, true);

            return (type != null && type.IsSubclassOf(typeof(ais7DataColumnDriver))) ? (ais7DataColumnDriver)Activator.CreateInstance(type) : null;
        }

        public static ais7DataColumnDriver Create4Boolean()
        {
            return new ais7DataColumnDriverBoolean();
        }

        public virtual string DistinctValuesQuery => null;
        public virtual string RegExMask => null;
    }

    public class ais7DataColumnDriverBoolean : ais7DataColumnDriver
    {
        public override System.Type ResultValueType => typeof(String);

        public override object Convert(object source)
        {
            // A non-bool value gives "" for null or DBNull, "нет" only for text equal to "false"
            // in any case, and "да" otherwise, so "0" becomes "да".
            return source is bool ? ((bool)source ? "да" : "нет") : (source != null && source != DBNull.Value ? (source.ToString().ToLower() == "false" ? "нет" : "да") : "");
        }
    }

    public class ais7DataColumnDriverReference : ais7DataColumnDriver
    {
        protected string refTable;
        public override System.Type ResultValueType => typeof(String);

        public ais7DataColumnDriverReference(string refTable)
        {
            this.refTable = refTable;
        }

        public override object Convert(object source)
        {
            int cref;
            // Numeric text becomes a lookup of that id in refTable. Any other value is returned as
            // its own text.
            return int.TryParse(source.ToString(), out cref) ? aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue(refTable, cref) : source.ToString();
        }
    }
}
