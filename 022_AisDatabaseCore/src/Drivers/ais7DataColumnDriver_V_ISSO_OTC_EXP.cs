/*
 * Converts a numeric code, given as a digit string, short or int, into its text from the s_otc_exp
 * reference table, and lists that table's code and name pairs as distinct values.
 */
using System;
using System.Linq;

using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class ais7DataColumnDriver_V_ISSO_OTC_EXP : ais7DataColumnDriver
    {
        public override string DistinctValuesQuery => "select c_otc_exp, n_otc_exp from s_otc_exp";

        public override Type ResultValueType => typeof(string);

        public override object Convert(object source)
        {
            if (source is string)
            {
                // A string that doesn't parse as an integer falls through to the base conversion.
                if (int.TryParse(source.ToString(), out int result))
                    return aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("s_otc_exp", result);
            }

            // Int codes are narrowed to short, and ToInt16 throws for values outside short range.
            if (source is short || source is int)
                return aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("s_otc_exp", System.Convert.ToInt16(source));

            return base.Convert(source);
        }

    }
}
