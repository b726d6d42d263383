/*
 * Column driver that turns an s_dor id into text from the s_dor reference table. Null or DBNull
 * gives "", and non-numeric text is returned unchanged.
 */
using System;
using System.Data;

namespace AisDatabaseCore.Drivers
{
    using AisModuleCore;

    public class ais7DataColumnDriver_I_ISSO_C_DOR : ais7DataColumnDriver
    {
        public override ColDriverViewType ViewType => ColDriverViewType.WithReferenceOnly;

        public override object Convert(object source)
        {
            int cref = -1;
            if (source == null || source is DBNull)
                return "";

            if (source is string && !int.TryParse(source.ToString(), out cref))
                return source;

            cref = source is string ? int.Parse(source.ToString()) : System.Convert.ToInt32(source);

            var useFullDorName = false;

            // The Isso module's Settings.UseFullDorName is read by reflection. If that module is
            // not loaded, the flag stays false.
            var isso = aisAppCoordinator.Instance.GetModule(aisModuleEnum.Isso);
            if (isso != null)
            {
                var settings = isso.GetType().GetProperty("Settings").GetValue(isso, null);
                useFullDorName |= (bool)settings.GetType().GetProperty("UseFullDorName").GetValue(settings, null);
            }

            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // The result is column 3 of the s_dor row, prefixed by column 2 and a space when the
            // flag is set. With the client lookup, an unknown id gives "", or " " when the flag is
            // set.
            return (useFullDorName ? db.GetReferenceTableValue("s_dor", cref, 2) + " " : "") + db.GetReferenceTableValue("s_dor", cref, 3);
        }
        public override System.Type ResultValueType
        {
            get { return typeof(String); }
        }

    }
}
