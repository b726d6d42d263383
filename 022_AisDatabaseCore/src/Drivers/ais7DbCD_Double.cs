/*
 * Formats single, double and decimal values with a numeric format string that defaults to "F2",
 * and passes any other value through ToString.
 */
using System;

using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class ais7DbCD_Double: ais7DataColumnDriver
    {
        public override Type ResultValueType => typeof(string);

        /// <summary>
        /// A null or empty constructor argument falls back to "F2".
        /// </summary>
        String format = "F2";
        public ais7DbCD_Double() {}

        public ais7DbCD_Double(string format) 
        {
            this.format = string.IsNullOrEmpty(format) ? "F2" : format;
        }

        public override object Convert(object source)
        {
            // Dispatch is on the runtime type name; e.g. double 3.14159 with "F2" gives "3.14" in
            // the current culture, and a null source returns null.
            switch (source?.GetType().ToString())
            {
                case "System.Single": return ((Single)source).ToString(format);
                case "System.Double": return ((Double)source).ToString(format);
                case "System.Decimal": return ((Decimal)source).ToString(format);
                default: return source?.ToString();
            }
        }
    }

}
