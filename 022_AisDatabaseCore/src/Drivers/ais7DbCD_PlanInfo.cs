/*
 * Reduces a comma-separated list of entries to the part of each entry before its first semicolon,
 * then joins the parts with a comma and a space.
 */
using System;
using System.Linq;

namespace AisDatabaseCore.Drivers
{

    public class ais7DbCD_PlanInfo : ais7DataColumnDriver
    {
        public override Type ResultValueType => typeof(string);

        public override object Convert(object source)
        {
            if (source is string)
            {
                // Example: "a;1, b;2" splits into "a;1" and " b;2", which are trimmed and cut at
                // ';' to "a" and "b", then joined to "a, b".
                var ss = source.ToString()
                    .Split(',')
                    .ToList()
                    .ConvertAll(i => i.Trim().Split(';').First()).ToArray();

                return string.Join(", ", ss);
            }

            // Any non-string, DBNull included, yields null rather than the base conversion.
            return null;
        }
    }
}
