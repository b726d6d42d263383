/*
 * Shows an integer that packs a whole part in its upper 16 bits and a remainder in its lower 16
 * bits as text such as "3+005", and supplies a matching entry pattern.
 */
using System;

using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class ais7DataColumnDriver_V_ISSO_W_ISSO : ais7DataColumnDriver
    {

        public override object Convert(object source)
        {
            // DBNull maps to an empty string before any unpacking.
            if (source == DBNull.Value)
                return "";

            int value = 0;

            if (source is string)
                int.TryParse(source.ToString(), out value);
            else
                value = source is int ? (int)source : 0;
            // Example: 196613 is 3 × 65536 + 5, so it becomes "3+005"; a non-int object or an
            // unparsable string leaves value 0 and gives "0+000".
            return $"{value >> 16}+{(value & 65535).ToString("000")}";
        }

        public override Type ResultValueType => typeof(string);
        public override string RegExMask => @"^\d+\+\d{0,4}$";

    }

}
