/*
 * Converts a number, or text holding one, into a string through the AsGeoString extension,
 * returning an empty string for null or DBNull. It also supplies a degrees-minutes-seconds entry
 * pattern.
 */
using System;

using AisModuleCore;
using AisSysUtils;

namespace AisDatabaseCore.Drivers
{
    public class ais7DbCD_Geo : ais7DataColumnDriver
    {
        public override Type ResultValueType => typeof(string);

        public ais7DbCD_Geo()
        {
        }

        public override object Convert(object source)
        {
            if (source == null || source == DBNull.Value)
                return "";

            double value = source is string ? Double.Parse(source.ToString()) : global::System.Convert.ToDouble(source);
            return value.AsGeoString();
        }

        /// <summary>
        /// Up to three digits, a degree mark, up to two digits, a prime, up to two digits, a dot,
        /// one digit and a double prime.
        /// </summary>
        public override string RegExMask => @"^\d{0,3}\˚\d{0,2}\ʹ\d{0,2}\.\d{1}ʺ$";

    }

    /// <summary>
    /// Each of the eight classes from here down adds nothing to ais7DbCD_Geo.
    /// </summary>
    public class ais7DataColumnDriver_V_ISSO_P1_LATITUDE : ais7DbCD_Geo
    {
    }

    public class ais7DataColumnDriver_V_ISSO_P2_LATITUDE : ais7DbCD_Geo
    {
    }

    public class ais7DataColumnDriver_V_ISSO_P1_LONGITUDE : ais7DbCD_Geo
    {
    }

    public class ais7DataColumnDriver_V_ISSO_P2_LONGITUDE : ais7DbCD_Geo
    {
    }

    public class ais7DataColumnDriver_I_ISSO_P1_LATITUDE : ais7DbCD_Geo
    {
    }

    public class ais7DataColumnDriver_I_ISSO_P2_LATITUDE : ais7DbCD_Geo
    {
    }

    public class ais7DataColumnDriver_I_ISSO_P1_LONGITUDE : ais7DbCD_Geo
    {
    }

    public class ais7DataColumnDriver_I_ISSO_P2_LONGITUDE : ais7DbCD_Geo
    {
    }
}
