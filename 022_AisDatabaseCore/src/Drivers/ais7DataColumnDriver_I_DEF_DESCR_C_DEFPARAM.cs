/*
 * Column driver that shows a short value as the text of an ais7DefectParamValue, created by
 * reflection from that short with its type resolved by name on each call. Any other value is shown
 * as its own text.
 */
using System;

namespace AisDatabaseCore.Drivers
{
    public class ais7DataColumnDriver_I_DEF_DESCR_C_DEFPARAM : ais7DataColumnDriver
    {
        public override Type ResultValueType => typeof(string);

        public override object Convert(object source)
        {
            if (source is short)
            {
                var t = AisModuleCore.aisAppCoordinator.GetType("Ais7IssoManagement.DefectTree.ais7DefectParamValue");
                return Activator.CreateInstance(t, source).ToString();
            }
            else
                return source.ToString();
        }
    }
}
